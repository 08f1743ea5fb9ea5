using UnityEngine;

public class deactivateIf : MonoBehaviour {

	public enum platform{
		Ignore,
		iOS,
		GooglePlay,
		Samsung,
		Amazon,
		Facebook,
	}
	
	public platform SocialPlatformIs;

	/// <summary>
	/// Awake does nothing, so the chosen platform has no effect.
	/// </summary>
	void Awake () {
	}
}
