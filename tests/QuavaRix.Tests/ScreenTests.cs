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
		PlayerStatistics.updateValue("Run_Coins", true, 120, true);
		Game.Click("Quests");
		QuestsGuiSystem panel = Game.Find<QuestsGuiSystem>();
		Assert.Equal("Quest 1", panel.questID.text);
		Assert.Equal("Coins", panel.challengeboxes[0].transform.FindChild("Title").GetComponent<UILabel>().text);
		Assert.Equal("Collect 500 coins in total", panel.challengeboxes[0].transform.FindChild("Info").GetComponent<UILabel>().text);
		Assert.Equal("120/500", panel.challengeboxes[0].transform.FindChild("Progress").GetComponent<UILabel>().text);
		Assert.Equal("1,000", panel.costs[0].text);

		PlayerStatistics.updateValue("User_Coins", 6500);
		Game.Click("0");
		Assert.Equal(5500, Game.Stat("User_Coins"));
		Assert.Equal("2,000", panel.costs[0].text);
		Assert.True(panel.hiders[0].activeSelf);
		Game.Click("1");
		Game.Click("2");
		Assert.Equal(500, Game.Stat("User_Coins"));
		Assert.True(OpenQuest.isCompleted);
		Engine.Run(2.5f);
		Assert.Equal(1, OpenQuest.questID);
		Assert.Equal("Quest 2", panel.questID.text);
		Assert.Equal(2, Game.Stat("User_Level"));
		Assert.Equal("1,000", panel.costs[0].text);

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
		Assert.Equal("0/ 500", challenges.infos[0].text);
		PlayerStatistics.updateValue("Run_Coins", true, 200, true);
		Assert.Equal("200/ 500", challenges.infos[0].text);
		Assert.Equal("Collect 500 coins in total(200/500)", challenges.fullInfos[0].text);
		PlayerStatistics.updateValue("Total_Score", 1000);
		Assert.False(challenges.challengeboxes[1].activeSelf);
		Assert.Equal(-50, challenges.challengeboxes[2].transform.localPosition.y);

		Engine.Run(2);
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
		Assert.Equal("1,200", store.userCoins.text);
		Assert.Equal("Level: 1", store.userLevel.text);
		Assert.Equal("needlevel", store.DoubleCoins.GetComponentsInChildren<UILocalize>(true)[0].key);
		Assert.False(store.DoubleCoins.collider.enabled);

		store.buy_ghosting();
		Assert.Equal(200, Game.Stat("User_Coins"));
		Assert.Equal(11, Game.Stat("User_Ghostings"));
		store.buy_rockets();
		Assert.Equal(200, Game.Stat("User_Coins"));
		Assert.Equal(0, Game.Stat("User_Rockets"));

		PlayerStatistics.updateValue("User_Level", 2);
		PlayerStatistics.updateValue("Glide_Level", 5);
		PlayerStatistics.updateValue("User_Coins", 40000);
		store.upgrade_glide();
		Assert.Equal(6, Game.Stat("Glide_Level"));
		Assert.Equal(1, Game.Stat("Total_Maxed_Upgrades"));
		Assert.Equal("MAX", store.buy_upg_glide.text);
		Assert.Equal("getit", store.DoubleCoins.GetComponentsInChildren<UILocalize>(true)[0].key);
		store.upgrade_glide();
		Assert.Equal(0, Game.Stat("User_Coins"));
		Engine.Run(3);
		Assert.Contains("Notification: Info: Power at its maximum", Game.Log);

		store.doubleCoins();
		store.purchaseCoinsTier3();
		store.RestoreTransactions();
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
		store.playVideoAd();
		Assert.Equal(0, Game.Stat("User_Coins"));
		AdColony.GiveVideo("rewardedVideo");
		store.checkButtonStates();
		Assert.Equal("Video available", store.ADlabel.text);
		store.playVideoAd();
		Assert.Equal(300, Game.Stat("User_Coins"));

		store.eggSurprise.SetActive(false);
		store.openEgg();
		Assert.False(store.eggSurprise.activeSelf);
		PlayerStatistics.updateValue("User_Eggs", 2);
		store.openEgg();
		Assert.True(store.eggSurprise.activeSelf);
	}
}

