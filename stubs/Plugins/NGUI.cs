// Stand-in for the NGUI user-interface library: widgets hold what is set, buttons run their click lists,
// tweens really run and call back, Localization reads its CSV. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		BottomLeft
	}

	float _alpha = 1;
	Color _color = Color.white;

	/// <summary>
	/// In this stub alpha is a separate field, so setting it leaves color.a unchanged, and setting
	/// color leaves alpha unchanged. In NGUI, alpha reads and writes the alpha of color.
	/// </summary>
	public float alpha
	{
		get { return _alpha; }
		set { _alpha = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}
}

public class UILabel : UIWidget
{
	string _text = "";

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}
}

public class UISprite : UIWidget
{
	float _fill;

	public string spriteName { get; set; }
	/// <summary>Host side: whether fillAmount was ever set (the sprite is a bar or a ring).</summary>
	public bool filled { get; private set; }

	public float fillAmount
	{
		get { return _fill; }
		set { _fill = Math.Max(0, Math.Min(1, value)); filled = true; }
	}
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture { get; set; }

	/// <summary>
	/// Empty here. NGUI's MakePixelPerfect resizes the widget to its texture's pixel size.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}

public class UIPanel : MonoBehaviour
{
	float _alpha = 1;

	public float alpha
	{
		get { return _alpha; }
		set { _alpha = value; }
	}

	public GameObject cachedGameObject { get { return gameObject; } }
}

/// <summary>Runs its onClick list when its object gets the OnClick message.</summary>
public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		UIButton before = current;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = before;
		}
	}
}

public class UIToggle : MonoBehaviour
{
	public bool value { get; set; }
}

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
}

/// <summary>Sets the UILabel on its object to the text of its key.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}

/// <summary>Stacks its active children downward in order.</summary>
public class UIGrid : MonoBehaviour
{
	const float cellHeight = 50;

	/// <summary>
	/// Rows are a fixed 50 units apart in a single column. NGUI's UIGrid uses its cell size and
	/// arrangement settings instead.
	/// </summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(0, -cellHeight * i++, 0);
	}
}

public class UITable : MonoBehaviour
{
	const float cellHeight = 50;

	public List<Transform> children
	{
		get
		{
			List<Transform> list = new List<Transform>();
			foreach (Transform child in transform) list.Add(child);
			return list;
		}
	}

	/// <summary>
	/// Uses the same fixed 50-unit column. NGUI's UITable places children by their measured bounds,
	/// padding and column count.
	/// </summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in children)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(0, -cellHeight * i++, 0);
	}
}

public class UIScrollView : MonoBehaviour
{
	public UIWidget.Pivot contentPivot;

	/// <summary>
	/// Empty here. In NGUI this moves the scroll view's content back to its starting position.
	/// </summary>
	public void ResetPosition()
	{
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public Action onFinished;
	GameObject _centered;

	public GameObject centeredObject { get { return _centered; } }

	/// <summary>
	/// Records the target and calls onFinished immediately. NGUI springs the panel over several
	/// frames and calls onFinished when the spring stops.
	/// </summary>
	public void CenterOn(Transform target)
	{
		_centered = target != null ? target.gameObject : null;
		if (onFinished != null) onFinished();
	}
}

/// <summary>NGUI's own: a click centres its object in the UICenterOnChild above it, as dragging it to the middle would.</summary>
public class UICenterOnClick : MonoBehaviour
{
	void OnClick()
	{
		UICenterOnChild center = GetComponentInParent<UICenterOnChild>();
		if (center != null) center.CenterOn(transform);
	}
}

public class UIPlayTween : MonoBehaviour
{
}

/// <summary>Runs from its start to its end value (or back) over duration in Update, then calls its finished list.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public float delay;
	List<EventDelegate> finished = new List<EventDelegate>();
	float elapsed;
	bool forward = true;

