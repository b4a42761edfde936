using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// A PlayerRun on a fresh device.
public abstract class NewPlayerTestBase : IDisposable
{
	/// <summary>
	/// A prefix for the common dialog's buttons, to which a button name such as RightButton or
	/// SingleButton is appended.
	/// </summary>
	protected const string Dialog = "CommonDialog(Clone)/UI Popup Root/Window/";
	readonly PlayerRun _run;

	protected NewPlayerTestBase()
	{
		_run = new PlayerRun();
	}

	protected GameServer.Server Server => _run.Server;
	protected string Do(params string[] commands) => _run.Do(commands);
	protected static string Scene => Application.loadedLevelName;
	/// <summary>
	/// The server's live user object: writes to it before a login change what the client receives.
	/// </summary>
	protected JsonObject User => Server.Player["user"].AsObject();

	// An existing player (the server's own) whose tutorial is over, logging in from the title.
	protected void LogInFromTitle()
	{
		// Both are set before the title tap because the login reads them; with the uuid in
		// PlayerPrefs the client logs in as the existing player instead of registering.
		Server.Player["user"]["tutorialProgress"] = 9999;
		PlayerPrefs.SetString("uuid", (string)Server.Player["uuid"]);
		// The first wait lets the title load before the tap; the second lets the login's requests
		// and the next scene finish.
		Do("wait 3", "tap UI Root/TitleBg", "wait 5");
	}

	public void Dispose() => _run.Dispose();
}

[Collection("Player")]
public class NewPlayerTests : NewPlayerTestBase
{
	[Fact]
	public void ANewPlayerAgreesNamesHimselfAndStartsTheTutorial()
	{
		Do("wait 3", "tap UI Root/TitleBg", "wait 5");
		Assert.Equal("RegisterScene", Scene);
		Do("tap UI Root/ShowAgreementButton");
		Assert.Contains("WebViewManager \"http://mb.agreement.example/rule/mobile_agreement.aspx\"", Do("show"));
		Do("tap UI Root/WebViewCloseButton");
		Assert.DoesNotContain("WebViewManager", Do("show"));
		Assert.Contains("StoryScene", Do("tap UI Root/AgreementButton"));

		// the scenario player is another job: the prologue's next scene is loaded as its end would
		EngineLoop.LoadScene("NameInputScene");
		// Ten characters are typed; the confirmation and the stored name both hold only the first
		// eight.
		Do("type UI Root/Bg/Frame/NameInputWindow かばんちゃんですよね", "tap UI Root/Bg/Frame/OkButton");
		Assert.Contains("Text \"この名前でよろしいですか？\\n\\nかばんちゃんです\"", Do("show"));
		Assert.Contains("StoryScene", Do("tap " + Dialog + "RightButton"));	// the tutorial's first battle

		Assert.Equal("かばんちゃんです", (string)User["name"]);
		// Registration keeps the uuid the server issued, so a later start logs in as this player.
		Assert.Equal((string)Server.Player["uuid"], PlayerPrefs.GetString("uuid"));
		Assert.Equal("1", PlayerPrefs.GetString("connectDeviceToken"));
		EngineLoop.LoadScene("TitleScene");
		// The title shows the player's ID with thousands separators.
		Assert.Contains("ID \"ID 100,000,001\"", Do("wait 1", "show"));
	}

