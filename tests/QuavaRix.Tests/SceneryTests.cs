using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

/// <summary>The scenery and the smaller parts of the course and the cameras.</summary>
public class SceneryTests
{
	static Collider Box(GameObject go, Vector3 size, bool trigger)
	{
		Collider box = go.AddComponent<Collider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	[Fact]
	public void TheCourseSceneryPlays_TrafficGlassPoliceJumpersAIRidersDriftingCameraEffectsAndAnimations()
	{
		// The second block, laid at the start, holds a car: seen while the world stands (speed 0), it waits; laid
		// again in the next round, it drives
		Game.MainLevel();
		vehicle car = Game.Find<vehicle>();
		float carZ = car.transform.localPosition.z;
		Game.Click("FastPlay");
		Engine.Run(2);
		Assert.Equal(carZ, car.transform.localPosition.z);

		ghostControler rider = Game.Find<ghostControler>();
		Game.RideTo(3, 14);
		Collider glass = GameObject.Find("Glass").GetComponent<Collider>();
		Assert.False(glass.enabled);
		Assert.False(glass.GetComponent<Renderer>().enabled);
		Assert.Equal(0, ghostControler.death);

		// The fifth block, laid ahead by now, holds an AI rider that drifts into its jumper; the rider meets the police,
		// then its own jumper and the close-up
		Transform aiRider = Game.Find<AI_Rider>().transform;
		float aiHighest = 0, riderHighest = 0;
		for (int frames = 0; frames < 900 && Game.Stat("Run_Distance") < 40 + 30 * 4 + 3 + 40; frames++)
		{
			Engine.Frame(Program.Step);
			aiHighest = System.Math.Max(aiHighest, aiRider.localPosition.y);
			riderHighest = System.Math.Max(riderHighest, rider.transform.position.y);
			if (Game.Stat("Run_Distance") == 40 + 30 * 3 + 4 + 3) Assert.True(GameObject.Find("PoliceCars").GetComponent<Animation>().IsPlaying("PoliceCarsAnim"));
			if (Game.Stat("Run_Distance") == 40 + 30 * 4 + 16 + 5) Assert.Equal(8, SmoothCameraAdvanced.Damping);
		}
		Assert.True(aiHighest > 1);
		Assert.Equal(0, aiRider.localPosition.y, 3);
		Assert.Equal(1, Game.Stat("Run_JumperHits"));
		Assert.True(riderHighest > 2);
		Game.RideTo(6, 3);
		Transform balloon = GameObject.Find("Balloon").transform;
		float balloonZ = balloon.localPosition.z;
		float laidZ = car.transform.localPosition.z;
		Game.RideTo(6, 17);
		Assert.True(car.transform.localPosition.z > laidZ + 1);
		Assert.True(Time.timeScale < 1);
		Assert.True(balloon.localPosition.z > balloonZ);
		Game.RideTo(7, 4);
		Assert.True(GameObject.Find("AnimateTrigger").GetComponent<Animation>().IsPlaying("AnimateTrigger"));
		Engine.Run(2);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TriggerBoxesCountJumpsAndDucks_CollectiblesAndBonusesPickOneByChance()
	{
		// The left lane's hurdle is jumped, the right lane's bar ducked under; each counts its run and its total
		ghostControler rider = Game.Run();
		Engine.Press("left");
		Game.RideTo(3, 6);
		Engine.Press("up");
		Game.RideTo(3, 14);
		Assert.Equal(1, Game.Stat("Run_JumpObstacles"));
		Assert.Equal(1, Game.Stat("Total_JumpObstacles"));
		Engine.Press("right");
		Game.RideTo(5, 20);
		Engine.Press("right");
		Game.RideTo(6, 11);
		Engine.Press("down");
		Game.RideTo(6, 17);
		Assert.Equal(0, ghostControler.death);
		Assert.Equal(2, rider.ActiveLane);
		Assert.Equal(1, Game.Stat("Run_DuckObstacles"));
		Assert.Equal(1, Game.Stat("Total_DuckObstacles"));

		// The course's pick-ups each take the name of the one item their percents pick; the laid bonus shows one of three
		Assert.All(Object.FindObjectsOfType<Collectible3DItem>(), pick => Assert.Equal(pick.collectiblesList[0].name, pick.name));
		Assert.Single(Game.Find<bonusLogic>().bonuses, b => b.activeSelf);
	}

	[Fact]
	public void CamerasFollowTheRiderCurveTheWorldAndClipLayers()
	{
		ghostControler rider = Game.Run();
		Transform cam = Camera.main.transform;
		// The fast start eases the camera slowly for 7 s, then follows with damping 8
		Game.RideTo(4, 10);
		Assert.Equal(rider.transform.position.z - 4.5f, cam.position.z, 0);
		Assert.Equal(3, cam.position.y, 0);
		Assert.InRange(Game.Find<GhostMainCamera>().transform.position.y, 2.5f, 4f);
		Transform raised = Game.Find<mainCameraScript>().transform;
		raised.position = new Vector3(0, 0.5f, raised.position.z);
		Engine.Run(1);
		Assert.Equal(2.5f, raised.position.y, 1);
		Assert.Equal(40, Camera.main.layerCullDistances[12]);
		Assert.Equal(-1, Shader.Globals["_QOffset"].y, 1);
		Assert.Equal(35, Shader.Globals["_QOffset"].z, 1);
	}

	[Fact]
	public void MoveActionsSidestepsObstacles_ArmorAndGasMetersRun_SmallPartsDoTheirOneThing()
	{
		Game.Fresh();
		GameObject runner = new GameObject("Runner");
		CharacterController controller = runner.AddComponent<CharacterController>();
		MoveActions move = runner.AddComponent<MoveActions>();
		GameObject obstacle = new GameObject("Obstacle");
		obstacle.layer = 8;
		obstacle.transform.position = new Vector3(1.2f, 0, 0);
		Box(obstacle, Vector3.one, false);
		Engine.Frame(1 / 30f);
		controller.Move(new Vector3(0.5f, 0, 0));
		Assert.Equal(1, move.leftHit + move.rightHit);
		Assert.NotEqual(0, move.targetLane);

		Game.MainLevel();
		GasLogic gas = Game.Find<GasLogic>();
		gas.startGasFill();
		Engine.Run(1.5f);
		Assert.True(gas.gasPumpMeter.fillAmount >= 1);
		ArmorScript armor = Game.Find<ArmorScript>();
		armor.armorPressed();
		Assert.Equal(1, armor.Ghost.armored);
		armor.armorLost();
		Assert.Equal(0, armor.Ghost.armored);
		Assert.Equal(1, Game.Stat("Run_ArmorWithoutCrash"));
		Game.Find<armorSound>().armorSound1();
		Assert.Contains("armorLand", Camera.main.GetComponent<AudioSource>().Played);

		Time.timeScale = 0.3f;
		UnfreezeTime.Now();
		Engine.Run(0.5f);
		Assert.Equal(1, Time.timeScale);

		cloudtween cloud = new GameObject("Cloud").AddComponent<cloudtween>();
		cloud.tween = cloud.gameObject.AddComponent<TweenScale>();
		cloud.playTween();
		Assert.True(cloud.tween.enabled);

		GameObject adder = new GameObject("Adder");
		adder.AddComponent<FS_AddSome>();
		Engine.Run(1.1f);
		Assert.Single(Object.FindObjectsOfType<FS_AddSome>());
		Assert.True(GameObject.Find("Adder(Clone)") != null);

		new GameObject("Cleaner").AddComponent<cleaner>().loadLevel = "vr1";
		Engine.Run(0.1f);
		Assert.Equal("vr1", Application.loadedLevelName);
	}
}
