// Stand-in for GameAnalytics (legacy GA SDK, GA.API.*): prints and keeps each event.
using System;
using System.Collections.Generic;

/// <summary>
/// Events are only stored in Calls and printed; none reach GameAnalytics.
/// </summary>
public static class GA
{
	public static readonly GA_API API = new GA_API();
	public static readonly List<string> Calls = new List<string>();

	internal static void Log(string s)
	{
		Calls.Add(s);
		Console.WriteLine("[GA] " + s);
	}
}

public class GA_API
{
	public readonly GA_Design Design = new GA_Design();
	public readonly GA_Business Business = new GA_Business();
}

public class GA_Design
{
	public void NewEvent(string eventName) { GA.Log("Design.NewEvent " + eventName); }
}

public class GA_Business
{
	public void NewEvent(string eventName, string currency, int amount) { GA.Log("Business.NewEvent " + eventName + " " + currency + " " + amount); }
}
