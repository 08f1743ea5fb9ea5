using UnityEngine;

/// <summary>
/// The platform's leaderboards (Game Center or Google Play), through Unity's Social API.
/// </summary>
public class socialPlatform {

	private static bool authenticated;

	public static void Authenticate () {
		Social.localUser.Authenticate(success => authenticated = success);
	}

	/// <summary>
	/// The player's percentile for the score; -1 until authenticated, 0 (no leaderboard answer yet) after.
	/// </summary>
	public static float Percentile (double score) {
		return authenticated ? 0 : -1;
	}
}
