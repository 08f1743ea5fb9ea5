/*
 * Plays whole runs on the main level through the test harness. Each test sends clicks, key
 * presses, swipes and timed engine steps, then reads stats, HUD labels and static world flags.
 * Game.Run and Game.RideTo put the rider on the course, and Crashed builds on them to reach the
 * continue panel that several tests need. Static state such as WorldMovement.timeStopped and
 * ghostControler.death is read right after the step that sets it, because every run in the process
 * shares it.
 */
using System.Linq;
using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

/// <summary>The run: start, ride, coins, power-ups, crash and continue, on the example's main level.</summary>
public class RunTests
{
	[Fact]
	public void PlaySpendsAGasCanCountsDownAndStartsTheWorld()
	{
		Game.MainLevel();
		// Run_Coins is set to 40 before Play, so the zero read afterwards shows that starting a
		// run clears the last run's coin count.
		PlayerStatistics.updateValue("Run_Coins", 40);
		Game.Click("Play");
		// Play spends one gas can, so 11 remain from the level's starting stock.
		Assert.Equal(11, Game.Stat("User_GasCans"));
		Assert.Equal(0, Game.Stat("Run_Coins"));
		// The world stays frozen during the countdown, and the nine seconds below let it finish
		// and start moving.
		Assert.Equal(1, WorldMovement.timeStopped);

		Engine.Run(9);
		Assert.Contains("HUD: Get ready", Game.Log);
		Assert.Contains("HUD: Go", Game.Log);
		Assert.Equal(0, WorldMovement.timeStopped);
		Assert.True(Game.Stat("Run_Distance") > 0);
		// A fresh run shows five rocket jumps on the HUD.
		Assert.Equal("5", Game.Find<HUDControl>().rocketJumpsCount.text);
	}

	[Fact]
	public void WithoutGasTheFastStartGoesHomeInstead()
	{
		Game.MainLevel();
		// With zero cans the fast start cannot spend one, so the player goes back to the menu, the
		// world stays stopped and no distance is covered.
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
		Engine.Press("left");
		Engine.Run(1.5f);
		// Lanes are numbered from the left, so one left press from the middle lane 1 reaches lane
		// 0, centred at x = -2.5.
		Assert.Equal(0, rider.ActiveLane);
		Assert.Equal(-2.5f, rider.transform.position.x, 1);
		// A right swipe moves one lane, just as the right key does.
		EasyTouch.Raise("swipe", EasyTouch.SwipeType.Right);
		Engine.Run(1.5f);
		Assert.Equal(1, rider.ActiveLane);

		Engine.Press("up");
		Engine.Run(0.3f);
		Assert.True(rider.transform.position.y > 1);
		// A second up press while the rider is airborne is counted as a rocket jump.
		Engine.Press("up");
		Engine.Frame(1 / 30f);
		Assert.Equal(1, Game.Stat("Run_RocketsUsed"));
		// Holding space glides and adds up Run_Glide_Time; after the release, two seconds let the
		// rider land before the duck.
		Engine.Press("space");
		Engine.Run(1.5f);
		Assert.True(Game.Stat("Run_Glide_Time") > 0);
		Engine.Release("space");
		Engine.Run(2);

		Engine.Press("down");
		Engine.Frame(1 / 30f);
		// Ducking puts the crash tester at a local height of 3.2.
		Assert.Equal(3.2f, rider.crashTester.localPosition.y, 2);

		// Blocks passed are handed back; the first is laid again ahead of the last
		float score = Game.Stat("Run_Score");
		Game.RideTo(7, 0);
		Assert.True(Game.Stat("Run_Score") > score);
		Transform course = Game.Find<BlocksSpawner>().transform;
		// Block 5 is already behind and inactive, while block 1 has been laid again at a z beyond
		// block 8.
		Assert.False(course.Find("block5").gameObject.activeSelf);
		Assert.True(course.Find("block1").position.z > course.Find("block8").position.z);
	}

	[Fact]
	public void CoinsInReachAreCollectedAFullStarGroupPaysFiftyAndCoinsComeBackWhenSpawned()
	{
		Game.Run();
		Game.RideTo(1, 11);
		// Block 1's coins bring the count to 5, and the HUD counter shows the same number.
		Assert.Equal(5, Game.Stat("Run_Coins"));
		Assert.Equal("5", Game.Find<HUDControl>().GUI_Coins.text);
		// A collected coin keeps its object with its coinFlip renderer turned off; its parent is
		// kept to test the pool below.
		GameObject coin = Object.FindObjectsOfType<coinFlip>().First(c => !c.GetComponent<Renderer>().enabled).transform.parent.gameObject;

		Game.RideTo(2, 11);
		// From 5 to 60: the next block gives 5 more coins plus the 50 for a full star group (5 + 5
		// + 50), and the group is counted once.
		Assert.Equal(60, Game.Stat("Run_Coins"));
		Assert.Equal(1, Game.Stat("Run_FireCoinsCompleted"));

		PoolManager.Despawn(coin);
		// The pool hands back the same despawned object, and its renderer is on again.
		Assert.Same(coin, PoolManager.Spawn("coin"));
		Assert.True(coin.transform.GetChild(0).GetComponent<Renderer>().enabled);
	}

