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

	public static void fireOnTriggered (string stat) {
		PlayerStatistics.updateValue(stat, true, 1, true);
		if (OnTriggered != null) OnTriggered(stat);
	}

	void OnTriggerEnter (Collider other) {
		if (other.GetComponentInParent<ghostControler>() != null)
		{
			fireOnTriggered(statName);
		}
	}
}
