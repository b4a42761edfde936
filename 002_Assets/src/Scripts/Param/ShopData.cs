public static class ShopData
{
	/// <summary>
	/// ItemId values are mstItem ids, so they must match the master data and must not be
	/// renumbered.
	/// </summary>
	public static ConnectPurchase PurchaseInstance { get; set; }

	/// <summary>
	/// Defines the ItemType 
	/// </summary>
	public enum ItemType
	{
		None,
		Item,
		Accessory,
		Costume,
		Other,
		JapariBus,
		Character,
		Ticket
	}

	/// <summary>
	/// Defines the ItemId (mstItem id)
	/// </summary>
	public enum ItemId
	{
		GOLD = 1,
		JEWEL = 2,
		JAPARICOIN = 5,
		RELEASE_CRYSTAL = 7
	}

	/// <summary>
	/// Defines the TabState 
	/// </summary>
	public enum TabState
	{
		/// <summary>
		/// Starts at 1 so each value equals N in the "tab_N" object names that ShopTabControl
		/// parses.
		/// </summary>
		Exchange = 1, 
		Accessory,
		Extension,
		Costume,
		Chara
	}

	/// <summary>
	/// Defines the payType 
	/// </summary>
	public enum payType
	{
		None,
		Gold, 
		Money,
		Coin,
		Ticket,
		Item,  
		CharacterTicket
	}
}