	/// <summary>A run whose rider keeps to the middle lane and hits the course's obstacle; the continue panel is up.</summary>
	static ghostControler Crashed()
	{
		ghostControler rider = Game.Run();
		// Block 8 holds the obstacle in the middle lane, and the two seconds let the crash play
		// out until the continue panel opens.
		Game.RideTo(8, 17);
		Engine.Run(2);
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

		// Continue spends hearts, leaves 4, raises heartsNeeded to 2 for the next continue, and
		// brings the rider back as a ghost.
		Game.Click("Continue");
		Assert.Equal(0, ghostControler.death);
		Assert.Equal(4, Game.Stat("User_Hearts"));
		Assert.Equal(2, hud.heartsNeeded);
		Assert.Equal(1, rider.is_Ghost);
		Engine.Run(1);
		// Within a second of continuing the world is moving again.
		Assert.Equal(0, WorldMovement.timeStopped);
	}

	[Fact]
	public void ContinueRules_NoHeartsAsksBillingTimerEndsTheRunArmorSavesTheRiderASideHitBumps()
	{
		ghostControler rider = Crashed();
		HUDControl hud = Game.Find<HUDControl>();
		PlayerStatistics.updateValue("User_Hearts", 0);
		// With no hearts, continuing asks billing for the heart pack; the purchase is not paid
		// here, so the rider stays dead.
		Game.Click("Continue");
		Assert.Contains("com.obveno.ghost.5hearts not paid", Game.Log);
		Assert.Equal(1, ghostControler.death);

		// The end-quest panel appears once the continue timer runs out, which ends the run.
		Game.WaitFor("Panel_EndQuest");

		// The first block's obstacle stands in the right lane
		rider = Game.Run();
		Game.RideTo(1, 13);
		Engine.Press("right");
		Engine.Frame(1 / 30f);
		// Steering into the obstacle from the side counts a bump, keeps the rider in lane 1 and
		// sounds the siren once instead of killing.
		Assert.Equal(1, Game.Stat("Run_Bump"));
		Assert.Equal(1, rider.ActiveLane);
		Assert.Single(AudioSystem.Instance.sirenAudioSource.Played);
		Engine.Run(2);
		Assert.Equal(0, ghostControler.death);

		// Armor from the left lane, then the hurdle in that lane
		rider = Game.Run();
		Engine.Press("left");
		Game.RideTo(1, 17);
		// The left lane of block 1 gives armor, and the hurdle at block 3 uses it up instead of
		// killing the rider.
		Assert.Equal(1, rider.armored);
		Game.RideTo(3, 12);
		Assert.Equal(0, ghostControler.death);
		Assert.Equal(0, rider.armored);
	}

	[Fact]
	public void PowerUpsApplyAndTheirTimersRunOutAndUndoThem()
	{
		ghostControler rider = Game.Run();
		// Stock counts are read before the ride, so each pickup at block 6 can be checked as +1.
		float eggs = Game.Stat("User_Eggs"), gas = Game.Stat("User_GasCans"), ghosts = Game.Stat("User_Ghostings"), headstarts = Game.Stat("User_Headstarts");
		Game.RideTo(3, 10);
		// Block 3's pickups: double sets userLevel to 2, the magnet widens the range to 5.5, fire
		// gives ten jumps, and three collectibles are counted.
		Assert.Equal(1, Game.Stat("Run_PickDouble"));
		Assert.Equal(2, WorldMovement.userLevel);
		Assert.Equal(5.5f, GameCoreLogic.magnetRange);
		Assert.Equal(10, rider.fireJumpsLeft);
		Assert.Equal(3, Game.Stat("Run_CollectiblesCollected"));

		Game.RideTo(6, 16);
		Assert.Equal(eggs + 1, Game.Stat("User_Eggs"));
		Assert.Equal(gas + 1, Game.Stat("User_GasCans"));
		Assert.Equal(ghosts + 1, Game.Stat("User_Ghostings"));
		Assert.Equal(headstarts + 1, Game.Stat("User_Headstarts"));

		Game.RideTo(7, 9);
		// Nitro sets the speed to about 30.
		Assert.InRange(WorldMovement.Speed, 30, 30.5f);
		Assert.Equal(1, rider.is_nitroing);
		// The airplane waits in the right lane of the next block; up lifts it a height lane
		Engine.Press("right");
		Game.RideTo(8, 13);
		Assert.Equal(1, rider.is_Airplane);
		Engine.Run(1.5f);
		Engine.Press("up");
		Engine.Run(1);
		// Up lifts the airplane to a height of 6.
		Assert.Equal(6, rider.transform.position.y, 1);

		// Fifteen seconds outlast every power-up timer, so each effect is undone: userLevel back
		// to 1, magnet range 1.5, nitro and airplane off.
		Engine.Run(15);
		Assert.Equal(1, WorldMovement.userLevel);
		Assert.Equal(1.5f, GameCoreLogic.magnetRange);
		Assert.Equal(0, rider.is_nitroing);
		Assert.Equal(0, rider.is_Airplane);
	}
}

