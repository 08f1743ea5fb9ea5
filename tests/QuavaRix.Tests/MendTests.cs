using QuavaRix.QuestSystem;
using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

/// <summary>The lines of the first commit that gave a wrong result or that nothing started.</summary>
public class MendTests
{
	[Fact]
	public void DoubleTapGhostingFillsItsRingByTheGhostingUpgrade()
	{
		ghostControler rider = Game.Run();
		PlayerStatistics.updateValue("Collectible_Ghosting_Level", 6);
		EasyTouch.Raise("doubletap");
		Assert.True(Game.Find<ClickableCollectiblesLogic>().GhostTimer.fillAmount > 0.95f);
		Assert.Equal(1, Game.Stat("Run_Chostings"));
	}

	[Fact]
	public void SetLevelReadsTheUserLevel()
	{
		Game.MainLevel();
		PlayerStatistics.updateValue("User_Level", 3);
		Game.Find<HUDControl>().setLevel();
		Assert.Equal(3, WorldMovement.userLevel);
		Assert.Equal("x3", GameObject.FindGameObjectWithTag("score_multi").GetComponent<UILabel>().text);
	}

	[Fact]
	public void QuestSummaryNumbersQuestsFromOne()
	{
		Game.Fresh();
		OpenQuest.Reset(2);
		ChallengesGuiTruck truck = Game.Make<ChallengesGuiTruck>("QuestSummary");
		truck.title = Game.Make<UILabel>("Title", truck.transform);
		truck.checks = new GameObject[3];
		truck.fullInfos = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			truck.checks[i] = new GameObject("Check" + i);
			truck.fullInfos[i] = new GameObject("Info" + i).AddComponent<UILabel>();
		}
		truck.gameObject.SetActive(true);
		Assert.Equal("Quest 3", truck.title.text);
	}

	[Fact]
	public void HeadstartGiftPaysTheThreeItSays()
	{
		Game.MainLevel();
		float before = Game.Stat("User_Headstarts");
		endPanelLogic panel = Game.Find<HUDControl>().endPanelLogic;
		panel.giftGhostClick();
		Assert.Equal(before + 3, Game.Stat("User_Headstarts"));
		Assert.Equal("+3 HeadStarts", panel.giftLabel.text);
	}

	[Fact]
	public void DeactivateIfHidesItsObjectOnItsPlatformOnly()
	{
		Game.Fresh();
		AdsSystem ads = new GameObject("Ads").AddComponent<AdsSystem>();
		ads.BuildPlatform = AdsSystem.platform.GooglePlay;
		deactivateIf onPlay = Game.Make<deactivateIf>("OnGooglePlay");
		onPlay.SocialPlatformIs = deactivateIf.platform.GooglePlay;
		deactivateIf onIos = Game.Make<deactivateIf>("OnIos");
		onIos.SocialPlatformIs = deactivateIf.platform.iOS;
		deactivateIf ignore = Game.Make<deactivateIf>("Ignore");
		onPlay.gameObject.SetActive(true);
		onIos.gameObject.SetActive(true);
		ignore.gameObject.SetActive(true);
		Assert.False(onPlay.gameObject.activeSelf);
		Assert.True(onIos.gameObject.activeSelf);
		Assert.True(ignore.gameObject.activeSelf);
	}
}
