/*
 * Covers start-up, saving and quest progress: the loader scene, the first-run language, reset, the
 * save rules, and how stat updates complete challenges and quests. Each test begins from
 * Game.Fresh. Several write the save, reset memory with defaultData or Reset, then read the save
 * back, so a value that survives can only have come from the save. Event handlers and the static
 * language settings are removed or restored in finally blocks so that other tests do not see them.
 */
using System.Collections.Generic;
using QuavaRix.QuestSystem;
using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

public class StartAndProgressTests
{
	[Fact]
	public void LoaderBringsBackSavedStatsAndOpensTheMainLevel()
	{
		Game.Fresh();
		PlayerStatistics.updateValue("User_Coins", 1234);
		PlayerStatistics.updateValue("firstpopup", 1);
		PlayerStatistics.SerializeStatistics();
		// Coins are saved and memory is reset to the defaults, so 1234 after loading shows the
		// loader read the save; Levels.Install registers the scenes before the load.
		PlayerStatistics.defaultData();
		Levels.Install();

		Application.LoadLevel("loader");
		UILabel comments = GameObject.Find("LoaderText").GetComponent<UILabel>();
		Engine.Run(0.6f);
		// After 0.6 s and one more frame the loader text has been filled in.
		Engine.Frame(1 / 30f);

		Assert.NotEqual("", comments.text);
		Engine.Run(1);
		Assert.Equal("mainscene", Application.loadedLevelName);
		Assert.NotNull(Game.Find<HUDControl>());
		Assert.Equal(1234, Game.Stat("User_Coins"));
	}

	[Fact]
	public void FirstRunTakesTheSystemLanguage()
	{
		Game.Fresh();
		Application.systemLanguage = SystemLanguage.Spanish;
		Levels.Install();
		try
		{
			Application.LoadLevel("loader");
			// With no save, the loader takes the system language: Spanish is stored as
			// Option_Language 1.
			Assert.Equal(1, Game.Stat("Option_Language"));
			Assert.Equal("Spanish", Localization.language);
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
			Localization.language = "English";
		}
	}

	[Fact]
	public void ResetKeepsPurgeCountLeagueAndFirstPopupAndOpensTheFirstQuest()
	{
		Game.Fresh();
		PlayerStatistics.updateValue("purgeTimes", 2);
		PlayerStatistics.updateValue("The_League", 3);
		PlayerStatistics.updateValue("firstpopup", 1);
		PlayerStatistics.updateValue("User_Coins", 500);
		OpenQuest.Reset(4);

		PlayerStatistics.ResetStatistics();

		// Reset keeps purgeTimes and adds one (2 to 3), keeps The_League and firstpopup, clears
		// the coins and reopens the first quest; reading the save back shows the reset was saved
		// too.
		Assert.Equal(3, Game.Stat("purgeTimes"));
		Assert.Equal(3, Game.Stat("The_League"));
		Assert.Equal(1, Game.Stat("firstpopup"));
		Assert.Equal(0, Game.Stat("User_Coins"));
		Assert.Equal(0, OpenQuest.questID);
		PlayerStatistics.defaultData();
		PlayerStatistics.DeserializeStatistics();
		Assert.Equal(3, Game.Stat("purgeTimes"));
	}

	[Fact]
	public void SaveRules_UnknownKeysRefused_MissingSaveKeepsDefaults_CompletedQuestStaysComplete()
	{
		Game.Fresh();
		// An unknown key is refused with −1 and reads back as −1.
		Assert.Equal(-1, PlayerStatistics.updateValue("No_Such_Stat", 5));
		Assert.Equal(-1, Game.Stat("No_Such_Stat"));

		PlayerStatistics.updateValue("User_Coins", 99);
		// Game.Fresh leaves no save, so loading returns false and leaves the 99 in memory.
		Assert.False(PlayerStatistics.DeserializeStatistics());
		Assert.Equal(99, Game.Stat("User_Coins"));

		OpenQuest.Reset(0);
		// Quest 1's three challenges: 500 coins in total, a score of 1000 and eight collectibles.
		PlayerStatistics.updateValue("Run_Coins", true, 500, true);
		PlayerStatistics.updateValue("Total_Score", 1000);
		PlayerStatistics.updateValue("Total_CollectiblesCollected", 8);
		Assert.True(OpenQuest.isCompleted);
		OpenQuest.SerializeOpenQuest();
		OpenQuest.Reset(0);
		OpenQuest.DeserializeOpenQuest();
		// Completion survives a save, a reset and a reload.
		Assert.True(OpenQuest.isCompleted);
	}

