/*
 * Checks the menu screens by clicking named buttons and reading the labels, active flags and stats
 * they leave. The quest and challenge panels follow OpenQuest and PlayerStatistics, so a stat
 * changed straight through PlayerStatistics.updateValue shows on a label without any click. The
 * store, egg and selection tests spend coins set just before the click, and timed Engine.Run steps
 * let panels finish opening or closing before the next click lands, since a click on a panel still
 * in motion would miss.
 */
using System.Linq;
using QuavaRix.QuestSystem;
using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

/// <summary>The screens: quests, challenges, store, eggs, selection, stats, menus and sound.</summary>
public class ScreenTests
{
	[Fact]
	public void QuestsPanelShowsTheQuestAndSkipsChallengesForRisingCoins()
	{
		Game.MainLevel();
		// The four-argument update also moves Total_Run_Coins, which the first challenge counts,
		// so the box reads 120/500.
		PlayerStatistics.updateValue("Run_Coins", true, 120, true);
		Game.Click("Quests");
		QuestsGuiSystem panel = Game.Find<QuestsGuiSystem>();
		Assert.Equal("Quest 1", panel.questID.text);
		Assert.Equal("Coins", panel.challengeboxes[0].transform.FindChild("Title").GetComponent<UILabel>().text);
		Assert.Equal("Collect 500 coins in total", panel.challengeboxes[0].transform.FindChild("Info").GetComponent<UILabel>().text);
		Assert.Equal("120/500", panel.challengeboxes[0].transform.FindChild("Progress").GetComponent<UILabel>().text);
		// A first skip costs 1,000 coins.
		Assert.Equal("1,000", panel.costs[0].text);

		PlayerStatistics.updateValue("User_Coins", 6500);
		// Skip prices rise by 1,000 each time: 6,500 − 1,000 = 5,500, then 2,000 and 3,000 more
		// leave 500, and the third skip completes the quest.
		Game.Click("0");
		Assert.Equal(5500, Game.Stat("User_Coins"));
		Assert.Equal("2,000", panel.costs[0].text);
		// A skipped challenge is covered by its hider.
		Assert.True(panel.hiders[0].activeSelf);
		Game.Click("1");
		Game.Click("2");
		Assert.Equal(500, Game.Stat("User_Coins"));
		Assert.True(OpenQuest.isCompleted);
		// Closed before the quest goes on, it goes on when the panel is opened again
		Game.Click("CloseQuests");
		Engine.Run(2.5f);
		Assert.Equal(0, OpenQuest.questID);
		Game.Click("Quests");
		Engine.Run(2.5f);
		// Quest 2 opens, the user level rises to 2, and the skip price starts again at 1,000.
		Assert.Equal(1, OpenQuest.questID);
		Assert.Equal("Quest 2", panel.questID.text);
		Assert.Equal(2, Game.Stat("User_Level"));
		Assert.Equal("1,000", panel.costs[0].text);

		// With only 500 coins the 1,000 skip is refused, so the coins and the challenge stay as
		// they were.
		Game.Click("0");
		Assert.Equal(500, Game.Stat("User_Coins"));
		Assert.False(OpenQuest._challenges[0].completed);
	}

	[Fact]
	public void ChallengesShowDuringTheRunAndThePauseShowsTheQuestSummary()
	{
		Game.MainLevel();
		ChallengesGuiSystem challenges = Game.Find<ChallengesGuiSystem>();
		Game.Click("FastPlay");
		// The in-run box puts a space after the slash, unlike the quests panel, and the full text
		// appends the progress in brackets.
		Assert.Equal("0/ 500", challenges.infos[0].text);
		PlayerStatistics.updateValue("Run_Coins", true, 200, true);
		Assert.Equal("200/ 500", challenges.infos[0].text);
		Assert.Equal("Collect 500 coins in total(200/500)", challenges.fullInfos[0].text);
		PlayerStatistics.updateValue("Total_Score", 1000);
		// Total_Score 1000 completes the second challenge, so its box hides and the third box sits
		// at y = −50.
		Assert.False(challenges.challengeboxes[1].activeSelf);
		Assert.Equal(-50, challenges.challengeboxes[2].transform.localPosition.y);

		Engine.Run(2);
		// The pause summary titles the open quest and ticks only the completed second challenge.
		Game.Click("Pause");
		ChallengesGuiTruck summary = Game.Find<ChallengesGuiTruck>();
		Assert.Equal("Quest 1", summary.title.text);
		Assert.True(summary.checks[1].activeSelf);
		Assert.False(summary.checks[0].activeSelf);
	}
}

