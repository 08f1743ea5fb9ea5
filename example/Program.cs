using System;
using System.Globalization;
using System.IO;
using System.Linq;
using QuavaRix.StatsSystem;
using UnityEngine;

/// <summary>
/// The host: sets the save folder, loads the loader level, then reads commands from standard input,
/// one a line, and runs frames of 1/30 s. After each command it prints a status line.
/// </summary>
public static class Program
{
	public const float Step = 1f / 30f;

	public static int Main(string[] args)
	{
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "saves");
		Play(Console.In, Console.Out);
		return 0;
	}

	/// <summary>Loads the game and runs the commands until the input ends or the game quits.</summary>
	public static void Play(TextReader input, TextWriter output)
	{
		Levels.Install();
		Application.LoadLevel("loader");
		UILabel comments = GameObject.Find("LoaderText").GetComponent<UILabel>();
		string shown = comments.text;
		while (Application.loadedLevelName == "loader")
		{
			Engine.Frame(Step);
			if (comments && comments.text != shown) output.WriteLine("Loading: " + (shown = comments.text));
		}
		Engine.Run(0.5f, Step);
		output.WriteLine(Status());
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			Command(line);
			output.WriteLine("> " + line + " | " + Status());
		}
	}

	static string held;

	/// <summary>
	/// Keys (left, right, up, down, space, escape), gestures (swipe left, doubletap, ...), click &lt;object&gt;,
	/// wait &lt;seconds&gt;, show &lt;object&gt;, mouse &lt;button&gt;, load &lt;level&gt;. A held space is let go by
	/// the next command that is not a wait.
	/// </summary>
	public static void Command(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2);
		if (held != null && words[0] != "wait")
		{
			Engine.Release(held);
			held = null;
		}
		switch (words[0])
		{
			case "wait":
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture), Step);
				return;
			case "show":
				Show(words[1]);
				return;
			case "load":
				Application.LoadLevel(words[1]);
				break;
			case "click":
				Click(words[1]);
				break;
			case "mouse":
				Engine.Press(int.Parse(words[1]));
				break;
			case "swipe":
				EasyTouch.Raise("swipe", (EasyTouch.SwipeType)Enum.Parse(typeof(EasyTouch.SwipeType), words[1], true));
				break;
			case "tap":
			case "doubletap":
			case "longtapstart":
			case "longtapend":
				EasyTouch.Raise(words[0]);
				break;
			case "escape":
				Engine.Press(KeyCode.Escape);
				break;
			case "space":
				Engine.Press("space");
				held = "space";
				break;
			default:
				Engine.Press(words[0]);
				break;
		}
		Engine.Frame(Step);
	}

	/// <summary>
	/// Sends OnClick to the object of that name, as NGUI's camera does: only to an active object whose collider
	/// is on and whose panels are not faded out.
	/// </summary>
	public static bool Click(string name)
	{
		GameObject target = GameObject.Find(name);
		float alpha = 1;
		for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
			if (t.GetComponent<UIPanel>() != null) alpha *= t.GetComponent<UIPanel>().alpha;
		if (target == null || target.collider == null || !target.collider.enabled || alpha < 0.001f)
		{
			Debug.Log("Nothing to click named " + name);
			return false;
		}
		target.SendMessage("OnClick");
		return true;
	}

	/// <summary>Prints the active labels under the object (its own first), and the fill of its bars.</summary>
	static void Show(string name)
	{
		GameObject shown = GameObject.Find(name);
		if (shown == null)
		{
			Debug.Log("No object named " + name);
			return;
		}
		foreach (UILabel label in shown.transform.GetComponentsInChildren<UILabel>())
			Debug.Log(label.name + ": " + label.text);
		foreach (UISprite bar in shown.transform.GetComponentsInChildren<UISprite>().Where(s => s.filled))
			Debug.Log(bar.name + ": fill " + bar.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
	}

	public static string Status()
	{
		ghostControler rider = UnityEngine.Object.FindObjectOfType<ghostControler>();
		string state = rider == null ? "menu" : ghostControler.death == 1 ? "crashed" : WorldMovement.timeStopped == 0 ? "running" : "stopped";
		return string.Format(CultureInfo.InvariantCulture, "score {0} | coins {1} | distance {2} | lane {3} | height {4:0.0} | {5}",
			PlayerStatistics.getValue("Run_Score"), PlayerStatistics.getValue("Run_Coins"), PlayerStatistics.getValue("Run_Distance"),
			rider == null ? "-" : rider.ActiveLane.ToString(), rider == null ? 0 : (float)Math.Round(rider.transform.position.y, 1) + 0f, state);
	}
}