	[Fact]
	public void StatChangesCompleteChallengesAndTheQuestThenTheNextQuestOpens()
	{
		Game.Fresh();
		List<string> completed = new List<string>();
		int questDone = -1;
		System.Action<ChallengeItem> onChallenge = c => completed.Add(c.statistic);
		System.Action<int> onQuest = q => questDone = q;
		OpenQuest.OnChallengeComplete += onChallenge;
		OpenQuest.OnQuestComplete += onQuest;
		try
		{
			PlayerStatistics.updateValue("Run_Coins", true, 499, true);
			Assert.Empty(completed);
			// 499 coins complete nothing; one more reaches 500 and raises OnChallengeComplete with
			// the Total_Run_Coins statistic.
			PlayerStatistics.updateValue("Run_Coins", true, 1, true);
			Assert.Equal(new[] { "Total_Run_Coins" }, completed);
			PlayerStatistics.updateValue("Total_Score", 1000);
			PlayerStatistics.updateValue("Total_CollectiblesCollected", 8);
			// OnQuestComplete receives 0, the index of the first quest.
			Assert.Equal(0, questDone);

			PlayerStatistics.updateValue("Run_Coins", 120);
			Assert.True(OpenQuest.openNextQuest());
			Assert.Equal(1, OpenQuest.questID);
			// isChallenged gives the target while it is unmet and 0 once it is met: quest 2 asks
			// for 300 Run_Coins, so the 120 set before it leaves 300 reported.
			Assert.Equal(300, OpenQuest.isChallenged("Run_Coins"));
			PlayerStatistics.updateValue("Run_Coins", 300);
			Assert.Equal(0, OpenQuest.isChallenged("Run_Coins"));
		}
		finally
		{
			OpenQuest.OnChallengeComplete -= onChallenge;
			OpenQuest.OnQuestComplete -= onQuest;
		}
	}

	[Fact]
	public void QuestRules_TotalsFollowAddAndReplace_BaselinesDependOnTheStat_LastQuestStays()
	{
		Game.Fresh();
		PlayerStatistics.updateValue("Run_Coins", true, 30, true);
		PlayerStatistics.updateValue("Run_Coins", true, 50, false);
		// Adding 30 and then setting 50 leaves both Run_Coins and its total at 50, so the total
		// moves by the same change each time (+30, then +20).
		Assert.Equal(50, Game.Stat("Run_Coins"));
		Assert.Equal(50, Game.Stat("Total_Run_Coins"));

		// Quest 5 counts Total_Run_Coins from where it stands when the quest opens.
		PlayerStatistics.updateValue("Total_Run_Coins", 1000);
		OpenQuest.Reset(4);
		PlayerStatistics.updateValue("Total_Run_Coins", 2499);
		// From a baseline of 1,000, a total of 2,499 has gained 1,499 of the 1,500 asked, so the
		// target is still reported; 2,500 meets it.
		Assert.Equal(1500, OpenQuest.isChallenged("Total_Run_Coins"));
		PlayerStatistics.updateValue("Total_Run_Coins", 2500);
		Assert.Equal(0, OpenQuest.isChallenged("Total_Run_Coins"));

		OpenQuest.Reset(QuestManager.quests.Count - 1);
		for (int i = 0; i < 3; i++) OpenQuest.forceCompleteChallenge(i);
		Assert.True(OpenQuest.isCompleted);
		// On the last quest, completing all three challenges finishes it, but openNextQuest
		// returns false and the quest stays open.
		Assert.False(OpenQuest.openNextQuest());
		Assert.Equal(QuestManager.quests.Count - 1, OpenQuest.questID);
	}
}
