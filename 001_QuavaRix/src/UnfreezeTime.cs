using UnityEngine;

/// <summary>
/// Eases Time.timeScale back to 1 over a short real time.
/// </summary>
public class UnfreezeTime : MonoBehaviour {

	private const float Seconds = 0.5f;

	public static void Now () {
		UnfreezeTime unfreeze = FindObjectOfType<UnfreezeTime>();
		if (unfreeze == null)
		{
			new GameObject("UnfreezeTime").AddComponent<UnfreezeTime>();
		}
	}

	void Update () {
		Time.timeScale = Mathf.Lerp(Time.timeScale, 1, Time.unscaledDeltaTime / Seconds + 0.0001f);
		if (Time.timeScale >= 0.999f)
		{
			Time.timeScale = 1;
			Destroy(gameObject);
		}
	}
}
