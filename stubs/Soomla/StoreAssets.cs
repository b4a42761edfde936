// Stand-in for the Soomla Store plugin's catalogue types (Soomla.Store; the package is not served):
// IStoreAssets and the goods the game lists in MCAssets. Only the item id is kept (StoreInventory.BuyItem looks it up).
namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualGood[] GetGoods();
		VirtualCurrency[] GetCurrencies();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string ItemId;
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
		{
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
	}

	public class VirtualCategory
	{
	}

	public abstract class PurchaseType
	{
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public PurchaseWithMarket(MarketItem marketItem)
		{
		}
	}

	public class MarketItem
	{
		public enum Consumable
		{
			CONSUMABLE
		}

		public MarketItem(string productId, Consumable consumable, double price)
		{
		}
	}
}
