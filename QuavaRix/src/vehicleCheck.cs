using UnityEngine;

/// <summary>
/// The crash tester's component: an obstacle it meets is handed to the ghostControler in its parents.
/// </summary>
public class vehicleCheck : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		// Obstacles are on layer 8, the layer of ghostControler's mask (256).
		if (other.gameObject.layer != 8) return;
		ghostControler rider = GetComponentInParent<ghostControler>();
		if (rider != null) rider.checkCrashAgainst(other);
	}
}
