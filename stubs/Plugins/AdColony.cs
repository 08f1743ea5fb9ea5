// Stand-in for the AdColony video ads SDK: no ad network here. A video is available only after a test's own
// call of GiveVideo; showing it ends with OnVideoFinished(true), showing none with false at once.
using System;
using System.Collections.Generic;

public class AdColony
{
	static HashSet<string> available = new HashSet<string>();

	public static event Action<bool> OnVideoFinished;

	/// <summary>Test side: the network has a video for the zone.</summary>
	public static void GiveVideo(string zoneId)
	{
		available.Add(zoneId);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return available.Contains(zoneId);
	}

	public static void ShowVideoAd(string zoneId)
	{
		bool shown = available.Remove(zoneId);
		if (OnVideoFinished != null) OnVideoFinished(shown);
	}
}
