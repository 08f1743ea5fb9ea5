// Stand-in for Unity's Social API (Game Center, Google Play games): not a platform. No one signs in here: every
// sign-in is refused, and the leaderboards hold no scores.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		long value { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static readonly SocialPlatforms.ILocalUser user = new RefusedUser();

		public static SocialPlatforms.ILocalUser localUser { get { return user; } }

		/// <summary>Answers the leaderboard's scores: none here.</summary>
		public static void LoadScores(string leaderboardID, Action<SocialPlatforms.IScore[]> callback)
		{
			callback(new SocialPlatforms.IScore[0]);
		}

		class RefusedUser : SocialPlatforms.ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social platform: sign-in refused");
				callback(false);
			}
		}
	}
}
