// Stand-in for the Soomla Store plugin's SoomlaStore, StoreInventory and StoreEvents (Soomla.Store; the package
// is not served). There is no market: billing answers unpaid. A purchase ends cancelled through StoreEvents
// and nothing is bought, unless a test has itself put a purchase in place with SoomlaStore.SetPurchasedForTest.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public class SoomlaStore
	{
		internal static IStoreAssets storeAssets;

		// 消費されていない購入のレシート（"originalJSON#SOOM#signature"）。置くのはテストの呼び出しだけ。
		internal static string purchaseInfo;

		public static void Initialize(IStoreAssets storeAssets)
		{
			SoomlaStore.storeAssets = storeAssets;
		}

		public static bool IsInitialized()
		{
			return storeAssets != null;
		}

		public static void StartIabServiceInBg()
		{
		}

		// 購入はその場で終わる
		public static bool IsPurchasing()
		{
			return false;
		}

		public static string GetPurchaseInfo()
		{
			return purchaseInfo;
		}

		public static void StartConsume()
		{
			purchaseInfo = null;
		}

		public static void RefreshInventory()
		{
			StoreEvents.OnRestoreTransactionsFinished(true);
		}

		// Test hook only (no game code or Player calls it): the market has charged this purchase.
		public static void SetPurchasedForTest(string originalJSON, string signature)
		{
			purchaseInfo = originalJSON + "#SOOM#" + signature;
		}
	}

	public class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			VirtualGood good = Array.Find(SoomlaStore.storeAssets.GetGoods(), g => g.ItemId == itemId);
			if (SoomlaStore.purchaseInfo == null) StoreEvents.OnMarketPurchaseCancelled(good);
			else StoreEvents.OnMarketPurchase(good, string.Empty, new Dictionary<string, string>());
		}
	}

	public class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate {};
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate {};
		public static Action<bool> OnRestoreTransactionsFinished = delegate {};
	}
}
