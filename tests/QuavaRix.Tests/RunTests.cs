using System.Linq;
using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

/// <summary>The run: start, ride, coins, power-ups, crash and continue, on the example's main level.</summary>
public class RunTests
{
	static GameObject Coin(float x, float metres, int fireGroup = 0)
	{
		GameObject coin = Game.Ahead("coin", x, metres);
		coin.transform.GetChild(0).GetComponent<coinFlip>().fireGroupID = fireGroup;
		return coin;
	}

	[Fact]
	public void PlaySpendsAGasCanCountsDownAndStartsTheWorld()
	{
		Game.MainLevel();
		PlayerStatistics.updateValue("Run_Coins", 40);
		Game.Click("Play");
		Assert.Equal(11, Game.Stat("User_GasCans"));
		Assert.Equal(0, Game.Stat("Run_Coins"));
		Assert.Equal(1, WorldMovement.timeStopped);

		Engine.Run(9);
		Assert.Contains("HUD: Get ready", Game.Log);
		Assert.Contains("HUD: Go", Game.Log);
		Assert.Equal(0, WorldMovement.timeStopped);
		Assert.True(Game.Stat("Run_Distance") > 0);
		Assert.Equal("5", Game.Find<HUDControl>().rocketJumpsCount.text);
	}

	[Fact]
	public void WithoutGasTheFastStartGoesHomeInstead()
	{
		Game.MainLevel();
		PlayerStatistics.updateValue("User_GasCans", 0);
		Game.Click("FastPlay");
		Engine.Run(3);
		Assert.Contains("Main Scene & Menu Open", Game.Log);
		Assert.Equal(1, WorldMovement.timeStopped);
		Assert.Equal(0, Game.Stat("Run_Distance"));
	}

	[Fact]
	public void RidingChangesLanesJumpsRocketJumpsDucksGlidesAndKeepsTheCourseGoing()
	{
		ghostControler rider = Game.Run();
		Engine.Press("right");
		Engine.Run(1.5f);
		Assert.Equal(2, rider.ActiveLane);
		Assert.Equal(2.5f, rider.transform.position.x, 1);
		EasyTouch.Raise("swipe", EasyTouch.SwipeType.Left);
		Engine.Run(1.5f);
		Assert.Equal(1, rider.ActiveLane);

		Engine.Press("up");
		Engine.Run(0.3f);
		Assert.True(rider.transform.position.y > 1);
		Engine.Press("up");
		Engine.Frame(1 / 30f);
		Assert.Equal(1, Game.Stat("Run_RocketsUsed"));
		Engine.Press("space");
		Engine.Run(1.5f);
		Assert.True(Game.Stat("Run_Glide_Time") > 0);
		Engine.Release("space");
		Engine.Run(3);

		Engine.Press("down");
		Engine.Frame(1 / 30f);
		Assert.Equal(3.2f, rider.crashTester.localPosition.y, 2);

		float score = Game.Stat("Run_Score");
		Engine.Run(15);
		Assert.True(Game.Stat("Run_Score") > score);
		// More than ten blocks of 30 m were ridden over, on fewer copies: passed blocks were handed back and reused.
		Transform course = Game.Find<BlocksSpawner>().transform;
		Assert.True(Game.Stat("Run_Distance") > 300);
		Assert.InRange(course.childCount, 2, 8);
	}

	[Fact]
	public void CoinsInReachAreCollectedAFullStarGroupPaysFiftyAndCoinsComeBackWhenSpawned()
	{
		ghostControler rider = Game.Run();
		GameObject coin = Coin(0, 8);
		Engine.Run(1);
		Assert.Equal(1, Game.Stat("Run_Coins"));
		Assert.Equal("1", Game.Find<HUDControl>().GUI_Coins.text);
		Assert.False(coin.transform.GetChild(0).GetComponent<Renderer>().enabled);

		for (int i = 0; i < 5; i++) Coin(0, 8 + i * 2, 7);
		Engine.Run(1.5f);
		Assert.Equal(56, Game.Stat("Run_Coins"));
		Assert.Equal(1, Game.Stat("Run_FireCoinsCompleted"));

		PoolManager.Despawn(coin);
		Assert.Same(coin, PoolManager.Spawn("coin"));
		Assert.True(coin.transform.GetChild(0).GetComponent<Renderer>().enabled);
	}

	/// <summary>A run whose rider hits an obstacle in his lane; the continue panel is up.</summary>
	static ghostControler Crashed()
	{
		ghostControler rider = Game.Run();
		Game.Ahead("obstacle", 0, 12);
		Engine.Run(2.5f);
		return rider;
	}

	[Fact]
	public void AnObstacleCrashesTheRiderAndContinueRevivesAsAGhostAtAHigherPrice()
	{
		ghostControler rider = Crashed();
		HUDControl hud = Game.Find<HUDControl>();
		Assert.Equal(1, ghostControler.death);
		Assert.Equal(1, WorldMovement.timeStopped);
		Assert.True(hud.Panel_Continue.activeSelf);

		Game.Click("Continue");
		Assert.Equal(0, ghostControler.death);
		Assert.Equal(4, Game.Stat("User_Hearts"));
		Assert.Equal(2, hud.heartsNeeded);
		Assert.Equal(1, rider.is_Ghost);
		Engine.Run(1);
		Assert.Equal(0, WorldMovement.timeStopped);
	}

