using UnityEngine;

/// <summary>
/// A glass pane that breaks: a sound, and the pane and its collider go.
/// </summary>
public class BreakGlass : MonoBehaviour {

	public void BreakIt () {
		AudioSystem.PlaySound("glass-break", false, 0);
		if (renderer != null) renderer.enabled = false;
		if (collider != null) collider.enabled = false;
	}

	/// <summary>A pooled pane comes back whole.</summary>
	void OnSpawned () {
		if (renderer != null) renderer.enabled = true;
		if (collider != null) collider.enabled = true;
	}
}
