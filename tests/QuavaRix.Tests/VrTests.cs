using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

/// <summary>VR challenges: TutorialLogic in the vr levels, reached from the menu.</summary>
public class VrTests
{
	/// <summary>Runs until the street's object of that name is a few metres ahead.</summary>
	static void RideTo(string name)
	{
		Transform target = GameObject.Find("StreetObjects/" + name).transform;
		for (int i = 0; i < 600 && target.position.z > 2.5f; i++) Engine.Frame(1 / 30f);
	}

	[Fact]
	public void ATapSkipsTheCountdown_OnlyARealJumpCounts_TheRewardIsPaidOnce_GlideTutorial_ReloadNextReturn()
	{
		Game.MainLevel();
		Game.Click("openVRChallenges");
		Game.Click("loadVR1");
		Engine.Frame(1 / 30f);
		TutorialLogic vr = Game.Find<TutorialLogic>();
		Assert.Equal("Challenge\nGoal: Jump 1 times", vr.infoLabel.text);
		Assert.Equal("jump 1 times", vr.counterInfo.text);
		Engine.Run(1.5f);
		Assert.False(TutorialMovement.SetMove);
		EasyTouch.Raise("tap");
		Engine.Run(0.5f);
		Assert.True(TutorialMovement.SetMove);

		RideTo("JumpTrigger");
		Engine.Press("up");
		Engine.Run(1);
		Assert.Equal("1/1", vr.counter_label.text);
		Engine.Run(3);
		Assert.False(TutorialMovement.SetMove);
		Assert.Equal(500, Game.Stat("User_Coins"));
		Assert.Equal(2, Game.Stat("vr1"));
		Assert.Equal(1, vr.challengeEndPanel.transform.localScale.x, 2);

		// Again, riding under the box without a jump, past the glide tutorial to the street's end
		Game.Click("Reload");
		Engine.Run(1.5f);
		vr = Game.Find<TutorialLogic>();
		EasyTouch.Raise("tap");
		RideTo("GlideTrigger");
		Engine.Run(0.5f);
		Assert.Equal("0/1", vr.counter_label.text);
		UILabel tutorial = Game.Find<TutorialSystem>().label;
		Assert.Equal("Hold to glide", tutorial.text);
		Assert.True(tutorial.gameObject.activeSelf);
		Engine.Press("space");
		Engine.Frame(1 / 30f);
		Engine.Frame(1 / 30f);
		Assert.False(tutorial.gameObject.activeSelf);
		Engine.Release("space");
		RideTo("StreetEnd");
		Engine.Run(2);
		Assert.False(TutorialMovement.SetMove);
		Assert.Equal(500, Game.Stat("User_Coins"));

		Game.Click("Next");
		Engine.Run(0.5f);
		Assert.Equal("vr2", Application.loadedLevelName);
		Game.Click("Return");
		Engine.Run(1.5f);
		Assert.Equal("mainscene", Application.loadedLevelName);
	}

	[Fact]
	public void ACrashMarksTheLevelTried_AGhostPassesTheWallsThatCount_NextAfterTheLastLevelStays()
	{
		Game.Fresh();
		Levels.Install();
		Application.LoadLevel("vr2");
		EasyTouch.Raise("tap");
		RideTo("Wall");
		Engine.Run(1);
		Assert.Equal(1, ghostControler.death);
		Assert.Equal(1, Game.Stat("vr2"));

		Game.Click("Reload");
		Engine.Run(1.5f);
		EasyTouch.Raise("tap");
		EasyTouch.Raise("doubletap");
		Engine.Run(10);
		Assert.Equal(0, ghostControler.death);
		Assert.Equal("2/2", Game.Find<TutorialLogic>().counter_label.text);
		Assert.Equal(2, Game.Stat("vr2"));
		Assert.Equal(500, Game.Stat("User_Coins"));

		Game.Click("Next");
		Engine.Run(0.5f);
		Assert.Equal("vr2", Application.loadedLevelName);
		Assert.Contains("couldn't be loaded", Game.Log);

		// The level was left in its ghost; a run on the main level starts at the start speed and speeds up
		Game.Click("Return");
		Engine.Run(1.5f);
		Game.Click("FastPlay");
		Engine.Run(6);
		Assert.InRange(WorldMovement.Speed, 20.1f, 22);
	}
}
