/*
 * Drives the equip screens through PlayerRun and checks both what `show` prints and the player
 * JSON that run.Server keeps after each tap. Each test starts from HomeStart.Home, sometimes with
 * the player's JSON changed first. Open then sets PartyData.SelectEquip and loads a scene
 * directly, as the party screen's buttons would. State reads one record of a player table, so the
 * assertions see what the server kept and not only what the screen shows.
 */
using System;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// From home (HomeStart.Home), the screens of these jobs are opened as the party screen's buttons open them (that
// screen is another job's): the equip type chosen and the scene loaded.
static class AtHome
{
	/// <summary>
	/// The equip type is set before the scene loads, and the tests show that it decides which scene
	/// a character row leads to: Accessory gives EquipAccessoryScene, Costume gives
	/// EquipCostumeScene, and the default ALL gives EquipScene. The short wait lets the loaded
	/// scene start before the caller's first tap.
	/// </summary>
	public static string Open(this PlayerRun run, string scene, EquipButton.equipType equip = EquipButton.equipType.ALL)
	{
		PartyData.SelectEquip = equip;
		Application.LoadLevel(scene);
		return run.Do("wait 0.1");
	}

	/// <summary>
	/// Player tables are JSON objects keyed by the id as text, so State(run, "userAccessory", 4)
	/// reads userAccessory["4"].
	/// </summary>
	public static JsonNode State(this PlayerRun run, string table, int id) => run.Server.Player[table][id.ToString()];
}

// Equipment: the character list, the accessory and costume windows (equip, take off, exchange), the one-list version and the sale.
[Collection("Player")]
public class EquipSceneTests
{
	/// <summary>
	/// This is the shared prefix, verb included, for taps on the common popup's buttons; callers
	/// append the button name, such as SingleButton or RightButton.
	/// </summary>
	const string Dialog = "tap CommonDialog(Clone)/UI Popup Root/Window/";

	[Fact]
	public void AccessoryIsEquippedToTheChosenCharacterAndTakenOffAgain()
	{
		using PlayerRun run = HomeStart.Home();
		run.Open("EquipListScene", EquipButton.equipType.Accessory);
		Assert.Contains("EquipAccessoryScene", run.Do("tap UI Root/ScrollView/1"));
		// Tapping the first accessory row opens the confirm dialog, which names the accessory and
		// shows its _upAfter value before anything is sent to the server.
		string dialog = run.Do("tap UI Root/EquipListRoot/ScrollView/1", "show");
		Assert.Contains("_accessoryName \"ぼうし\"", dialog);
		Assert.Contains("_upAfter \"110\"", dialog);
		string equipped = run.Do("tap UI Root/EquipAccessoryDialog/Base/DoneButton", "show");
		// Equipping writes both sides of the link: character 1 points at accessory 4, and
		// accessory 4 points back at character 1.
		Assert.Equal(4, (int)run.State("userCharacter", 1)["equipAccessoryId"]);
		Assert.Equal(1, (int)run.State("userAccessory", 4)["equipCharacterId"]);
		Assert.Contains("_freeNum \"0\"", equipped);
		// RemoveBtn undoes the link: _freeNum goes from 0 back to 1, and the accessory's
		// equipCharacterId returns to 0, its value before equipping.
		Assert.Contains("_freeNum \"1\"", run.Do("tap UI Root/RemoveBtn", "show"));
		Assert.Equal(0, (int)run.State("userAccessory", 4)["equipCharacterId"]);
	}

	[Fact]
	public void AccessoryWornByAnotherCharacterIsTakenOffThemFirst()
	{
		using PlayerRun run = HomeStart.Home(p => { p["userCharacter"]["1"]["equipAccessoryId"] = 4; p["userAccessory"]["4"]["equipCharacterId"] = 1; });
		run.Open("EquipListScene", EquipButton.equipType.Accessory);
		run.Do("tap UI Root/ScrollView/2");
		Assert.Contains("このアクセサリーはすべて装備中です。", run.Do("tap UI Root/EquipListRoot/ScrollView/1", "show"));
		// The taps run in order: SingleButton closes the "all in use" notice, then the wearer is
		// picked in equipRemoveDialog, which asks before taking the accessory off.
		Assert.Contains("サーバルのアクセサリーを外しますか？", run.Do(Dialog + "SingleButton", "tap UI Root/equipRemoveDialog/_scrollView/1", "show"));
		Assert.Contains("_accessoryName \"ぼうし\"", run.Do(Dialog + "RightButton", "show"));
		// Confirming takes the accessory off character 1 at once; only the later DoneButton gives
		// accessory 4 to character 2.
		Assert.Equal(0, (int)run.State("userCharacter", 1)["equipAccessoryId"]);
		run.Do("tap UI Root/EquipAccessoryDialog/Base/DoneButton");
		Assert.Equal(2, (int)run.State("userAccessory", 4)["equipCharacterId"]);
	}

