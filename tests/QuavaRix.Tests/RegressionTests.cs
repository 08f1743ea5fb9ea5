using QuavaRix.QuestSystem;
using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

/// <summary>Faults once found in the game's scripts, each checked where a player meets it.</summary>
public class RegressionTests
{
	[Fact]
	public void TheMenuDoesNotGhost_ASecondNitroKeepsTheSpeedBefore_SoundOffEndsTheRunSilently_NoGiftUnearned()
	{
		// The world stands on the menu, so a double tap spends no ghosting
		Game.MainLevel();
		EasyTouch.Raise("doubletap");
		Assert.Equal(10, Game.Stat("User_Ghostings"));
		Game.Click("openPanelOptions");
		Game.Click("toggleSound");
		int soundOff = Game.Log.Length;
		Game.Click("closePanelOptions");
		Game.Click("Play");
		Engine.Run(2);
		ghostControler rider = Game.Find<ghostControler>();

		// A ghost begun in nitro passes the crash to the next round's nitro; each comes back to the speed before nitro
		Game.RideTo(7, 9);
		EasyTouch.Raise("doubletap");
		Game.RideTo(15, 9);
		Assert.Equal(2, Game.Stat("Run_PickNitro"));
		for (int frames = 0; frames < 900 && rider.is_nitroing == 1; frames++) Engine.Frame(Program.Step);
		Engine.Run(4);
		Assert.InRange(WorldMovement.Speed, 20, 25);

		// The run ends with the sound off, no source sounding, and the stats panel comes to its buttons, with no gift earned
		Game.RideTo(16, 17);
		Game.WaitFor("Next");
		Game.Click("Next");
		Engine.Run(30);
		Assert.DoesNotContain("Exception", Game.Log);
		Assert.DoesNotContain("Sound:", Game.Log.Substring(soundOff));
		Assert.True(Game.Find<HUDControl>().endPanelLogic.heroicsBtn.activeSelf);
		float hearts = Game.Stat("User_Hearts");
		Assert.False(Program.Click("giftHeartClick"));
		Assert.Equal(hearts, Game.Stat("User_Hearts"));
	}

	[Fact]
	public void TheAirplaneAndANitroTakenInAGhostComeBackToTheSpeedBefore()
	{
		// The right lane misses the nitro and meets the airplane beside the crash; the flight ends at the speed before it
		ghostControler rider = Game.Run();
		Game.RideTo(6, 2);
		Engine.Press("right");
		Game.RideTo(8, 14);
		Assert.Equal(1, rider.is_Airplane);
		for (int frames = 0; frames < 900 && rider.is_Airplane == 1; frames++) Engine.Frame(Program.Step);
		Engine.Run(3);
		Assert.True(WorldMovement.Speed >= 20, "speed " + WorldMovement.Speed);

		// A nitro taken in a ghost comes back to the speed before the ghost
		Game.RideTo(21, 0);
		EasyTouch.Raise("doubletap");
		Game.RideTo(23, 9);
		Assert.Equal(1, rider.is_nitroing);
		for (int frames = 0; frames < 900 && rider.is_nitroing == 1; frames++) Engine.Frame(Program.Step);
		Engine.Run(4);
		Assert.InRange(WorldMovement.Speed, 20, 25);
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
