using UnityEngine;

/// <summary>
/// Eases the camera each LateUpdate toward Height above and Distance behind its target, with Damping.
/// </summary>
public class SmoothCameraAdvanced : MonoBehaviour {

	public static SmoothCameraAdvanced Instance;
	public static float Damping = 3;
	public static LimitedFloat Height = new LimitedFloat(3, 0, 4);
	public static LimitedFloat Distance = new LimitedFloat(4.5f, 0, 4.5f);

	public Transform target;

	void Awake () {
		Instance = this;
	}

	void LateUpdate () {
		if (target == null) return;
		Vector3 wanted = target.position + new Vector3(0, Height.Current, -Distance.Current);
		transform.position = Vector3.Lerp(transform.position, wanted, Damping * Time.deltaTime);
	}
}
