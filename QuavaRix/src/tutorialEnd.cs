using System;
using UnityEngine;

/// <summary>
/// Ends the tutorial when the rider enters its trigger.
/// </summary>
public class tutorialEnd : MonoBehaviour {

	public static event Action tutEnded;

	void OnTriggerEnter (Collider other) {
		if (other.GetComponentInParent<ghostControler>() != null && tutEnded != null)
		{
			tutEnded();
		}
	}
}
