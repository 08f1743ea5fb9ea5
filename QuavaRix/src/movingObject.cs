/*
 * Pushes the object 0.04 local z units per physics step and restores its starting position on each
 * spawn.
 */
using UnityEngine;

public class movingObject : MonoBehaviour {
	
	private Vector3 initPosition;
	
	void Awake() {
		initPosition = transform.localPosition;	
	}
	
	void OnSpawned() {
		transform.localPosition = initPosition;	
	}
	void FixedUpdate () {
        transform.localPosition+=new Vector3(0, 0, 0.04f);
	}
}
