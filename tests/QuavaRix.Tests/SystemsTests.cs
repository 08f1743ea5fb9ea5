/*
 * Exercises ads, the quest harness scene driven by console commands, achievement reporting, unlock
 * conditions, the gas-can refill clock and store transactions. The harness test sets stats, clicks
 * through Program.Command and reloads the save after leaving the scene. The refill checks store
 * timestamps relative to the current UTC time, so the expected can counts hold whenever the test
 * runs.
 */
using System;
using QuavaRix.QuestSystem;
using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

/// <summary>Ads, the quest test harness, achievements, unlockables and the gas refill.</summary>
public class SystemsTests
{
	[Fact]
	public void InPlayAdHidesItselfWithoutAnAd_WithoutAVideoTheContinueAdCannotBeWatched()
	{
		Game.MainLevel();
		// With no ad cached, the in-play ad object removes itself and the log says so.
		Assert.Null(GameObject.Find("InPlayAd"));
		Assert.Contains("Chartboost: no ad to cache", Game.Log);
		Game.Click("FastPlay");
		Game.RideTo(8, 17);
		Engine.Run(2);
		// Without a video, the continue panel's WatchAd button cannot be clicked.
		Assert.False(Program.Click("WatchAd"));
	}

	[Fact]
	public void QuestHarnessCountsARunSavesTheHighScoreAndAdvancesACompletedQuest()
	{
		Game.Fresh();
		Levels.Install();
		Program.Command("load questharness");
		Assert.Contains("Your open Quest 1's goal is:", Game.Log);
		PlayerStatistics.updateValue("Total_Score", 1000);
		PlayerStatistics.updateValue("Total_CollectiblesCollected", 8);
		PlayerStatistics.updateValue("Total_Run_Coins", 499);

		foreach (string button in new[] { "2", "0", "0", "0", "1" })
			Program.Command("mouse " + button);
		// Three presses of button 0 give Run_Score 3, and button 1 collects one coin.
		Assert.Equal(3, Game.Stat("Run_Score"));
		Assert.Equal(1, Game.Stat("Run_Coins"));
		Program.Command("mouse 2");
		// Button 2 ends the run: best score 3, the run score back to 0, and the coin takes
		// Total_Run_Coins from 499 to 500, which completes quest 1 and opens quest 2.
		Assert.Equal(3, Game.Stat("Best_Score"));
		Assert.Equal(0, Game.Stat("Run_Score"));
		Assert.Equal(1, OpenQuest.questID);
		Assert.Contains("Congrats, you have successfully completed Quest 1", Game.Log);

		// Leaving the harness saves
		Program.Command("load friendsboard");
		PlayerStatistics.defaultData();
		PlayerStatistics.DeserializeStatistics();
		// Leaving the harness saved the stats, so a reload still shows the best score.
		Assert.Equal(3, Game.Stat("Best_Score"));
	}

	[Fact]
	public void AchievementsAddOrReplace_UnlockablesFollowTheirConditions_GasCansRefillByTheClock()
	{
		Game.Fresh();
		BedbugAchievements.reportProgressOn("Total_plays", 1);
		BedbugAchievements.reportProgressOn("Total_plays", 1);
		// reportProgressOn adds by default (1 + 1 = 2), and with false it replaces, so 500
		// replaces 700.
		Assert.Equal(2, Game.Stat("Total_plays"));
		BedbugAchievements.reportProgressOn("Best_Score", 700, false);
		BedbugAchievements.reportProgressOn("Best_Score", 500, false);
		Assert.Equal(500, Game.Stat("Best_Score"));

		PlayerStatistics.updateValue("Total_VeilCollects", 1);
		UnlockablesSystem.checkCompletness();
		// One veil collect unlocks b13 but not c3, which needs two; four ghost collects unlock
		// b12, while b2 stays locked.
		Assert.Equal(0, Game.Stat("Unlocked_c3"));
		Assert.Equal(1, Game.Stat("Unlocked_b13"));
		PlayerStatistics.updateValue("Total_VeilCollects", 2);
		PlayerStatistics.updateValue("Total_GhostCollects", 4);
		UnlockablesSystem.checkCompletness();
		Assert.Equal(1, Game.Stat("Unlocked_c3"));
		Assert.Equal(1, Game.Stat("Unlocked_b12"));
		Assert.Equal(0, Game.Stat("Unlocked_b2"));

		// Seconds since the Unix epoch, the clock that Game_LastTimestamp is stored in.
		double now = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		PlayerStatistics.updateValue("User_GasCans", 3);
		PlayerStatistics.setDoubleValue("Game_LastTimestamp", now - 1500);
		PlayerStatistics.setDoubleValue("Game_RewardSeconds", 600);
		TimedReward.UpdateFromStats();
		// 1,500 s away with 600 s to the next can: one can at 600 s, another at 1,200 s, and 300 s
		// left until the next, so 3 + 2 = 5.
		Assert.Equal(5, Game.Stat("User_GasCans"));
		Assert.InRange(PlayerStatistics.getDoubleValue("Game_RewardSeconds"), 290, 300);
		PlayerStatistics.setDoubleValue("Game_LastTimestamp", now - 600000);
		TimedReward.UpdateFromStats();
		// A very long absence fills the cans only up to 12.
		Assert.Equal(12, Game.Stat("User_GasCans"));

		PlayerStatistics.updateValue("User_GasCans", 1);
		// CanUserPlay spends the last can and then refuses at 0; with IAP_No_Gas set it allows
		// play without spending a can.
		Assert.True(TimedReward.CanUserPlay());
		Assert.False(TimedReward.CanUserPlay());
		Assert.Equal(1, Game.Stat("Total_GasCanisterUsed"));
		PlayerStatistics.updateValue("IAP_No_Gas", 1);
		Assert.True(TimedReward.CanUserPlay());
		Assert.Equal(0, Game.Stat("User_GasCans"));
	}
}

public class TransactionTests
{
	[Fact]
	public void CompletedStorePurchasesGrantTheirSku_OffersRedeemABike()
	{
		Game.Fresh();
		string completed = null;
		Action<string> onComplete = s => completed = s;
		Transactions.onLiveTransactionComplete += onComplete;
		try
		{
			Unibiller.CompletePurchase("com.obveno.quavarix.doublecoins");
			Unibiller.CompletePurchase("com.obveno.quavarix.nogas");
			Unibiller.CompletePurchase("com.obveno.ghost.5hearts");
			Unibiller.CompletePurchase("com.obveno.quavarix.kittycat");
			Assert.Equal("com.obveno.quavarix.kittycat", completed);
			// Each completed SKU is granted: double coins reaches 2, no-gas 1, hearts 10, and the
			// bike SKU grants b13; the handler sees the last SKU.
			Assert.Equal(2, Game.Stat("IAP_Double_Coins"));
			Assert.Equal(1, Game.Stat("IAP_No_Gas"));
			Assert.Equal(10, Game.Stat("User_Hearts"));
			Assert.Equal(1, Game.Stat("Bike_b13"));
		}
		finally
		{
			Transactions.onLiveTransactionComplete -= onComplete;
		}

		// RedeemOffer returns the type, the item and an empty third entry, and grants the bike.
		Assert.Equal(new[] { "Bike", "b8", "" }, Transactions.RedeemOffer("Bike", "b8"));
		Assert.Equal(1, Game.Stat("Bike_b8"));
	}
}
