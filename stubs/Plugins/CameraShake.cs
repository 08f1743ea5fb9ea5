// Stand-in for Thinksquirrel's CameraShake: an empty component base; nothing shakes here.
using UnityEngine;

namespace ThinksquirrelSoftware.Utilities
{
	public class CameraShake : MonoBehaviour
	{
	}
}
