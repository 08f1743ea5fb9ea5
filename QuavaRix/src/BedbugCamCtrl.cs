using UnityEngine;

/// <summary>
/// The follow camera's three set-ups: the default view, a close-up and a higher view for gliding.
/// </summary>
public class BedbugCamCtrl {

	public static float _FOVActiveDefault = 60;

	public static void Defaults () {
		SmoothCameraAdvanced.Damping = 3;
		SmoothCameraAdvanced.Height = new LimitedFloat(3, 0, 3);
		SmoothCameraAdvanced.Distance = new LimitedFloat(4.5f, 0, 4.5f);
		if (Camera.main != null)
		{
			Camera.main.fieldOfView = _FOVActiveDefault;
		}
	}

	public static void CloseUp () {
		SmoothCameraAdvanced.Damping = 8;
		SmoothCameraAdvanced.Height = new LimitedFloat(2, 0, 2);
		SmoothCameraAdvanced.Distance = new LimitedFloat(3, 0, 3);
	}

	public static void GlideCam () {
		SmoothCameraAdvanced.Damping = 3;
		SmoothCameraAdvanced.Height = new LimitedFloat(4.5f, 0, 4.5f);
		SmoothCameraAdvanced.Distance = new LimitedFloat(6, 0, 6);
	}
}
