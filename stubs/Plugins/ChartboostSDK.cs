// Stand-in for the Chartboost ads SDK: no ad network here, so no ad is ever cached or shown.
using UnityEngine;

namespace ChartboostSDK
{
	public class Chartboost
	{
		public static bool hasInPlay(CBLocation location)
		{
			return false;
		}

		public static void cacheInPlay(CBLocation location)
		{
			Debug.Log("Chartboost: no ad to cache");
		}

		public static CBInPlay getInPlay(CBLocation location)
		{
			return null;
		}

		/// <summary>Shows nothing.</summary>
		public static void showInterstitial(CBLocation location)
		{
		}
	}

	public sealed class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public class CBInPlay
	{
		public Texture2D appIcon;
		public string appName;

		public void show()
		{
		}

		public void click()
		{
		}
	}
}
