/*
 * Trigger volume handing extraSpeed to entering colliders: one named "Controller" reaches its
 * parent's AI_Rider, any other its own ghostControler.
 */
using UnityEngine;
 
public class extraJump : MonoBehaviour {
	public float extraSpeed;
	
	void OnTriggerEnter (Collider other) {
		if (other.name == "Controller") { 
			other.transform.parent.GetComponent<AI_Rider>().extraJump(extraSpeed);
		} else {
			other.transform.GetComponent<ghostControler>().extraJump(extraSpeed);
			// Only non-Controller hits under a parent named Jumper play the sound and fire the
			// stat trigger.
			if(transform.parent.name == "Jumper") {
				AudioSystem.PlaySound("Spring Bass2");
				triggerStat.fireOnTriggered("Run_JumperHits");
			}
		}
	}
}
