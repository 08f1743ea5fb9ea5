/*
 * Pooled coin that remembers its starting local position: initCoin caches components on its first
 * call and restores that position on later ones. OnSpawned and reset move the coin back and
 * re-enable its renderer and its parent's collider, and delayedReset does the same after one
 * second. On low quality the animation is stopped whenever visibility changes.
 */
using UnityEngine;
using System.Collections;

public class coinFlip : MonoBehaviour {
	public float waveFlip;

	private Vector3 initPos;
	private int inited = 0;

	public int fireGroupID  = 0;
	public int fireGroupSum = 0;

	Renderer thisRenderer;
	Collider thisCollider;
	Animation thisAnimation;
	Transform thisTransform;

	void OnEnable() {
	}

	void OnBecameVisible(){
		if (thisAnimation && OptionsSystem.Quality==OptionsSystem.nqAllQuality.iLow) {
			thisAnimation.Stop();
		}else{
		}
	}

	void OnBecameInvisible(){
		if (thisAnimation && OptionsSystem.Quality==OptionsSystem.nqAllQuality.iLow) {
			thisAnimation.Stop();
		}
	}

	void initCoin(){
		if (inited==1) {
			thisTransform.localPosition = initPos;
		}else{
			thisTransform = transform;
			initPos=thisTransform.localPosition;
			thisRenderer = renderer;
			// The collider comes from the parent, so the coin needs a parent with a collider.
			thisCollider = thisTransform.parent.collider;
			thisAnimation = animation;
		}
		inited = 1;
	}

	void Awake(){
		initCoin();
	}

	void OnDeSpawned(){
		print("despawned");
	}

	void OnSpawned(){
		if (inited==0) {
			initCoin();
		}
		thisTransform.localPosition = initPos;
		thisRenderer.enabled = true;
		thisCollider.enabled = true;
	}

	public void reset(){
		if (inited==0) {
			initCoin();
		}
		thisTransform.localPosition = initPos;
		thisRenderer.enabled = true;
		thisCollider.enabled = true;
	}

	public void delayedReset(){
		StartCoroutine(waitThenReset());
	}

	IEnumerator waitThenReset(){
		yield return new WaitForSeconds(1f);
		reset();
	}

}
