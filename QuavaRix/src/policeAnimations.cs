using UnityEngine;

public class policeAnimations : MonoBehaviour {
	
	private Animation policeCars;
	
	void OnTriggerEnter(Collider other) {
		//play the animation of the police car
		policeCars.Play("PoliceCarsAnim");	
	}
	
	void OnSpawned() {
		// Cached lazily on first spawn; OnTriggerEnter relies on OnSpawned having run before any
		// trigger fires.
		if(policeCars==null)policeCars=animation;
		// Posing frame zero on spawn makes a pooled car start from its opening pose rather than
		// wherever its last play ended.
		gameObject.SampleAnimation(policeCars.clip, 0f);
	}
}
