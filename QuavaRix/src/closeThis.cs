/*
 * Deactivates the toClose object through NGUI when GO is called.
 */
using UnityEngine;

public class closeThis : MonoBehaviour {
	public GameObject toClose;

	public void GO(){
		NGUITools.SetActive(toClose,false);
	}
}
