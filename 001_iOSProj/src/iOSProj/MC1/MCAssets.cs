#if UNITY_IOS || UNITY_ANDROID



namespace Soomla.Store
{
	public class MCAssets : IStoreAssets
	{
		public static VirtualGood iOS_Tier1 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ1個",		// name
			/* [Description]*/	"キラキラ1個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50301",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50301", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier2 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ6個＋ボーナスキラキラ2個",		// name
			/* [Description]*/	"キラキラ6個＋ボーナスキラキラ2個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50302",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50302", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier3 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ12個＋ボーナスキラキラ5個",		// name
			/* [Description]*/	"キラキラ12個＋ボーナスキラキラ5個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50303",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50303", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier4 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ18個＋ボーナスキラキラ9個",		// name
			/* [Description]*/	"キラキラ18個＋ボーナスキラキラ9個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50304",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50304", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier5 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ36個＋ボーナスキラキラ19個",		// name
			/* [Description]*/	"キラキラ36個＋ボーナスキラキラ19個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50305",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50305", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier6 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ58個＋ボーナスキラキラ32個",		// name
			/* [Description]*/	"キラキラ58個＋ボーナスキラキラ32個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50306",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50306", MarketItem.Consumable.CONSUMABLE, 0.99f)));

		public static VirtualGood iOS_Tier7 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ118個＋ボーナスキラキラ70個",		// name
			/* [Description]*/	"キラキラ118個＋ボーナスキラキラ70個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50307",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50307", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		///// 初回限定商品(表記揺れ注意：この表記のまま統一) /////
		public static VirtualGood iOS_Tier_C1_2 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ5個＋ボーナスキラキラ1個",		// name
			/* [Description]*/	"【初回割引】キラキラ5個＋ボーナスキラキラ1個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50016",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50016", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_C1_3 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ10個＋ボーナスキラキラ4個",		// name
			/* [Description]*/	"【初回割引】キラキラ10個＋ボーナスキラキラ4個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50017",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50017", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_C1_4 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ15個＋ボーナスキラキラ7個",		// name
			/* [Description]*/	"【初回割引】キラキラ15個＋ボーナスキラキラ7個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50018",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50018", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_C1_5 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ30個＋ボーナスキラキラ16個",		// name
			/* [Description]*/	"【初回割引】キラキラ30個＋ボーナスキラキラ16個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50019",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50019", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_C1_6 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ48個＋ボーナスキラキラ26個",		// name
			/* [Description]*/	"【初回割引】キラキラ48個＋ボーナスキラキラ26個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50020",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50020", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_C1_7 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ98個＋ボーナスキラキラ58個",		// name
			/* [Description]*/	"【初回割引】キラキラ98個＋ボーナスキラキラ58個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50024",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50024", MarketItem.Consumable.CONSUMABLE, 0.99f)));

		public static VirtualGood iOS_Tier_C2_1 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ5個＋ボーナスキラキラ1個",		// name
			/* [Description]*/	"【初回割引】キラキラ5個＋ボーナスキラキラ1個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50311",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50311", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_C2_2 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ10個＋ボーナスキラキラ4個",		// name
			/* [Description]*/	"【初回割引】キラキラ10個＋ボーナスキラキラ4個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50312",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50312", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_C2_3 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ10個＋ボーナスキラキラ4個",		// name
			/* [Description]*/	"【初回割引】キラキラ10個＋ボーナスキラキラ4個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50313",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50313", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_C2_4 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ15個＋ボーナスキラキラ7個",		// name
			/* [Description]*/	"【初回割引】キラキラ15個＋ボーナスキラキラ7個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50314",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50314", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_C2_5 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ30個＋ボーナスキラキラ16個",		// name
			/* [Description]*/	"【初回割引】キラキラ30個＋ボーナスキラキラ16個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50315",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50315", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_C2_6 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ48個＋ボーナスキラキラ26個",		// name
			/* [Description]*/	"【初回割引】キラキラ48個＋ボーナスキラキラ26個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50316",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50316", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_C2_7 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ98個＋ボーナスキラキラ58個",		// name
			/* [Description]*/	"【初回割引】キラキラ98個＋ボーナスキラキラ58個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50317",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50317", MarketItem.Consumable.CONSUMABLE, 0.99f)));

