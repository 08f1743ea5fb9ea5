using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps copies of its prefabs: Spawn reuses an inactive copy or makes one, Despawn puts it away.
/// </summary>
public class PoolManager : MonoBehaviour {

	public GameObject[] prefabs;

	private List<GameObject> pooled = new List<GameObject>();

	private static PoolManager Instance {
		get { return FindObjectOfType<PoolManager>(); }
	}

	/// <summary>
	/// An active copy of the prefab of that name, or null when there is no such prefab.
	/// </summary>
	public static GameObject Spawn (string name) {
		PoolManager pool = Instance;
		if (pool == null) return null;

		GameObject copy = pool.pooled.Find(go => go && go.name == name && !go.activeSelf);
		if (copy == null)
		{
			GameObject prefab = System.Array.Find(pool.prefabs, p => p != null && p.name == name);
			if (prefab == null) return null;
			copy = Instantiate(prefab) as GameObject;
			copy.name = name;
			copy.transform.parent = pool.transform;
			pool.pooled.Add(copy);
		}
		copy.SetActive(true);
		Broadcast(copy.transform, "OnSpawned");
		return copy;
	}

	public static void Despawn (GameObject go) {
		if (!go) return;
		Broadcast(go.transform, "OnDespawned");
		go.SetActive(false);
	}

	/// <summary>As BroadcastMessage, reaches active objects only: a block's put-away copies wait for their own Spawn.</summary>
	private static void Broadcast (Transform t, string message) {
		if (!t.gameObject.activeSelf) return;
		t.gameObject.SendMessage(message);
		foreach (Transform child in t)
		{
			Broadcast(child, message);
		}
	}
}
