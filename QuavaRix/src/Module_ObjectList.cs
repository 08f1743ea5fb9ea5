using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of objects set in the inspector.
/// </summary>
public class Module_ObjectList : MonoBehaviour {

	public List<GameObject> ObjectList = new List<GameObject>();
}
