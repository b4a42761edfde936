/*
 * Exercises the shop and charging screens through PlayerRun, checking the counts on screen against
 * the server player's JSON. Shop opens the shop, and Charge walks the charging window up to the
 * price question. After that, a test either answers Yes with nothing marked, or first calls
 * SoomlaStore.SetPurchasedForTest with a receipt so the billing reports the purchase as made. The
 * tests cover coin exchange and its shortage, gold accessories, storage extension, the costume
 * tab, cancellation, parental consent, single crediting of a receipt, and a once-only limited
 * item.
 */
using System;
using System.Text.Json.Nodes;
using Soomla.Store;
using UnityEngine;
using Xunit;

// The shop (coins, gold and kirakira spent on the server stand-in) and charging (kirakira bought with money: the billing
// stand-in answers unpaid unless the test itself marks the purchase made).
[Collection("Player")]
public class ShopSceneTests
{
	/// <summary>
	/// Accepts the question on the shared dialog.
	/// </summary>
	const string Yes = "tap CommonDialog(Clone)/UI Popup Root/Window/RightButton";
	/// <summary>
	/// Closes a single-button notice on the shared dialog.
	/// </summary>
	const string Ok = "tap CommonDialog(Clone)/UI Popup Root/Window/SingleButton";
	/// <summary>
	/// Receipt JSON handed to SetPurchasedForTest, with purchaseState 0 marking it as made. The
	/// server refuses a second use of this same receipt.
	/// </summary>
	const string Kirakira = "{\"orderId\":\"GPA.0001\",\"productId\":\"jp.co.cyletix.kemo.p50302\",\"purchaseState\":0}";

	// From the home of a player past the tutorial (state: the server's player before the login) to the shop by the footer,
	// its first-visit notice closed.
	static PlayerRun Shop(Action<JsonObject> state = null)
	{
		PlayerRun run = HomeStart.Home(state);
		Assert.Contains("ShopScene", run.Do("tap FooterRoot/UIFooter/ShopScene"));
		run.Do("tap CommonDialog(Clone)/UI Popup Root/WindowL/SingleButton");
		return run;
	}

	// From the shop's kirakira button to the price question of product slot 2 (50 kirakira), answering the age as an adult.
	static string Charge(PlayerRun run) => run.Do("tap UI Root/PurchaseButton", "tap UI Root/ChargingRoot/ChargingWindow_new/kirakiraList/2/2",
		"tap UI Root/ChargingRoot/AgeConfirm(Clone)/YesBtn", "tap UI Root/ChargingRoot/AgeConfirm(Clone)/YesBtn", "show");

	[Fact]
	public void ExchangeWithCoinsChangesTheServerAndTheCounts()
	{
		using PlayerRun run = Shop();
		// Item 7 starts at two held.
		Assert.Contains("NeedNum \"（所持数　2）\"", run.Do("show"));
		// Slot 7 of the grid exchanges coins for item 7.
		Assert.Contains("Text \"ジャパリコインを使用し、\\n野生解放の結晶と\\n交換しますか？\"", run.Do("tap UI Root/ExchangeRoot/ExchangeParent/ScrollView/Grid/7/BuyButton", "show"));
		Assert.Contains("Text \"野生解放の結晶を交換しました！\"", run.Do(Yes, "show"));
		string shop = run.Do(Ok, "show");
		Assert.Contains("NeedNum \"（所持数　3）\"", shop);
		// Exchanging takes the player's coins from the starting 200 down to 100, and the label
		// must agree with the server.
		Assert.Contains("parkCoin\n        Label \"100\"", shop.Replace("\r", ""));
		Assert.Equal(3, (int)run.Server.Player["userItem"]["7"]["count"]);
		Assert.Equal(100, (int)run.Server.Player["user"]["parkCoin"]);
	}

	[Fact]
	public void ExchangeShortOfCoinsIsRefusedWithoutAsking()
	{
		using PlayerRun run = Shop(player => player["user"]["parkCoin"] = 50);
		Assert.Contains("Text \"必要なジャパリコインが足りません！\"", run.Do("tap UI Root/ExchangeRoot/ExchangeParent/ScrollView/Grid/7/BuyButton", "show"));
		Assert.Equal(2, (int)run.Server.Player["userItem"]["7"]["count"]);
	}

	[Fact]
	public void AccessoryTabBuysWithGoldAndExtensionRaisesTheLimitWithKirakira()
	{
		using PlayerRun run = Shop();
		// tab_2 sells accessories for gold. Buying slot 2 adds one accessory to the one already
		// held and leaves 2700 gold.
		run.Do("tap UI Root/UITabList/tab_2/mask", "tap UI Root/AccessoryRoot/AccessoryParent/ScrollView/Grid/2/BuyButton", Yes, Ok);
		Assert.Contains("NeedNum \"（所持数　1）\"", run.Do("show"));
		Assert.Equal(2700, (int)run.Server.Player["user"]["gold"]);
		Assert.Equal(2, run.Server.Player["userAccessory"].AsObject().Count);
		// tab_3 holds the storage extensions, and the accessory one costs one kirakira.
		Assert.Contains("キラキラを1個使用し", run.Do("tap UI Root/UITabList/tab_3/mask", "tap UI Root/ExtensionRoot/ExtensionParent/AccessoryExtension/AccessoryExtensionBtn", "show"));
		run.Do(Yes, Ok);
		Assert.Contains("CurrentAccessoryNum \"55個\"", run.Do("show"));
		// The extension raises accessory storage to 55 and takes kirakira from 100 to 99.
		Assert.Equal(55, (int)run.Server.Player["user"]["accessoryStorage"]);
		Assert.Equal(99, (int)run.Server.Player["user"]["freeMoney"]);
		// no more friends to keep than the master has
		Assert.Contains("Text \"これ以上拡張する事は出来ません。\"", run.Do("tap UI Root/ExtensionRoot/ExtensionParent/CharaExtension/CharaExtensionBtn", "show"));
		// The refused extension leaves character storage at 50.
		Assert.Equal(50, (int)run.Server.Player["user"]["characterStorage"]);
	}

