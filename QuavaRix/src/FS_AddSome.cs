/*
 * Clones this GameObject every second, without end; each clone loses its FS_AddSome so clones
 * never spawn clones.
 */
using UnityEngine;
using System.Collections;

public class FS_AddSome : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(MakeSomeNewOnes());
	}

	IEnumerator MakeSomeNewOnes() {
		while(true) {
			GameObject temp = Instantiate(gameObject) as GameObject;
			Destroy(temp.GetComponent<FS_AddSome>());
			yield return new WaitForSeconds(1f);
		}
	}
}
