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
