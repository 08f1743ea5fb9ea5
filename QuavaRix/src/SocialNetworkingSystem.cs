/*
 * Score requests go to the FriendsBoard in the scene, and its completion result is turned into
 * FriendsLeaderboard entries. Both request calls return quietly unless a FacebookCombo session is
 * valid and a FriendsBoard exists. Each call removes fillLeaderboard before adding it again, so
 * repeated calls never stack extra copies of the handler on the board. The friend ids sent are the
 * FacebookFriends list as it stands at call time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QuavaRix.StatsSystem;

/// <summary>
/// Facebook friends' scores through the FriendsBoard service. Without a Facebook session it does nothing.
/// </summary>
public class SocialNetworkingSystem {

	public class FBEntry {
		public string fbid;
		public int score;
	}

	public static string fbID = string.Empty;
	public static List<FBEntry> FriendsLeaderboard = new List<FBEntry>();
	/// <summary>The player's Facebook friends, as a Facebook session hands them (none here: no sign-in).</summary>
	public static List<string> FacebookFriends = new List<string>();

	public static void GetLeaderBoard () {
		FriendsBoard board = Object.FindObjectOfType<FriendsBoard>();
		if (!FacebookCombo.isSessionValid() || board == null) return;
		board.OnExecuteCompletedEvent -= fillLeaderboard;
		board.OnExecuteCompletedEvent += fillLeaderboard;
		board.Execute(friendIds());
	}

	public static void SaveScore () {
		FriendsBoard board = Object.FindObjectOfType<FriendsBoard>();
		if (!FacebookCombo.isSessionValid() || board == null) return;
		board.OnExecuteCompletedEvent -= fillLeaderboard;
		board.OnExecuteCompletedEvent += fillLeaderboard;
		// The stored Best_Score stat is cast to int, so any fraction is dropped. It is sent with
		// fbID in two places and with the friend ids, and the same handler rebuilds the board
		// afterwards.
		board.Execute(fbID, (int)PlayerStatistics.getValue("Best_Score"), friendIds(), fbID);
	}

	public static IEnumerator setFBImageOnTexture (string facebookId, UITexture texture) {
		yield break;
	}

	public static void showLeaderBoardUI () {
		socialPlatform.Authenticate();
	}

	public static void showAchievementsUI () {
		socialPlatform.Authenticate();
	}

	private static List<string> friendIds () {
		// Returns the shared list object itself, not a copy.
		return FacebookFriends;
	}

	private static void fillLeaderboard (Dictionary<string, int> result) {
		// Replaces the list instead of appending to it, so a friend missing from a later result
		// drops out. Entries follow the dictionary's enumeration order.
		FriendsLeaderboard = new List<FBEntry>();
		foreach (KeyValuePair<string, int> friend in result)
		{
			FriendsLeaderboard.Add(new FBEntry { fbid = friend.Key, score = friend.Value });
		}
	}
}
