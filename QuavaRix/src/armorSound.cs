/*
 * Plays the armorLand sound through AudioSystem with two different pairs of numeric settings.
 */
using UnityEngine;

public class armorSound : MonoBehaviour {

	public void armorSound1(){
		AudioSystem.PlaySound("armorLand", .8f, .8f, false);
	}

	public void armorSound2(){
		AudioSystem.PlaySound("armorLand", .9f, .6f, false);
	}
}