public class EggAndSelectionTests
{
	[Fact]
	public void EachEggSpendsOneAndPaysItsPrizeThenThePanelCloses()
	{
		Game.MainLevel();
		PlayerStatistics.updateValue("User_Eggs", 2);
		eggSurpriseLogic eggs = Levels.Screen<eggSurpriseLogic>("EggSurprise");
		eggs.figures = new[] { GameObject.Prefab("c11"), GameObject.Prefab("c16") };
		eggs.chances = new[] { 100, 0 };
		eggs.gameObject.SetActive(true);
		eggs.eggsToOpen = 2;
		eggs.recountEggs();
		Assert.Equal("2", eggs.eggCount.text);

		eggs.clickOpenEgg();
		Assert.Equal(1, Game.Stat("User_Eggs"));
		Assert.Equal(1000, Game.Stat("User_Coins"));
		Assert.Equal("+1000 Coins", eggs.collectName.text);
		Assert.Equal(1, eggs.figureHolder.transform.childCount);
		Engine.Run(1.5f);
		eggs.chances = new[] { 0, 100 };
		eggs.clickOpenEgg();
		Assert.Equal(0, Game.Stat("User_Eggs"));
		Assert.Equal(8, Game.Stat("User_Hearts"));
		Assert.Equal(2, Game.Stat("Total_EggsOpen"));
		Engine.Run(6.5f);
		Assert.False(eggs.gameObject.activeSelf);
	}

	static characterSelection Centre(UICenterOnChild list, string id)
	{
		GameObject item = new GameObject(id);
		item.transform.parent = list.transform;
		list.CenterOn(item.transform);
		Engine.Run(0.5f);
		return Game.Find<characterSelection>();
	}

	[Fact]
	public void CentredItemsShowTheirDetailsAndClicksBuySelectOrWarn()
	{
		Game.MainLevel();
		characterSelection selection = Game.Find<characterSelection>();
		Centre(selection.CharactersList, "c3");
		Assert.Equal("Veil", selection.Char_Title.text);
		Assert.Equal("Veiled and fast", selection.Char_Info.text);
		Assert.Equal("0/2", selection.Char_Condition2.text);
		Assert.Equal("5,000", selection.Char_Price.text);

		selection.clickCenteredCharacter();
		Engine.Run(0.1f);
		Assert.Contains("Notification: Warning: Requirements not met", Game.Log);
		PlayerStatistics.updateValue("Total_VeilCollects", 2);
		selection.clickCenteredCharacter();
		Assert.Equal(0, Game.Stat("Character_c3"));
		PlayerStatistics.updateValue("User_Coins", 5000);
		selection.clickCenteredCharacter();
		Assert.Equal(1, Game.Stat("Character_c3"));
		Assert.Equal(0, Game.Stat("User_Coins"));
		selection.clickCenteredCharacter();
		Assert.Equal(2, Game.Stat("Character_c3"));
		Assert.Equal(1, Game.Stat("Character_c1"));
		Assert.Equal(3, Game.Stat("User_Cur_Char"));

		PlayerStatistics.updateValue("User_Coins", 500);
		Centre(selection.BikesList, "b6");
		selection.clickCenteredBike();
		selection.clickCenteredBike();
		Assert.Equal(2, Game.Stat("Bike_b6"));
		Assert.Equal(1, Game.Stat("Bike_b1"));
		Assert.Equal(2, Game.Find<ghostControler>().animType);
	}

	[Fact]
	public void GhostModeSlowsTheWorldAndUnGhostRestoresIt()
	{
		ghostControler rider = Game.Run();
		characterSelection selection = Game.Find<characterSelection>();
		WorldMovement.Speed = 25;
		selection.GoGhost();
		Assert.Equal(1, rider.is_Ghost);
		Assert.Equal(20, WorldMovement.Speed);
		Assert.Equal(2, WorldMovement.userLevel);
		selection.unGhost();
		Assert.Equal(0, rider.is_Ghost);
		Assert.Equal(25, WorldMovement.Speed);
		Assert.Equal(1, WorldMovement.userLevel);
	}
}

public class StatsMenuSoundTests
{
	static GameObject Row(string name)
	{
		GameObject row = GameObject.Prefab(name);
		GameObject inner = new GameObject("Row");
		inner.transform.parent = row.transform;
		foreach (string label in new[] { "Name", "Value" })
		{
			GameObject go = new GameObject(label);
			go.transform.parent = inner.transform;
			go.AddComponent<UILabel>();
		}
		return row;
	}

