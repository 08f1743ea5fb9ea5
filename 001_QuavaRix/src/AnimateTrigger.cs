using UnityEngine;

/// <summary>
/// Plays its animation when the rider triggers it.
/// </summary>
public class AnimateTrigger : MonoBehaviour {

	public string animationName;

	public void PlayAnimation () {
		if (animation == null) return;
		if (string.IsNullOrEmpty(animationName)) animation.Play();
		else animation.Play(animationName);
	}
}
