// Host side of the engine stand-in. Not Unity API: the host program and the tests use it to run frames,
// press keys and build levels. Also Time, Coroutine, WaitForSeconds, Debug and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> all = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static HashSet<object> pressed = new HashSet<object>();
		internal static HashSet<object> pressedNow = new HashSet<object>();
		internal static HashSet<object> released = new HashSet<object>();
		internal static HashSet<object> releasedNow = new HashSet<object>();
		internal static string pendingLevel;
		internal static bool inFrame;

		/// <summary>Level names by build index.</summary>
		public static List<string> Levels = new List<string>();
		/// <summary>Builds the level of that name (called by Application.LoadLevel).</summary>
		public static Action<string> LevelBuilder;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		internal static void Register(GameObject go)
		{
			all.Add(go);
		}

		internal static IEnumerable<GameObject> AllLive()
		{
			return all.Where(g => !g.destroyed && !g.asset).ToList();
		}

		/// <summary>Forgets every object and every static state of the stand-in: a new start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in all.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			foreach (GameObject go in all) go.destroyed = true;
			all.Clear();
			destroyQueue.Clear();
			touching.Clear();
			pressed.Clear();
			pressedNow.Clear();
			released.Clear();
			releasedNow.Clear();
			pendingLevel = null;
			QuitRequested = false;
			Levels = new List<string>();
			LevelBuilder = null;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Time.timeSinceLevelLoad = 0;
			Application.loadedLevelName = null;
			Application.loadedLevel = 0;
			PlayerPrefs.values.Clear();
		}

		/// <summary>Presses a key (a KeyCode or a name such as "left", "space") or a mouse button (an int) for the next frame.</summary>
		public static void Press(object key)
		{
			pressed.Add(key is KeyCode ? key.ToString().ToLowerInvariant() : key);
		}

		/// <summary>Lets a named key go in the next frame (Input.GetKeyUp reads it).</summary>
		public static void Release(string key)
		{
			released.Add(key);
		}

		/// <summary>Runs one frame of the given length in seconds (before the time scale).</summary>
		public static void Frame(float step)
		{
			pressedNow = pressed;
			pressed = new HashSet<object>();
			releasedNow = released;
			released = new HashSet<object>();
			Time.unscaledDeltaTime = step;
			Time.deltaTime = step * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			inFrame = true;
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour mb in live)
				if (Running(mb) && !mb.started)
				{
					mb.started = true;
					Messages.Call(mb, "Start");
				}
			// FixedUpdate runs exactly once per frame using the frame's deltaTime. Unity runs it
			// on a fixed timestep, which can mean zero or several times in a frame.
			Each(live, "FixedUpdate");
			Each(live, "Update");
			foreach (MonoBehaviour mb in live)
				foreach (Coroutine co in mb.coroutines.ToList())
					if (!mb.destroyed && mb.gameObject.activeInHierarchy) co.Tick();
			Each(live, "LateUpdate");
			Each(live, "OnGUI");
			Physics.CheckTriggers();
			foreach (GameObject go in AllLive())
				if (go.activeInHierarchy && !go.visible && go.GetComponent<Renderer>() != null && go.components.OfType<MonoBehaviour>().All(m => m.started || !m.enabled))
				{
					go.visible = true;
					go.Send("OnBecameVisible", null);
				}
			inFrame = false;
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				BuildLevel(level);
			}
		}

		/// <summary>Runs a host action as a message runs: an exception is logged and the frame goes on.</summary>
		public static void Guard(string what, Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + " in " + what + ": " + e.Message + " " + Messages.Where(e));
			}
		}

		/// <summary>Runs frames of the given step for the given seconds of unscaled time.</summary>
		public static void Run(float seconds, float step = 1f / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += step)
				Frame(step);
		}

		static bool Running(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static void Each(List<MonoBehaviour> live, string message)
		{
			foreach (MonoBehaviour mb in live)
				if (Running(mb) && mb.started) Messages.Call(mb, message);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in AllLive())
				if (go.activeInHierarchy)
					list.AddRange(go.components.OfType<MonoBehaviour>());
			return list;
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (GameObject g in go.Subtree().ToList())
				{
					bool active = g.activeInHierarchy;
					foreach (Component c in g.components.ToList())
						Remove(c, active);
					g.destroyed = true;
				}
				go.transform.SetParentQuiet(null);
				all.Remove(go);
				all.RemoveAll(g => g.destroyed);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				Remove(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		static void Remove(Component c, bool active)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && !mb.destroyed)
			{
				mb.StopAllCoroutines();
				if (active && mb.enabled) Messages.Call(mb, "OnDisable");
				Messages.Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static void LoadLevel(string name)
		{
			if (inFrame) pendingLevel = name;
			else BuildLevel(name);
		}

		static void BuildLevel(string name)
		{
			foreach (GameObject go in AllLive().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
				DestroyNow(go);
			touching.Clear();
			Application.loadedLevelName = name;
			Application.loadedLevel = Levels.IndexOf(name);
			Time.timeSinceLevelLoad = 0;
			if (LevelBuilder != null) LevelBuilder(name);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		/// <summary>The frame's step before the time scale.</summary>
		public static float unscaledDeltaTime { get; internal set; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		float waitLeft;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		/// <summary>Once a frame: goes on when what it waits for is over.</summary>
		internal void Tick()
		{
			if (done) return;
			if (waitingFor is WaitForSeconds)
			{
				waitLeft -= Time.deltaTime;
				if (waitLeft > 1e-5f) return;
			}
			else if (waitingFor is Coroutine && !((Coroutine)waitingFor).done) return;
			else if (waitingFor is AsyncOperation && !((AsyncOperation)waitingFor).isDone) return;
			Step();
		}

		internal void Step()
		{
			waitingFor = null;
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e.GetType().Name + " in coroutine of " + owner.GetType().Name + ": " + e.Message + " " + Messages.Where(e));
					Stop();
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				waitingFor = y;
				if (y is WaitForSeconds) waitLeft = ((WaitForSeconds)y).seconds;
				return;
			}
			if (!done) Stop();
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard output. Unity sends the message to its console and log file instead.
		/// </summary>
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			// Errors and warnings only get a text prefix on the same output and carry no separate
			// log type.
			Console.WriteLine("Error: " + message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetMouseButtonDown(int button)
		{
			return Engine.pressedNow.Contains(button);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.pressedNow.Contains(key.ToString().ToLowerInvariant());
		}

		/// <summary>
		/// An unknown key name returns false here. Unity's Input throws ArgumentException for it.
		/// </summary>
		public static bool GetKeyDown(string name)
		{
			return Engine.pressedNow.Contains(name);
		}

		public static bool GetKeyUp(string name)
		{
			return Engine.releasedNow.Contains(name);
		}
	}
}
