/*
 * Moves a vehicle along its mesh's forward axis while the world runs. Becoming visible sets it
 * back by a speed-scaled distance and makes status nonzero, letting Update move it; becoming
 * invisible steps status down, and spawning clears it and restores the saved start position.
 */
using UnityEngine;
using System.Collections;

public class vehicle : MonoBehaviour {
	public enum direction: int{coming,going,constant};

	public bool MeshDirectionFix;

	private Transform cachedTransform;
	private Vector3 vehiclePos;
	private Vector3 meshForward;
	/// <summary>
	/// 0 keeps the vehicle still; 1 and 2 let Update move it, and OnBecameInvisible returns 2 to 0.
	/// </summary>
	private int status;
	private bool reachedObstacle;

	public direction Direction = direction.going;

	public int speed =5;

	// Use this for initialization
	void Start () {
		setCache();
	}

	private void setCache(){
		cachedTransform = transform;
		vehiclePos = cachedTransform.localPosition;
		if (!MeshDirectionFix) {		
			meshForward = cachedTransform.forward;
		} else {		
			meshForward = -cachedTransform.forward;
		}
	}

	void Update(){



		if ((WorldMovement.timeStopped==0)&&(status!=0)&&(WorldMovement.Speed>0)){					

			cachedTransform.position +=  (meshForward * (speed*Time.deltaTime));

		}


	}

	void OnDespawned(){
		print ("Despawned");
	
	
	}

	void OnSpawned(){
		status = 0;

		if (!cachedTransform) {
			setCache();
		}else{			
			cachedTransform.localPosition= vehiclePos;
		}
	}

		void OnBecameVisible (){
		if (speed==0){
			speed = 1;
		}
		if (Direction != direction.constant) {
			if ((status == 0) && (cachedTransform)) {
				if (Direction == direction.coming) {	
					// Works out to 140 * speed / WorldMovement.Speed; speed 5 at world speed 10
					// sets it back 70.
					float timeToPass = (140f / (WorldMovement.Speed * Time.deltaTime));
					float dist = (timeToPass * (speed * Time.deltaTime));
					// A world speed of zero makes this infinite, so the vehicle stays put with
					// status 0.
					if (!float.IsInfinity (dist)) {
						cachedTransform.position -= meshForward * dist;
						status = 1;

					}
				} else {

					float timeToPass = (120f / (WorldMovement.Speed * Time.deltaTime));
					float dist = (speed * Time.deltaTime * timeToPass);
					if (!float.IsInfinity (dist)) {
						cachedTransform.position -= meshForward * dist;
						status = 2;
					}

				}
			}
		} else {			
			status = 1;

		}
	}


	IEnumerator OnBecameInvisible(){

		yield return new WaitForSeconds(2);
		if (status == 1) {
			status = 2;
		} else if (status == 2) {			
			yield return new WaitForSeconds(10);

			status = 0;
		}


	}




}
