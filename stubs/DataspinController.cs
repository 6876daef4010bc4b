// Stand-in for the game's DataspinController (its wrapper of the Dataspin analytics SDK): prints and keeps each report.
using System;
using System.Collections.Generic;

/// <summary>
/// Records each report in Calls and prints it to the console, and does nothing else.
/// </summary>
public static class DataspinController
{
	public const string DS_CE_PLAY_PRESSED = "play_pressed", DS_CE_MORE_COINS_PRESSED = "more_coins_pressed";
	public const string DS_PURCHASE_BUNDLE_1 = "bundle_1", DS_PURCHASE_BUNDLE_2 = "bundle_2", DS_PURCHASE_BUNDLE_3 = "bundle_3";
	public const string DS_PURCHASE_PERMANENT_DOUBLER = "permanent_doubler", DS_PURCHASE_PERMANENT_UPGRADE_ALL = "permanent_upgrade_all";
	public static readonly List<string> Calls = new List<string>();

	public static void ReportCustomEvent(string eventName) { Log("ReportCustomEvent " + eventName); }
	public static void ReportPurchase(string item) { Log("ReportPurchase " + item); }
	public static void ReportLevelPassed(int level) { Log("ReportLevelPassed " + level); }
	public static void ReportLevelFailed(int level) { Log("ReportLevelFailed " + level); }

	static void Log(string s)
	{
		Calls.Add(s);
		Console.WriteLine("[Dataspin] " + s);
	}
}
