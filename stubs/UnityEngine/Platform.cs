// Stand-in for Unity's engine: the platform side (Input, Screen, Application, Debug, PlayerPrefs and their enums).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Ended }
	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }
	public enum Space { World, Self }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public struct Touch
	{
		public TouchPhase phase { get; }
		public Vector2 position { get; }
	}

	// the host sets the input for the next frame; per-frame flags clear after it
	public static class Input
	{
		static bool buttonDown, buttonUp;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Always empty in this stub, so code that reads touches never sees one, unlike Unity on a
		/// touch device.
		/// </summary>
		public static Touch[] touches => Array.Empty<Touch>();

		/// <summary>
		/// Any button name other than "Fire1" gives false here, unlike Unity, which throws an
		/// ArgumentException for a button that is not set up in the input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && buttonDown; }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && buttonUp; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static void SetButton(bool down, Vector3 mousePosition)
		{
			Input.mousePosition = mousePosition;
			if (down) buttonDown = true; else buttonUp = true;
		}

		public static void SetKeyDown(KeyCode key) { keysDown.Add(key); }

		internal static void Clear(bool all = false)
		{
			buttonDown = buttonUp = false;
			keysDown.Clear();
			if (all) mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public static class Application
	{
		/// <summary>
		/// Fixed in this stub, so code that branches on Android never takes that branch.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName { get; internal set; } = "";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		// at the end of the current frame
		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard output in this stub, not to the Unity console and player log.
		/// </summary>
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
	}

	// in memory; Load(path) ties it to a file of "key=value" lines that Save() writes
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, string> prefs = new SortedDictionary<string, string>(StringComparer.Ordinal);
		static string path;

		public static int GetInt(string key, int defaultValue)
		{
			return prefs.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value) { prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
		public static void DeleteAll() { prefs.Clear(); }
		public static IEnumerable<string> Dump() { return prefs.Select(p => p.Key + "=" + p.Value).ToList(); }

		public static void Save() { if (path != null) File.WriteAllLines(path, Dump()); }

		public static void Load(string path)
		{
			PlayerPrefs.path = path;
			prefs.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int i = line.IndexOf('=');
				if (i > 0) prefs[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}
	}
}
