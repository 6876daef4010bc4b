// Stand-in for iTween 2.0: moves, scales, punches and shakes over time (linear easing), then sends "oncomplete".
using System;
using System.Collections;
using UnityEngine;

// a component on the tweened object, one per tween, as the real one
public class iTween : MonoBehaviour
{
	public enum EaseType { easeInBack, easeInCirc, easeInOutQuint, easeInOutSine, easeInQuad, easeOutBack, easeOutBounce, easeOutCirc, easeOutElastic, easeOutQuint, linear, punch }
	public enum LoopType { loop, pingPong }

	string type, method;
	Hashtable args;
	float time, delay, elapsed;
	bool local, realTime, running, stopped, reverse;
	LoopType? loop;
	Vector3 from, to, last; // start and end; for punch and shake: start and amount

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punch", "scale"); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }

	public static void Stop(GameObject target) { Stop(target, ""); }

	// the tweens of that object whose type (+ method) starts with the given string, as the real one
	public static void Stop(GameObject target, string type)
	{
		foreach (iTween t in Tweens(target))
			if ((t.type + t.method).StartsWith(type, StringComparison.OrdinalIgnoreCase)) t.Dispose();
	}

	// the tweens of that object launched with that "name"
	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween t in Tweens(target))
			if (name.Equals(t.args["name"])) t.Dispose();
	}

	static iTween[] Tweens(GameObject target)
	{
		return Array.FindAll(target.GetComponentsInChildren<iTween>(), t => t.gameObject == target && !t.stopped);
	}

	// as the real ConflictCheck: a running tween of the same kind is replaced, unless the new one is identical
	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		foreach (iTween t in Tweens(target))
		{
			if (!t.running || t.type != type || t.method != method) continue;
			if (Same(t.args, args)) return;
			t.Dispose();
		}
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.method = method;
		tween.args = args;
		// A "speed" argument is ignored here; iTween derives the time from it.
		tween.time = tween.Num("time", 1f);
		tween.delay = tween.Num("delay", 0f);
		tween.local = args["islocal"] is true;
		tween.realTime = args["ignoretimescale"] is true;
		tween.loop = args["looptype"] as LoopType?;
	}

	static bool Same(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry e in a) if (!b.ContainsKey(e.Key) || !Equals(e.Value, b[e.Key])) return false;
		return true;
	}

	float Num(string key, float fallback) { return args[key] == null ? fallback : Convert.ToSingle(args[key]); }

	Vector3 Axes(Vector3 v) { return new Vector3(Num("x", v.x), Num("y", v.y), Num("z", v.z)); }

	Vector3 Position { get => local ? transform.localPosition : transform.position; set { if (local) transform.localPosition = value; else transform.position = value; } }

	void Update()
	{
		if (stopped) return;
		float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!running)
		{
			if ((delay -= dt) > 0) return;
			Begin();
		}
		elapsed += dt;
		bool end = elapsed >= time;
		if (end && loop != null)
		{
			elapsed = time > 0 ? elapsed % time : 0;
			reverse = loop == LoopType.pingPong && !reverse;
			end = false;
		}
		float f = end || time <= 0 ? 1f : elapsed / time;
		Apply(reverse ? 1f - f : f);
		if (!end) return;
		Dispose();
		// "oncompleteparams" is not passed here, unlike iTween, which sends it with the message.
		if (args["oncomplete"] is string callback) (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(callback);
	}

	// the start values are taken when the tween starts, after its delay
	void Begin()
	{
		running = true;
		if (type == "scale") { from = transform.localScale; to = Axes(from); }
		else if (type == "punch") { from = transform.localScale; to = Axes(Vector3.zero); }
		else if (method == "by") { from = last = Vector3.zero; to = Axes(Vector3.zero); }
		else { from = Position; to = type == "move" ? Axes(from) : Axes(Vector3.zero); }
	}

	void Apply(float f)
	{
		switch (type + method)
		{
			case "moveto": Position = Vector3.LerpUnclamped(from, to, f); break;
			case "moveby":
				Vector3 p = Vector3.LerpUnclamped(from, to, f);
				transform.Translate(Vector3.Sub(p, last), Space.Self);
				last = p;
				break;
			case "scaleto": transform.localScale = Vector3.LerpUnclamped(from, to, f); break;
			// one swell by the amount and back, at the start at the end
			case "punchscale": transform.localScale = Vector3.Add(from, to * (f < 1 ? (float)Math.Sin(Math.PI * f) : 0f)); break;
			// random offsets that die down, back at the start at the end
			case "shakeposition":
				float fade = 1f - f;
				Position = Vector3.Add(from, new Vector3(Shake(to.x * fade), Shake(to.y * fade), Shake(to.z * fade)));
				break;
		}
	}

	static float Shake(float a) { return a == 0 ? 0 : UnityEngine.Random.Range(-a, a); }

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}
}
