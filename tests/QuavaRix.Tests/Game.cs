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
		log = new StringWriter();
		Console.SetOut(log);
	}

	public static string Log { get { return log.ToString(); } }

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
