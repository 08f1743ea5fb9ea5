using UnityEngine;

/// <summary>
/// Plays its animation when the rider triggers it.
/// </summary>
public class AnimateTrigger : MonoBehaviour {

	public void PlayAnimation () {
		if (animation != null) animation.Play();
	}
}