	protected UITweener()
	{
		enabled = false;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	void Play(bool forward)
	{
		this.forward = forward;
		elapsed = -delay;
		enabled = true;
		Apply(forward ? 0 : 1);
	}

	public void AddOnFinished(EventDelegate del)
	{
		if (!finished.Contains(del)) finished.Add(del);
	}

	public void RemoveOnFinished(EventDelegate del)
	{
		finished.Remove(del);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < 0) return;
		// Progress is linear here. NGUI passes it through the tweener's method and animation
		// curve.
		float t = duration <= 0 ? 1 : Mathf.Lerp(0, 1, elapsed / duration);
		Apply(forward ? t : 1 - t);
		if (t < 1) return;
		enabled = false;
		EventDelegate.Execute(finished.ToList());
	}

	protected abstract void Apply(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1;
	public float to = 1;

	protected override void Apply(float factor)
	{
		float a = Mathf.Lerp(from, to, factor);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = a;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.alpha = a;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float factor)
	{
		transform.localEulerAngles = Vector3.Lerp(from, to, factor);
	}
}

public class TweenFOV : UITweener
{
	public float from = 60;
	public float to = 60;

	protected override void Apply(float factor)
	{
		Camera c = GetComponent<Camera>();
		if (c != null) c.fieldOfView = Mathf.Lerp(from, to, factor);
	}
}

public class TweenVolume : UITweener
{
	public float from = 1;
	public float to = 1;

	protected override void Apply(float factor)
	{
		AudioSource a = GetComponent<AudioSource>();
		if (a != null) a.volume = Mathf.Lerp(from, to, factor);
	}
}

/// <summary>Calls a method by name on its target; two are equal when target and method are.</summary>
public class EventDelegate
{
	MonoBehaviour target;
	string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToList())
			if (d.target) d.Call();
	}

	void Call()
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			System.Reflection.MethodInfo m = t.GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m == null) continue;
			try
			{
				m.Invoke(target, null);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return;
		}
	}

	public override bool Equals(object obj)
	{
		EventDelegate o = obj as EventDelegate;
		return o != null && ReferenceEquals(o.target, target) && o.methodName == methodName;
	}

	public override int GetHashCode()
	{
		return (methodName ?? "").GetHashCode();
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	/// <summary>
	/// Changes no depth and always returns 0. NGUI's AdjustDepth shifts the depths of the object's
	/// widgets or panels.
	/// </summary>
	public static int AdjustDepth(GameObject go, int adjustment)
	{
		return 0;
	}
}

/// <summary>Reads the Localization TextAsset: header KEY,English,Spanish,French,Deutsch,Portugues, then one key a line.</summary>
public static class Localization
{
	static Dictionary<string, string[]> table;
	static string[] languages;
	static int column = 1;

	public static string language
	{
		get { return Header()[column]; }
		set
		{
			int i = Array.IndexOf(Header(), value);
			column = i > 0 ? i : 1;
		}
	}

	static string[] Header()
	{
		Load();
		return languages;
	}

	static void Load()
	{
		if (table != null) return;
		table = new Dictionary<string, string[]>();
		languages = new[] { "KEY", "English" };
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null) return;
		string[] lines = asset.text.Replace("\r", "").Split('\n');
		languages = Split(lines[0]);
		foreach (string line in lines.Skip(1))
		{
			if (line.Trim().Length == 0) continue;
			string[] cells = Split(line);
			table[cells[0]] = cells;
		}
	}

	/// <summary>The current language's text, English when that is empty, the key itself when missing.</summary>
	public static string Get(string key)
	{
		Load();
		string[] cells;
		if (key == null || !table.TryGetValue(key, out cells)) return key;
		if (column < cells.Length && cells[column].Length > 0) return cells[column];
		return cells.Length > 1 && cells[1].Length > 0 ? cells[1] : key;
	}

	static string[] Split(string line)
	{
		List<string> cells = new List<string>();
		System.Text.StringBuilder cell = new System.Text.StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
				else if (c == '"') quoted = false;
				else cell.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { cells.Add(cell.ToString()); cell.Clear(); }
			else cell.Append(c);
		}
		cells.Add(cell.ToString());
		return cells.Select(s => s.Replace("\\n", "\n")).ToArray();
	}
}

public class BetterList<T>
{
	List<T> items = new List<T>();

	public void Add(T item)
	{
		items.Add(item);
	}

	public IEnumerator<T> GetEnumerator()
	{
		return items.GetEnumerator();
	}
}