public class MarkerTests
{
	[Fact]
	public void BestScoreAndFriendMarkersArePassedAndSplash()
	{
		Game.MainLevel();
		// A best score of 300 and one friend at 150 put two markers on the course, and the
		// friend's comes first.
		PlayerStatistics.updateValue("Best_Score", 300);
		SocialNetworkingSystem.FriendsLeaderboard = new System.Collections.Generic.List<SocialNetworkingSystem.FBEntry>
		{
			new SocialNetworkingSystem.FBEntry { fbid = "friend1", score = 150 }
		};
		// The friends list is static, so finally puts back an empty list for the other tests.
		try
		{
			Game.Click("Play");
			// Twelve seconds reach the friend's marker, which counts one friend pulverized, and
			// ten more reach the best-score marker.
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
		// The headstart button spends one headstart and leaves 4.
		Assert.Equal(4, Game.Stat("User_Headstarts"));
		Assert.Equal(1, rider.is_Headstarting);
		Engine.Run(4);
		// The speed is 85 during the headstart and drops below 40 once it ends.
		Assert.Equal(85, WorldMovement.Speed);
		Engine.Run(40);
		Assert.Equal(0, rider.is_Headstarting);
		Assert.True(WorldMovement.Speed < 40);
	}

	[Fact]
	public void EachPowerUpsTutorialShowsOnlyTheFirstTime()
	{
		Game.Run();
		Game.RideTo(3, 4);
		// Tutorial_Magnet set to 1 records that the magnet tutorial has been shown.
		Assert.Equal(1, Game.Stat("Tutorial_Magnet"));
		Assert.Contains("Tutorial: The magnet pulls coins in", Game.Log);
		Assert.Equal("The magnet pulls coins in", Game.Find<TutorialSystem>().label.text);

		// The next round of the course, after a crash and a continue, has the magnet again
		Game.RideTo(8, 17);
		Engine.Run(2);
		Game.Click("Continue");
		Game.RideTo(11, 4);
		// The second magnet pickup raises Run_PickMagnet to 2, but the log holds only the one
		// magnet tutorial.
		Assert.Equal(2, Game.Stat("Run_PickMagnet"));
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Game.Log, "Tutorial: The magnet"));
	}
}

public class SaveAcrossRunsTests
{
	[Fact]
	public void AnEndedRunIsSavedWithItsOpenQuestAndGasStamp_ARestartBringsThemBack()
	{
		Game.Run();
		Game.RideTo(8, 17);
		Game.WaitFor("Next");
		// Next and then Home close the ended run, which saves the best score, the gas timestamp
		// and the quest baselines read below.
		Game.Click("Next");
		Game.Click("Home");
		float best = Game.Stat("Best_Score");
		double stamp = PlayerStatistics.getDoubleValue("Game_LastTimestamp");
		double[] baselines = QuavaRix.QuestSystem.OpenQuest._challenges.Select(c => c.valueOnQuestOpen).ToArray();
		Assert.True(best > 0 && stamp > 0);

		// Engine, stats and quest are wiped before Program.Play starts with empty input, so the
		// matching values can only come from the save.
		Engine.Reset();
		PlayerStatistics.defaultData();
		QuavaRix.QuestSystem.OpenQuest.Reset(0);
		Program.Play(new System.IO.StringReader(""), new System.IO.StringWriter());
		Assert.Equal(best, Game.Stat("Best_Score"));
		Assert.Equal(stamp, PlayerStatistics.getDoubleValue("Game_LastTimestamp"));
		Assert.Equal(baselines, QuavaRix.QuestSystem.OpenQuest._challenges.Select(c => c.valueOnQuestOpen));
	}
}
