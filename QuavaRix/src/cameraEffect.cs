/*
 * Trigger volume that changes the camera or game speed when a collider enters. closeup pulls the
 * follow camera in for attr1 seconds, then restores camera defaults. slomo eases time scale toward
 * half speed for attr1 seconds, then snaps it back to 1.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// камера меняет угол по слму триггеру
/// </summary>

public class cameraEffect : MonoBehaviour {

	public enum effect{
		closeup,
		randcloseup,
		slomo,
	}

	public effect EffectRequest;

	public float attr1;
	public float attr2;


	private bool slomoOn = false;

	void OnTriggerEnter(Collider other) {

		// The flag is raised for every effect type, including randcloseup, which has no case
		// below.
		GameCoreLogic.CameraEffectSet = 1;
		switch (EffectRequest){

		case effect.closeup:
			StartCoroutine(doCloseUp());
			break;
		case effect.slomo:
			StartCoroutine(doSloMo());
			break;
		}
    
	}
	
	void Update(){
		if (slomoOn) {
			if (Time.timeScale!=.5f) {
				// Lerp moves only a fraction of the way each frame, so the time scale approaches
				// 0.5 gradually.
				Time.timeScale = Mathf.Lerp(Time.timeScale,.5f,Time.deltaTime);
			}
		}
	}

	IEnumerator doSloMo(){
		slomoOn = true;
		// A zero attr1 is replaced by the default and keeps that value for later triggers.
		if (attr1==0) { attr1 = 1.2f; }
		yield return new WaitForSeconds(attr1*Time.timeScale);
		slomoOn = false;
		Time.timeScale = 1;
	}

	IEnumerator doCloseUp(){
		GameCoreLogic.CameraEffectSet = 1;
		SmoothCameraAdvanced.Damping = 8;
		SmoothCameraAdvanced.Height = new LimitedFloat(2,0,2);
		SmoothCameraAdvanced.Distance = new LimitedFloat(3,0,3);
		if (attr1==0) { attr1 = 1.5f; }
		yield return new WaitForSeconds(attr1*Time.timeScale);
		SmoothCameraAdvanced.Damping = 3;
		GameCoreLogic.CameraEffectSet = 0;
		BedbugCamCtrl.Defaults();
	}

}