	[Fact]
	public void StatsListShowsCategoriesAndFormattedValuesAndClosingClearsIt_DebugOverlayCountsCoins()
	{
		Game.MainLevel();
		PlayerStatistics.updateValue("Total_Score", 12345.6f);
		StatsGUISystem stats = Levels.Screen<StatsGUISystem>("StatsPanel");
		stats.StatsList = Resources.Load("StatsList", typeof(TextAsset)) as TextAsset;
		stats.statPrefab = Row("stat");
		stats.categPrefab = Row("category");
		stats.gameObject.SetActive(true);
		stats.createList();
		Transform grid = stats.statsGrid.transform;
		Assert.Equal("Totals", grid.GetChild(0).GetChild(0).GetChild(0).GetComponent<UILabel>().text);
		Assert.Equal("Total score", grid.GetChild(2).GetChild(0).GetChild(0).GetComponent<UILabel>().text);
		Assert.Equal("12,346", grid.GetChild(2).GetChild(0).GetChild(1).GetComponent<UILabel>().text);
		Assert.Equal(-50, grid.GetChild(1).localPosition.y);
		stats.gameObject.SetActive(false);
		Engine.Frame(1 / 30f);
		Assert.Equal(0, grid.childCount);

		PlayerPrefs.SetInt("MAX_KM_Driven", 42);
		Statistics.Coins_Gathered = 0;
		Game.Click("FastPlay");
		Engine.Run(2);
		Statistics overlay = Levels.Screen<Statistics>("DebugOverlay");
		overlay.ActiveGUI = true;
		overlay.gameObject.SetActive(true);
		Assert.Equal(42, Statistics.MAX_KM_Driven);
		Game.RideTo(1, 11);
		Assert.Equal(Game.Stat("Run_Coins") + " C", overlay.coinsLabel.text);
	}

	[Fact]
	public void MenusPausePanelsPopupsOffersAndQuit()
	{
		Game.MainLevel();
		HUDControl hud = Game.Find<HUDControl>();
		Engine.Run(2);
		Assert.True(hud.Panel_OrientationPop.activeSelf);
		hud.closeTheOrientationPopup();
		Engine.Run(1.5f);
		Assert.True(hud.Panel_InfoPop.activeSelf);
		AdsSystem.Instance.BuildPlatform = AdsSystem.platform.GooglePlay;
		AdsSystem.Instance.Offers.Add(new[] { "Coins", "500" });
		hud.closeTheInfoPopup();
		Assert.Equal(500, Game.Stat("User_Coins"));
		Assert.Equal("As an [de3723]appgratis[-] user, you have earned 500 free Coins!", hud.OfferText.text);
		Assert.Empty(AdsSystem.Instance.Offers);

		Game.Click("HQ");
		Assert.Equal(0, HUDControl.MenuActive);
		Assert.True(hud.Panel_HQ.activeSelf);
		Game.Click("CloseHQ");
		Assert.Equal(1, HUDControl.MenuActive);
		hud.openFriendsPanel();
		Assert.True(hud.Panel_NoConnection.activeSelf);
		hud.openVRChallenges();
		Assert.True(hud.Panel_VRChallenges.activeSelf);
		hud.closeVRChallenges();
		hud.openPanelOptions();
		hud.showPanel_Credits();
		Assert.True(hud.Panel_Options.activeSelf && hud.Panel_Credits.activeSelf);

		Engine.Run(0.6f);
		Game.Click("FastPlay");
		Engine.Run(2);
		Game.Click("Pause");
		Assert.Equal(1, WorldMovement.timeStopped);
		Assert.True(Time.timeScale < 0.01f);
		Game.Click("Resume");
		Assert.Equal(0, WorldMovement.timeStopped);
		Assert.Equal(1, Time.timeScale);

		hud.OpenMenu_GUI();
		Engine.Press(KeyCode.Escape);
		Engine.Frame(1 / 30f);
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
		Assert.Equal("whoosh2", listener.Played[listener.Played.Count - 1]);
		AudioSystem sound = AudioSystem.Instance;
		AudioSystem.Mute(true);
		Assert.False(sound.musicAudioSource.enabled);
		Assert.False(sound.bikeAudioSource.enabled);
		AudioSystem.Mute(false);
		Assert.True(sound.musicAudioSource.enabled);
		Assert.True(sound.bikeAudioSource.enabled);
		int played = listener.Played.Count;
		PlayerStatistics.updateValue("Option_Sound", 0);
		Assert.Null(AudioSystem.PlaySound("Jump", false, 0));
		Assert.Equal(played, listener.Played.Count);
		PlayerStatistics.updateValue("Option_Sound", 1);

		AudioSystem.crankUpSiren(true);
		Assert.Single(sound.sirenAudioSource.Played);
		Assert.Single(sound.sirenBackAudioSource.Played);
		AudioSystem.crankUpSiren(false);
		Assert.Equal(0, sound.sirenBackAudioSource.volume);

		WorldMovement.Speed = 40;
		AudioSystem.RevBike(1f, true);
		Engine.Run(2);
		Assert.InRange(sound.bikeAudioSource.pitch, 1.15f, 1.25f);
		AudioSystem.playNitro();
		Assert.Single(sound.nitroAudioSource.Played);

	}
}
