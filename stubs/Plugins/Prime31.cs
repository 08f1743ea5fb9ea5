// Stand-in for the Prime31 plug-ins: Json hands on to LitJson; no device dialog and no Facebook session here.
using UnityEngine;

namespace Prime31
{
	public class Json
	{
		public static string encode(object obj)
		{
			return LitJson.JsonMapper.ToJson(obj);
		}

		public static T decode<T>(string json)
		{
			return LitJson.JsonMapper.ToObject<T>(json);
		}
	}
}

/// <summary>The device's review dialog: logged.</summary>
public class EtceteraAndroid
{
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("Review asked: " + title + " " + message);
	}
}

/// <summary>Facebook sign-in: there is none, so no session is valid.</summary>
public class FacebookCombo
{
	public static bool isSessionValid()
	{
		return false;
	}
}
