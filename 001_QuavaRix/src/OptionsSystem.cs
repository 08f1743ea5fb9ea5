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

	public static void Save () {
		PlayerStatistics.SerializeStatistics();
	}
}
