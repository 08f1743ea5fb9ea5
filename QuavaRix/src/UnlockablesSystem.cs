/*
 * Walks a fixed table of unlock conditions. For each item not yet flagged, it sets the item's
 * Unlocked_ stat to 1 once both User_Level and the item's collect stat reach the table's minimums.
 * checkCompletness only sets flags and never clears them, and an item already at 1 is skipped
 * without reading its other stats. Calling it again after stats change unlocks whatever has newly
 * qualified.
 */
using QuavaRix.StatsSystem;

/// <summary>
/// Marks as unlocked every character and bike whose conditions are met: the user level and the
/// collect count that characterSelection lists for it.
/// </summary>
public class UnlockablesSystem {

	// Each item: its key, the level it needs, the collect stat and the count it needs.
	private static readonly object[,] conditions = {
		{ "c1", 0, "Total_GhostCollects", 0 }, { "c2", 0, "Total_KittyCollects", 0 }, { "c3", 0, "Total_VeilCollects", 2 },
		{ "c4", 0, "Total_ShadowCollects", 4 }, { "c5", 0, "Total_WoofCollects", 8 }, { "c6", 0, "Total_VoodooCollects", 16 },
		{ "c7", 0, "Total_BulletCollects", 32 }, { "c8", 0, "Total_CutlassCollects", 64 }, { "c9", 0, "Total_WheelsCollects", 10 },
		{ "c10", 0, "Total_SquidCollects", 0 },
		{ "b1", 0, "Total_GhostCollects", 0 }, { "b11", 0, "Total_GhostCollects", 2 }, { "b12", 0, "Total_GhostCollects", 4 },
		{ "b13", 1, "Total_GhostCollects", 0 }, { "b2", 0, "Total_GhostCollects", 6 }, { "b21", 0, "Total_GhostCollects", 10 },
		{ "b22", 1, "Total_GhostCollects", 0 }, { "b3", 0, "Total_GhostCollects", 13 }, { "b31", 0, "Total_GhostCollects", 15 },
		{ "b32", 0, "Total_GhostCollects", 18 }, { "b33", 1, "Total_GhostCollects", 0 }, { "b4", 0, "Total_GhostCollects", 23 },
		{ "b41", 0, "Total_GhostCollects", 25 }, { "b42", 1, "Total_GhostCollects", 0 }, { "b5", 0, "Total_GhostCollects", 33 },
		{ "b51", 0, "Total_GhostCollects", 35 }, { "b52", 0, "Total_GhostCollects", 38 }, { "b53", 1, "Total_GhostCollects", 0 },
		{ "b6", 0, "Total_GhostCollects", 0 }, { "b61", 0, "Total_GhostCollects", 6 }, { "b62", 0, "Total_GhostCollects", 7 },
		{ "b63", 0, "Total_GhostCollects", 8 }, { "b7", 0, "Total_GhostCollects", 10 }, { "b71", 0, "Total_GhostCollects", 10 },
		{ "b72", 0, "Total_GhostCollects", 10 }, { "b73", 0, "Total_GhostCollects", 10 }, { "b74", 0, "Total_GhostCollects", 10 },
		{ "b75", 1, "Total_GhostCollects", 0 }, { "b8", 1, "Total_GhostCollects", 0 }
	};

	public static void checkCompletness () {
		// GetLength(0) is the row count, so a new row needs all four cells. Columns 0 and 2 must
		// hold strings and columns 1 and 3 boxed ints, or the casts below throw
		// InvalidCastException.
		for (int i = 0; i < conditions.GetLength(0); i++)
		{
			string unlocked = "Unlocked_" + conditions[i, 0];
			// Tests for exactly 1, so a flag holding any other value is checked again and can be
			// set to 1.
			if (PlayerStatistics.getValue(unlocked) == 1) continue;
			// Both thresholds are minimums, and the stored stat values are compared against them.
			// A row with 0 and 0 unlocks on the first call. For example, b13 needs User_Level of
			// at least 1 and Total_GhostCollects of at least 0, so it unlocks as soon as the level
			// reaches 1.
			if (PlayerStatistics.getValue("User_Level") >= (int)conditions[i, 1]
				&& PlayerStatistics.getValue((string)conditions[i, 2]) >= (int)conditions[i, 3])
			{
				PlayerStatistics.updateValue(unlocked, 1);
			}
		}
	}
}
