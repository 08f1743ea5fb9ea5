// Stand-in for Unity's Application, Screen, Resources, PlayerPrefs, AsyncOperation, WWW, GUI and attributes:
// plain holders and files, no device and no renderer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English, Spanish, French, German, Portuguese, Unknown
	}

	public enum ScreenOrientation
	{
		AutoRotation
	}

	public static class Application
	{
		static string _persistentDataPath;
		static SystemLanguage? _language;

		public static bool isPlaying { get { return true; } }

		/// <summary>A folder under the user's local application data, made on first use; the host may set another first.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
					_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "QuavaRix");
				Directory.CreateDirectory(_persistentDataPath);
				return _persistentDataPath;
			}
			set { _persistentDataPath = value; }
		}

		public static int targetFrameRate { get; set; }

		/// <summary>From the current culture; the host may set it.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				if (_language.HasValue) return _language.Value;
				switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
				{
					case "es": return SystemLanguage.Spanish;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "pt": return SystemLanguage.Portuguese;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
			set { _language = value; }
		}

		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		/// <summary>As in Unity, a level that is not in the build is not loaded: an error is logged.</summary>
		public static void LoadLevel(string name)
		{
			if (Engine.Levels.Contains(name)) Engine.LoadLevel(name);
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Engine.Levels.Count) Engine.LoadLevel(Engine.Levels[index]);
			else Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			op.level = Engine.Levels[index];
			new GameObject("AsyncLoad").AddComponent<AsyncLoader>().op = op;
			return op;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}

	public class AsyncOperation
	{
		internal string level;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	/// <summary>Raises an async load's progress over a few frames, then loads the level.</summary>
	internal class AsyncLoader : MonoBehaviour
	{
		internal AsyncOperation op;

		void Update()
		{
			op.progress += 0.25f;
			if (op.progress < 0.9f) return;
			op.progress = 1;
			op.isDone = true;
			Application.LoadLevel(op.level);
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation { get; set; }
	}

	public static class Resources
	{
		/// <summary>A TextAsset from Resources/&lt;path&gt;.txt (.json, .csv) beside the program, null when missing; art is a blank placeholder.</summary>
		public static Object Load(string path, Type type)
		{
			if (type == typeof(TextAsset))
			{
				foreach (string ext in new[] { ".txt", ".json", ".csv" })
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
				return null;
			}
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject))
			{
				GameObject go = GameObject.Prefab(name);
				go.SetActiveQuiet(false);
				go.AddComponent<MeshFilter>();
				go.AddComponent<MeshRenderer>();
				return go;
			}
			Object art = (Object)Activator.CreateInstance(type, true);
			art.name = name;
			return art;
		}
	}

	public class TextAsset : Object
	{
		string _text;

		internal TextAsset(string text)
		{
			_text = text;
		}

		public string text { get { return _text; } }

		public override string ToString()
		{
			return _text;
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new Dictionary<string, int>();

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static int GetInt(string key)
		{
			int v;
			return values.TryGetValue(key, out v) ? v : 0;
		}
	}

	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string name, string value)
		{
			fields.Add(new KeyValuePair<string, string>(name, value));
		}
	}

	/// <summary>
	/// A real HTTP POST of the form, url-encoded. A coroutine that yields it goes on the next frame, and reading its
	/// answer waits for it (10 s at most), so the answer comes within a frame of game time.
	/// </summary>
	public sealed class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		System.Threading.Tasks.Task task;
		string _error;
		string _text = "";

		public WWW(string url, WWWForm form)
		{
			task = Post(url.Contains("://") ? url : "http://" + url, form);
		}

		async System.Threading.Tasks.Task Post(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage answer = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
				_text = await answer.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!answer.IsSuccessStatusCode) _error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e)
			{
				_error = e.Message;
			}
		}

		public string error { get { task.Wait(); return _error; } }
		public string text { get { task.Wait(); return _text; } }
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin _skin = new GUISkin();

		public static GUISkin skin { get { return _skin; } }
		public static Color color { set { } }

		/// <summary>Draws nothing; calls the window function so its code runs.</summary>
		public static Rect Window(int id, Rect rect, WindowFunction func, string text)
		{
			func(id);
			return rect;
		}

		public static void Label(Rect rect, string text)
		{
		}

		public static void DragWindow(Rect rect)
		{
		}
	}

	public sealed class GUISkin : Object
	{
		GUIStyle _label = new GUIStyle(null);

		public GUIStyle label { get { return _label; } }
	}

	public sealed class GUIStyle
	{
		GUIStyleState _normal = new GUIStyleState();

		public GUIStyle(GUIStyle other)
		{
		}

		public GUIStyleState normal { get { return _normal; } }
		public TextAnchor alignment { set { } }
		public int fontSize { set { } }
	}

	public sealed class GUIStyleState
	{
		public Color textColor { set { } }
	}

	public enum TextAnchor
	{
		MiddleCenter
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
