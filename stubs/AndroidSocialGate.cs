// Stand-in for AndroidSocialGate of Stan's Android Native plug-in (share intents): prints and keeps each share.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidSocialGate
{
	public static readonly List<string> Calls = new List<string>();

	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		string s = "StartShareIntent " + (packageNamePattern == "" ? "(any app)" : packageNamePattern) + " \"" + caption + "\" \"" + message + "\"";
		Calls.Add(s);
		Console.WriteLine("[AndroidSocialGate] " + s);
	}
}
