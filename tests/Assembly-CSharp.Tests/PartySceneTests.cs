using System;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The party menu, the party screen in its modes (deck, change, farewell, box list with sort and filter) and farewell.
[Collection("Player")]
public class PartySceneTests : IDisposable
{
	/// <summary>
	/// Path prefix of the common dialog's buttons.
	/// </summary>
	internal const string Dialog = "CommonDialog(Clone)/UI Popup Root/Window/";
	/// <summary>
	/// Path prefix of the friend panels in the box list; each panel is named CharaPanel plus the
	/// character's id.
	/// </summary>
	internal const string Box = "UI Root/ScrollView/Character/";

	// The server's player (tutorial over, today's login bonus taken) logs in and opens the party menu from home's footer.
	internal static PlayerRun PartyMenu(Action<JsonObject> state = null)
	{
		PlayerRun run = HomeStart.Home(player => {
			// beside the deck (サーバル, ヒグマ, フェネック): アライグマ at its max level, a favourite ハシビロコウ, a ★1 crystal, a kemolution ball
			JsonObject box = player["userCharacter"].AsObject(), items = player["userItem"].AsObject();
			box["7"] = JsonNode.Parse("{\"id\":7,\"mstId\":11,\"lv\":10,\"exp\":2700,\"hp\":1800,\"attack\":270,\"limitBreakCount\":0,\"equipAccessoryId\":0,\"equipCostumeId\":0,\"friendshipDegree\":0,\"protectFlg\":0}");
			box["8"] = JsonNode.Parse("{\"id\":8,\"mstId\":13,\"lv\":1,\"exp\":0,\"hp\":1200,\"attack\":180,\"limitBreakCount\":0,\"equipAccessoryId\":0,\"equipCostumeId\":0,\"friendshipDegree\":0,\"protectFlg\":1}");
			items["8"] = new JsonObject { ["mstId"] = 8, ["count"] = 1 };
			items["11"] = new JsonObject { ["mstId"] = 11, ["count"] = 1 };
			// Runs after this setup, so a test's own state can override it.
			state?.Invoke(player);
		});
		Assert.Contains("PartyScene", run.Do("tap FooterRoot/UIFooter/PartyScene"));
		return run;
	}

	// The game keeps the party screen's mode for the process (the footer reads it); a new device starts without one.
	public void Dispose() => PartyData.Scene = string.Empty;

	/// <summary>
	/// A deck's CharacterIdList is one string of five comma-separated slots, an empty slot left
	/// blank, e.g. "3,,1,7,".
	/// </summary>
	internal static string Deck(PlayerRun run, int no) => (string)run.Server.Player["userDeck"][no.ToString()]["CharacterIdList"];

	[Fact]
	public void FarewellTakesTheChosenFriendAndGivesTheStockExpItShows()
	{
		using PlayerRun run = PartyMenu();
		Assert.Contains("PartyOrganizaationScene", run.Do("tap UI Root/farewell", "wait 1"));
		string box = run.Do("show");
		Assert.Contains("titleText \"お別れ\"", box);
		Assert.Contains("パーティに所属\\nしています", box);
		Assert.Contains("お気に入り登録\\nされています", box);
		// the favourite cannot be chosen: only アライグマ (★1, 100 EXP) is in the sale
		run.Do("tap " + Box + "CharaPanel8", "tap " + Box + "CharaPanel7", "tap UI Root/FarewellBtn");
		Assert.Contains("（ストックEXP 100取得）", run.Do("show"));
		run.Do("tap " + Dialog + "RightButton", "wait 1");
		Assert.Null(run.Server.Player["userCharacter"]["7"]);
		Assert.NotNull(run.Server.Player["userCharacter"]["8"]);
		// The 100 EXP the dialog showed, added to the player's stock.
		Assert.Equal(600, (int)run.Server.Player["user"]["stockExp"]);
		string after = run.Do("show");
		// Five friends before the farewell (the three in the deck, 7 and 8), four after.
		Assert.Contains("Num \"4\"", after);
		Assert.DoesNotContain("アライグマ", after);
	}

