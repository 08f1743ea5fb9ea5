// Stand-in for the Google Analytics plug-in: no analytics service here; screens and pages go to the log.
using UnityEngine;

public class GoogleAnalytics
{
	public static void LogScreen(string title)
	{
		Debug.Log("Analytics screen: " + title);
	}

	public static void LogPage(string page)
	{
		Debug.Log("Analytics page: " + page);
	}
}