		///// 通常限定商品 /////
		public static VirtualGood iOS_Tier_L1_1 =  new SingleUseVG(
			/* [Name]		*/	"【限定】☆5確定スカウトチケット",		// name
			/* [Description]*/	"【限定】☆5確定スカウトチケット",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50901",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50901", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_L1_2 =  new SingleUseVG(
			/* [Name]		*/	"【限定】マジックキャンディ15個セット",		// name
			/* [Description]*/	"【限定】マジックキャンディ15個セット",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50902",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50902", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood iOS_Tier_L1_3 =  new SingleUseVG(
			/* [Name]		*/	"【限定】キラキラ25個+初心者おすすめセット",		// name
			/* [Description]*/	"【限定】キラキラ25個+初心者おすすめセット",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50903",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50903", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		
		// Androidは暫定で同じもの入れる
		public static VirtualGood Android_Tier1 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ1個",		// name
			/* [Description]*/	"キラキラ1個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50301",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50301", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier2 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ6個＋ボーナスキラキラ2個",		// name
			/* [Description]*/	"キラキラ6個＋ボーナスキラキラ2個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50302",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50302", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier3 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ12個＋ボーナスキラキラ5個",		// name
			/* [Description]*/	"キラキラ12個＋ボーナスキラキラ5個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50303",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50303", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier4 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ18個＋ボーナスキラキラ9個",		// name
			/* [Description]*/	"キラキラ18個＋ボーナスキラキラ9個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50304",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50304", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier5 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ36個＋ボーナスキラキラ19個",		// name
			/* [Description]*/	"キラキラ36個＋ボーナスキラキラ19個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50305",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50305", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier6 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ58個＋ボーナスキラキラ32個",		// name
			/* [Description]*/	"キラキラ58個＋ボーナスキラキラ32個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50306",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50306", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier7 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ118個＋ボーナスキラキラ70個",		// name
			/* [Description]*/	"キラキラ118個＋ボーナスキラキラ70個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50307",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50307", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		///// 初回限定商品(表記揺れ注意：この表記のまま統一) /////
		public static VirtualGood Android_Tier_C1_2 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ5個＋ボーナスキラキラ1個",		// name
			/* [Description]*/	"【初回割引】キラキラ5個＋ボーナスキラキラ1個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50116",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50116", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_C1_3 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ10個＋ボーナスキラキラ4個",		// name
			/* [Description]*/	"【初回割引】キラキラ10個＋ボーナスキラキラ4個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50117",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50117", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_C1_4 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ15個＋ボーナスキラキラ7個",		// name
			/* [Description]*/	"【初回割引】キラキラ15個＋ボーナスキラキラ7個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50118",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50118", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_C1_5 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ30個＋ボーナスキラキラ16個",		// name
			/* [Description]*/	"【初回割引】キラキラ30個＋ボーナスキラキラ16個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50119",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50119", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_C1_6 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ48個＋ボーナスキラキラ26個",		// name
			/* [Description]*/	"【初回割引】キラキラ48個＋ボーナスキラキラ26個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50120",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50120", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_C1_7 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ98個＋ボーナスキラキラ58個",		// name
			/* [Description]*/	"【初回割引】キラキラ98個＋ボーナスキラキラ58個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50124",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50124", MarketItem.Consumable.CONSUMABLE, 0.99f)));

		public static VirtualGood Android_Tier_C2_1 =  new SingleUseVG(
			/* [Name]		*/	string.Empty,
			/* [Description]*/	string.Empty,
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50311",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50311", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_C2_2 =  new SingleUseVG(
			/* [Name]		*/	string.Empty,		// name
			/* [Description]*/	string.Empty,		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50312",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50312", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_C2_3 =  new SingleUseVG(
			/* [Name]		*/	string.Empty,		// name
			/* [Description]*/	string.Empty,		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50313",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50313", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_C2_4 =  new SingleUseVG(
			/* [Name]		*/	string.Empty,		// name
			/* [Description]*/	string.Empty,		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50314",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50314", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_C2_5 =  new SingleUseVG(
			/* [Name]		*/	string.Empty,		// name
			/* [Description]*/	string.Empty,		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50315",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50315", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_C2_6 =  new SingleUseVG(
			/* [Name]		*/	string.Empty,		// name
			/* [Description]*/	string.Empty,		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50316",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50316", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_C2_7 =  new SingleUseVG(
			/* [Name]		*/	string.Empty,		// name
			/* [Description]*/	string.Empty,		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50317",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50317", MarketItem.Consumable.CONSUMABLE, 0.99f)));

		///// 通常限定商品 /////
		public static VirtualGood Android_Tier_L1_1 =  new SingleUseVG(
			/* [Name]		*/	"【限定】☆5確定スカウトチケット",		// name
			/* [Description]*/	"【限定】☆5確定スカウトチケット",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50901",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50901", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_L1_2 =  new SingleUseVG(
			/* [Name]		*/	"【限定】マジックキャンディ15個セット",		// name
			/* [Description]*/	"【限定】マジックキャンディ15個セット",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50902",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50902", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood Android_Tier_L1_3 =  new SingleUseVG(
			/* [Name]		*/	"【限定】キラキラ25個+初心者おすすめセット",		// name
			/* [Description]*/	"【限定】キラキラ25個+初心者おすすめセット",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50903",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50903", MarketItem.Consumable.CONSUMABLE, 0.99f)));

		/// 古いアプリ用
		public static VirtualGood OldAndroid_Tier1 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ1個",		// name
			/* [Description]*/	"キラキラ1個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50301",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50301", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood OldAndroid_Tier2 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ5個＋ボーナスキラキラ1個",		// name
			/* [Description]*/	"キラキラ5個＋ボーナスキラキラ1個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50302",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50302", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood OldAndroid_Tier3 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ10個＋ボーナスキラキラ4個",		// name
			/* [Description]*/	"キラキラ10個＋ボーナスキラキラ4個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50303",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50303", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood OldAndroid_Tier4 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ15個＋ボーナスキラキラ7個",		// name
			/* [Description]*/	"キラキラ15個＋ボーナスキラキラ7個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50304",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50304", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood OldAndroid_Tier5 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ30個＋ボーナスキラキラ16個",		// name
			/* [Description]*/	"キラキラ30個＋ボーナスキラキラ16個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50305",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50305", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood OldAndroid_Tier6 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ48個＋ボーナスキラキラ26個",		// name
			/* [Description]*/	"キラキラ48個＋ボーナスキラキラ26個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50306",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50306", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood OldAndroid_Tier7 =  new SingleUseVG(
			/* [Name]		*/	"キラキラ98個＋ボーナスキラキラ60個",		// name
			/* [Description]*/	"キラキラ98個＋ボーナスキラキラ60個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50007",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50007", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		///// 初回限定商品(表記揺れ注意：この表記のまま統一) /////
		public static VirtualGood OldAndroid_Tier_C1_2 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ5個＋ボーナスキラキラ1個",		// name
			/* [Description]*/	"【初回割引】キラキラ5個＋ボーナスキラキラ1個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50016",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50016", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood OldAndroid_Tier_C1_3 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ10個＋ボーナスキラキラ4個",		// name
			/* [Description]*/	"【初回割引】キラキラ10個＋ボーナスキラキラ4個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50017",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50017", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood OldAndroid_Tier_C1_4 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ15個＋ボーナスキラキラ7個",		// name
			/* [Description]*/	"【初回割引】キラキラ15個＋ボーナスキラキラ7個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50018",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50018", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood OldAndroid_Tier_C1_5 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ30個＋ボーナスキラキラ16個",		// name
			/* [Description]*/	"【初回割引】キラキラ30個＋ボーナスキラキラ16個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50019",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50019", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood OldAndroid_Tier_C1_6 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ48個＋ボーナスキラキラ26個",		// name
			/* [Description]*/	"【初回割引】キラキラ48個＋ボーナスキラキラ26個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50020",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50020", MarketItem.Consumable.CONSUMABLE, 0.99f)));
		
		public static VirtualGood OldAndroid_Tier_C1_7 =  new SingleUseVG(
			/* [Name]		*/	"【初回割引】キラキラ98個＋ボーナスキラキラ58個",		// name
			/* [Description]*/	"【初回割引】キラキラ98個＋ボーナスキラキラ58個",		// description
			/* [ItemId]		*/	"jp.co.cyletix.kemo.p50024",				// product id
			/* [Purchase]	*/	new PurchaseWithMarket(new MarketItem("jp.co.cyletix.kemo.p50024", MarketItem.Consumable.CONSUMABLE, 0.99f)));

		private const int VERSION = 11;

		public int GetVersion ()
		{
			return VERSION;
		}

		public VirtualGood[] GetGoods ()
		{
			return new VirtualGood[]
			{
				Android_Tier1, Android_Tier2, Android_Tier3, Android_Tier4, Android_Tier5, Android_Tier6, Android_Tier7,
				Android_Tier_C1_2, Android_Tier_C1_3, Android_Tier_C1_4, Android_Tier_C1_5, Android_Tier_C1_6, Android_Tier_C1_7,
				Android_Tier_C2_1, Android_Tier_C2_2, Android_Tier_C2_3, Android_Tier_C2_4, Android_Tier_C2_5, Android_Tier_C2_6, Android_Tier_C2_7,
				Android_Tier_L1_1, Android_Tier_L1_2, Android_Tier_L1_3,
				OldAndroid_Tier1, OldAndroid_Tier2, OldAndroid_Tier3, OldAndroid_Tier4, OldAndroid_Tier5, OldAndroid_Tier6, OldAndroid_Tier7,
				OldAndroid_Tier_C1_2, OldAndroid_Tier_C1_3, OldAndroid_Tier_C1_4, OldAndroid_Tier_C1_5, OldAndroid_Tier_C1_6, OldAndroid_Tier_C1_7
			};
		}

		public VirtualCurrency[] GetCurrencies ()
		{
			return new VirtualCurrency[]{};
		}

		public VirtualCurrencyPack[] GetCurrencyPacks ()
		{
			return new VirtualCurrencyPack[]{};
		}

		public VirtualCategory[] GetCategories ()
		{
			return new VirtualCategory[]{};
		}
	}
}

#endif
