// Stand-in for the game's AdManager (its wrapper of the ad SDK, on "ad_manager"): shows nothing, prints and keeps each call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	const string RemovedKey = "ads_removed"; // kept in PlayerPrefs, so it holds in every scene and later runs
	public static readonly List<string> Calls = new List<string>();

	public void RemoveAds()
	{
		PlayerPrefs.SetInt(RemovedKey, 1);
		PlayerPrefs.Save();
		Log("RemoveAds");
	}

	public void ShowInterstitial() { Show("ShowInterstitial"); }
	public void ShowInterstitialFailedMenu() { Show("ShowInterstitialFailedMenu"); }
	public void ShowInterstitialInMenu() { Show("ShowInterstitialInMenu"); }

	static void Show(string call) { Log(PlayerPrefs.GetInt(RemovedKey, 0) == 1 ? call + " skipped: ads removed" : call); }

	static void Log(string s)
	{
		Calls.Add(s);
		Console.WriteLine("[AdManager] " + s);
	}
}
