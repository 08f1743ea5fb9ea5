using UnityEngine;

/// <summary>
/// The platform's leaderboards (Game Center or Google Play). No platform answers here, so the
/// player stays unauthenticated.
/// </summary>
public class socialPlatform {

	private static bool authenticated;

	public static void Authenticate () {
		Debug.Log("Social platform: sign-in refused");
		authenticated = false;
	}

	/// <summary>
	/// The player's percentile for the score; -1 until authenticated.
	/// </summary>
	public static float Percentile (double score) {
		if (!authenticated) return -1;
		return 0;
	}
}
