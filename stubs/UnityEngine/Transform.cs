// Stand-in for Unity's engine: Transform (tree, positions, scale; rotation is only stored as euler angles).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 euler;

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get => euler; set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		public Quaternion rotation { set => localEulerAngles = value.euler; }
		internal Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

		// world = parent.position + parent lossy scale * localPosition (rotations ignored)
		public Vector3 position
		{
			get => _parent is null ? localPosition : Vector3.Add(_parent.position, Vector3.Scale(_parent.lossyScale, localPosition));
			set => localPosition = _parent is null ? value : Vector3.Divide(Vector3.Sub(value, _parent.position), _parent.lossyScale);
		}

		// like Unity's parent setter, keeps the world position and scale
		public Transform parent
		{
			get => _parent;
			set
			{
				if (value is not null && value.destroyed) value = null;
				if (ReferenceEquals(value, _parent)) return;
				Vector3 p = position, s = lossyScale;
				bool was = gameObject.activeInHierarchy;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p;
				localScale = value is null ? s : Vector3.Divide(s, value.lossyScale);
				Engine.ActiveChanged(gameObject, was);
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) { return children[index]; }

		// the direct child of that name, else a new one
		public Transform Find(string name)
		{
			foreach (Transform c in children) if (!c.destroyed && c.gameObject._name == name) return c;
			Transform t = new GameObject(name, gameObject.scene).transform;
			t.parent = this;
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
			return t;
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		/// <summary>
		/// The relativeTo argument is ignored and the translation is added in world space, unlike
		/// Unity, where Space.Self moves along the object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation, Space relativeTo) { position = Vector3.Add(position, translation); }

		public void Rotate(Vector3 axis, float angle) { localEulerAngles = Vector3.Add(euler, axis * angle); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo) { localEulerAngles = Vector3.Add(euler, eulerAngles); }

		// the obsolete Unity 3 overload: angle in radians
		public void RotateAround(Vector3 axis, float angle) { Rotate(axis, angle * Mathf.Rad2Deg); }

		static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
	}
}
