/*
 * Plays the sign spin, eating and gulp sounds through AudioSystem, each with its own pair of
 * numeric settings.
 */
using UnityEngine;

public class copAnimationsSounds : MonoBehaviour {

	public void signSpin(){
		AudioSystem.PlaySound("signSpin", 1, 0.8f, false);
	}

	public void copEating(){
		AudioSystem.PlaySound("copEating", 0.9f, 0.6f, false);
	}

	public void copGulping(){
		AudioSystem.PlaySound("gulp", 0.9f, 0.6f, false);
	}
}
