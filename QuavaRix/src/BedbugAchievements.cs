using QuavaRix.StatsSystem;

/// <summary>
/// Reports achievement progress: the stat is added to, or replaced.
/// </summary>
public class BedbugAchievements {

	public static void reportProgressOn (string stat, float value, bool add = true) {
		PlayerStatistics.updateValue(stat, false, value, add);
	}
}
