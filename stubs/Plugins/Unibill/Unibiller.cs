// Stand-in for the Unibill billing library (not the real library): there is no store. Initialise reports
// ready with the items the game's code asks about; every purchase ends in onPurchaseFailed (unpaid) on the
// next frame. Only a test's own call to StandInOnlyApproveNextPurchase makes one purchase succeed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Unibill;

public enum UnibillState
{
	SUCCESS
}

/// <summary>Nothing here goes wrong in a way the store would report, so no value is ever reported.</summary>
public enum UnibillError
{
}

public class PurchasableItem
{
	public string Id { get; private set; }
	public string LocalId { get { return Id; } }
	public string name { get { return Id; } }
	/// <summary>Empty: without a store there is no price to show.</summary>
	public string localizedPriceString { get { return string.Empty; } }

	internal PurchasableItem(string id)
	{
		Id = id;
	}
}

public static class Unibiller
{
	/// <summary>The product ids the game's shop code (MoneyListModule) sells.</summary>
	static readonly string[] knownItems = { "prizm001", "prizm003", "prizm005", "prizm010", "prizm020", "prizm030", "prizm050", "prizm100" };

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

	public static bool Initialised { get; private set; }
	public static UnibillError[] Errors { get; private set; } = new UnibillError[0];
	public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();
	static string approvedReceipt;

	/// <summary>The items are there at once; Initialised and onBillerReady follow on the next frame.</summary>
	public static void Initialise(IEnumerable<string> itemIds = null)
	{
		AllPurchasableItems = (itemIds ?? knownItems).Select(id => new PurchasableItem(id)).ToArray();
		EngineLoop.Post(() => {
			Initialised = true;
			if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
		});
	}

	/// <summary>Ends in onPurchaseFailed on the next frame, unless a test approved this purchase.</summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		string receipt = approvedReceipt;
		approvedReceipt = null;
		EngineLoop.Post(() => {
			if (receipt == null) {
				Debug.Log("Unibill: purchase of " + item.Id + " not paid (no store)");
				if (onPurchaseFailed != null) onPurchaseFailed(new PurchaseFailedEvent(item));
				return;
			}
			int count;
			purchaseCounts.TryGetValue(item.Id, out count);
			purchaseCounts[item.Id] = count + 1;
			if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, receipt));
		});
	}

	/// <summary>Completed purchases of the item in this process: 0 unless a test approved one.</summary>
	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return purchaseCounts.TryGetValue(item.Id, out count) ? count : 0;
	}

	public static void clearTransactions()
	{
		purchaseCounts.Clear();
	}

	/// <summary>STAND-IN ONLY, for tests; no part of Unibill. The next initiatePurchase succeeds with this
	/// receipt (as the store would send it) instead of failing. Game code never calls it.</summary>
	public static void StandInOnlyApproveNextPurchase(string receipt)
	{
		approvedReceipt = receipt;
	}
}

namespace Unibill
{
	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public string Receipt { get; private set; }

		internal PurchaseEvent(PurchasableItem item, string receipt)
		{
			PurchasedItem = item;
			Receipt = receipt;
		}
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }

		internal PurchaseFailedEvent(PurchasableItem item)
		{
			PurchasedItem = item;
		}
	}
}
