using QuavaRix.QuestSystem;
using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

/// <summary>The end of a run: the stats panel and the quest panel.</summary>
public class EndOfRunTests
{
	/// <summary>
	/// A run in the middle lane that crashes; the continue timer runs out into the quest panel, whose Next leads to
	/// the stats panel. The coins the run collected.
	/// </summary>
	static endPanelLogic EndRun(out float coins, float coinsMultiplier = 1, float giftBar = 0)
	{
		Game.Run();
		PlayerStatistics.updateValue("IAP_Double_Coins", coinsMultiplier);
		PlayerStatistics.updateValue("User_SP", giftBar);
		Game.RideTo(8, 17);
		coins = Game.Stat("Run_Coins");
		Game.WaitFor("Next");
		Game.Click("Next");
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
		Assert.Equal(Game.Stat("Best_Score").ToString(), Game.Find<bestStatsTruck>().bestscore.text);
		Assert.Equal("-1%", Game.Find<bestStatsTruck>().worlddom.text);
		panel.WorldNotActive.SetActive(false);
		Engine.Run(30);
		// The tallies count in tens and end at the run's score and distance; the gift bar shows the fill that is kept
		Assert.Equal(Game.Stat("Run_Score").ToString(), panel.scoreLabel.text);
		Assert.Equal(Game.Stat("Run_Distance") + "m", panel.distanceLabel.text);
		Assert.True(panel.giftBar.fillAmount > 0);
		Assert.Equal(Game.Stat("User_SP"), panel.giftBar.fillAmount, 2);
		Assert.True(panel.WorldNotActive.activeSelf, Game.Log);
		Assert.False(panel.WorldActive.activeSelf, Game.Log);

		Game.Click("buyDoubleCoins");
		Assert.Contains("EndPanel >> Trans failed", Game.Log);
		Assert.Equal(coins, Game.Stat("User_Coins"));
	}

	[Fact]
	public void StatsRules_DoubleCoinsDoublesTheCreditAndAClaimedGiftPaysAndEmptiesTheBar()
	{
		float coins;
		endPanelLogic panel = EndRun(out coins, 2, 0.5f);
		Assert.Equal(2 * coins, Game.Stat("User_Coins"));

		Engine.Run(30);
		float headstarts = Game.Stat("User_Headstarts");
		Game.Click("giftGhostClick");
		Engine.Run(5);
		Assert.Equal(0, Game.Stat("User_SP"));
		Assert.Equal(headstarts + 3, Game.Stat("User_Headstarts"));
		Assert.Equal("+3 HeadStarts", panel.giftLabel.text);
		Assert.InRange(panel.giftBar.fillAmount, 0, 0.02f);

		Game.Click("Home");
		Assert.False(panel.gameObject.activeSelf);
		Assert.Equal(1, HUDControl.MenuActive);
	}

	[Fact]
	public void QuestPanelAddsTheRunPaysACompletedQuestAndOpensTheNext()
	{
		Game.Run();
		Game.RideTo(8, 17);
		PlayerStatistics.updateValue("Run_Coins", true, 500, true);
		PlayerStatistics.updateValue("Total_CollectiblesCollected", 8);
		PlayerStatistics.updateValue("Total_Score", 1000);
		float coins = Game.Stat("Run_Coins");
		Game.WaitFor("Panel_EndQuest");
		Assert.Equal(1000 + (int)Game.Stat("Run_Score"), Game.Stat("Total_Score"));
		Assert.True(OpenQuest.isCompleted);

		Game.WaitFor("Next");
		EndPanelQuestSystem quests = Game.Find<EndPanelQuestSystem>();
		Assert.Equal(2, Game.Stat("User_Level"));
		Assert.Equal(1, OpenQuest.questID);
		Assert.Equal("Quest 2", quests.questID.text);

		Game.Click("Next");
		Engine.Run(1);
		Assert.False(quests.gameObject.activeSelf);
		Assert.True(Game.Find<HUDControl>().Panel_Stats.activeSelf);
		Assert.Equal(coins, Game.Stat("User_Coins"));
	}
}
