using UnityEngine;

/// <summary>
/// A rider of the course that a jumper throws up; it falls back under gravity.
/// </summary>
public class AI_Rider : MonoBehaviour {

	private const float gravity = 30;

	private float verticalSpeed;
	private float groundY;
	private bool inAir;

	public void extraJump (float speed) {
		if (!inAir) groundY = transform.localPosition.y;
		inAir = true;
		verticalSpeed = speed;
	}

	void Update () {
		if (!inAir) return;
		Vector3 position = transform.localPosition;
		position.y += verticalSpeed * Time.deltaTime;
		verticalSpeed -= gravity * Time.deltaTime;
		if (position.y <= groundY)
		{
			position.y = groundY;
			inAir = false;
		}
		transform.localPosition = position;
	}
}
