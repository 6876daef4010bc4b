// Stand-in for the game's GPSController (its Google Play Games wrapper, on "gps_manager"): prints and keeps each call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GPSController : MonoBehaviour
{
	public static readonly List<string> Calls = new List<string>();

	public void PostScoreToLeaderBoard(int score) { Log("PostScoreToLeaderBoard " + score); }
	public static void ShowLeaderBoard() { Log("ShowLeaderBoard"); }
	public static void ShowAchievements() { Log("ShowAchievements"); }

	static void Log(string s)
	{
		Calls.Add(s);
		Console.WriteLine("[GPSController] " + s);
	}
}
