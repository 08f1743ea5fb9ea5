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
	/// Deactivates the object when the chosen platform is the build platform; Ignore never does.
	/// </summary>
	void Awake () {
		if (SocialPlatformIs != platform.Ignore && SocialPlatformIs.ToString() == AdsSystem.Instance.BuildPlatform.ToString())
			gameObject.SetActive(false);
	}
}
