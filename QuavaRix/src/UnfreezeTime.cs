using UnityEngine;

/// <summary>
/// Brings Time.timeScale back to 1 in even steps over half a second of real time.
/// </summary>
public class UnfreezeTime : MonoBehaviour {

	private const float seconds = 0.5f;

	private float from;
	private float elapsed;

	public static void Now () {
		UnfreezeTime unfreeze = FindObjectOfType<UnfreezeTime>();
		if (unfreeze == null)
		{
			new GameObject("UnfreezeTime").AddComponent<UnfreezeTime>();
		}
	}

	void Awake () {
		from = Time.timeScale;
	}

	void Update () {
		elapsed += Time.unscaledDeltaTime;
		Time.timeScale = Mathf.Lerp(from, 1, elapsed / seconds);
		if (elapsed >= seconds)
		{
			Time.timeScale = 1;
			Destroy(gameObject);
		}
	}
}
