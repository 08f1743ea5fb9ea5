/*
 * Rewarded-video checks and plays go to AdColony's single V4VC zone, and interstitials go to
 * Chartboost's default location, all through static calls. The static constructor hooks
 * videoFinished to AdColony's finish event once, the first time the type is used, and
 * videoFinished passes the flag on to AdsSystem_VideoComplete listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ChartboostSDK;

/// <summary>
/// Interstitials through Chartboost and rewarded videos through AdColony.
/// </summary>
public class AdsSystem : MonoBehaviour {

	public enum platform {
		iOS,
		GooglePlay,
		Samsung,
		Amazon,
		Facebook
	}

	public platform BuildPlatform;
	public List<string[]> Offers = new List<string[]>();

	public static event Action<bool> AdsSystem_VideoComplete;

	private static ADCVideoZone videoZone = new ADCVideoZone("rewardedVideo", ADCVideoZoneType.V4VC);

	static AdsSystem () {
		AdColony.OnVideoFinished += videoFinished;
	}

	/// <summary>
	/// The scene's AdsSystem, made when there is none.
	/// </summary>
	public static AdsSystem Instance {
		// Searches the scene on every read, so each use pays for a FindObjectOfType call. A new
		// GameObject is made only when none is found.
		get {
			AdsSystem found = FindObjectOfType<AdsSystem>();
			if (found == null)
			{
				found = new GameObject("AdsSystem").AddComponent<AdsSystem>();
			}
			return found;
		}
	}

	public static bool isVideoCached () {
		return AdColony.IsVideoAvailable(videoZone.zoneId);
	}

	public static void showVideoAD () {
		AdColony.ShowVideoAd(videoZone.zoneId);
	}

	public static void showAd () {
		Chartboost.showInterstitial(CBLocation.Default);
	}

	private static void videoFinished (bool shown) {
		// The flag is passed on unchanged. With no subscribers the event is null and nothing is
		// raised.
		if (AdsSystem_VideoComplete != null) AdsSystem_VideoComplete(shown);
	}
}
