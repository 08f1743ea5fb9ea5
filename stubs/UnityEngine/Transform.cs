// Stand-in for Unity's Transform: parent and children, positions without the parents' rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NoCopy] Transform _parent;
		[NoCopy] internal List<Transform> children = new List<Transform>();
		Vector3 _localPosition;
		Vector3 _localScale = new Vector3(1, 1, 1);
		Quaternion _localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent == value) return;
				bool was = gameObject.activeInHierarchy;
				SetParentQuiet(value);
				bool now = gameObject.activeInHierarchy;
				if (now && !was) foreach (GameObject g in gameObject.Subtree().Where(x => x.activeInHierarchy)) g.Activated();
				if (!now && was) foreach (GameObject g in gameObject.Subtree()) g.Deactivated();
			}
		}

		internal void SetParentQuiet(Transform value)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (_parent != null) _parent.children.Add(this);
		}

		internal Transform root()
		{
			Transform t = this;
			while (t._parent != null) t = t._parent;
			return t;
		}

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>A direct child by name, or a path of names joined with '/'.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		/// <summary>
		/// The point is added to the world position as it stands, ignoring this transform's own
		/// rotation and scale, which Unity applies first.
		/// </summary>
		public Vector3 TransformPoint(float x, float y, float z)
		{
			return position + new Vector3(x, y, z);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}
}
