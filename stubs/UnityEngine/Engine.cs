// Stand-in for Unity's engine: the player loop (Engine), Time and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float FrameTime = 1f / 30f;
		public static Action<string> SceneBuilder;
		public static List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested;
		internal static Action<Component> ComponentAdded;

		internal static readonly List<GameObject> objects = new List<GameObject>();      // scene objects, creation order
		internal static readonly List<Component> components = new List<Component>();    // their components (no Transforms)
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static string pendingScene;
		internal static double time, unscaledTime;
		internal static int frameCount;
		static double fixedPending;
		static bool loading;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();

		public static void Run(float seconds)
		{
			double end = unscaledTime + seconds - 1e-6;
			while (unscaledTime < end) Frame();
		}

		public static void Frame()
		{
			frameCount++;
			float dt = FrameTime * Time.timeScale;
			Time.unscaledDeltaTime = FrameTime;
			// Each frame advances time by exactly FrameTime (1/30 s by default), whereas Unity
			// measures each frame's real length.
			unscaledTime += FrameTime;
			StartPending();
			if (dt > 0 && Time.fixedDeltaTime > 0)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				for (fixedPending += dt; fixedPending >= Time.fixedDeltaTime - 1e-6; fixedPending -= Time.fixedDeltaTime) Send("FixedUpdate");
			}
			Time.deltaTime = dt;
			time += dt;
			StartPending();
			Send("Update");
			for (int i = 0; i < coroutines.Count; i++)
			{
				Coroutine co = coroutines[i];
				if (co.done || co.frame == frameCount) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if ((co.wait == null || co.wait.done) && time >= co.wakeAt - 1e-5) co.Step();
			}
			coroutines.RemoveAll(co => co.done);
			Send("LateUpdate");
			if (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
				Sweep();
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
			Input.Clear();
		}

		// Start before a component's first FixedUpdate/Update/LateUpdate
		static void StartPending()
		{
			for (int i = 0; i < components.Count; i++)
			{
				Component c = components[i];
				if (!c.started && c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) { c.started = true; Call(c, "Start", null); }
			}
		}

		static void Send(string message)
		{
			for (int i = 0, n = components.Count; i < n && i < components.Count; i++)
			{
				Component c = components[i];
				// Behaviour has no enabled flag here, so every started component on an active
				// object gets the message; Unity skips disabled scripts.
				if (c.started && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, message, null);
			}
		}

		// destroys all but the DontDestroyOnLoad objects, then the host builds the scene; as in Unity, Awake and
		// OnEnable of the scene's objects run once all of it exists (and the host has set its inspector values)
		public static void LoadScene(string name)
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform._parent is null && !g.dontDestroy) DestroyNow(g);
			Sweep();
			Application.loadedLevelName = name;
			loading = true;
			try { SceneBuilder?.Invoke(name); }
			finally { loading = false; }
			for (int i = 0; i < objects.Count; i++)
				foreach (Component c in objects[i].components.ToArray())
					if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
		}

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			fixedPending = time = unscaledTime = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Time.deltaTime = 0f;
			Input.Clear(true);
			QuitRequested = false;
			Exceptions.Clear();
			Application.loadedLevelName = "";
			Random.Seed(1);
		}

		// a GameObject outside the scene: not found, never updated, no Awake; Instantiate clones it into the scene
		public static GameObject CreatePrefab(string name) { return new GameObject(name, false); }

		// the most-derived instance method of that name, private too, with 0 or 1 parameter; no-op if absent
		internal static void Call(Component c, string method, object arg)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo m))
			{
				const BindingFlags all = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(all).FirstOrDefault(x => x.Name == method && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1);
				methods[(type, method)] = m;
			}
			if (m == null) return;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (Exception e) { Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
		}

		// printed as one line (at the first frame outside System) and kept; the frame goes on, as in Unity
		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			MethodBase m = new StackTrace(e).GetFrames().Select(f => f.GetMethod())
				.FirstOrDefault(x => x?.DeclaringType?.Namespace?.StartsWith("System") != true);
			Type t = m?.DeclaringType;
			string where = m?.Name;
			if (t != null && t.Name.StartsWith("<")) { where = t.Name.Substring(1, t.Name.IndexOf('>') - 1); t = t.DeclaringType; }
			Debug.Log("Exception: " + e.GetType().Name + ": " + e.Message + " at " + (t != null ? t.FullName + "." : "") + where);
		}

		internal static GameObject Find(Func<GameObject, bool> match)
		{
			GameObject inactive = null;
			foreach (GameObject g in objects)
			{
				if (g.destroyed || !match(g)) continue;
				if (g.activeInHierarchy) return g;
				// An inactive match is returned when no active one exists, whereas Unity's
				// GameObject.Find and FindWithTag return only active objects.
				inactive ??= g;
			}
			return inactive;
		}

		// Awake once, then OnEnable (Awake may have deactivated it)
		internal static void Wake(Component c)
		{
			if (loading) return;
			if (!c.awoken) { c.awoken = true; Call(c, "Awake", null); }
			if (!c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (g.activeInHierarchy != was) Walk(g, !was);
		}

		static void Walk(GameObject g, bool on)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c.destroyed || c.gameObject.activeInHierarchy != on) continue;
				// Deactivation only ends the component's coroutines; OnDisable is never called,
				// unlike Unity, which calls it on each enabled script.
				if (on) Wake(c);
				else if (c.awoken)
					foreach (Coroutine co in coroutines) if (co.owner == c) co.done = true;
			}
			foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.activeSelf) Walk(t.gameObject, on);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed || o is Transform) return;
			if (o is GameObject g)
			{
				foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
				g.transform._parent?.children.Remove(g.transform);
				// Destruction only sets flags; no OnDisable or OnDestroy is called, unlike Unity.
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Sweep()
		{
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed || c.gameObject.destroyed);
		}

		// for GetComponent/AddComponent of an abstract type: the nearest concrete subclass (shortest name on a tie)
		internal static Type Concrete(Type type)
		{
			// Unity refuses a component of an abstract type; here the pick is by inheritance
			// depth, then name length, then ordinal name, and it is cached per requested type.
			if (!concrete.TryGetValue(type, out Type found))
			{
				string home = type.Assembly.GetName().Name;
				found = AppDomain.CurrentDomain.GetAssemblies()
					.Where(a => a == type.Assembly || a.GetReferencedAssemblies().Any(r => r.Name == home))
					.SelectMany(Types)
					.Where(t => !t.IsAbstract && type.IsAssignableFrom(t))
					.OrderBy(t => Depth(t, type)).ThenBy(t => t.Name.Length).ThenBy(t => t.Name, StringComparer.Ordinal)
					.FirstOrDefault() ?? throw new ArgumentException("no concrete subclass of " + type.Name);
				concrete[type] = found;
			}
			return found;
		}

		static IEnumerable<Type> Types(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}

		static int Depth(Type t, Type root)
		{
			int d = 0;
			for (; t != null && t != root; t = t.BaseType) d++;
			return d;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time => (float)Engine.time;
		/// <summary>
		/// This follows the frame count times FrameTime, not the wall clock that Unity reads.
		/// </summary>
		public static float realtimeSinceStartup => (float)Engine.unscaledTime;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// a running coroutine: a stack of enumerators (a yielded IEnumerator runs as a sub-coroutine)
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Coroutine wait;
		internal double wakeAt;
		internal int frame;
		internal bool done;

		internal Coroutine() { }

		// runs to the next yield: WaitForSeconds waits scaled time, a Coroutine its end, anything else one frame
		internal void Step()
		{
			frame = Engine.frameCount;
			wait = null;
			wakeAt = 0;
			try
			{
				while (stack.Count > 0)
				{
					IEnumerator e = stack.Peek();
					if (!e.MoveNext()) { stack.Pop(); continue; }
					object y = e.Current;
					if (y is IEnumerator sub) { stack.Push(sub); continue; }
					if (y is WaitForSeconds w) wakeAt = Engine.time + w.seconds;
					else if (y is Coroutine co) wait = co;
					return;
				}
			}
			catch (Exception ex) { Engine.Report(ex); }
			done = true;
		}
	}
}
