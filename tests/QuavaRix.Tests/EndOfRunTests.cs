using QuavaRix.QuestSystem;
using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

/// <summary>The end of a run: the stats panel and the quest panel.</summary>
public class EndOfRunTests
{
	/// <summary>A run in the middle lane that ends in a crash whose continue timer runs out; the coins it collected.</summary>
	static endPanelLogic EndRun(out float coins, float coinsMultiplier = 1)
	{
		Game.Run();
		PlayerStatistics.updateValue("IAP_Double_Coins", coinsMultiplier);
		Game.RideTo(8, 17);
		coins = Game.Stat("Run_Coins");
		Engine.Run(10);
		Assert.True(Game.Find<HUDControl>().Panel_Stats.activeSelf);
		return Game.Find<HUDControl>().endPanelLogic;
	}

	[Fact]
	public void StatsPanelCreditsTheCoinsTalliesAndShowsNoWorldDominationWithoutAPlatform()
	{
		float coins;
		endPanelLogic panel = EndRun(out coins);
		Assert.True(coins > 0);
		Assert.Equal(coins, Game.Stat("User_Coins"));
		Assert.Equal("+" + coins, panel.coinsCount.text);
		panel.WorldNotActive.SetActive(false);
		Engine.Run(30);
		// The tally counts in tens, up to the run's score
		Assert.InRange(float.Parse(panel.scoreLabel.text) - Game.Stat("Run_Score"), 0, 9);
		Assert.True(panel.WorldNotActive.activeSelf, Game.Log);
		Assert.False(panel.WorldActive.activeSelf, Game.Log);

		panel.buyDoubleCoins();
		Assert.Contains("EndPanel >> Trans failed", Game.Log);
		Assert.Equal(coins, Game.Stat("User_Coins"));
	}

	[Fact]
	public void StatsRules_DoubleCoinsDoublesTheCreditAndAClaimedGiftEmptiesTheBar()
	{
		float coins;
		endPanelLogic panel = EndRun(out coins, 2);
		Assert.Equal(2 * coins, Game.Stat("User_Coins"));

		Engine.Run(30);
		PlayerStatistics.updateValue("User_SP", 0.5f);
		float gas = Game.Stat("User_GasCans");
		panel.giftGasClick();
		Engine.Run(5);
		Assert.Equal(0, Game.Stat("User_SP"));
		Assert.Equal(gas + 1, Game.Stat("User_GasCans"));
		Assert.InRange(panel.giftBar.fillAmount, 0, 0.02f);
	}

	[Fact]
	public void QuestPanelAddsTheRunPaysACompletedQuestAndOpensTheNext()
	{
		Game.MainLevel();
		PlayerStatistics.updateValue("Run_Coins", true, 500, true);
		PlayerStatistics.updateValue("Total_CollectiblesCollected", 8);
		PlayerStatistics.updateValue("Run_Score", 1000);
		EndPanelQuestSystem quests = Levels.Screen<EndPanelQuestSystem>("EndQuests");
		quests.gameObject.SetActive(true);
		Assert.Equal(1000, Game.Stat("Total_Score"));
		Assert.True(OpenQuest.isCompleted);

		Engine.Run(25);
		Assert.Equal(2, Game.Stat("User_Level"));
		Assert.Equal(1, OpenQuest.questID);
		Assert.Equal("Quest 2", quests.questID.text);
		Assert.True(quests.NextBtn.activeSelf);

		quests.Next();
		Engine.Run(1);
		Assert.False(quests.gameObject.activeSelf);
		Assert.True(Game.Find<HUDControl>().Panel_Stats.activeSelf);
	}
}
