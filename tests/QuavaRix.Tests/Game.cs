using System;
using System.IO;
using QuavaRix.QuestSystem;
using QuavaRix.StatsSystem;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new start for each test: no objects, default statistics, quest 1, empty save files, a fresh log.</summary>
static class Game
{
	static readonly string folder = Path.Combine(Path.GetTempPath(), "QuavaRix.Tests." + Environment.ProcessId);
	static StringWriter log;

	public static void Fresh()
	{
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
		foreach (string file in Directory.GetFiles(folder)) File.Delete(file);
		Engine.Reset();
		PlayerStatistics.defaultData();
		OpenQuest.Reset(0);
		WorldMovement.Speed = WorldMovement.StartSpeed;
		WorldMovement.Distance = 0;
		WorldMovement.AddedScore = 0;
		WorldMovement.timeStopped = 1;
		TutorialMovement.SetMove = false;
		WorldMovement.userLevel = 1;
		ghostControler.death = 0;
		Time.timeScale = 1;
		BedbugCamCtrl.Defaults();
		GameCoreLogic.CameraEffectSet = 0;
		GameCoreLogic.magnetRange = 1.5f;
		log = new StringWriter();
		Console.SetOut(log);
	}

	public static string Log { get { return log.ToString(); } }

	/// <summary>The example's main level, built and settled.</summary>
	public static void MainLevel()
	{
		Fresh();
		Levels.Install();
		Application.LoadLevel("mainscene");
		Engine.Run(1.5f);
	}

	/// <summary>The main level with a run started by the fast start, the world moving.</summary>
	public static ghostControler Run()
	{
		MainLevel();
		Click("FastPlay");
		Engine.Run(2);
		return Find<ghostControler>();
	}

	/// <summary>
	/// Rides on until the rider has passed the place z of the course's block (1 to 8, 30 m each after the 40 m
	/// start set), or has crashed.
	/// </summary>
	public static void RideTo(int block, float z)
	{
		for (int frames = 0; frames < 9000 && ghostControler.death == 0 && Stat("Run_Distance") < 40 + 30 * (block - 1) + z + 3; frames++)
			Engine.Frame(Program.Step);
	}

	/// <summary>Runs frames until an object of that name is shown (at most a minute).</summary>
	public static void WaitFor(string name)
	{
		for (int frames = 0; frames < 1800 && GameObject.Find(name) == null; frames++)
			Engine.Frame(Program.Step);
		Assert.True(GameObject.Find(name) != null, name + " never shown");
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>Clicks the object of that name as the host does and runs a frame.</summary>
	public static void Click(string name)
	{
		Assert.True(Program.Click(name), "nothing to click named " + name);
		Engine.Frame(Program.Step);
	}

	public static float Stat(string key)
	{
		return PlayerStatistics.getValue(key);
	}

	/// <summary>An object with the component, made inactive so that its fields can be set before its Awake.</summary>
	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		return go.AddComponent<T>();
	}
}
