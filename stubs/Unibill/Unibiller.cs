// Stand-in for Unibill (in-app billing): items come from the project's inventory file; a purchase answers unpaid (onPurchaseFailed) unless a test allowed it; currency balances are kept in files in the save folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseDeferred;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<string, int> onDownloadProgressedEvent;

	static PurchasableItem[] items = new PurchasableItem[0];
	static bool purchaseAllowed;

	static Unibiller()
	{
		Engine.Resetting += () =>
		{
			onBillerReady = null;
			onTransactionsRestored = null;
			onPurchaseCancelled = null;
			onPurchaseFailed = null;
			onPurchaseDeferred = null;
			onPurchaseCompleteEvent = null;
			onDownloadProgressedEvent = null;
			items = new PurchasableItem[0];
			purchaseAllowed = false;
		};
	}

	public static PurchasableItem[] AllConsumablePurchasableItems { get { return items; } }

	// Reads Resources/unibillInventory.json: [{ "id": "6_rubies", "Ruby": 6 }, ...].
	public static void Initialise()
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "unibillInventory.json");
		List<PurchasableItem> list = new List<PurchasableItem>();
		using (JsonDocument inventory = JsonDocument.Parse(File.ReadAllText(path)))
		{
			foreach (JsonElement item in inventory.RootElement.EnumerateArray())
				list.Add(new PurchasableItem(item.GetProperty("id").GetString(), item.GetProperty("Ruby").GetInt32()));
		}
		items = list.ToArray();
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	// Test hook: lets the next initiatePurchase complete as if paid.
	public static void AllowNextPurchase()
	{
		purchaseAllowed = true;
	}

	// The store answers on the next frame, as a real store answers later.
	public static void initiatePurchase(PurchasableItem purchasable, string developerPayload = "")
	{
		bool paid = purchaseAllowed;
		purchaseAllowed = false;
		Engine.Schedule(() =>
		{
			if (!paid)
			{
				if (onPurchaseFailed != null)
					onPurchaseFailed(purchasable);
				return;
			}
			CreditBalance("Ruby", purchasable.rubies);
			if (onPurchaseCompleteEvent != null)
				onPurchaseCompleteEvent(new PurchaseEvent(purchasable));
		});
	}

	static string BalanceFile(string currencyId)
	{
		return Path.Combine(Application.persistentDataPath, "unibill_" + currencyId + ".txt");
	}

	public static decimal GetCurrencyBalance(string currencyId)
	{
		string file = BalanceFile(currencyId);
		return File.Exists(file) ? decimal.Parse(File.ReadAllText(file), CultureInfo.InvariantCulture) : 0m;
	}

	public static void CreditBalance(string currencyId, decimal amount)
	{
		File.WriteAllText(BalanceFile(currencyId), (GetCurrencyBalance(currencyId) + amount).ToString(CultureInfo.InvariantCulture));
	}

	public static bool DebitBalance(string currencyId, decimal amount)
	{
		if (GetCurrencyBalance(currencyId) < amount)
			return false;
		CreditBalance(currencyId, -amount);
		return true;
	}
}
