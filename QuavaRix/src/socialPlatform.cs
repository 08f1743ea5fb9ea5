using System.Linq;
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
	/// The player's percentile for the score: the share of the best-score leaderboard's scores below it; -1 until
	/// authenticated.
	/// </summary>
	public static float Percentile (double score) {
		if (!authenticated) return -1;
		float percentile = 0;
		Social.LoadScores("Best_Score", scores => {
			if (scores.Length > 0) percentile = 100f * scores.Count(s => s.value < score) / scores.Length;
		});
		return percentile;
	}
}
