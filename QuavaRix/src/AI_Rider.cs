using UnityEngine;

/// <summary>
/// A rider of the course that a jumper throws up as it throws the player's rider; it falls back under gravity.
/// </summary>
public class AI_Rider : MonoBehaviour {

	private const float jumpSpeed = 8;
	private const float gravity = 12;

	private float verticalSpeed;
	private float groundY;
	private bool inAir;

	public void extraJump (float speed) {
		if (!inAir) groundY = transform.localPosition.y;
		inAir = true;
		verticalSpeed = jumpSpeed + speed;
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
