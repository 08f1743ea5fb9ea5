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

	/// <summary>A power-up pick-up of that name in the moving world ahead of the rider, in its lane: the item on the
	/// collectibles layer with its mesh as first child, beside the holder's "Light".</summary>
	public static GameObject PickUp(string name, float metres)
	{
		GameObject holder = new GameObject("PickUp");
		holder.transform.parent = Find<WorldMovement>().transform;
		holder.transform.position = new Vector3(Find<ghostControler>().transform.position.x, 0, Find<ghostControler>().transform.position.z + metres);
		new GameObject("Light").transform.parent = holder.transform;
		GameObject item = new GameObject(name);
		item.layer = 9;
		item.transform.parent = holder.transform;
		item.transform.localPosition = Vector3.zero;
		Collider box = item.AddComponent<Collider>();
		box.isTrigger = true;
		box.center = new Vector3(0, 1, 0);
		GameObject mesh = new GameObject("mesh");
		mesh.transform.parent = item.transform;
		mesh.AddComponent<MeshRenderer>();
		return item;
	}

	/// <summary>A pooled object placed in the moving world, the given metres ahead of the rider, in a lane's x.</summary>
	public static GameObject Ahead(string pooled, float x, float metres)
	{
		GameObject go = PoolManager.Spawn(pooled);
		go.transform.parent = Find<WorldMovement>().transform;
		go.transform.position = new Vector3(x, 0, Find<ghostControler>().transform.position.z + metres);
		return go;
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