public class StoreTests
{
	[Fact]
	public void StoreSellsForCoinsLocksByLevelUpgradesToMaxAndAnswersLivePurchasesUnpaid()
	{
		Game.MainLevel();
		PlayerStatistics.updateValue("User_Coins", 1200);
		Game.Click("HQ");
		HQSystem store = Game.Find<HQSystem>();
		// Coins show with a thousands separator; at level 1 DoubleCoins is localized as needlevel
		// and cannot be clicked.
		Assert.Equal("1,200", store.userCoins.text);
		Assert.Equal("Level: 1", store.userLevel.text);
		Assert.Equal("needlevel", store.DoubleCoins.GetComponentsInChildren<UILocalize>(true)[0].key);
		Assert.False(Program.Click("DoubleCoins"));

		Game.Click("buy_ghosting");
		// A ghosting costs 1,000: 1,200 − 1,000 = 200, and the stock goes from 10 to 11.
		Assert.Equal(200, Game.Stat("User_Coins"));
		Assert.Equal(11, Game.Stat("User_Ghostings"));
		// Buying rockets with 200 coins changes nothing.
		Game.Click("buy_rockets");
		Assert.Equal(200, Game.Stat("User_Coins"));
		Assert.Equal(0, Game.Stat("User_Rockets"));

		// Level 2 opens DoubleCoins, and glide level 5 is one step below the top.
		PlayerStatistics.updateValue("User_Level", 2);
		PlayerStatistics.updateValue("Glide_Level", 5);
		PlayerStatistics.updateValue("User_Coins", 40000);
		Game.Click("openUpgrades");
		// The short wait lets the upgrades view open before the click.
		Engine.Run(0.1f);
		Game.Click("upgrade_glide");
		Assert.Equal(6, Game.Stat("Glide_Level"));
		Assert.Equal(1, Game.Stat("Total_Maxed_Upgrades"));
		// Glide 6 is the maximum: the button reads MAX, Total_Maxed_Upgrades counts it, and
		// DoubleCoins now reads getit.
		Assert.Equal("MAX", store.buy_upg_glide.text);
		Assert.Equal("getit", store.DoubleCoins.GetComponentsInChildren<UILocalize>(true)[0].key);
		Game.Click("upgrade_glide");
		// By the time the maximum notice shows, all 40,000 coins are gone, and the extra click
		// buys nothing.
		Assert.Equal(0, Game.Stat("User_Coins"));
		Engine.Run(3);
		Assert.Contains("Notification: Info: Power at its maximum", Game.Log);

		Game.Click("goBack");
		Engine.Run(0.1f);
		Game.Click("DoubleCoins");
		Game.Click("purchaseCoinsTier3");
		Game.Click("RestoreTransactions");
		// Live purchases go unpaid here: restoring logs the double-coins SKU as not paid,
		// IAP_Double_Coins reads 1 and the coins stay at 0.
		Assert.Contains("Billing: com.obveno.quavarix.doublecoins not paid", Game.Log);
		Assert.Equal(1, Game.Stat("IAP_Double_Coins"));
		Assert.Equal(0, Game.Stat("User_Coins"));
	}

	[Fact]
	public void StoreRules_VideoRewardOnlyForAWatchedVideo_EggsOpenOrAnAdIsAsked()
	{
		Game.MainLevel();
		Game.Click("HQ");
		HQSystem store = Game.Find<HQSystem>();
		// The video button does nothing until a rewarded video is given, and the store must be
		// reopened after 0.6 s to show it.
		Assert.False(Program.Click("VideoAdButton"));
		AdColony.GiveVideo("rewardedVideo");
		Game.Click("CloseHQ");
		Engine.Run(0.6f);
		Game.Click("HQ");
		Assert.Equal("Video available", store.ADlabel.text);
		Game.Click("VideoAdButton");
		// Watching the video pays 300 coins.
		Assert.Equal(300, Game.Stat("User_Coins"));

		Game.Click("openEgg");
		// With no eggs the egg panel stays shut; two eggs let it open.
		Assert.False(store.eggSurprise.activeSelf);
		PlayerStatistics.updateValue("User_Eggs", 2);
		Game.Click("openEgg");
		Assert.True(store.eggSurprise.activeSelf);
	}
}