	[Fact]
	public void ContinueRules_NoHeartsAsksBillingTimerEndsTheRunArmorSavesTheRider()
	{
		ghostControler rider = Crashed();
		HUDControl hud = Game.Find<HUDControl>();
		PlayerStatistics.updateValue("User_Hearts", 0);
		Game.Click("Continue");
		Assert.Contains("com.obveno.ghost.5hearts not paid", Game.Log);
		Assert.Equal(1, ghostControler.death);

		Engine.Run(8);
		Assert.True(hud.Panel_Stats.activeSelf, Game.Log);

		rider = Game.Run();
		Game.Ahead("obstacle", -2.5f, 2.2f);
		Engine.Frame(1 / 30f);
		Engine.Press("left");
		Engine.Frame(1 / 30f);
		Assert.Equal(1, Game.Stat("Run_Bump"));
		Assert.Equal(1, rider.ActiveLane);
		Assert.Single(AudioSystem.Instance.sirenAudioSource.Played);
		Engine.Run(2);
		Assert.Equal(0, ghostControler.death);

		rider = Game.Run();
		Game.PickUp("Armor", 6);
		Engine.Run(0.5f);
		Assert.Equal(1, rider.armored);
		Game.Ahead("obstacle", 0, 12);
		Engine.Run(2.5f);
		Assert.Equal(0, ghostControler.death);
		Assert.Equal(0, rider.armored);
	}

	[Fact]
	public void PowerUpsApplyAndTheirTimersRunOutAndUndoThem()
	{
		ghostControler rider = Game.Run();
		Game.PickUp("x2Collect", 6);
		Game.PickUp("Magnet", 10);
		Game.PickUp("Rocket", 14);
		Engine.Run(1);
		Assert.Equal(1, Game.Stat("Run_PickDouble"));
		Assert.Equal(2, WorldMovement.userLevel);
		Assert.Equal(5.5f, GameCoreLogic.magnetRange);
		Assert.Equal(10, rider.fireJumpsLeft);
		Assert.Equal(3, Game.Stat("Run_CollectiblesCollected"));

		Game.PickUp("Nitro", 6);
		Engine.Run(0.6f);
		Assert.Equal(30, WorldMovement.Speed);
		Assert.Equal(1, rider.is_nitroing);

		Engine.Run(20);
		Assert.Equal(1, WorldMovement.userLevel);
		Assert.Equal(1.5f, GameCoreLogic.magnetRange);
		Assert.Equal(0, rider.is_nitroing);

		float eggs = Game.Stat("User_Eggs"), gas = Game.Stat("User_GasCans"), ghosts = Game.Stat("User_Ghostings");
		Game.PickUp("EggCollect", 6);
		Game.PickUp("GasTank", 10);
		Game.PickUp("Ghost", 14);
		Engine.Run(1);
		Assert.Equal(eggs + 1, Game.Stat("User_Eggs"));
		Assert.Equal(gas + 1, Game.Stat("User_GasCans"));
		Assert.Equal(ghosts + 1, Game.Stat("User_Ghostings"));
	}
}

public class MarkerTests
{
	[Fact]
	public void BestScoreAndFriendMarkersArePassedAndSplash()
	{
		Game.MainLevel();
		PlayerStatistics.updateValue("Best_Score", 300);
		SocialNetworkingSystem.FriendsLeaderboard = new System.Collections.Generic.List<SocialNetworkingSystem.FBEntry>
		{
			new SocialNetworkingSystem.FBEntry { fbid = "friend1", score = 150 }
		};
		try
		{
			Game.Click("Play");
			Engine.Run(12);
			Assert.Contains("Notification: Friend squashed", Game.Log);
			Assert.Equal(1, Game.Stat("Run_FriendsPulverized"));
			Engine.Run(10);
			Assert.Contains("Notification: Best score", Game.Log);
		}
		finally
		{
			SocialNetworkingSystem.FriendsLeaderboard = new System.Collections.Generic.List<SocialNetworkingSystem.FBEntry>();
		}
	}
}

public class HeadstartAndTutorialTests
{
	[Fact]
	public void TheHeadstartButtonLaunchesTheHeadstartAndItEnds()
	{
		Game.MainLevel();
		Game.Click("FastPlay");
		Engine.Run(2);
		ghostControler rider = Game.Find<ghostControler>();
		Game.Click("HSButton");
		Assert.Equal(4, Game.Stat("User_Headstarts"));
		Assert.Equal(1, rider.is_Headstarting);
		Engine.Run(4);
		Assert.Equal(85, WorldMovement.Speed);
		Engine.Run(40);
		Assert.Equal(0, rider.is_Headstarting);
		Assert.True(WorldMovement.Speed < 40);
	}

	[Fact]
	public void EachPowerUpsTutorialShowsOnlyTheFirstTime()
	{
		Game.Run();
		Game.PickUp("Magnet", 6);
		Engine.Run(1);
		Assert.Equal(1, Game.Stat("Tutorial_Magnet"));
		Assert.Contains("Tutorial: The magnet pulls coins in", Game.Log);
		UILabel label = Game.Find<TutorialSystem>().label;
		Assert.Equal("The magnet pulls coins in", label.text);

		Engine.Run(12);
		Game.PickUp("Magnet", 6);
		Engine.Run(1);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Game.Log, "Tutorial: The magnet"));

		Engine.Press("up");
		Engine.Run(0.3f);
		Engine.Press("up");
		Engine.Frame(1 / 30f);
		Assert.Equal(1, Game.Stat("Tutorial_RocketJump"));
		Assert.Contains("Tutorial: Jump again in the air with a rocket", Game.Log);
	}
}
