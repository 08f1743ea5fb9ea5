using UnityEngine;

/// <summary>
/// It has no members, so the component only marks the objects it is attached to.
/// </summary>
public class vehicleCheck : MonoBehaviour {

}