public class EggAndSelectionTests
{
	/// <summary>The egg surprise's chances, all on the prize of that name.</summary>
	static void Sure(eggSurpriseLogic eggs, string prize)
	{
		// The chances follow the order of the figures: 100 for the named prize and 0 for the rest,
		// so each draw is known in advance.
		eggs.chances = eggs.figures.Select(f => f.name == prize ? 100 : 0).ToArray();
	}

	[Fact]
	public void EachEggSpendsOneAndPaysItsPrizeThenThePanelCloses()
	{
		Game.MainLevel();
		PlayerStatistics.updateValue("User_Eggs", 2);
		Game.Click("HQ");
		eggSurpriseLogic eggs = Game.Find<HQSystem>().eggSurpScript;
		Game.Click("openEgg");
		Assert.Equal("2", eggs.eggCount.text);

		Sure(eggs, "c11");
		Game.Click("TapEgg");
		Assert.Equal(1, Game.Stat("User_Eggs"));
		// Prize c11 pays 1,000 coins, names itself on the label and places one figure in the
		// holder.
		Assert.Equal(1000, Game.Stat("User_Coins"));
		Assert.Equal("+1000 Coins", eggs.collectName.text);
		Assert.Equal(1, eggs.figureHolder.transform.childCount);
		Engine.Run(1.5f);
		Sure(eggs, "c16");
		Game.Click("TapEgg");
		Assert.Equal(0, Game.Stat("User_Eggs"));
		// Prize c16 brings the hearts to 8, and both taps are counted in Total_EggsOpen.
		Assert.Equal(8, Game.Stat("User_Hearts"));
		Assert.Equal(2, Game.Stat("Total_EggsOpen"));
		// A tap after the last egg, before the panel closes, opens nothing
		Engine.Run(1.5f);
		Game.Click("TapEgg");
		Assert.Equal(0, Game.Stat("User_Eggs"));
		Assert.Equal(2, Game.Stat("Total_EggsOpen"));
		Engine.Run(5);
		// Five seconds later the panel has closed itself.
		Assert.False(eggs.gameObject.activeSelf);
	}

	[Fact]
	public void CentredItemsShowTheirDetailsAndClicksBuySelectOrWarn()
	{
		Game.MainLevel();
		Game.Click("Characters");
		characterSelection selection = Game.Find<characterSelection>();
		Game.Click("c3");
		Engine.Run(0.5f);
		// Centring c3 fills in its title, its info, the 0/2 veil-collect condition and the 5,000
		// price.
		Assert.Equal("Veil", selection.Char_Title.text);
		Assert.Equal("Veiled and fast", selection.Char_Info.text);
		Assert.Equal("0/2", selection.Char_Condition2.text);
		Assert.Equal("5,000", selection.Char_Price.text);

		Game.Click("clickCenteredCharacter");
		Engine.Run(0.1f);
		// The first centred click only warns, because the condition is unmet.
		Assert.Contains("Notification: Warning: Requirements not met", Game.Log);
		PlayerStatistics.updateValue("Total_VeilCollects", 2);
		Game.Click("clickCenteredCharacter");
		// With the condition met but no coins, the character stays unbought at 0.
		Assert.Equal(0, Game.Stat("Character_c3"));
		PlayerStatistics.updateValue("User_Coins", 5000);
		Game.Click("clickCenteredCharacter");
		// With 5,000 coins the click buys it: the value 1 means owned.
		Assert.Equal(1, Game.Stat("Character_c3"));
		Assert.Equal(0, Game.Stat("User_Coins"));
		Game.Click("clickCenteredCharacter");
		// A click on an owned item selects it: c3 becomes 2, c1 falls back to 1 and User_Cur_Char
		// becomes 3.
		Assert.Equal(2, Game.Stat("Character_c3"));
		Assert.Equal(1, Game.Stat("Character_c1"));
		Assert.Equal(3, Game.Stat("User_Cur_Char"));

		PlayerStatistics.updateValue("User_Coins", 500);
		Game.Click("b6");
		Engine.Run(0.5f);
		Game.Click("clickCenteredBike");
		Game.Click("clickCenteredBike");
		// Bike b6 costs no more than 500: the first click buys it, the second selects it, b1 falls
		// back to owned, and the rider's animType becomes 2.
		Assert.Equal(2, Game.Stat("Bike_b6"));
		Assert.Equal(1, Game.Stat("Bike_b1"));
		Assert.Equal(2, Game.Find<ghostControler>().animType);
	}

