// Stand-in for the Soomla Unity3d store plugin (namespace Soomla.Store): StoreInventory. A plain
// stand-in: balances by item id, kept on the device (PlayerPrefs, under the stand-in's own keys, saved
// at each change), changed by GiveItem/TakeItem, which raise OnCurrencyBalanceChanged. BuyItem of an
// app store item only asks the store, which never pays.
using UnityEngine;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		const string BalanceKey = "Soomla.Balance.";

		public static int GetItemBalance(string itemId)
		{
			return PlayerPrefs.GetInt(BalanceKey + itemId, 0);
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

		/// <summary>Balances are on the device already; nothing to read back.</summary>
		public static void RefreshLocalInventory() { }


		static void ChangeBalance(string itemId, VirtualItem item, int amount)
		{
			int balance = Mathf.Max(0, GetItemBalance(itemId) + amount);
			PlayerPrefs.SetInt(BalanceKey + itemId, balance);
			PlayerPrefs.Save();
			// Registered currencies raise the event; so does an id the store was never told about
			// (the game gives "currency_cash" also when the store was not initialised).
			if (item != null && !(item is VirtualCurrency)) return;
			VirtualCurrency currency = item as VirtualCurrency ?? new VirtualCurrency(itemId, "", itemId);
			if (StoreEvents.OnCurrencyBalanceChanged != null) StoreEvents.OnCurrencyBalanceChanged(currency, balance, amount);
		}
	}
}
