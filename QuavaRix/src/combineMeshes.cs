/*
 * The required components make Unity add a MeshRenderer and MeshFilter alongside this one.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class combineMeshes : MonoBehaviour {

	void Start () {
	}

}
