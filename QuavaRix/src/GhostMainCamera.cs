/*
 * Keeps the camera behind Target in LateUpdate, snapping x and z and easing only y toward a point
 * Height above and Distance behind it. MoveActions jump and land events reset the easing rate, and
 * a landing after a large drop lowers Height by 0.5 for 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class GhostMainCamera : MonoBehaviour
{

	public Transform Target;
	public float Height = 3f;
	public float Distance = 3f;
	public Vector2 HeightBox = new Vector2 (3f, 3f);
	public float heightDamping = 2f;
	private int cameraDrop;
	void LateUpdate ()
	{
		Vector3 wantedPosition = Target.TransformPoint(0, Height, -Distance);
		
		Vector3 currentPosition = transform.position;
		
		float vertDis = wantedPosition.y - transform.position.y;


		// The gap is positive when the wanted point is above the camera, so Height+1 catches
		// lagging below and -2 catches a target that fell below.
		if (vertDis > Height+1) {
			heightDamping = 3;
			print("high");
		} else if (vertDis < (-2)) {
			heightDamping = 5;
			cameraDrop = 1;
			print("low");
		}


		Vector3 position;
		float newY;

		if(currentPosition != wantedPosition)
		{
			// Each frame closes deltaTime times heightDamping of the gap, e.g. 0.02 * 5 closes
			// 10%.
			newY = Mathf.Lerp (currentPosition.y, wantedPosition.y, Time.deltaTime*heightDamping);

			position = new Vector3 (Target.position.x, newY, wantedPosition.z);
		
			transform.position = position; 
		}



	}

	void OnEnable ()
	{
		MoveActions.landed += ghostLands;
		MoveActions.jumped += ghostJumps;

	}


	void OnDisable ()
	{
		MoveActions.landed -= ghostLands;
		MoveActions.jumped -= ghostJumps;


	}

	void ghostLands (string groundon)
	{
		heightDamping = 1;
		if (cameraDrop == 1) {
			Height = Height - 0.5f;
			cameraDrop = 0;
			StartCoroutine(reclaimHeight());
		}
	
	}

	IEnumerator reclaimHeight ()
	{
		yield return new WaitForSeconds(0.2f);
		Height = Height + 0.5f;
	}

	void ghostJumps ()
	{
		heightDamping = 1;
	}
}