	[Fact]
	public void ADoubleTapGhostsTheRiderAndSlowsTheWorldUntilTheGhostTimerEnds()
	{
		ghostControler rider = Game.Run();
		WorldMovement.Speed = 25;
		PlayerStatistics.updateValue("Collectible_Ghosting_Level", 6);
		EasyTouch.Raise("doubletap");
		// A double tap spends a ghosting (10 to 9), fills the ghost timer, slows the world from 25
		// to 20 and sets userLevel to 2.
		Assert.Equal(1, rider.is_Ghost);
		Assert.Equal(9, Game.Stat("User_Ghostings"));
		Assert.Equal(1, Game.Stat("Run_Chostings"));
		Assert.True(Game.Find<ClickableCollectiblesLogic>().GhostTimer.fillAmount > 0.95f);
		Assert.Equal(20, WorldMovement.Speed);
		Assert.Equal(2, WorldMovement.userLevel);
		// Forty seconds outlast the ghost timer, so both effects are undone.
		Engine.Run(40);
		Assert.Equal(0, rider.is_Ghost);
		Assert.Equal(1, WorldMovement.userLevel);
	}
}

public class StatsMenuSoundTests
{
	[Fact]
	public void StatsListShowsCategoriesAndFormattedValuesAndClosingClearsIt_DebugOverlayCountsCoins()
	{
		Game.MainLevel();
		PlayerStatistics.updateValue("Total_Score", 12345.6f);
		Game.Click("openPanelOptions");
		Game.Click("createList");
		Transform grid = Game.Find<StatsGUISystem>().statsGrid.transform;
		Assert.Equal("Totals", grid.GetChild(0).GetChild(0).GetChild(0).GetComponent<UILabel>().text);
		Assert.Equal("Total score", grid.GetChild(2).GetChild(0).GetChild(0).GetComponent<UILabel>().text);
		// 12,345.6 is rounded and grouped as 12,346; the Totals header is child 0, child 1 sits at
		// y = −50, and Total score is child 2.
		Assert.Equal("12,346", grid.GetChild(2).GetChild(0).GetChild(1).GetComponent<UILabel>().text);
		Assert.Equal(-50, grid.GetChild(1).localPosition.y);
		Game.Click("closePanelOptions");
		Engine.Frame(1 / 30f);
		// Closing the panel empties the grid after one frame.
		Assert.Equal(0, grid.childCount);

		// Coins_Gathered is static, so it is zeroed before the run the overlay counts.
		Statistics.Coins_Gathered = 0;
		Game.Click("FastPlay");
		Engine.Run(2);
		Game.RideTo(1, 11);
		Statistics overlay = Game.Find<Statistics>();
		// The coin label is the run's coin count followed by " C", and the meters label lags
		// Run_Distance by less than one metre.
		Assert.Equal(Game.Stat("Run_Coins") + " C", overlay.coinsLabel.text);
		Assert.InRange(float.Parse(overlay.metersLabel.text), Game.Stat("Run_Distance") - 1, Game.Stat("Run_Distance"));
	}

