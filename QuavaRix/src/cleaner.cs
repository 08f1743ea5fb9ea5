/*
 * Loads the scene named in loadLevel as soon as this object starts.
 */
using UnityEngine;

public class cleaner : MonoBehaviour {

	public string loadLevel;
	void Start () {
		Application.LoadLevel(loadLevel);
	}
}