	[Fact]
	public void DeckSlotsAreSetClearedAndSwappedAndBackSavesThemOnTheServer()
	{
		using PlayerRun run = PartyMenu();
		run.Do("tap UI Root/organization", "wait 1", "tap UI Root/BlankPanel", "wait 1");
		Assert.Contains("入替するフレンズを選択してください", run.Do("show"));
		run.Do("tap " + Box + "CharaPanel7", "wait 1");
		// The blank panel was deck slot 4, now アライグマ (7); slot 2 is emptied here.
		run.Do("tap UI Root/CharaPanel2", "wait 1", "tap UI Root/CharaPanel2/RemovePanel", "wait 1");
		// a long press lifts サーバル, dropping it on フェネック swaps the two
		GameObject lifted = GameObject.Find("UI Root/CharaPanel1"), target = GameObject.Find("UI Root/CharaPanel3");
		lifted.SendMessage("OnPress", true);
		// The press has to be held before the drop for the long press to lift the panel.
		run.Do("wait 0.5");
		target.SendMessage("OnDrop", lifted);
		lifted.SendMessage("OnPress", false);
		Assert.Contains("PartyScene", run.Do("tap UI Root/PartyBackBtn", "wait 1"));
		// From "1,2,3,,": slot 4 set to 7, slot 2 cleared, slots 1 and 3 swapped.
		Assert.Equal("3,,1,7,", Deck(run, 1));
	}

	[Fact]
	public void AnotherDeckIsFilledWithTheStrongestOfAnAttributeAndBecomesActive()
	{
		using PlayerRun run = PartyMenu();
		run.Do("tap UI Root/organization", "wait 1", "tap UI Root/PartyTabList/tab_2/mask", "wait 1");
		run.Do("tap UI Root/OptimalBtn", "tap UI Root/OptimalPopup/btn_passion", "wait 1", "tap UI Root/PartyBackBtn", "wait 1");
		// Deck 2 gets only two of the party's friends; deck 1 below keeps its starting "1,2,3,,".
		Assert.Equal("2,3,,,", Deck(run, 2));
		Assert.Equal(2, (int)run.Server.Player["user"]["activeDeckNo"]);
		Assert.Equal("1,2,3,,", Deck(run, 1));
	}

	[Fact]
	public void DisbandingTheFirstDeckKeepsItsLeader()
	{
		using PlayerRun run = PartyMenu();
		run.Do("tap UI Root/organization", "wait 1", "tap UI Root/ReleaseBtn");
		Assert.Contains("パーティを解散しても\\nよろしいですか", run.Do("show"));
		run.Do("tap " + Dialog + "RightButton", "wait 1", "tap UI Root/PartyBackBtn", "wait 1");
		// From "1,2,3,,", only the leader in slot 1 stays.
		Assert.Equal("1,,,,", Deck(run, 1));
	}

	[Fact]
	public void TheFooterGoesOnWorkingAfterTheDeckScreenIsLeft()
	{
		using PlayerRun run = PartyMenu();
		Assert.Contains("PartyScene", run.Do("tap UI Root/organization", "wait 1", "tap UI Root/PartyBackBtn", "wait 1"));
		Assert.Contains("HomeScene", run.Do("tap FooterRoot/UIFooter/HomeScene"));
		Assert.Contains("ScoutScene", run.Do("tap FooterRoot/UIFooter/ScoutScene"));
	}

	[Fact]
	public void TheBoxIsSortedByRarityAndFilteredByAttributeAndGroup()
	{
		using PlayerRun run = PartyMenu();
		run.Do("tap UI Root/farewell", "wait 1", "tap UI Root/SortBase", "tap SortPopUp/2", "wait 1");
		string sorted = run.Do("show");
		int bear = sorted.IndexOf("ヒグマ"), serval = sorted.IndexOf("サーバル"), fennec = sorted.IndexOf("フェネック");
		// Rarity sort: ハシビロコウ first, then ヒグマ, サーバル, フェネック in that order.
		Assert.True(sorted.IndexOf("ハシビロコウ") < bear && bear < serval && serval < fennec);
		// passion friends out, then only the desert group: アライグマ alone
		run.Do("tap UI Root/FilterManager/FilterBtn", "tap FilterPopUp/Buttons/6", "tap FilterPopUp/Buttons/Group", "tap FilterPopUp/GroupButtons/2",
			"tap FilterPopUp/GroupButtons/BackBtn", "tap FilterPopUp/Buttons/BackBtn", "wait 1");
		string filtered = run.Do("show");
		Assert.Contains("status \"ON\"", filtered);
		Assert.Contains("アライグマ", filtered);
		Assert.DoesNotContain("サーバル", filtered);
		Assert.DoesNotContain("フェネック", filtered);
		// Clearing the filter brings the filtered-out friends back.
		string cleared = run.Do("tap UI Root/FilterManager/FilterClearBtn", "wait 1", "show");
		Assert.Contains("status \"OFF\"", cleared);
		Assert.Contains("フェネック", cleared);
	}
}
