using System;
using UnityEngine;
using QuavaRix.StatsSystem;

/// <summary>
/// The player's options, kept in the statistics; on the options panel, its sound switch and progress reset.
/// </summary>
public class OptionsSystem : MonoBehaviour {

	public enum nqAllQuality {
		iLow
	}

	public static nqAllQuality Quality = (nqAllQuality)(int)PlayerStatistics.getValue("Option_Quality");

	public static event Action<float> OnSoundChange;

	/// <summary>Saves the statistics and the open quest.</summary>
	public static void Save () {
		PlayerStatistics.SerializeStatistics();
		QuavaRix.QuestSystem.OpenQuest.SerializeOpenQuest();
	}

	/// <summary>Turns the sound off or on, tells the listeners and saves.</summary>
	public void toggleSound () {
		float state = PlayerStatistics.getValue("Option_Sound") > 0 ? 0 : 1;
		PlayerStatistics.updateValue("Option_Sound", state);
		if (OnSoundChange != null) OnSoundChange(state);
		Save();
	}

	public void resetProgress () {
		PlayerStatistics.ResetStatistics();
	}
}
