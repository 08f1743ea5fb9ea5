/*
 * Exposes the library's CameraShake under the Utilities/Camera Shake component menu.
 */
using ThinksquirrelSoftware.Utilities;

[UnityEngine.AddComponentMenu("Utilities/Camera Shake")]
public class _CameraShake : CameraShake
{

}
