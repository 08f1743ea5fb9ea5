// Stand-in for the iTween tweening library (and its iTweenPath): a component per running tween that moves,
// scales, rotates or counts over its time, linearly whatever the ease, then sends its oncomplete message.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutExpo, easeOutElastic, easeInOutCubic, easeInBack, easeOutBack
	}

	enum Kind { Move, Scale, Rotate, Value, Punch, Shake }

	Kind kind;
	Hashtable args;
	float time = 1;
	float delay;
	float elapsed;
	bool begun;
	bool local;
	Vector3 start;
	Vector3 end;
	Vector3[] path;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < pairs.Length; i += 2) table[pairs[i].ToString()] = pairs[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Hashtable by = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		by["_by"] = true;
		Launch(target, Kind.Move, by);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, args);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Rotate, args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Value, args);
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Punch, args);
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.Punch, Hash("amount", amount, "time", time));
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.Shake, Hash("amount", amount, "time", time));
	}

	/// <summary>Ends the tweens running on the object.</summary>
	public static void Stop(GameObject target)
	{
		if (!target) return;
		foreach (iTween t in target.transform.GetComponentsInChildren<iTween>(true))
			if (t.gameObject == target) Destroy(t);
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (!target) return;
		args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		if (args.ContainsKey("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) t.delay = Convert.ToSingle(args["delay"]);
		t.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		if (t.delay <= 0) t.Begin();
	}

	Vector3 Current()
	{
		switch (kind)
		{
			case Kind.Move: case Kind.Shake: return local ? transform.localPosition : transform.position;
			case Kind.Scale: case Kind.Punch: return transform.localScale;
			case Kind.Rotate: return transform.localEulerAngles;
			default: return new Vector3(Convert.ToSingle(args["from"]), 0, 0);
		}
	}

	Vector3 Axes(Vector3 v)
	{
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	/// <summary>Starts; a running tween of the same kind on the object stops.</summary>
	void Begin()
	{
		foreach (iTween running in transform.GetComponentsInChildren<iTween>(true))
			if (running.gameObject == gameObject && running != this && running.kind == kind && running.begun)
			{
				running.enabled = false;
				Destroy(running);
			}
		begun = true;
		start = Current();
		switch (kind)
		{
			case Kind.Move:
				if (args.ContainsKey("path")) path = (Vector3[])args["path"];
				else if (args.ContainsKey("position")) end = args["position"] is Transform ? ((Transform)args["position"]).position : (Vector3)args["position"];
				else if (args.ContainsKey("_by")) end = start + Axes(Vector3.zero);
				else end = Axes(start);
				break;
			case Kind.Scale:
				end = args.ContainsKey("scale") ? (Vector3)args["scale"] : Axes(start);
				break;
			case Kind.Rotate:
				end = Axes(start);
				break;
			case Kind.Value:
				end = new Vector3(Convert.ToSingle(args["to"]), 0, 0);
				break;
			default:
				end = args.ContainsKey("amount") ? (Vector3)args["amount"] : Axes(Vector3.zero);
				break;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (!begun)
		{
			if (elapsed < delay) return;
			elapsed -= delay;
			Begin();
		}
		float t = time <= 0 ? 1 : Mathf.Lerp(0, 1, elapsed / time);
		Apply(t);
		if (t < 1) return;
		Destroy(this);
		if (args.ContainsKey("oncomplete"))
		{
			GameObject to = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			if (to) to.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
		}
	}

	void Apply(float t)
	{
		switch (kind)
		{
			case Kind.Move:
				Vector3 p = path != null ? OnPath(t) : Vector3.Lerp(start, end, t);
				if (local) transform.localPosition = p;
				else transform.position = p;
				break;
			case Kind.Scale:
				transform.localScale = Vector3.Lerp(start, end, t);
				break;
			case Kind.Rotate:
				transform.localEulerAngles = Vector3.Lerp(start, end, t);
				break;
			case Kind.Value:
				float value = Mathf.Lerp(start.x, end.x, t);
				GameObject to = args.ContainsKey("onupdatetarget") ? (GameObject)args["onupdatetarget"] : gameObject;
				if (args.ContainsKey("onupdate") && to) to.SendMessage((string)args["onupdate"], value);
				break;
			case Kind.Punch:
				// A single smooth sine bump that ends back on the start scale. iTween's punch
				// instead oscillates with decaying swings.
				transform.localScale = start + end * (t < 1 ? (float)Math.Sin(t * Math.PI) : 0);
				break;
			case Kind.Shake:
				// Three full sine swings along amount, identical on every run. iTween's shake
				// moves to random offsets that shrink over the time.
				Vector3 offset = t < 1 ? end * (float)Math.Sin(t * Math.PI * 6) : Vector3.zero;
				if (local) transform.localPosition = start + offset;
				else transform.position = start + offset;
				break;
		}
	}

	Vector3 OnPath(float t)
	{
		if (path.Length == 1 || t >= 1) return path[path.Length - 1];
		float along = t * (path.Length - 1);
		int i = (int)along;
		return Vector3.Lerp(path[i], path[i + 1], along - i);
	}
}

/// <summary>A named list of points that iTween moves along.</summary>
public class iTweenPath : MonoBehaviour
{
	/// <summary>Host side: the path's name.</summary>
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath found = FindObjectsOfType<iTweenPath>().FirstOrDefault(p => p.pathName == requestedName);
		if (found == null)
		{
			Debug.Log("No path with that name (" + requestedName + ") exists!");
			return null;
		}
		return found.nodes.ToArray();
	}
}
