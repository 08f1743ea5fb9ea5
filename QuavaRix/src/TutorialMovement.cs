using UnityEngine;

/// <summary>
/// Moves the tutorial's world toward the rider while SetMove is true.
/// </summary>
public class TutorialMovement : MonoBehaviour {

	public static bool SetMove;

	private const float speed = 10;

	void Update () {
		if (!SetMove) return;
		transform.position = transform.position - new Vector3(0, 0, speed * Time.deltaTime);
	}
}