	[Fact]
	public void MenusPausePanelsPopupsOffersAndQuit()
	{
		Game.MainLevel();
		HUDControl hud = Game.Find<HUDControl>();
		Engine.Run(2);
		// Two seconds in, the orientation popup is up, and closing it brings the info popup 1.5 s
		// later.
		Assert.True(hud.Panel_OrientationPop.activeSelf);
		Game.Click("closeTheOrientationPopup");
		Engine.Run(1.5f);
		Assert.True(hud.Panel_InfoPop.activeSelf);
		AdsSystem.Instance.BuildPlatform = AdsSystem.platform.GooglePlay;
		AdsSystem.Instance.Offers.Add(new[] { "Coins", "500" });
		Game.Click("closeTheInfoPopup");
		// With the build set to Google Play and one coin offer queued, closing the info popup
		// redeems it: 500 coins, the offer text, and an empty queue.
		Assert.Equal(500, Game.Stat("User_Coins"));
		Assert.Equal("As an [de3723]appgratis[-] user, you have earned 500 free Coins!", hud.OfferText.text);
		Assert.Empty(AdsSystem.Instance.Offers);

		Game.Click("HQ");
		// MenuActive is 0 while the store is open and 1 back on the menu.
		Assert.Equal(0, HUDControl.MenuActive);
		Assert.True(hud.Panel_HQ.activeSelf);
		Game.Click("CloseHQ");
		Assert.Equal(1, HUDControl.MenuActive);
		Engine.Run(0.6f);
		Game.Click("openFriendsPanel");
		// Without a connection, the friends button shows the no-connection panel.
		Assert.True(hud.Panel_NoConnection.activeSelf);
		Game.Click("CloseNoConnection");
		Game.Click("openVRChallenges");
		Assert.True(hud.Panel_VRChallenges.activeSelf);
		Game.Click("closeVRChallenges");
		Engine.Run(0.6f);
		Game.Click("showPanel_Credits");
		Assert.True(hud.Panel_Credits.activeSelf);
		Game.Click("CloseCredits");
		Assert.False(hud.Panel_Credits.activeSelf);

		Game.Click("FastPlay");
		Engine.Run(2);
		Game.Click("Pause");
		// Pause stops the world and drops timeScale to near zero, and Resume puts it back to 1.
		Assert.Equal(1, WorldMovement.timeStopped);
		Assert.True(Time.timeScale < 0.01f);
		Game.Click("Resume");
		Assert.Equal(0, WorldMovement.timeStopped);
		Assert.Equal(1, Time.timeScale);

		hud.OpenMenu_GUI();
		Engine.Press(KeyCode.Escape);
		Engine.Frame(1 / 30f);
		// Escape on the menu opens the exit dialog; Select2 dismisses it, and Select1 asks the
		// engine to quit.
		Assert.Contains("Dialog: Exit Game", Game.Log);
		Game.Click("Select2");
		Assert.False(Engine.QuitRequested);
		Engine.Press(KeyCode.Escape);
		Engine.Frame(1 / 30f);
		Game.Click("Select1");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void SoundsPlayOnTheListenerAtTheOptionVolumeAndTheSourcesFollowTheGame()
	{
		Game.MainLevel();
		AudioSource listener = Camera.main.GetComponent<AudioSource>();
		AudioSystem.PlaySound("whoosh2", false, 0);
		// PlaySound plays on the camera's listener source, whose Played list records clip names in
		// order.
		Assert.Equal("whoosh2", listener.Played[listener.Played.Count - 1]);
		AudioSystem sound = AudioSystem.Instance;
		AudioSystem.Mute(true);
		// Mute turns off the music and bike sources, and unmuting turns them on again.
		Assert.False(sound.musicAudioSource.enabled);
		Assert.False(sound.bikeAudioSource.enabled);
		AudioSystem.Mute(false);
		Assert.True(sound.musicAudioSource.enabled);
		Assert.True(sound.bikeAudioSource.enabled);
		int played = listener.Played.Count;
		Game.Click("openPanelOptions");
		Game.Click("toggleSound");
		Assert.False(sound.musicAudioSource.enabled);
		// With the sound option off, PlaySound returns null and nothing is played.
		Assert.Null(AudioSystem.PlaySound("Jump", false, 0));
		Assert.Equal(played, listener.Played.Count);
		Game.Click("toggleSound");
		Assert.True(sound.musicAudioSource.enabled);

		AudioSystem.crankUpSiren(true);
		// Starting the siren plays each siren source once, and stopping it takes the back source
		// to volume 0.
		Assert.Single(sound.sirenAudioSource.Played);
		Assert.Single(sound.sirenBackAudioSource.Played);
		AudioSystem.crankUpSiren(false);
		Assert.Equal(0, sound.sirenBackAudioSource.volume);

		WorldMovement.Speed = 40;
		WorldMovement.timeStopped = 0;
		AudioSystem.RevBike(1f, true);
		Engine.Run(2);
		// At speed 40 with the world moving, two seconds of revving settle the bike pitch between
		// 1.15 and 1.25.
		Assert.InRange(sound.bikeAudioSource.pitch, 1.15f, 1.25f);
		AudioSystem.playNitro();
		Assert.Single(sound.nitroAudioSource.Played);

	}
}
