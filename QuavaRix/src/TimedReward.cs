/*
 * Gas-can counts are kept in PlayerStatistics. CanUserPlay spends a can for each run, and
 * UpdateFromStats credits the cans earned since the stored timestamp. Game_RewardSeconds holds the
 * seconds left until the next can, so partial progress carries over between calls.
 */
using System;
using QuavaRix.StatsSystem;

/// <summary>
/// Gas cans: a run costs one (none with IAP_No_Gas); one comes back every refillSeconds up to Game_GasMax.
/// </summary>
public class TimedReward {

	private const double refillSeconds = 600;

	public static bool CanUserPlay () {
		if (PlayerStatistics.getValue("IAP_No_Gas") > 0) return true;
		if (PlayerStatistics.getValue("User_GasCans") < 1) return false;

		PlayerStatistics.updateValue("User_GasCans", -1, true);
		PlayerStatistics.updateValue("Total_GasCanisterUsed", false, 1, true);
		return true;
	}

	public static void UpdateFromStats () {
		double now = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		double last = PlayerStatistics.getDoubleValue("Game_LastTimestamp");
		double left = PlayerStatistics.getDoubleValue("Game_RewardSeconds");
		float cans = PlayerStatistics.getValue("User_GasCans");
		float max = PlayerStatistics.getValue("Game_GasMax");

		// Worked example: left is 100, 250 s have passed, and there is 1 can of a maximum of 3.
		// left becomes -150, the loop adds a can (2), and left becomes 450. When the cap is
		// reached, the countdown restarts at its full value.
		if (last <= 0 || left <= 0) left = refillSeconds;
		if (last > 0) left -= now - last;
		while (left <= 0 && cans < max)
		{
			cans++;
			left += refillSeconds;
		}
		if (cans >= max) left = refillSeconds;

		PlayerStatistics.updateValue("User_GasCans", cans);
		PlayerStatistics.setDoubleValue("Game_RewardSeconds", left);
		PlayerStatistics.setDoubleValue("Game_LastTimestamp", now);
	}
}
