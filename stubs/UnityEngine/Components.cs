// Stand-in for Unity's components: animation states on scaled time, plain holders for renderers, audio,
// particles and cameras, box colliders with triggers, a CharacterController and ray tests. No rendering, sound or dynamics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		[NoCopy] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NoCopy] Ticker ticker;

		/// <summary>The default clip (settable by the host): Play() plays the state of its name.</summary>
		public AnimationClip clip { get; set; }

		public bool isPlaying { get { return states.Values.Any(s => s.playing); } }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					s = new AnimationState(name);
					states[name] = s;
				}
				return s;
			}
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		/// <summary>Plays the state from its current time and stops the others.</summary>
		public bool Play(string name)
		{
			AnimationState s = this[name];
			foreach (AnimationState o in states.Values) if (o != s) o.Halt();
			s.playing = true;
			s.enabled = true;
			if (ticker == null || !ticker) ticker = Ticker.For(gameObject);
			ticker.animations.Add(this);
			return true;
		}

		public void CrossFade(string name)
		{
			Play(name);
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values) s.Halt();
		}

		public void Stop(string name)
		{
			this[name].Halt();
		}

		public void Rewind(string name)
		{
			this[name].time = 0;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s;
			return states.TryGetValue(name, out s) && s.playing;
		}

		public IEnumerator GetEnumerator()
		{
			return states.Values.ToList().GetEnumerator();
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values)
				if (s.playing)
				{
					s.Advance(dt);
					if (clip != null && s.name == clip.name) clip.Apply(transform, s.playing ? s.time : 1);
				}
		}
	}

	/// <summary>A state lasts one second of scaled time at speed 1; a negative speed runs it backward.</summary>
	public sealed class AnimationState
	{
		string _name;
		internal bool playing;
		float _speed = 1;

		internal AnimationState(string name)
		{
			_name = name;
		}

		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { set { _speed = value; } }
		public string name { get { return _name; } }

		internal void Advance(float dt)
		{
			time += dt * _speed;
			if (time >= 1 || time <= 0) Halt();
		}

		internal void Halt()
		{
			playing = false;
			enabled = false;
			time = 0;
		}
	}

	/// <summary>Advances the animations of an object each frame.</summary>
	internal class Ticker : MonoBehaviour
	{
		internal HashSet<Animation> animations = new HashSet<Animation>();

		internal static Ticker For(GameObject go)
		{
			return go.GetComponent<Ticker>() ?? go.AddComponent<Ticker>();
		}

		void Update()
		{
			foreach (Animation a in animations.ToList())
				if (a) a.Advance(Time.deltaTime);
		}
	}

	/// <summary>Its curves of a child's m_IsActive switch that child as the clip plays.</summary>
	public sealed class AnimationClip : Object
	{
		List<(string path, AnimationCurve curve)> active = new List<(string, AnimationCurve)>();

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (type == typeof(GameObject) && propertyName == "m_IsActive") active.Add((relativePath, curve));
		}

		internal void Apply(Transform root, float time)
		{
			foreach ((string path, AnimationCurve curve) in active)
			{
				Transform target = root.Find(path);
				if (target != null) target.gameObject.SetActive(curve.Evaluate(time) > 0.5f);
			}
		}
	}

	public struct Keyframe
	{
		internal float time;
		internal float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	/// <summary>Steps from key to key (no easing between them).</summary>
	public sealed class AnimationCurve
	{
		Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		internal float Evaluate(float time)
		{
			float value = keys.Length > 0 ? keys[0].value : 0;
			foreach (Keyframe key in keys)
				if (key.time <= time) value = key.value;
			return value;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool enableEmission { get; set; }
		public Color startColor { get; set; }

		public void Emit(int count)
		{
		}

		public void Play()
		{
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; }

		public void Emit(int count)
		{
		}
	}

	/// <summary>Keeps what it is given and counts what it was asked to play.</summary>
	public sealed class AudioSource : Behaviour
	{
		/// <summary>Host side: the names of the clips it was asked to play, in order.</summary>
		[NoCopy] public List<string> Played = new List<string>();
		[NoCopy] AudioClip looping;

		public float volume { get; set; }
		public float pitch { get; set; }
		public float pan { get; set; }
		public bool loop { get; set; }
		public AudioClip clip { get; set; }

		public AudioSource()
		{
			volume = 1;
			pitch = 1;
		}

		/// <summary>Logs "Sound: clip volume" when it starts a clip; a loop already playing its clip goes on unlogged.</summary>
		public void Play()
		{
			Played.Add(clip != null ? clip.name : null);
			if (clip == null || (loop && looping == clip)) return;
			looping = loop ? clip : null;
			Heard(clip, volume);
		}

		void Heard(AudioClip heard, float level)
		{
			if (heard != null && enabled && gameObject.activeInHierarchy)
				Debug.Log("Sound: " + heard.name + " " + level.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		}

		public void PlayDelayed(float delay)
		{
			Play();
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Played.Add(clip != null ? clip.name : null);
			Heard(clip, volumeScale);
		}

		public void Stop()
		{
			looping = null;
		}
	}

	public sealed class AudioClip : Object
	{
		/// <summary>Host side: a blank clip of that name.</summary>
		public AudioClip(string name)
		{
			this.name = name;
		}

		AudioClip()
		{
		}
	}

	public sealed class AudioListener : Behaviour
	{
	}

	/// <summary>A box: its world box is the object's position + center, size times localScale.</summary>
	public class Collider : Component
	{
		/// <summary>Host side: the box.</summary>
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position + center, new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
			}
		}

		internal bool live { get { return _enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public sealed class CharacterController : Collider
	{
		internal bool grounded;
		internal bool detect = true;

		public bool isGrounded { get { return grounded; } }
		public new Vector3 center { get { return base.center; } set { base.center = value; } }
		public float height { set { size = new Vector3(size.x, value, size.z); } }
		public bool detectCollisions { set { detect = value; } }

		/// <summary>Moves; a move down stops on the top of a solid box below; each solid box touched gets reported.</summary>
		public void Move(Vector3 motion)
		{
			Bounds before = bounds;
			transform.position = transform.position + motion;
			grounded = false;
			foreach (Collider other in Physics.All())
			{
				if (other == this || other.isTrigger || other.gameObject == gameObject) continue;
				Bounds b = bounds;
				Bounds o = other.bounds;
				if (!b.Intersects(o)) continue;
				Vector3 normal = new Vector3(0, 1, 0);
				// It stands on a box below it, also when it has grown down into it (Unity pushes it out)
				if (motion.y <= 0 && (before.min.y >= o.max.y - 1e-3f || before.center.y >= o.max.y))
				{
					transform.position = transform.position + new Vector3(0, o.max.y - b.min.y, 0);
					grounded = true;
				}
				else if (before.max.z <= o.min.z) normal = new Vector3(0, 0, -1);
				else if (before.min.x >= o.max.x) normal = new Vector3(1, 0, 0);
				else if (before.max.x <= o.min.x) normal = new Vector3(-1, 0, 0);
				gameObject.Send("OnControllerColliderHit", new ControllerColliderHit(other, normal));
			}
		}
	}

	public class ControllerColliderHit
	{
		Collider _collider;
		Vector3 _normal;

		internal ControllerColliderHit(Collider collider, Vector3 normal)
		{
			_collider = collider;
			_normal = normal;
		}

		public Collider collider { get { return _collider; } }
		public GameObject gameObject { get { return _collider.gameObject; } }
		public Vector3 normal { get { return _normal; } }
	}

	public sealed class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;
		internal Vector3 hitPoint;

		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
		public Vector3 point { get { return hitPoint; } }
	}

	public static class Physics
	{
		internal static IEnumerable<Collider> All()
		{
			return Engine.AllLive().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.live).ToList();
		}

		/// <summary>Sends OnTriggerEnter to both objects of each pair that starts to overlap, one of them a trigger.</summary>
		internal static void CheckTriggers()
		{
			List<Collider> list = All().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count; j++)
				{
					Collider a = list[i], b = list[j];
					// As in Unity, a trigger meets a collider only when one of the two has a Rigidbody or is a CharacterController
					if (!a.isTrigger && !b.isTrigger) continue;
					if (!Moving(a) && !Moving(b)) continue;
					if (a.gameObject == b.gameObject) continue;
					if (a is CharacterController && !((CharacterController)a).detect) continue;
					if (b is CharacterController && !((CharacterController)b).detect) continue;
					if (!a.bounds.Overlaps(b.bounds)) continue;
					now.Add((a, b));
					if (Engine.touching.Contains((a, b))) continue;
					if (a.live && b.live) a.gameObject.Send("OnTriggerEnter", b);
					if (a.live && b.live) b.gameObject.Send("OnTriggerEnter", a);
				}
			Engine.touching = now;
		}

		static bool Moving(Collider c)
		{
			return c is CharacterController || c.GetComponent<Rigidbody>() != null;
		}

		static bool InMask(Collider c, int mask)
		{
			return (mask & (1 << c.gameObject.layer)) != 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		/// <summary>The nearest box the ray meets within the distance, on the layers of the mask.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			if (direction.magnitude > 0) direction = direction * (1 / direction.magnitude);
			foreach (Collider c in All())
			{
				if (!InMask(c, layerMask)) continue;
				float t;
				if (!RayBox(origin, direction, c.bounds, out t) || t > distance || t >= best) continue;
				best = t;
				hit.hitCollider = c;
				hit.hitPoint = origin + direction * t;
			}
			return hit.hitCollider != null;
		}

		static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t)
		{
			float tmin = 0, tmax = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
			float[] mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) return false;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			t = tmin;
			return true;
		}

		/// <summary>The boxes within the radius of the point, on the layers of the mask.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return All().Where(c => InMask(c, layerMask)).Where(c =>
			{
				Bounds b = c.bounds;
				Vector3 p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				return Vector3.Distance(p, position) <= radius;
			}).ToArray();
		}
	}

	/// <summary>Holds what is set; its object gets OnBecameVisible at the end of its first active frame.</summary>
	public class Renderer : Component
	{
		[NoCopy] Material _material;
		public bool enabled = true;
		/// <summary>Host side: the shared material.</summary>
		public Material shared = new Material();

		public Material material
		{
			get
			{
				if (_material == null) _material = new Material { name = shared.name + " (Instance)" };
				return _material;
			}
		}

		public Material sharedMaterial { get { return shared; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public sealed class Mesh : Object
	{
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Color color { get; set; }
		public Texture mainTexture { get; set; }
	}

	public sealed class Shader : Object
	{
		/// <summary>Host side: the global vectors the shaders were given.</summary>
		public static Dictionary<string, Vector3> Globals = new Dictionary<string, Vector3>();

		public static void SetGlobalVector(string name, Vector3 value)
		{
			Globals[name] = value;
		}
	}

	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float[] layerCullDistances { get; set; }

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.AllLive())
				{
					if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}
}
