// Stand-in for the Soomla Unity3d store plugin (namespace Soomla.Store): SoomlaStore. A plain
// stand-in: Initialize registers the game's assets; the app store answers a price refresh (a frame
// later) but never takes a payment. Only a test may simulate a paid purchase (SimulateMarketPurchase).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		internal static readonly Dictionary<string, VirtualItem> Items = new Dictionary<string, VirtualItem>();

		public static bool Initialized { get; private set; }
		public static bool IabServiceStarted { get; private set; }
		/// <summary>Record for tests: every item id passed to StoreInventory.BuyItem.</summary>
		public static readonly List<string> PurchaseRequests = new List<string>();

		public static void Initialize(IStoreAssets assets)
		{
			Items.Clear();
			foreach (VirtualItem item in assets.GetCurrencies()) Items[item.ItemId] = item;
			foreach (VirtualItem item in assets.GetGoods()) Items[item.ItemId] = item;
			foreach (VirtualItem item in assets.GetCurrencyPacks()) Items[item.ItemId] = item;
			Initialized = true;
			// The store answers the market refresh later, with each product's price.
			StoreEvents.Later(RefreshMarketItems);
		}

		public static void StartIabServiceInBg() { IabServiceStarted = true; }

		public static void StopIabServiceInBg() { IabServiceStarted = false; }

		static void RefreshMarketItems()
		{
			List<MarketItem> marketItems = new List<MarketItem>();
			foreach (VirtualItem item in Items.Values)
			{
				MarketItem market = MarketItemOf(item);
				if (market == null) continue;
				market.MarketPriceAndCurrency = "$" + market.Price.ToString("0.00", CultureInfo.InvariantCulture);
				marketItems.Add(market);
			}
			if (StoreEvents.OnMarketItemsRefreshFinished != null) StoreEvents.OnMarketItemsRefreshFinished(marketItems);
		}

		internal static MarketItem MarketItemOf(VirtualItem item)
		{
			PurchasableVirtualItem pvi = item as PurchasableVirtualItem;
			PurchaseWithMarket market = pvi == null ? null : pvi.PurchaseType as PurchaseWithMarket;
			return market == null ? null : market.MarketItem;
		}

		/// <summary>
		/// TEST ONLY: what the app store does after a real payment for a market item: raises
		/// OnMarketPurchase, then gives the item (a pack gives its currency). The game never calls it.
		/// </summary>
		public static void SimulateMarketPurchase(string itemId)
		{
			VirtualItem item;
			if (!Items.TryGetValue(itemId, out item) || MarketItemOf(item) == null)
				throw new ArgumentException("no market item with id " + itemId);
			if (StoreEvents.OnMarketPurchase != null)
				StoreEvents.OnMarketPurchase((PurchasableVirtualItem)item, "", new Dictionary<string, string>());
			StoreInventory.GiveItem(itemId, 1);
		}
	}
}
