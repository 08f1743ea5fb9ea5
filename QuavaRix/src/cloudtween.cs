/*
 * Plays the assigned tween forward when playTween is called.
 */
using UnityEngine;

public class cloudtween : MonoBehaviour {

	public UITweener tween;

	public void playTween(){
		tween.PlayForward();
	}
}
