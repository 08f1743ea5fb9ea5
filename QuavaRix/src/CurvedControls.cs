using UnityEngine;

/// <summary>
/// Keeps the world's curve and hands every change to the shaders.
/// </summary>
public class CurvedControls : MonoBehaviour {

	private const string shaderVector = "_QOffset";

	private Vector3 curve;
	private Vector3 from;
	private Vector3 to;
	private float elapsed = 1;

	public void resetCurve (float x, float y, float z) {
		elapsed = 1;
		setCurve(new Vector3(x, y, z));
	}

	/// <summary>
	/// Moves the curve to the target over one second.
	/// </summary>
	public void animToCurve (Vector3 target) {
		from = curve;
		to = target;
		elapsed = 0;
	}

	void Update () {
		if (elapsed >= 1) return;
		elapsed += Time.deltaTime;
		setCurve(Vector3.Lerp(from, to, elapsed));
	}

	private void setCurve (Vector3 value) {
		curve = value;
		Shader.SetGlobalVector(shaderVector, curve);
	}
}
