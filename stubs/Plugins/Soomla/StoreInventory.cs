// Stand-in for the Soomla Unity3d store plugin (namespace Soomla.Store): StoreInventory. A plain
// stand-in: balances by item id, kept in memory, changed by GiveItem/TakeItem, which raise
// OnCurrencyBalanceChanged. BuyItem of an app store item only asks the store, which never pays.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId)
		{
			int balance;
			return balances.TryGetValue(itemId, out balance) ? balance : 0;
		}

		/// <summary>Gives amount of the item; a currency pack gives its currency.</summary>
		public static void GiveItem(string itemId, int amount)
		{
			VirtualItem item;
			SoomlaStore.Items.TryGetValue(itemId, out item);
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null)
			{
				GiveItem(pack.CurrencyItemId, pack.CurrencyAmount * amount);
				return;
			}
			ChangeBalance(itemId, item, amount);
		}

		/// <summary>Takes amount of the item; the balance does not go below 0 (as Soomla).</summary>
		public static void TakeItem(string itemId, int amount)
		{
			VirtualItem item;
			SoomlaStore.Items.TryGetValue(itemId, out item);
			ChangeBalance(itemId, item, -amount);
		}

		/// <summary>
		/// An app store item (PurchaseWithMarket) is only asked for: the store answers unpaid, so
		/// no event and no balance change.
		/// </summary>
		public static void BuyItem(string itemId)
		{
			SoomlaStore.PurchaseRequests.Add(itemId);
			VirtualItem item;
			if (!SoomlaStore.Items.TryGetValue(itemId, out item))
				Debug.LogWarning("Soomla: BuyItem of unknown item " + itemId);
		}

		/// <summary>Balances are local already; nothing to read back.</summary>
		public static void RefreshLocalInventory() { }


		static void ChangeBalance(string itemId, VirtualItem item, int amount)
		{
			int balance = Mathf.Max(0, GetItemBalance(itemId) + amount);
			balances[itemId] = balance;
			// Registered currencies raise the event; so does an id the store was never told about
			// (the game gives "currency_cash" also when the store was not initialised).
			if (item != null && !(item is VirtualCurrency)) return;
			VirtualCurrency currency = item as VirtualCurrency ?? new VirtualCurrency(itemId, "", itemId);
			if (StoreEvents.OnCurrencyBalanceChanged != null) StoreEvents.OnCurrencyBalanceChanged(currency, balance, amount);
		}
	}
}
