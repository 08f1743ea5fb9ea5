/*
 * Keeps the camera from rising more than its starting height gap above the target, and tweens it
 * up 2 units whenever it comes within 1 unit of the target. LateUpdate clamps after other movement
 * each frame. raiseLevel sets raisingLevel, and the iTween completion callback clears it, so no
 * second rise starts mid-tween.
 */
using UnityEngine;

public class mainCameraScript : MonoBehaviour {
	public Transform target;
	public int heightLevel = 0;
	public int activeHeightLevel = 0;
	public float heightDistance;
	public bool raisingLevel = false;
	// Use this for initialization
	void Start () {
		heightDistance = this.transform.position.y - target.position.y;
	}
	
	// Update is called once per frame
	void LateUpdate () {
	
		float yDistance = this.transform.position.y - target.position.y;
		Vector3 temp = this.transform.position;
		
		if(yDistance > heightDistance) {
			temp.y = target.transform.position.y + heightDistance;
			this.transform.position = temp;
			
		}
		if(yDistance < 1f && raisingLevel == false) {
			raiseLevel();
		}
	}
	
	
	void duckingISOn() {
		
	}
	
	void returnCamera() {
		Debug.Log("returned");
		iTween.MoveTo(this.gameObject, iTween.Hash("y", 2.7f, "time", 2.0f, "easetype", "easeInOutExpo"));
	}
	
	void raiseLevel() {
		Debug.Log("Risising Start");
		raisingLevel = true;
		// iTween calls risingComplete by name; the target y is fixed when the tween starts, so 5
		// becomes 7.
		iTween.MoveTo(this.gameObject, iTween.Hash("y", (transform.position.y+2), "time", 0.5f, "easetype", "easeOutExpo", "oncomplete", "risingComplete"));
	}
	
	void risingComplete() {
		Debug.Log("Risising Complete");
		raisingLevel = false;
	}
}