	[Fact]
	public void AnEmptyNameIsRefused()
	{
		EngineLoop.LoadScene("NameInputScene");
		// Nothing is typed: the empty name is refused on the device, so the server's name is
		// unchanged and no uuid is kept.
		Do("tap UI Root/Bg/Frame/OkButton");
		Assert.Contains("Text \"名前が入力されていません。\"", Do("show"));
		Do("tap " + Dialog + "SingleButton");
		Assert.Equal("ともえ", (string)User["name"]);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("uuid"));
	}

	[Fact]
	public void AMachineDependentCharacterIsRefused()
	{
		EngineLoop.LoadScene("NameInputScene");
		Do("type UI Root/Bg/Frame/NameInputWindow サーバル①", "tap UI Root/Bg/Frame/OkButton");
		Assert.Contains("Text \"機種依存文字が使用されています。\\nもう一度名前を入力してください。\"", Do("show"));
		Assert.Equal("ともえ", (string)User["name"]);
	}

	[Fact]
	public void ANameTheServerRejectsGetsTheGamesMessage()
	{
		EngineLoop.LoadScene("NameInputScene");
		// The name passes the device's checks and the confirmation dialog, and the server refuses
		// it, so the scene stays and no uuid is kept.
		Do("type UI Root/Bg/Frame/NameInputWindow ばかです", "tap UI Root/Bg/Frame/OkButton", "tap " + Dialog + "RightButton");
		Assert.Contains("Text \"不適切な表現が含まれています\"", Do("show"));
		Assert.Equal("NameInputScene", Scene);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("uuid"));
	}

	[Fact]
	public void TheDaysFirstLoginGivesTheBonusAndABox()
	{
		LogInFromTitle();
		Assert.Equal("LoginBonusScene", Scene);
		Assert.Matches("Panel1\n +Item\n +Stamp\n +Panel2\n +Item\n +Panel3", Do("show"));
		// Taps until the scene changes, at most 12 times, so a stuck bonus fails the next assert
		// instead of looping forever.
		for (int i = 0; i < 12 && Scene == "LoginBonusScene"; i++) Do("tap UI Root", "wait 3");
		Assert.Equal("BoxLoginBonusScene", Scene);
		Assert.Contains("Num \"×0/2\"", Do("show"));

		Do("tap UI Root", "tap UI Root", "tap UI Root/BoxSelectWindow/Grid/3", "wait 3");
		// The first reward of each present, in the JSON object's insertion order; the box's reward
		// is the third and last.
		JsonNode[] got = Server.Player["presentList"].AsObject().Select(p => p.Value["rewardList"][0]).ToArray();
		Assert.Equal(3, got.Length);
		JsonNode box = got[2];
		// Type 6 is looked up in mstItem and any other type in mstAccessory, to get the name the
		// label shows.
		string name = (string)Server.Master["start"][(int)box["type"] == 6 ? "mstItem" : "mstAccessory"][box["typeValue"].ToString()]["name"];
		Assert.Contains("Label \"" + name + "を", Do("show"));
		// Only box 3, the one tapped, is recorded as opened.
		Assert.Equal("3", string.Join(",", Server.Player["boxOpened"].AsObject().Select(b => b.Key)));
		Assert.Contains("HomeScene", Do("tap UI Root"));

		// the same day again: no bonus
		EngineLoop.LoadScene("TitleScene");
		// On the same day the title tap goes straight home and adds no present.
		Assert.Contains("HomeScene", Do("tap UI Root/TitleBg", "wait 5"));
		Assert.Equal(3, Server.Player["presentList"].AsObject().Count);
	}

	[Fact]
	public void WithEveryBoxOpenedTheBonusGoesHome()
	{
		Server.Player["boxOpened"] = JsonNode.Parse("{\"1\":0,\"2\":0,\"3\":1,\"4\":1,\"5\":2}");
		LogInFromTitle();
		Assert.Equal("LoginBonusScene", Scene);
		Assert.Contains("HomeScene", Do("tap UI Root/SkipButton"));
	}

	[Fact]
	public void AnOpenedBoxCannotBeChosenAgain()
	{
		// Boxes 2 and 4 are left unopened, so the grid enables box 2 and disables box 1.
		Server.Player["boxOpened"] = JsonNode.Parse("{\"1\":0,\"3\":1,\"5\":2}");
		LogInFromTitle();
		Assert.Matches("\n +1 \\[disabled\\]\n +2 \\[enabled\\]\n", Do("tap UI Root/SkipButton", "tap UI Root", "tap UI Root", "show"));
		Assert.StartsWith("cannot tap", Do("tap UI Root/BoxSelectWindow/Grid/1"));
		Assert.Equal(3, Server.Player["boxOpened"].AsObject().Count);
		Assert.Equal(2, Server.Player["presentList"].AsObject().Count);	// the welcome and today's login bonus: no second box
	}
}
