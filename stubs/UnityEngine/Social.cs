// Stand-in for Unity's Social API (Game Center, Google Play games): not a platform. No one signs in here: every
// sign-in is refused.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static readonly SocialPlatforms.ILocalUser user = new RefusedUser();

		public static SocialPlatforms.ILocalUser localUser { get { return user; } }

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
