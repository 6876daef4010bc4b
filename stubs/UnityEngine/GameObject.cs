// Stand-in for Unity's engine: GameObject, a node of the object tree carrying components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool scene; // false for prefabs (Engine.CreatePrefab): never found, updated or awoken
		internal bool dontDestroy;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool scene)
		{
			_name = name;
			this.scene = scene;
			transform = new Transform { go = this };
			components.Add(transform);
			if (scene) Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy =>
			scene && !destroyed && activeSelf && (transform._parent is null || transform._parent.gameObject.activeInHierarchy);
		public Renderer renderer => GetComponent<Renderer>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			Engine.ActiveChanged(this, was);
		}

		// the component of that type or a subclass, else a new one (the empty scene stands in for the real one)
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return AddComponent(type);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found) where T : Component
		{
			foreach (Component c in t.gameObject.components) if (c is T x && !c.destroyed) found.Add(x);
			foreach (Transform child in t.children) if (child.gameObject.activeSelf) Collect(child, found);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = Add(type);
			if (scene && !destroyed)
			{
				if (activeInHierarchy) Engine.Wake(c);
				Engine.ComponentAdded?.Invoke(c);
			}
			return c;
		}

		internal Component Add(Type type)
		{
			if (type.IsAbstract) type = Engine.Concrete(type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (scene) Engine.components.Add(c);
			return c;
		}

		// to every component; like Unity, not to inactive objects, and no receiver is fine
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) if (!c.destroyed) Engine.Call(c, methodName, value);
		}

		// an existing scene object (active ones first), else a new one standing in for the scene's
		public static GameObject Find(string name) { return Engine.Find(g => g._name == name) ?? new GameObject(name); }

		public static GameObject FindWithTag(string tag)
		{
			return Engine.Find(g => g.tag == tag) ?? new GameObject(tag) { tag = tag };
		}
	}
}
