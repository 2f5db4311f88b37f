// Stand-in for the Soomla Unity3d store plugin (namespace Soomla.Store): StoreEvents. A plain
// stand-in: public static handler fields the game assigns with '=', and a small object that hands
// over the store's late answers (the market price refresh) on a later frame, as the plugin's
// StoreEvents object does with messages from the native store.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public class StoreEvents : MonoBehaviour
	{
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;

		static StoreEvents instance;
		static readonly List<Action> pending = new List<Action>();

		/// <summary>Queues an answer for the next frame (creates the event object when needed).</summary>
		internal static void Later(Action answer)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("StoreEvents");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<StoreEvents>();
			}
			pending.Add(answer);
		}

		void Update()
		{
			Action[] answers = pending.ToArray();
			pending.Clear();
			foreach (Action answer in answers) answer();
		}
	}
}
