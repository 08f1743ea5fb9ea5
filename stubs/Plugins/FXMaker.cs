// Stand-in for FXMaker's NcEffectBehaviour: an empty component base; no textures to preload here.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	public static void PreloadTexture(GameObject go)
	{
	}
}