	[Fact]
	public void CostumeIsWornAndAnotherColourExchangedForKirakira()
	{
		using PlayerRun run = HomeStart.Home();
		run.Open("EquipListScene", EquipButton.equipType.Costume);
		Assert.Contains("EquipCostumeScene", run.Do("tap UI Root/ScrollView/1"));
		string worn = run.Do("tap UI Root/EquipListRoot/ScrollView/1_1/_button", "tap UI Root/DialogParent/EquipCostumeDialog/_doneButton", "show");
		// Wearing sets character 1's equipCostumeId to 5, and the row's button sprite turns to the
		// remove label.
		Assert.Equal(5, (int)run.State("userCharacter", 1)["equipCostumeId"]);
		Assert.Contains("_buttonSpriteLabel <btn_txt_remove>", worn);
		// The exchange needs three taps in order: row 1_2's exchange button, the dialog's exchange
		// button, and then button 1 of the size popup, which the question names as (M).
		run.Do("tap UI Root/EquipListRoot/ScrollView/1_2/_exchangeButton", "tap UI Root/DialogParent/EquipCostumeDialog/_exchangeButton");
		Assert.Contains("キラキラを使用し、\\nなつのふく(M)と\\n交換しますか？", run.Do("tap UI Root/SizeSelectPopup(Clone)/Dialog/Buttons/1", "show"));
		Assert.Contains("なつのふく(M)と\\n交換しました！", run.Do(Dialog + "RightButton", "show"));
		// The item catalog test shows 100 free Kirakira at the start, so 70 here means this
		// exchange cost 30.
		Assert.Equal(70, (int)run.Server.Player["user"]["freeMoney"]);
		// The new costume record carries the colour and size chosen above, 2 and 1.
		Assert.Contains(run.Server.Player["userCostume"].AsObject(), c => (int)c.Value["color"] == 2 && (int)c.Value["size"] == 1);
	}

	[Fact]
	public void CostumeExchangeWithTooFewKirakiraIsRefused()
	{
		using PlayerRun run = HomeStart.Home(p => p["user"]["freeMoney"] = 10);
		run.Open("EquipListScene", EquipButton.equipType.Costume);
		run.Do("tap UI Root/ScrollView/1");
		string refused = run.Do("tap UI Root/EquipListRoot/ScrollView/1_2/_exchangeButton", "show");
		Assert.Contains("キラキラが足りません。\\nなつのふくと交換できません。", refused);
		Assert.DoesNotContain("EquipCostumeDialog", refused);
		Assert.Single(run.Server.Player["userCostume"].AsObject());
	}

	[Fact]
	public void SoldCostumeLeavesItsWearerAndPaysGold()
	{
		using PlayerRun run = HomeStart.Home(p => { p["userCharacter"]["1"]["equipCostumeId"] = 5; p["userCostume"]["5"]["equipCharacterId"] = 1; });
		run.Open("EquipSaleScene");
		// Tab 2 is opened, grid entry 5 is selected, and SaleBtn asks through the WindowL dialog
		// that the next tap confirms.
		run.Do("tap UI Root/Tab/tab_2/mask", "tap UI Root/ScrollPanel/ScrollView/Grid/5", "tap UI Root/SaleBtn");
		string sold = run.Do("tap CommonDialog(Clone)/UI Popup Root/WindowL/RightButton", "show");
		Assert.Empty(run.Server.Player["userCostume"].AsObject());
		Assert.Equal(0, (int)run.State("userCharacter", 1)["equipCostumeId"]);
		// Gold goes from 3000 to 3100, and selling the costume also clears its wearer's
		// equipCostumeId.
		Assert.Equal(3100, (int)run.Server.Player["user"]["gold"]);
		// With nothing selected any more, the count reads 0 and SaleBtn is disabled again.
		Assert.Contains("Num \"0\"", sold);
		Assert.Contains("SaleBtn [disabled]", sold);
	}

	[Fact]
	public void OneListVersionEquipsFromThePanelAndTakesAllOff()
	{
		using PlayerRun run = HomeStart.Home();
		// Opening with the default ALL type leads to EquipScene, where an accessory is equipped
		// straight from the panel's button.
		run.Open("EquipListScene");
		Assert.Contains("EquipScene", run.Do("tap UI Root/ScrollView/2"));
		Assert.Contains("Label \"はずす\"", run.Do("tap UI Root/EquipListRoot/ScrollView/Grid/4/Button", "show"));
		Assert.Equal(2, (int)run.State("userAccessory", 4)["equipCharacterId"]);
		// RemoveAllBtn asks through the common dialog; after RightButton the panel's label goes
		// back from はずす to 装備.
		Assert.Contains("Label \"装備\"", run.Do("tap UI Root/RemoveAllBtn", Dialog + "RightButton", "show"));
		Assert.Equal(0, (int)run.State("userCharacter", 2)["equipAccessoryId"]);
	}

	[Fact]
	public void CharacterListSortsByRarity()
	{
		using PlayerRun run = HomeStart.Home();
		run.Open("EquipListScene", EquipButton.equipType.Accessory);
		// The sort button opens SortPopUp; entry 3 is chosen, and its label is checked next.
		string sorted = run.Do("tap UI Root/SortBtn", "tap SortPopUp/3", "show");
		Assert.Contains("Label \"高レアリティ\"", sorted);
		// `show` indents each level by two spaces, so "    2 <" is a row at depth two named 2 that
		// has a sprite; after the rarity sort, row 2 comes before row 1 and row 1 before row 3.
		Assert.True(sorted.IndexOf("    2 <") < sorted.IndexOf("    1 <") && sorted.IndexOf("    1 <") < sorted.IndexOf("    3 <"));
	}
}
