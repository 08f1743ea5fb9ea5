using UnityEngine;

/// <summary>
/// On a click, sends functionName with reference to target.
/// </summary>
public class CollectibleButtoneMessage : MonoBehaviour {

	public GameObject target;
	public object reference;
	public string functionName;

	void OnClick () {
		if (target) target.SendMessage(functionName, reference);
	}
}
