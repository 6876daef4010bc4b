// The host: Unity's part for Poo Escape (scenes, player loop, input, buttons, contacts, the
// PlayerPrefs file); the program's start. Commands come from a file (first argument) or stdin.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host {

	public static void Setup() {
		Prefabs.Register();
		Screen.width = 720;
		Screen.height = 1280;
		Engine.SceneBuilder = Scenes.Build;
	}

	public static void Main(string[] args) {
		Setup();
		string prefs = Environment.GetEnvironmentVariable("POO_PREFS");
		PlayerPrefs.Load(string.IsNullOrEmpty(prefs) ? "poo_escape.prefs" : prefs);
		Engine.LoadScene("splash");
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) {
				continue;
			}
			Console.WriteLine("> " + line);
			Execute(line);
		}
		PlayerPrefs.Save();
	}

	// wait S | tap X Y | key escape | send Component[@name] Method [arg] | contact A[@name] B[@name] | prefs
	// (# starts a comment)
	public static void Execute(string commandLine) {
		string[] w = commandLine.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length > 0 ? w[0] : "") {
			case "wait":
				Engine.Run(Number(w[1]));
				return;
			case "tap":
				Vector3 point = new Vector3(Number(w[1]), Number(w[2]), 0);
				Input.SetButton(true, point);
				Engine.Frame();
				Input.SetButton(false, point);
				Engine.Frame();
				return;
			case "key" when w[1] == "escape":
				Input.SetKeyDown(KeyCode.Escape);
				Engine.Frame();
				return;
			case "send":
				Component target = First(w[1]);
				if (target != null) {
					target.gameObject.SendMessage(w[2], w.Length > 3 ? Argument(string.Join(" ", w.Skip(3))) : null);
				}
				return;
			case "contact":
				Component a = First(w[1]), b = First(w[2]);
				if (a != null && b != null) {
					// the first collider of each, on the carrier or a child, as the physics would meet them
					Collider ca = a.gameObject.GetComponentsInChildren<BoxCollider>()[0], cb = b.gameObject.GetComponentsInChildren<BoxCollider>()[0];
					ca.gameObject.SendMessage("OnTriggerEnter", cb);
					cb.gameObject.SendMessage("OnTriggerEnter", ca);
				}
				return;
			case "prefs":
				foreach (string pref in PlayerPrefs.Dump()) {
					Console.WriteLine(pref);
				}
				return;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
		}
		Console.WriteLine("error: bad command: " + commandLine);
	}

	// the first active object carrying a component of that class name; "Class@name": the first one named so
	static Component First(string carrier) {
		string[] c = carrier.Split('@');
		Type type = new[] { typeof(GameController).Assembly, typeof(GameObject).Assembly }
			.SelectMany(a => a.GetTypes())
			.FirstOrDefault(t => t.Name == c[0] && typeof(Component).IsAssignableFrom(t));
		Component found = type == null ? null : UnityEngine.Object.FindObjectsOfType(type).OfType<Component>()
			.FirstOrDefault(f => c.Length == 1 || f.name == c[1]);
		if (found == null) {
			Console.WriteLine("error: no active object with " + carrier);
		}
		return found;
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static object Argument(string s) {
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) {
			return i;
		}
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) {
			return f;
		}
		return s;
	}
}
