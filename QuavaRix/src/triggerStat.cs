using System;
using UnityEngine;
using QuavaRix.StatsSystem;

/// <summary>
/// Counts a stat (and its total) each time it fires; on a trigger box it fires its own stat when the
/// rider enters.
/// </summary>
public class triggerStat : MonoBehaviour {

	public static event Action<string> OnTriggered;

	public string statName;

	/// <summary>Run_X counts its total, Total_X, where the statistics hold one.</summary>
	public static void fireOnTriggered (string stat) {
		PlayerStatistics.updateValue(stat, 1, true);
		string total = stat.Replace("Run_", "Total_");
		if (PlayerStatistics.hasKey(total)) PlayerStatistics.updateValue(total, 1, true);
		if (OnTriggered != null) OnTriggered(stat);
	}

	void OnTriggerEnter (Collider other) {
		if (other.GetComponentInParent<ghostControler>() != null)
		{
			fireOnTriggered(statName);
		}
	}
}
