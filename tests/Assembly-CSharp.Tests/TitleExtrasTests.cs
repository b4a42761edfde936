/*
 * Covers the title screen's side paths, each starting from a new player through NewPlayerTestBase:
 * data transfer, resource recovery, maintenance, an outdated app, a lost session and the debug
 * menu. LoseSession logs the same account in over HTTP outside the game, so the game's session
 * goes stale. TransferWith seeds the server's transfer pair and types it in. Tests that set the
 * static GameSettings.DEBUG_BUILD or WWWClient.CONECT_CODE restore them in finally, because later
 * tests in the collection share them.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class TitleExtrasTests : NewPlayerTestBase
{
	/// <summary>
	/// Path prefix of the title's transfer window.
	/// </summary>
	const string Transfer = "UI Root/TransferWindow/";

	/// <summary>
	/// Downloaded resources are stored here, and the recovery test counts the files under it.
	/// </summary>
	string Resources => Path.Combine(Application.persistentDataPath, "kemofure/resources");

	// The same account logs in elsewhere, so this device's session is no longer known.
	void LoseSession()
	{
		// The uuid goes through ConnectCode.encode and the app version is sent as a header, as in
		// the game's own login, with an empty app_uuid posted.
		string uuid = ConnectCode.encode((string)Server.Player["uuid"]);
		using (HttpClient http = new HttpClient()) {
			http.DefaultRequestHeaders.Add("app_ver", GameSettings.APP_VER);
			// Wait blocks until the server has answered the login, so the game's next request is
			// made with its now stale session.
			http.PostAsync(Server.Url + "home/login", new FormUrlEncodedContent(new Dictionary<string, string> { ["uuid"] = uuid, ["app_uuid"] = "" })).Wait();
		}
	}

	// The server's player has a transfer ID and password; this device types the ID and `pass` on the title's transfer window.
	void TransferWith(string pass)
	{
		// This is the server's pair; the ID typed is always this one, and only the password
		// varies.
		Server.Player["migrationId"] = "abc123def0";
		Server.Player["migrationPass"] = "pass1234";
		// wait 3 reaches the title, whose transfer window is filled in and confirmed with
		// DoneButton.
		Do("wait 3", "type " + Transfer + "InputID abc123def0", "type " + Transfer + "InputPass " + pass, "tap " + Transfer + "DoneButton");
	}

	[Fact]
	public void DataTransferMovesThePlayerToThisDevice()
	{
		TransferWith("pass1234");
		Assert.Contains("Text \"データの引継ぎが完了しました。\\nタイトル画面をタップすると\\nゲームが始まります。\"", Do("show"));
		Assert.DoesNotContain("TransferWindow", Do("show"));
		// The device now stores the server player's uuid, which the transfer changed from its
		// previous value.
		Assert.Equal((string)Server.Player["uuid"], PlayerPrefs.GetString("uuid"));
		Assert.NotEqual("standinplayer0001", PlayerPrefs.GetString("uuid"));
		// With the uuid stored, the title tap logs in and reaches home.
		Assert.Contains("HomeScene", Do("tap " + Dialog + "SingleButton", "tap UI Root/TitleBg", "wait 5"));
	}

	[Fact]
	public void AWrongTransferPairGetsTheServersMessage()
	{
		TransferWith("pass9999");
		Assert.Contains("Text \"IDまたはパスワードが違います\"", Do("show"));
		// A wrong password changes nothing: the server's uuid stays the same and the device stores
		// none.
		Assert.Equal("standinplayer0001", (string)Server.Player["uuid"]);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("uuid"));
	}

	[Fact]
	public void RecoveryDeletesTheResourcesSoTheNextStartDownloadsThem()
	{
		// The first start downloads the resources and reaches registration, whose cancel returns
		// to the title.
		Do("wait 3", "tap UI Root/TitleBg", "wait 5", "tap UI Root/CancelButton");
		Assert.Equal("TitleScene", Scene);
		Assert.NotEmpty(Directory.GetFiles(Resources, "*", SearchOption.AllDirectories));
		// Cancelling the recovery window deletes nothing.
		Do("tap UI Root/RecoveryButton", "tap UI Root/RecoveryWindow/CancelButton");
		Assert.DoesNotContain("RecoveryWindow", Do("show"));
		Assert.NotEmpty(Directory.GetFiles(Resources, "*", SearchOption.AllDirectories));

		Do("tap UI Root/RecoveryButton", "tap UI Root/RecoveryWindow/DoneButton");
		Assert.Contains("リソースを一旦削除しました。", Do("show"));
		// Done deletes every resource file and resets ResourceVersion to 0, so the next start
		// downloads everything again.
		Assert.Empty(Directory.GetFiles(Resources, "*", SearchOption.AllDirectories));
		Assert.Equal(0, PlayerPrefs.GetInt("ResourceVersion"));
		Do("tap " + Dialog + "SingleButton", "tap UI Root/TitleBg", "wait 5");
		// The next start downloads again and lands on registration.
		Assert.Equal("RegisterScene", Scene);
		Assert.NotEmpty(Directory.GetFiles(Resources, "*", SearchOption.AllDirectories));
	}

	[Fact]
	public void MaintenanceOnTheTitleShowsTheMaintenancePage()
	{
		// With maintenance set before the title tap, the game stays on the title and opens the
		// server's maintenance page.
		Server.Maintenance = true;
		Do("wait 3", "tap UI Root/TitleBg");
		Assert.Equal("TitleScene", Scene);
		Assert.Contains("WebViewManager \"" + Server.Url + "webview/maintenance\"", Do("show"));
	}

	[Fact]
	public void MaintenanceElsewhereGoesBackToTheTitle()
	{
		// The scene is loaded directly, and maintenance is set afterwards, so only the name
		// request meets it.
		EngineLoop.LoadScene("NameInputScene");
		Server.Maintenance = true;
		Do("type UI Root/Bg/Frame/NameInputWindow サーバル", "tap UI Root/Bg/Frame/OkButton", "tap " + Dialog + "RightButton");
		Assert.Contains("Text \"メンテナンス中です。\\nタイトル画面に戻ります。\"", Do("show"));
		Assert.Contains("TitleScene", Do("tap " + Dialog + "SingleButton"));
	}

	[Fact]
	public void AnOldAppVersionOpensTheStore()
	{
		// An app version above the game's own makes the title require an update.
		Server.Master["appVer"] = "999";
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		// Console output is captured because the OpenURL call is only seen as printed text, and
		// finally restores the console even if an assert fails.
		Console.SetOut(printed);
		try {
			Do("wait 3", "tap UI Root/TitleBg");
			Assert.Contains("Text \"新しいバージョンのアプリがあります。\\nストアから更新してください。\"", Do("show"));
			Do("tap " + Dialog + "SingleButton");
		} finally {
			Console.SetOut(console);
		}
		// The page opened is the server's webview/store, and the game stays on the title.
		Assert.Contains("OpenURL " + Server.Url + "webview/store", printed.ToString());
		Assert.Equal("TitleScene", Scene);
	}

	[Fact]
	public void ALostSessionGoesBackToTheTitle()
	{
		LogInFromTitle();
		// Skip and the two taps reach the box selection. The session is lost only after that, so
		// the box request is the first one made with the stale session.
		Do("tap UI Root/SkipButton", "tap UI Root", "tap UI Root");
		LoseSession();
		Do("tap UI Root/BoxSelectWindow/Grid/1");
		Assert.Contains("Text \"ログインしていません\\nタイトル画面に戻ります。\"", Do("show"));
		// The refused request opened no box on the server.
		Assert.Empty(Server.Player["boxOpened"].AsObject());
		Assert.Contains("TitleScene", Do("tap " + Dialog + "SingleButton"));
	}

	[Fact]
	public void ALostSessionAtAQuestResultLogsInAgainAndResends()
	{
		LogInFromTitle();
		LoseSession();
		string refused = null;
		// A client built directly on the scene's LoginBonusControl sends a quest result outside
		// the normal flow, and refused keeps the message of any normal error it raises.
		WWWKit.WWWClient client = new WWWKit.WWWClient(GameObject.Find("UI Root").GetComponent<LoginBonusControl>());
		client.OnNormalError += error => refused = error.ErrorMessage;
		client.AddData("token", "stale");
		// The request carries both a stale token and the lost session, and wait 3 lets the new
		// login and the resend finish.
		client.postConnect(GameSettings.ApiType.QuestResult, false);
		Do("wait 3");
		// the resent result reached the server with the new session: its own refusal of the unknown quest comes back
		Assert.Equal("クエスト情報が見つかりません", refused);
		// No dialog is shown for the refusal.
		Assert.DoesNotContain("CommonDialog", Do("show"));
	}

	[Fact]
	public void TheDebugMenuWorksOnlyInADebugBuild()
	{
		// In a normal build, tapping the ID does nothing.
		Do("wait 3", "tap UI Root/Text/ID");
		Assert.DoesNotContain("CommonDialog", Do("show"));
		Assert.DoesNotContain("Debug", Do("show"));

		GameSettings.DEBUG_BUILD = true;
		try {
			// A stored uuid and search ID give the reloaded title an ID to show, formatted with
			// thousands separators.
			PlayerPrefs.SetString("uuid", "standinplayer0001");
			PlayerPrefs.SetString("searchId", "100000001");
			EngineLoop.LoadScene("TitleScene");
			Assert.Contains("ID \"ID 100,000,001\"", Do("wait 1", "show"));
			Do("tap UI Root/Text/ID");
			Assert.Contains("Text \"[DEBUG] uuid initialization\"", Do("show"));
			Do("tap " + Dialog + "RightButton");
			Assert.Contains("Text \"completed.\"", Do("show"));
			// Confirming clears the stored uuid and the shown ID.
			Assert.Equal(string.Empty, PlayerPrefs.GetString("uuid"));
			Assert.Contains("ID \"\"", Do("show"));

			const string Buttons = "UI Root/Debug/Window/Buttons/";
			Do("tap " + Dialog + "SingleButton", "tap " + Buttons + "DebugMainEncode");
			// Each DebugMainEncode tap flips WWWClient.CONECT_CODE, first off and then back on.
			Assert.False(WWWKit.WWWClient.CONECT_CODE);
			Do("tap " + Buttons + "DebugMainEncode");
			Assert.True(WWWKit.WWWClient.CONECT_CODE);
			Do("tap " + Buttons + "DebugMainProfile");
			Assert.Contains("UseMemory", Do("show"));

			// Setting a resource version before the reset shows that the reset keeps it while
			// removing settings such as seVolme.
			PlayerPrefs.SetInt("ResourceVersion", 1);
			Do("tap " + Buttons + "DebugMainUserReset", "tap " + Dialog + "RightButton");
			Assert.Contains("Text \"ユーザーをリセットしました\"", Do("show"));
			Assert.False(PlayerPrefs.HasKey("seVolme"));
			Assert.Equal(1, PlayerPrefs.GetInt("ResourceVersion"));

			// DebugLogin answers Unity's own mouse event: with no uuid the failed login leads to registration
			Do("tap " + Dialog + "SingleButton");
			GameObject.Find(Buttons + "DebugLogin").SendMessage("OnMouseUpAsButton");
			Assert.Contains("RegisterScene", Do("wait 3"));
		} finally {
			// Restored even on failure, because DEBUG_BUILD is static and later tests share it.
			GameSettings.DEBUG_BUILD = false;
		}
	}

	[Fact]
	public void WithEncodeOffATransferAndTheLoginAfterItGoPlainBothWays()
	{
		GameSettings.DEBUG_BUILD = true;
		try {
			// Encoding is switched off from the title's debug menu before the transfer.
			Assert.Contains("Param \"OFF\"", Do("wait 3", "tap UI Root/Debug/Window/Buttons/DebugMainEncode", "show"));
			TransferWith("pass1234");
			Assert.Contains("Text \"データの引継ぎが完了しました。", Do("show"));
			// the title's requests carry no values: they go on in the form of the transfer
			Assert.Contains("HomeScene", Do("tap " + Dialog + "SingleButton", "tap UI Root/TitleBg", "wait 5"));
		} finally {
			GameSettings.DEBUG_BUILD = false;
			// CONECT_CODE is static as well, so it is switched back on for the tests that follow.
			WWWKit.WWWClient.CONECT_CODE = true;
		}
	}
}
