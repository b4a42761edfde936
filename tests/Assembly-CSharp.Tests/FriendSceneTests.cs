/*
 * Plays the friend screen through PlayerRun and checks both `show` output and the friendList,
 * friendRequest and friendNotice arrays of run.Server's player. Friends logs in, taps the footer's
 * friend button and closes the first-visit explanation. Each test then switches tabs and taps row
 * buttons. Rows are addressed by the other player's id under the scroll view, so 2002 and 2003 are
 * players in the server's data.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Friends: lists, search by ID, requests, approval and removal, played through the Player against the server stand-in.
[Collection("Player")]
public class FriendSceneTests
{
	/// <summary>
	/// Unlike the equip tests' constant, this one has no "tap " prefix, so callers add it
	/// themselves.
	/// </summary>
	const string Dialog = "CommonDialog(Clone)/UI Popup Root/Window/";
	const string Rows = "UI Root/ScrollView/";

	// Logged in, on the friend list (the first visit's explanation closed).
	static PlayerRun Friends()
	{
		PlayerRun run = HomeStart.Home();
		run.Do("tap FooterRoot/UIFooter/FriendScene");
		// The wait comes first so that the explanation's WindowL dialog is there to be closed.
		run.Do("wait 1", "tap CommonDialog(Clone)/UI Popup Root/WindowL/SingleButton");
		return run;
	}

	/// <summary>
	/// Reads a player array of ids as ints in the server's order, so Assert.Equal checks the order
	/// as well as the members.
	/// </summary>
	static int[] List(PlayerRun run, string list) => run.Server.Player[list].AsArray().Select(id => (int)id).ToArray();

	[Fact]
	public void AFoundPlayerIsRequestedShownAmongTheSentRequestsAndCancelled()
	{
		using PlayerRun run = Friends();
		string list = run.Do("show");
		Assert.Contains("Label \"かばん\"", list);
		Assert.Contains("Num \"1\"", list);	// friends

		// Tab 4 is the search form; the ID is typed before SearchButton is tapped, because the
		// unknown-id test shows the button disabled while the field is empty.
		run.Do("tap UI Root/FriendTabList/tab_4/mask", "type UI Root/SearchInputWindow/FriendID/IDWindow 200000002");
		Assert.Contains("Text \"フレンドが見つかりました！\"", run.Do("tap UI Root/SearchInputWindow/FriendID/SearchButton", "show"));
		run.Do("tap " + Dialog + "SingleButton", "tap " + Rows + "2002/RequestButton");
		Assert.Contains("Text \"このプレイヤーに\\nフレンド申請をしますか？\"", run.Do("show"));
		Assert.Contains("Text \"フレンド申請を行いました！\"", run.Do("tap " + Dialog + "RightButton", "show"));
		// The server keeps the request as id 2002 in friendRequest.
		Assert.Equal(new[] { 2002 }, List(run, "friendRequest"));

		string sent = run.Do("tap " + Dialog + "SingleButton", "tap UI Root/FriendTabList/tab_2/mask", "show");
		Assert.Contains("Label \"ツチノコ\"", sent);
		Assert.Contains("Label \"申請日\"", sent);
		// Cancelling from the sent tab empties friendRequest, and the tab then shows its
		// empty-list message.
		run.Do("tap " + Rows + "2002/RequestCancelButton", "tap " + Dialog + "RightButton");
		Assert.Empty(List(run, "friendRequest"));
		Assert.Contains("ErrorLevel \"現在、フレンド申請中のプレイヤーはいません。\"", run.Do("show"));
	}

	[Fact]
	public void AnApprovedPlayerLeavesTheReceivedRequestsForTheFriendListUntilRemoved()
	{
		using PlayerRun run = Friends();
		// Tab 3 holds the received requests; approving 2003 removes it from friendNotice and adds
		// it to friendList after 2001.
		run.Do("tap UI Root/FriendTabList/tab_3/mask", "tap " + Rows + "2003/NoticaApproveButton", "tap " + Dialog + "RightButton");
		Assert.Equal(new[] { 2001, 2003 }, List(run, "friendList"));
		Assert.Empty(List(run, "friendNotice"));
		Assert.Contains("ErrorLevel \"現在、フレンド承認待ちのプレイヤーはいません。\"", run.Do("show"));

		string friends = run.Do("tap UI Root/FriendTabList/tab_1/mask", "show");
		Assert.Contains("Label \"スナネコ\"", friends);
		Assert.Contains("Num \"2\"", friends);
		// Tapping the row opens FriendWindow; RemoveButton there, once confirmed, takes 2003 out
		// of friendList and closes the window.
		Assert.Contains("Text \"まんぞく\"", run.Do("tap " + Rows + "2003", "show"));	// the friend's window with the comment
		run.Do("tap UI Root/FriendWindow/Window/RemoveButton", "tap " + Dialog + "RightButton");
		Assert.Equal(new[] { 2001 }, List(run, "friendList"));
		string after = run.Do("show");
		Assert.DoesNotContain("スナネコ", after);
		Assert.DoesNotContain("FriendWindow", after);
	}

	[Fact]
	public void ARejectedRequestIsGoneFromBothSides()
	{
		using PlayerRun run = Friends();
		// Rejecting empties friendNotice without adding to friendList, which still holds only
		// 2001.
		run.Do("tap UI Root/FriendTabList/tab_3/mask", "tap " + Rows + "2003/NoticaRejectButton", "tap " + Dialog + "RightButton");
		Assert.Empty(List(run, "friendNotice"));
		Assert.Equal(new[] { 2001 }, List(run, "friendList"));
		Assert.DoesNotContain("スナネコ", run.Do("show"));
	}

	[Fact]
	public void AnUnknownIdGetsTheServersMessageAndAnEmptyOneCannotBeSent()
	{
		using PlayerRun run = Friends();
		run.Do("tap UI Root/FriendTabList/tab_4/mask");
		Assert.Contains("SearchButton [disabled]", run.Do("show"));
		// Tapping a disabled control returns this line instead of acting on it.
		Assert.Equal("cannot tap UI Root/SearchInputWindow/FriendID/SearchButton\n", run.Do("tap UI Root/SearchInputWindow/FriendID/SearchButton"));
		run.Do("type UI Root/SearchInputWindow/FriendID/IDWindow 999999999", "tap UI Root/SearchInputWindow/FriendID/SearchButton");
		// No player has 999999999, so the search ends with the not-found message.
		Assert.Contains("Text \"ユーザーが見つかりませんでした\"", run.Do("show"));
	}

	[Fact]
	public void TheCopyButtonPutsThePlayersIdOnTheClipboard()
	{
		using PlayerRun run = Friends();
		run.Do("tap UI Root/FriendTabList/tab_4/mask");
		Assert.Contains("Text \"コピーに成功しました。\"", run.Do("tap UI Root/SearchInputWindow/UserID/CopyButton", "show"));
		// The clipboard must hold exactly the server's searchId for the player.
		Assert.Equal((string)run.Server.Player["user"]["searchId"], UniClipboard.value);
	}
}
