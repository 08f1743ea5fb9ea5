using System;
using QuavaRix.StatsSystem;

/// <summary>
/// The player's options, kept in the statistics.
/// </summary>
public class OptionsSystem {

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
}