	[Fact]
	public void CostumeTabGoesToTheCostumeScene()
	{
		using PlayerRun run = Shop();
		// The costume tab leaves the shop for another scene instead of showing a panel.
		Assert.Contains("EquipCostumeScene", run.Do("tap UI Root/UITabList/tab_4/mask"));
	}

	[Fact]
	public void PurchaseFromThePlayerEndsCancelledWithNoKirakira()
	{
		using PlayerRun run = Shop();
		// Slot 2 offers 50 kirakira for 1200 yen.
		Assert.Contains("Text \"キラキラ50個を\\n1200円で購入しますか？\"", Charge(run));
		// No receipt was marked, so the billing answers unpaid and the purchase ends cancelled.
		run.Do(Yes);
		Assert.Equal(100, (int)run.Server.Player["user"]["freeMoney"]);
		Assert.Equal(0, (int)run.Server.Player["user"]["payMoney"]);
		// No restore is left pending, and no dialog stays open.
		Assert.Equal(0, PlayerPrefs.GetInt("ItemRestoreFlag"));
		Assert.DoesNotContain("CommonDialog", run.Do("show"));
	}

	[Fact]
	public void MinorsAreAskedForTheirParentsConsent()
	{
		using PlayerRun run = Shop();
		// Answering No to the age question leads to the parental consent screen.
		run.Do("tap UI Root/PurchaseButton", "tap UI Root/ChargingRoot/ChargingWindow_new/kirakiraList/1/1", "tap UI Root/ChargingRoot/AgeConfirm(Clone)/NoBtn");
		Assert.Contains("Label \"未成年者購入確認\"", run.Do("show"));
		// Refusing consent closes the flow without reaching the price question.
		run.Do("tap UI Root/ChargingRoot/AgeConfirm(Clone)/NoBtn");
		Assert.DoesNotContain("購入しますか", run.Do("show"));
	}

	[Fact]
	public void PurchaseMarkedMadeIsCreditedOnceByTheServer()
	{
		using PlayerRun run = Shop();
		Charge(run);
		// The receipt is marked after Charge and before Yes, so the billing reports it when the
		// purchase is confirmed.
		SoomlaStore.SetPurchasedForTest(Kirakira, "signature");
		Assert.Contains("Text \"GooglePlayからキラキラの購入が完了しました。\\nキラキラが150個になりました。\"", run.Do(Yes, "show"));
		Assert.Contains("kirakira\n        Label \"150\"", run.Do(Ok, "show").Replace("\r", ""));
		// The 50 kirakira are split into 45 paid and 5 free, so free goes from 100 to 105 and the
		// total shown is 150.
		Assert.Equal(45, (int)run.Server.Player["user"]["payMoney"]);
		Assert.Equal(105, (int)run.Server.Player["user"]["freeMoney"]);
		// the same receipt again is refused
		Charge(run);
		SoomlaStore.SetPurchasedForTest(Kirakira, "signature");
		// The server refuses the repeated receipt, and paid kirakira stay at 45.
		Assert.Contains("Text \"購入を確認できませんでした\"", run.Do(Yes, "show"));
		Assert.Equal(45, (int)run.Server.Player["user"]["payMoney"]);
	}

	[Fact]
	public void LimitedItemIsSoldOnceAndThenShownSoldOut()
	{
		using PlayerRun run = Shop();
		// SwitchingButton swaps the kirakira list for the list of limited items.
		string items = run.Do("tap UI Root/PurchaseButton", "tap UI Root/ChargingRoot/ChargingWindow_new/Buttons/SwitchingButton", "show");
		Assert.Contains("Label \"限定アイテム購入\"", items);
		Assert.Contains("Name \"スタートダッシュセット\"", items);
		run.Do("tap UI Root/ChargingRoot/ChargingWindow_new/itemList/ScrollView/Grid/0/3", "tap UI Root/ChargingRoot/AgeConfirm(Clone)/YesBtn",
			"tap UI Root/ChargingRoot/AgeConfirm(Clone)/YesBtn");
		// The receipt for the limited item is marked as made before the purchase is confirmed.
		SoomlaStore.SetPurchasedForTest("{\"orderId\":\"GPA.0002\",\"productId\":\"jp.co.cyletix.kemo.p50016\",\"purchaseState\":0}", "signature");
		Assert.Contains("Text \"スタートダッシュセットの購入が完了しました。\\n\\nキラキラ30個（おひとり様1回まで）\"", run.Do(Yes, "show"));
		run.Do("tap CommonDialog(Clone)/UI Popup Root/WindowL/SingleButton");
		// The set credits 30 paid kirakira.
		Assert.Equal(30, (int)run.Server.Player["user"]["payMoney"]);
		// After its one allowed purchase, the item is listed as sold out.
		Assert.Contains("SoldOut", run.Do("show"));
	}
}
