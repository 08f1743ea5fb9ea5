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
	public void TrafficDrivesOnceSeenWhileTheWorldMoves_MovingObjectsDriftAndReset()
	{
		Game.Fresh();
		WorldMovement.timeStopped = 0;
		WorldMovement.Speed = 20;
		GameObject car = new GameObject("Car");
		car.AddComponent<MeshRenderer>();
		vehicle drive = car.AddComponent<vehicle>();
		drive.Direction = vehicle.direction.constant;
		drive.speed = 6;
		Engine.Run(1);
		Assert.Equal(6, car.transform.position.z, 0);
		WorldMovement.timeStopped = 1;
		Engine.Run(1);
		Assert.Equal(6, car.transform.position.z, 0);

		GameObject drifting = new GameObject("Drifting");
		drifting.transform.localPosition = new Vector3(0, 0, 5);
		drifting.AddComponent<movingObject>();
		Engine.Run(1);
		Assert.Equal(5 + 30 * 0.04f, drifting.transform.localPosition.z, 2);
		drifting.SendMessage("OnSpawned");
		Assert.Equal(5, drifting.transform.localPosition.z);
	}

	[Fact]
	public void JumpersThrowTheRiderAndCount_AIRidersJump_GlassBreaks_PoliceAndCameraEffectsPlay()
	{
		ghostControler rider = Game.Run();
		GameObject jumperParent = new GameObject("Jumper");
		jumperParent.transform.parent = Game.Find<WorldMovement>().transform;
		jumperParent.transform.position = new Vector3(0, 0, rider.transform.position.z + 8);
		GameObject spring = new GameObject("Spring");
		spring.transform.parent = jumperParent.transform;
		spring.transform.localPosition = Vector3.zero;
		Box(spring, new Vector3(2, 0.5f, 1), true);
		spring.AddComponent<extraJump>().extraSpeed = 6;
		Engine.Run(0.6f);
		Assert.Equal(1, Game.Stat("Run_JumperHits"));
		Engine.Run(0.3f);
		Assert.True(rider.transform.position.y > 2);

		GameObject aiRider = new GameObject("AIRider");
		AI_Rider ai = aiRider.AddComponent<AI_Rider>();
		GameObject aiController = new GameObject("Controller");
		aiController.transform.parent = aiRider.transform;
		GameObject aiSpring = new GameObject("AISpring");
		Box(aiSpring, Vector3.one, true).gameObject.AddComponent<extraJump>().extraSpeed = 10;
		Box(aiController, Vector3.one, false);
		Engine.Frame(1 / 30f);
		aiSpring.SetActive(false);
		Engine.Run(0.3f);
		Assert.True(aiRider.transform.localPosition.y > 1);
		Engine.Run(2);
		Assert.Equal(0, aiRider.transform.localPosition.y);

		GameObject glass = new GameObject("Glass");
		glass.AddComponent<MeshRenderer>();
		Collider pane = Box(glass, Vector3.one, false);
		glass.AddComponent<BreakGlass>();
		rider.checkCrashAgainst(pane);
		Assert.False(glass.GetComponent<Renderer>().enabled);
		Assert.False(pane.enabled);
		Assert.Equal(0, ghostControler.death);

		GameObject police = new GameObject("PoliceCars");
		police.transform.position = rider.transform.position;
		Animation cars = police.AddComponent<Animation>();
		police.AddComponent<policeAnimations>();
		Box(police, Vector3.one, true);
		police.SendMessage("OnSpawned");
		GameObject effects = new GameObject("CloseUp");
		effects.transform.position = rider.transform.position;
		Box(effects, Vector3.one, true);
		effects.AddComponent<cameraEffect>().EffectRequest = cameraEffect.effect.slomo;
		Engine.Frame(1 / 30f);
		Assert.True(cars.IsPlaying("PoliceCarsAnim"));
		Engine.Run(0.5f);
		Assert.True(Time.timeScale < 1);
		Engine.Run(2);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TriggerBoxesCountJumpsAndDucks_CollectiblesAndBonusesPickOneByChance()
	{
		Game.Fresh();
		GameObject rider = new GameObject("Rider");
		rider.AddComponent<ghostControler>().enabled = false;
		Box(rider, Vector3.one, false);
		GameObject duck = new GameObject("DuckBox");
		Box(duck, Vector3.one, true);
		duck.AddComponent<triggerStat>().statName = "Run_DuckObstacles";
		Engine.Frame(1 / 30f);
		Assert.Equal(1, Game.Stat("Run_DuckObstacles"));

		GameObject holder = new GameObject("Collectible");
		new GameObject("Light").transform.parent = holder.transform;
		GameObject[] items = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			items[i] = new GameObject("item" + i);
			items[i].transform.parent = holder.transform;
			Box(items[i], Vector3.one, true).transform.position = new Vector3(0, -500, 0);
			GameObject mesh = new GameObject("mesh");
			mesh.transform.parent = items[i].transform;
			mesh.AddComponent<MeshRenderer>();
		}
		Collectible3DItem pick = holder.AddComponent<Collectible3DItem>();
		pick.collectiblesList = items;
		pick.percents = new[] { 0, 100, 0 };
		Engine.Frame(1 / 30f);
		Assert.Equal("item1", holder.name);
		Assert.True(items[1].transform.GetChild(0).GetComponent<Renderer>().enabled);
		Assert.True(holder.transform.Find("Light").gameObject.activeSelf);

		bonusLogic bonus = new GameObject("Bonus").AddComponent<bonusLogic>();
		bonus.bonuses = new[] { new GameObject("Rate"), new GameObject("Like") };
		bonus.chances = new[] { 0, 100 };
		bonus.RandomBonus();
		Assert.False(bonus.bonuses[0].activeSelf);
		Assert.True(bonus.bonuses[1].activeSelf);
	}

	[Fact]
	public void CamerasFollowTheRiderCurveTheWorldAndClipLayers()
	{
		ghostControler rider = Game.Run();
		Transform cam = Camera.main.transform;
		// The fast start eases the camera slowly for 7 s, then follows with damping 8
		Engine.Run(7);
		Assert.Equal(rider.transform.position.z - 4.5f, cam.position.z, 0);
		Assert.Equal(3, cam.position.y, 0);
		BedbugCamCtrl.CloseUp();
		Engine.Run(2);
		Assert.Equal(rider.transform.position.z - 3, cam.position.z, 0);
		Assert.Equal(-1, Shader.Globals["_QOffset"].y, 1);
		Assert.Equal(35, Shader.Globals["_QOffset"].z, 1);

		GameObject follower = new GameObject("GhostCamera");
		follower.transform.position = new Vector3(0, 10, 0);
		GhostMainCamera ghostCamera = follower.AddComponent<GhostMainCamera>();
		ghostCamera.Target = rider.transform;
		Engine.Run(3);
		Assert.InRange(follower.transform.position.y, 2.5f, 4f);

		GameObject raised = new GameObject("RaisingCamera");
		raised.transform.position = new Vector3(0, 3, 0);
		mainCameraScript raising = raised.AddComponent<mainCameraScript>();
		raising.target = rider.transform;
		Engine.Frame(1 / 30f);
		raised.transform.position = new Vector3(0, 0.5f, 0);
		Engine.Run(1);
		Assert.Equal(2.5f, raised.transform.position.y, 1);

		GameObject clipping = new GameObject("Clipping");
		Camera clipped = clipping.AddComponent<Camera>();
		clipping.AddComponent<cameraLayerClippings>().coinsClipping = 40;
		Engine.Frame(1 / 30f);
		Assert.Equal(40, clipped.layerCullDistances[12]);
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
		GasLogic gas = Levels.Screen<GasLogic>("GasPump");
		gas.gameObject.SetActive(true);
		gas.startGasFill();
		Engine.Run(1.5f);
		Assert.True(gas.gasPumpMeter.fillAmount >= 1);
		ArmorScript armor = Game.Find<ArmorScript>();
		armor.armorPressed();
		Assert.Equal(1, armor.Ghost.armored);
		armor.armorLost();
		Assert.Equal(0, armor.Ghost.armored);
		Assert.Equal(1, Game.Stat("Run_ArmorWithoutCrash"));
		new GameObject("ArmorSound").AddComponent<armorSound>().armorSound1();
		Assert.Contains("armorLand", Camera.main.GetComponent<AudioSource>().Played);

		closeThis close = new GameObject("Close").AddComponent<closeThis>();
		close.toClose = new GameObject("Popup");
		close.GO();
		Assert.False(close.toClose.activeSelf);
		cloudtween cloud = new GameObject("Cloud").AddComponent<cloudtween>();
		cloud.tween = cloud.gameObject.AddComponent<TweenScale>();
		cloud.playTween();
		Assert.True(cloud.tween.enabled);

		GameObject adder = new GameObject("Adder");
		adder.AddComponent<FS_AddSome>();
		Engine.Run(1.1f);
		Assert.Equal(2, Object.FindObjectsOfType<FS_AddSome>().Length + 1);
		Assert.True(GameObject.Find("Adder(Clone)") != null);

		new GameObject("Cleaner").AddComponent<cleaner>().loadLevel = "vr1";
		Engine.Run(0.1f);
		Assert.Equal("vr1", Application.loadedLevelName);
	}
}
