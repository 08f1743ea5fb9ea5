// Stand-in for Unity's UnityEngine.Object, Component, GameObject and Behaviour: a plain object model, not the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Fields of the stand-in's own bookkeeping that Instantiate does not copy.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal sealed class NoCopyAttribute : Attribute { }

	public class Object
	{
		string _name;
		[NoCopy] internal bool destroyed;

		public string name
		{
			get
			{
				Component c = this as Component;
				return c != null && c.go != null ? c.go.name : _name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && c.go != null) c.go.name = value;
				else _name = value;
			}
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		/// <summary>As in Unity, a destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object ? this == (Object)other : ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>Clones a GameObject, or a component's object (returning the clone's component).</summary>
		public static Object Instantiate(Object original)
		{
			if (original is GameObject)
				return Cloner.Clone((GameObject)original);
			Dictionary<object, object> map;
			Cloner.Clone(((Component)original).gameObject, out map);
			return (Object)map[original];
		}

		public static void Destroy(Object o)
		{
			if (!o) return;
			Engine.destroyQueue.Add(o);
		}

		public static void DestroyImmediate(Object o)
		{
			Engine.DestroyNow(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (go != null) go.transform.root().gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.AllLive())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.AllLive())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T) found.Add(go as T);
				foreach (Component c in go.components)
					if (c is T && !c.destroyed) found.Add(c as T);
			}
			return found.ToArray();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}
	}

	public class Component : Object
	{
		[NoCopy] internal GameObject go;

		public Transform transform { get { return go.transform; } }
		public GameObject gameObject { get { return go; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component
		{
			return go.GetComponent<T>();
		}

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			go.Collect(found, includeInactive);
			return found.ToArray();
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && go != null && go.activeInHierarchy && mb.awoken)
					Messages.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public sealed class GameObject : Object
	{
		[NoCopy] internal List<Component> components = new List<Component>();
		[NoCopy] internal bool keepOnLoad;
		[NoCopy] internal bool asset;
		[NoCopy] internal bool visible;
		bool _active = true;
		string _tag = "Untagged";
		int _layer;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			t.name = name;
			components.Add(t);
			Engine.Register(this);
		}

		/// <summary>Host side: a new object made as an asset (a prefab): it gets no messages until it is instantiated.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return _active && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public int layer { get { return _layer; } set { _layer = value; } }
		/// <summary>
		/// Any tag is accepted here, while Unity throws when a tag is set that is not defined in
		/// its tag manager.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			List<GameObject> before = Subtree().Where(g => g.activeInHierarchy).ToList();
			_active = value;
			foreach (GameObject g in Subtree())
			{
				bool now = g.activeInHierarchy;
				bool was = before.Contains(g);
				if (now && !was) g.Activated();
				else if (!now && was) g.Deactivated();
			}
		}

		internal IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToList())
				foreach (GameObject g in child.gameObject.Subtree())
					yield return g;
		}

		internal void Activated()
		{
			foreach (Component c in components.ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (!mb.awoken)
				{
					mb.awoken = true;
					Messages.Call(mb, "Awake");
				}
				if (mb.enabled && activeInHierarchy) Messages.Call(mb, "OnEnable");
			}
		}

		internal void SetActiveQuiet(bool value)
		{
			_active = value;
		}

		internal void Deactivated()
		{
			foreach (Component c in components.ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.awoken) continue;
				mb.StopAllCoroutines();
				if (mb.enabled) Messages.Call(mb, "OnDisable");
			}
			if (visible)
			{
				visible = false;
				Send("OnBecameInvisible", null);
			}
		}

		public bool CompareTag(string t)
		{
			return tag == t;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)c;
			return null;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(found, false);
			return found.FirstOrDefault();
		}

		internal void Collect<T>(List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy && !asset) return;
			foreach (Component c in components)
				if (c is T && !c.destroyed) found.Add((T)c);
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found, includeInactive);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Host side: adds a component of the given type.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake");
				if (mb.enabled && activeInHierarchy && !mb.destroyed) Messages.Call(mb, "OnEnable");
			}
			return c;
		}

		/// <summary>
		/// The body is empty in this stub, so nothing on the object changes, while Unity samples
		/// the clip at that time and applies the animated values to the object.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time)
		{
		}

		/// <summary>Calls the method of that name on every MonoBehaviour of this object.</summary>
		public void SendMessage(string method, object arg = null)
		{
			Send(method, arg);
		}

		internal void Send(string method, object arg)
		{
			foreach (Component c in components.ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) Messages.Call(mb, method, arg);
			}
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				GameObject root = Engine.AllLive().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
				if (root == null) return null;
				Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Engine.AllLive().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.AllLive().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NoCopy] internal bool awoken;
		[NoCopy] internal bool started;
		[NoCopy] internal List<Coroutine> coroutines = new List<Coroutine>();

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			object r = Messages.Call(this, methodName);
			IEnumerator routine = r as IEnumerator;
			if (routine == null) return null;
			return StartCoroutine(routine, methodName);
		}

		internal Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine(this, routine, methodName);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.Where(c => c.methodName == methodName).ToList())
				co.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
				co.Stop();
		}
	}

	/// <summary>Finds and calls the engine's messages by name, on any visibility.</summary>
	internal static class Messages
	{
		static Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The method of that name; with an argument the one-parameter form first, else the one without.</summary>
		internal static MethodInfo Find(Type type, string name, bool withArg)
		{
			MethodInfo m;
			if (cache.TryGetValue((type, name + withArg), out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
				if (m != null) break;
			}
			cache[(type, name + withArg)] = m;
			return m;
		}

		internal static object Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Find(mb.GetType(), name, arg != null);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg != null || !ps[0].ParameterType.IsValueType ? arg : Activator.CreateInstance(ps[0].ParameterType) };
			object result;
			try
			{
				result = m.Invoke(m.IsStatic ? null : mb, args);
			}
			catch (TargetInvocationException e)
			{
				// As in Unity, an exception in a message is logged and the frame goes on.
				Debug.LogError(e.InnerException.GetType().Name + " in " + mb.GetType().Name + "." + name + ": " + e.InnerException.Message + " " + Where(e.InnerException));
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && name != null && m.ReturnType == typeof(IEnumerator) && IsMessage(name))
			{
				mb.StartCoroutine(routine, name);
				return null;
			}
			return result;
		}

		internal static string Where(Exception e)
		{
			string trace = e.StackTrace ?? "";
			string first = trace.Split('\n').FirstOrDefault(l => l.Contains(" in ")) ?? trace.Split('\n')[0];
			return first.Trim();
		}

		static bool IsMessage(string name)
		{
			return name == "Start" || name == "OnBecameInvisible" || name == "OnBecameVisible" || name == "Awake" || name == "OnEnable";
		}
	}

	/// <summary>Copies a GameObject hierarchy for Instantiate.</summary>
	internal static class Cloner
	{
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> map;
			return Clone(original, out map);
		}

		internal static GameObject Clone(GameObject original, out Dictionary<object, object> map)
		{
			map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = Shell(original, null, map, made);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
			{
				Component from = pair.Key as Component;
				if (from == null) continue;
				CopyFields(from, (Component)pair.Value, map);
			}
			foreach (GameObject go in made)
				if (go.activeInHierarchy) go.Activated();
			return root;
		}

		static GameObject Shell(GameObject original, Transform parent, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject go = new GameObject(original.name);
			go.tag = original.tag;
			go.layer = original.layer;
			go.SetActiveQuiet(original.activeSelf);
			map[original] = go;
			map[original.transform] = go.transform;
			if (parent != null) go.transform.SetParentQuiet(parent);
			made.Add(go);
			foreach (Component c in original.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children)
				Shell(child.gameObject, go.transform, map, made);
			return go;
		}

		/// <summary>
		/// Every instance field below Object is copied, private and non-serialized ones included,
		/// while Unity's Instantiate copies only serialized fields. Map copies only arrays and
		/// Lists, so other class instances end up shared between the original and the clone, where
		/// Unity copies serializable classes deeply.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NoCopyAttribute), false)) continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
			}
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array from = (Array)value;
				Array to = Array.CreateInstance(type.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++) to.SetValue(Map(from.GetValue(i), map), i);
				return to;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList to = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) to.Add(Map(item, map));
				return to;
			}
			return value;
		}
	}
}
