// Stand-in for Unibill 1.x (in-app billing): no store here, so purchases fail unless a test makes one succeed.
using System;
using System.Collections.Generic;
using System.Linq;
using Unibill;

namespace Unibill
{
	public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }
}

// an item it was asked about; no store, so no localized price (the game keeps its own)
public class PurchasableItem
{
	internal PurchasableItem(string id) { Id = id; }

	public string Id { get; }
	public string name => Id;
	public string localizedPriceString => "";
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete, onPurchaseFailed;
	/// <summary>
	/// Handlers are dropped, so a cancellation never reaches the game, unlike Unibill, which raises
	/// this when the user cancels.
	/// </summary>
	public static event Action<PurchasableItem> onPurchaseCancelled { add { } remove { } } // nobody here cancels
	public static readonly List<string> Calls = new List<string>();

	static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
	static readonly Dictionary<string, int> purchases = new Dictionary<string, int>(), succeedNext = new Dictionary<string, int>();

	// no catalogue is configured: every item is treated as consumable
	public static PurchasableItem[] AllConsumablePurchasableItems => items.Values.ToArray();
	public static PurchasableItem[] AllNonConsumablePurchasableItems => new PurchasableItem[0];

	public static void Initialise()
	{
		Log("Initialise -> SUCCESS");
		onBillerReady?.Invoke(UnibillState.SUCCESS);
	}

	public static int GetPurchaseCount(PurchasableItem item) { return purchases.GetValueOrDefault(item.Id); }

	// unpaid: fails, unless a test called SucceedNextPurchaseOf(id)
	public static void initiatePurchase(string purchasableId, string developerPayload)
	{
		PurchasableItem item = Item(purchasableId);
		bool ok = succeedNext.GetValueOrDefault(purchasableId) > 0;
		Log("initiatePurchase " + purchasableId + (ok ? " -> complete" : " -> failed"));
		if (!ok) { onPurchaseFailed?.Invoke(item); return; }
		succeedNext[purchasableId]--;
		purchases[purchasableId] = purchases.GetValueOrDefault(purchasableId) + 1;
		onPurchaseComplete?.Invoke(item);
	}

	// for tests: the next purchase of that id succeeds
	public static void SucceedNextPurchaseOf(string id)
	{
		Item(id);
		succeedNext[id] = succeedNext.GetValueOrDefault(id) + 1;
	}

	static PurchasableItem Item(string id)
	{
		if (!items.TryGetValue(id, out PurchasableItem item)) items[id] = item = new PurchasableItem(id);
		return item;
	}

	static void Log(string s)
	{
		Calls.Add(s);
		Console.WriteLine("[Unibill] " + s);
	}
}
