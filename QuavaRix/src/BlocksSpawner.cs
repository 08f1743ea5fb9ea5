using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the course's blocks one after another under itself (it moves with the world), hands back
/// the blocks that have passed and spawns new ones ahead.
/// </summary>
public class BlocksSpawner : MonoBehaviour {

	public string[] blockNames;
	public startRepool[] startSets;

	private const float spawnAhead = 120;

	private List<GameObject> blocks = new List<GameObject>();
	private float nextZ;
	private int nextBlock;
	private Transform[] startParents;
	private Vector3[] startPositions;

	void Awake () {
		startParents = new Transform[startSets.Length];
		startPositions = new Vector3[startSets.Length];
		for (int i = 0; i < startSets.Length; i++)
		{
			startParents[i] = startSets[i].transform.parent;
			startPositions[i] = startSets[i].transform.localPosition;
		}
	}

	public void spawnNewBlock () {
		if (blocks.Count == 0)
		{
			// The course goes on right after the start set
			nextZ = startPositions[0].z + startSets[0].startSetLength;
		}
		string name = blockNames[nextBlock % blockNames.Length];
		nextBlock++;
		GameObject block = PoolManager.Spawn(name);
		if (block == null) return;

		block.transform.parent = transform;
		block.transform.localPosition = new Vector3(0, 0, nextZ);
		nextZ += lengthOf(block);
		blocks.Add(block);
	}

	void Update () {
		for (int i = blocks.Count - 1; i >= 0; i--)
		{
			GameObject block = blocks[i];
			rePool pool = block.GetComponent<rePool>();
			if (pool != null && block.transform.position.z < pool.BlockLength)
			{
				handBack(block);
				spawnNewBlock();
			}
		}
		// Keeps the course laid out ahead of the rider.
		while (blocks.Count == 0 || transform.position.z + nextZ < spawnAhead)
		{
			spawnNewBlock();
		}
	}

	public void resetCourse () {
		foreach (GameObject block in blocks.ToArray())
		{
			handBack(block);
		}
		nextBlock = 0;
		for (int i = 0; i < startSets.Length; i++)
		{
			startSets[i].transform.parent = startParents[i];
			startSets[i].transform.localPosition = startPositions[i];
		}
	}

	private void handBack (GameObject block) {
		blocks.Remove(block);
		SerializedObjectsSpawner spawner = block.GetComponent<SerializedObjectsSpawner>();
		if (spawner != null) spawner.Despawn();
		PoolManager.Despawn(block);
	}

	private float lengthOf (GameObject block) {
		return block.GetComponent<Collider>().bounds.size.z;
	}
}
