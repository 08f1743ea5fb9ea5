using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

/// <summary>VR challenges: TutorialLogic in a vr level.</summary>
public class VrTests
{
	static TutorialLogic Load(string level)
	{
		Application.LoadLevel(level);
		Engine.Frame(1 / 30f);
		return Game.Find<TutorialLogic>();
	}

	/// <summary>Runs until the jump trigger is a few metres ahead, then jumps.</summary>
	static void JumpAtTheTrigger()
	{
		Transform trigger = GameObject.Find("StreetObjects/JumpTrigger").transform;
		for (int i = 0; i < 600 && trigger.position.z > 2.5f; i++) Engine.Frame(1 / 30f);
		Engine.Press("up");
		Engine.Run(1);
	}

	[Fact]
	public void ChallengeCountsDownCountsTheStatPaysOnceAndOpensTheEndPanel()
	{
		Game.Fresh();
		Levels.Install();
		TutorialLogic vr = Load("vr1");
		Assert.Equal("Challenge\nGoal: Jump 1 times", vr.infoLabel.text);
		Assert.Equal("jump 1 times", vr.counterInfo.text);
		Engine.Run(4);
		Assert.False(TutorialMovement.SetMove);
		Engine.Run(5);
		Assert.True(TutorialMovement.SetMove);
		Assert.True(vr.tutorialIsActive);

		JumpAtTheTrigger();
		Assert.Equal("1/1", vr.counter_label.text);
		Engine.Run(3);
		Assert.False(TutorialMovement.SetMove);
		Assert.Equal(500, Game.Stat("User_Coins"));
		Assert.Equal(2, Game.Stat("vr1"));
		Assert.Equal(1, vr.challengeEndPanel.transform.localScale.x, 2);

		Game.Click("Reload");
		Engine.Run(1.5f);
		vr = Game.Find<TutorialLogic>();
		Engine.Run(9);
		JumpAtTheTrigger();
		Engine.Run(3);
		Assert.Equal(500, Game.Stat("User_Coins"));

		Game.Click("Next");
		Engine.Run(0.5f);
		Assert.Equal("vr2", Application.loadedLevelName);
		Game.Click("Return");
		Engine.Run(1.5f);
		Assert.Equal("mainscene", Application.loadedLevelName);
	}

	[Fact]
	public void ACrashMarksTheLevelTried_TheGlideTutorialShowsAndHides_TheStreetsEndEndsIt()
	{
		Game.Fresh();
		Levels.Install();
		Load("vr2");
		Engine.Run(9);
		Game.Find<ghostControler>().crashCharacter("Trum");
		Assert.Equal(1, Game.Stat("vr2"));

		Load("vr2");
		Engine.Run(9);
		GameObject glide = new GameObject("GlideTutorial");
		glide.transform.parent = GameObject.Find("StreetObjects").transform;
		glide.transform.position = new Vector3(0, 0, 5);
		Collider box = glide.AddComponent<Collider>();
		box.isTrigger = true;
		box.center = new Vector3(0, 1, 0);
		glide.AddComponent<GlideTutorial>();
		Engine.Run(1);
		UILabel tutorial = Game.Find<TutorialSystem>().label;
		Assert.True(tutorial.gameObject.activeSelf);
		Assert.Equal("Hold to glide", tutorial.text);
		Engine.Press("space");
		Engine.Frame(1 / 30f);
		Engine.Frame(1 / 30f);
		Assert.False(tutorial.gameObject.activeSelf);
		Engine.Release("space");
		Engine.Run(15);
		Assert.False(TutorialMovement.SetMove);
		Assert.Equal(2, Game.Stat("vr2"));
	}
}
