/*
 * Plays the menu and the screens it opens through PlayerRun. The tests check `show` output,
 * run.Server's player JSON, PlayerPrefs and static fields the game keeps. Menu logs in through
 * HomeStart.Home, passes any state change on, taps the footer's menu button and waits a second for
 * the scene. Tab 2 holds the settings list (Option, Takeover, Information), and Main_Button_List
 * holds the catalogs, the profile and story reminiscence. Some results are read outside the UI,
 * such as UniClipboard.value, the SoundManager volumes and AndroidJavaObject.localPushAlarms.
 */
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The menu: options, takeover, profile, catalogs and story reminiscence, played through the Player against the server stand-in.
[Collection("Player")]
public class MenuSceneTests
{
	/// <summary>
	/// This is a path only, without the verb, so callers add "tap ".
	/// </summary>
	const string Dialog = "CommonDialog(Clone)/UI Popup Root/Window/";
	/// <summary>
	/// This is the root of the takeover form's fields and its DoneButton.
	/// </summary>
	const string Takeover = "TakeOverRoot/TakeOver/ScrollView/";

	// Logged in, on the menu (with the server's state changed first, if asked).
	static PlayerRun Menu(System.Action<JsonObject> state = null)
	{
		PlayerRun run = HomeStart.Home(state);
		run.Do("tap FooterRoot/UIFooter/MenuScene");
		run.Do("wait 1");
		return run;
	}

	[Fact]
	public void EachMenuButtonOpensItsSceneOrPageAndBackReturnsToTheMenu()
	{
		using PlayerRun run = Menu();
		foreach (string button in new[] { "Dictionary", "Group", "ItemCatalog", "Profile" })
		{
			// Group is the one button whose scene is GroupCatalogScene; each other button loads
			// its own name followed by Scene.
			Assert.Contains(button == "Group" ? "GroupCatalogScene" : button + "Scene", run.Do("tap UI Root/Main_Button_List/" + button));
			Assert.Contains("MenuScene", run.Do("tap UI Root/BackButton"));
		}
		run.Do("tap UI Root/UITabList/tab_2/mask");
		// Information opens the web view at the server's contact page instead of loading a scene.
		Assert.Contains("WebViewManager \"" + run.Server.Url + "webview/contact/contact.htm\"", run.Do("tap UI Root/Setting_Button_List/Information", "show"));
	}

	[Fact]
	public void SoundOffMutesTheVolumesAndSoundOnBringsBackTheKeptOnes()
	{
		using PlayerRun run = Menu();
		SoundManager sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		// Switching sound off mutes BGM and SE and stores the BGM volume it had, 35, under
		// PreBgmVolume; btn_on brings back 35 for BGM and 50 for SE.
		run.Do("tap UI Root/UITabList/tab_2/mask", "tap UI Root/Setting_Button_List/Option", "tap OptionRoot/Option/Sound/btn_off");
		Assert.Equal(SoundManager.VOLME_MUTE, sound.getBgmVolme());
		Assert.Equal(SoundManager.VOLME_MUTE, PlayerPrefs.GetInt("seVolme"));
		Assert.Equal(35, PlayerPrefs.GetInt("PreBgmVolume"));
		run.Do("tap OptionRoot/Option/Sound/btn_on");
		Assert.Equal(35, sound.getBgmVolme());
		Assert.Equal(50, PlayerPrefs.GetInt("seVolme"));
	}

	[Fact]
	public void TheSeSliderDraggedRightRaisesTheVolumeAndKeepsIt()
	{
		using PlayerRun run = Menu();
		// The drag moves the SE slider's button 100 pixels to the right, and leaving with
		// BackButton keeps the new value.
		run.Do("tap UI Root/UITabList/tab_2/mask", "tap UI Root/Setting_Button_List/Option", "drag OptionRoot/Option/SE/Button 100 0", "tap OptionRoot/Option/BackButton");
		// 100 / 3.52 is about 28.4, which is kept as 28, so the volume goes from 50 to 78.
		Assert.Equal(78, GameObject.Find("SoundManager").GetComponent<SoundManager>().getSeVolme());	// 50 and 100 pixels at 3.52 a step
		Assert.Equal(78, PlayerPrefs.GetInt("seVolme"));
	}

	[Fact]
	public void TheNoticeSwitchesAreSentKeptAndTheApSwitchDecidesTheRecoveryAlarm()
	{
		using PlayerRun run = Menu();
		run.Do("tap UI Root/UITabList/tab_2/mask", "tap UI Root/Setting_Button_List/Option", "tap OptionRoot/Option/Notice/Ap/OFF",
			"tap OptionRoot/Option/Notice/Raid/OFF", "tap OptionRoot/Option/Notice/Trigger/OFF", "tap OptionRoot/Option/BackButton");
		// The raid and trigger switches reach the server's option record as 0, and the AP switch
		// is kept in PlayerPrefs under AP.
		Assert.Equal(0, (int)run.Server.Player["option"]["raid_push"]);
		Assert.Equal(0, (int)run.Server.Player["option"]["trigger_push"]);
		Assert.Equal(0, PlayerPrefs.GetInt("AP"));
		Assert.Contains("Setting_Button_List", run.Do("show"));

		// AP short of its maximum: the recovery alarm (set after a quest's result) follows the AP switch
		UserData.trnUserBasic.stamina = 0;
		// Stamina 0 with an update time of now leaves AP short of its maximum, which is the case
		// in which a recovery alarm can be set.
		UserData.trnUserBasic.staminaUpdateTime = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// cancelAlarm first clears any queued alarm, so the empty check sees only what
		// setAlarmApRecovery adds while AP is off.
		GameSettings.cancelAlarm();
		GameSettings.setAlarmApRecovery();
		Assert.Empty(AndroidJavaObject.localPushAlarms);
		// With AP switched on again, the same call queues one alarm whose text starts with the
		// title twice and then the full-recovery message.
		run.Do("tap UI Root/Setting_Button_List/Option", "tap OptionRoot/Option/Notice/Ap/ON", "tap OptionRoot/Option/BackButton");
		GameSettings.setAlarmApRecovery();
		Assert.StartsWith("けもフレ,けもフレ,APが全回復しました！,", Assert.Single(AndroidJavaObject.localPushAlarms));
	}

	[Fact]
	public void APasswordAgainstTheRulesOrTwoThatDifferAreRefused()
	{
		using PlayerRun run = Menu();
		run.Do("tap UI Root/UITabList/tab_2/mask", "tap UI Root/Setting_Button_List/Takeover");
		// Each case fills both fields, taps DoneButton, checks the message and closes it before
		// the next case. The four cases cover nothing typed, fewer than 6 characters, digits
		// alone, and two fields that differ.
		foreach ((string pass, string again, string message) in new[] {
			("", "", "パスワードを入力してください。"),
			("ab12", "ab12", "6文字以上12文字以内で\\nパスワードを入力してください。"),
			("123456", "123456", "半角英数字を組み合わせて\\nパスワードを設定してください。"),
			("abc123", "abc124", "パスワードが一致していません。") })
		{
			// The empty case types nothing, since both fields start empty.
			if (pass != "") run.Do("type " + Takeover + "TakeoverPass/InputWindow/center " + pass, "type " + Takeover + "TakeoverMorePass/InputWindow/center " + again);
			Assert.Contains("Text \"" + message + "\"", run.Do("tap " + Takeover + "DoneButton", "show"));
			run.Do("tap " + Dialog + "SingleButton");
		}
		// No case gets through, so the server never receives a migrationPass.
		Assert.Null(run.Server.Player["migrationPass"]);
	}

	[Fact]
	public void TheTakeoverIdIsShownCopiedAndGetsThePassword()
	{
		using PlayerRun run = Menu();
		run.Do("tap UI Root/UITabList/tab_2/mask", "tap UI Root/Setting_Button_List/Takeover");
		string id = (string)run.Server.Player["migrationId"];
		Assert.Contains("ID \"" + id + "\"", run.Do("show"));
		run.Do("tap " + Takeover + "TakeoverID/CopyButton", "tap " + Dialog + "SingleButton");
		Assert.Equal(id, UniClipboard.value);

		run.Do("type " + Takeover + "TakeoverPass/InputWindow/center kaban2015", "type " + Takeover + "TakeoverMorePass/InputWindow/center kaban2015");
		// The result dialog shows the ID and the password in colour markup, and the server now
		// keeps the password.
		Assert.Contains("\"[00ffff]" + id + "\\n[80ff00]kaban2015\"", run.Do("tap " + Takeover + "DoneButton", "show"));
		Assert.Equal("kaban2015", (string)run.Server.Player["migrationPass"]);
		// Closing the WindowLL dialog also closes the takeover form.
		Assert.DoesNotContain("TakeOver\n", run.Do("tap CommonDialog(Clone)/UI Popup Root/WindowLL/SingleButton", "show"));
	}

	[Fact]
	public void ANewNameAndCommentAreKeptByTheServerAndShownAtHomeAndToFriends()
	{
		using PlayerRun run = Menu();
		// The typed name has 9 characters, and the server keeps the first 8.
		run.Do("tap UI Root/Main_Button_List/Profile", "type UI Root/PlayerName/EntryField サーバルちゃんです", "type UI Root/Comment/EntryField たべないよ");
		Assert.Contains("Text \"この内容でよろしいですか？\"", run.Do("tap UI Root/DoneButton", "show"));
		run.Do("tap " + Dialog + "RightButton");
		Assert.Equal("サーバルちゃんで", (string)run.Server.Player["user"]["name"]);	// 8 characters at most
		Assert.Equal("たべないよ", (string)run.Server.Player["user"]["comment"]);

		// home reads the user from the server again (Home); the friend list shows the player among the friends
		Assert.Contains("UserName \"サーバルちゃんで\"", run.Do("tap UI Root/BackButton", "tap FooterRoot/UIFooter/HomeScene", "show"));
		Assert.Contains("Label \"サーバルちゃんで\"", run.Do("tap FooterRoot/UIFooter/FriendScene", "show"));
	}

	[Fact]
	public void AnEmptyCommentIsRefused()
	{
		using PlayerRun run = Menu();
		// DoneButton is tapped with the fields as loaded; the comment starts empty on the server,
		// and the refusal leaves it as "".
		run.Do("tap UI Root/Main_Button_List/Profile", "tap UI Root/DoneButton");
		Assert.Contains("Text \"名前もしくはコメントが入力されていません。\"", run.Do("show"));
		Assert.Equal("", (string)run.Server.Player["user"]["comment"]);
	}

	[Fact]
	public void ANameWithAnNgWordIsRefusedAndTheNameStays()
	{
		using PlayerRun run = Menu();
		string name = (string)run.Server.Player["user"]["name"];
		run.Do("tap UI Root/Main_Button_List/Profile", "type UI Root/PlayerName/EntryField ばかです", "type UI Root/Comment/EntryField よろしく", "tap UI Root/DoneButton");
		// The NG word is caught after the confirm dialog: RightButton brings the refusal, and the
		// stored name does not change.
		Assert.Contains("Text \"不適切な表現が含まれています\"", run.Do("tap " + Dialog + "RightButton", "show"));
		Assert.Equal(name, (string)run.Server.Player["user"]["name"]);
	}

	[Fact]
	public void TheDictionaryCountsOwnedCharactersAndOpensTheirStatus()
	{
		using PlayerRun run = Menu();
		run.Do("tap UI Root/Main_Button_List/Dictionary");
		string field = run.Do("tap UI Root/UITabList/tab_1/mask", "show");
		// Tab 1 counts 3 owned characters out of 6.
		Assert.Contains("_NowNum \"3\"", field);
		Assert.Contains("_MaxNum \"6\"", field);
		Assert.Contains("13 <info_base_list_1>\n", field.Replace("\r", ""));	// not owned: no button
		// Tapping owned row 10 loads the status scene, and the two statics checked below then hold
		// 10 and DictionaryScene.
		Assert.Contains("CharacterStatusScene", run.Do("tap UI Root/ScrollView/10"));
		Assert.Contains("CharacterName \"サーバル\"", run.Do("wait 1", "show"));
		Assert.Equal(10, DictionaryDetailControl.SelectMstId);
		Assert.Equal("DictionaryScene", CharacterStatusBackButton.beforeScene);
	}

	[Fact]
	public void AGroupsPopupCountsItsOwnedMembersAndShowsItsDetails()
	{
		using PlayerRun run = Menu();
		// MemberDetailBtn of the first GroupWindow opens the popup for さばんなちほー with the counts 2
		// and 3.
		run.Do("tap UI Root/Main_Button_List/Group", "tap UI Root/Scroll View/Grid/GroupWindow(Clone)/MemberDetailBtn");
		string popup = run.Do("show");
		Assert.Contains("Label \"さばんなちほー\"", popup);
		Assert.Contains("Num \"2\"", popup);
		Assert.Contains("Max \"3\"", popup);
		// IconButton shows the group's ChainInfo text.
		Assert.Contains("ChainInfo \"攻撃力が上がる\"", run.Do("tap GroupPopupRoot/GroupPopup/IconButton", "show"));
	}

	[Fact]
	public void TheAccessoryButtonOpensTheCatalogWithEachAccessorysNameAndPicture()
	{
		using PlayerRun run = Menu();
		Assert.Contains("AccessoryCatalogScene", run.Do("tap UI Root/Main_Button_List/Accessory"));
		string catalog = run.Do("show");
		// Removing carriage returns lets the two-line, indented match hold.
		Assert.Contains("ItemName\n            Label \"ぼうし\"", catalog.Replace("\r", ""));
		Assert.Contains("Icon <>", catalog);	// a picture (the blank one of the server's pack) and not none
	}

	[Fact]
	public void ASelectedAccessoryIsSoldForItsPrice()
	{
		using PlayerRun run = Menu();
		// The catalog scene is loaded directly instead of through the menu button, and the wait
		// lets it start.
		EngineLoop.LoadScene("AccessoryCatalogScene");
		run.Do("wait 1", "tap UI Root/Tab/Sale/Mask", "tap UI Root/ScrollPanel/ScrollView/Grid/AccessoryPanel(Clone)", "tap UI Root/SaleObjects/SaleBtn");
		// Selecting the only accessory and tapping SaleBtn asks with its price of 100 gold;
		// confirming raises gold from 3000 to 3100 and empties userAccessory.
		Assert.Contains("（100ゴールド取得）", run.Do("show"));
		string after = run.Do("tap " + Dialog + "RightButton", "show");
		Assert.Equal(3100, (int)run.Server.Player["user"]["gold"]);
		Assert.Empty(run.Server.Player["userAccessory"].AsObject());
		Assert.DoesNotContain("AccessoryPanel", after);
		Assert.Contains("SaleBtn [disabled]", after);
	}

	[Fact]
	public void TheItemCatalogShowsHoldingsAndTheKirakirasDetail()
	{
		using PlayerRun run = Menu();
		string items = run.Do("tap UI Root/Main_Button_List/ItemCatalog", "show");
		Assert.Contains("Num \"3000G\"", items);
		Assert.Contains("Num \"3個\"", items);
		// Item 2's detail splits the Kirakira into 100 free and 0 bought, the 100 that the costume
		// exchange test spends from.
		string detail = run.Do("tap UI Root/ItemCatalog/ScrollView/Grid/2/DetailButton", "show");
		Assert.Contains("free \"100個\"", detail);
		Assert.Contains("buy \"0個\"", detail);
	}

	[Fact]
	public void AnEpisodeOfAClearedChapterPlaysItsScenario()
	{
		using PlayerRun run = Menu(state => state["userClearQuestDifficulty"] = JsonNode.Parse("{\"1\":{\"1\":{\"10101\":{\"difficultyList\":\"2\"}}}}"));
		run.Do("tap UI Root/Main_Button_List/StoryReminiscence");
		string episodes = run.Do("tap StoryChapterRoot/StoryChapterParent/ScrollView/Grid/1", "show");
		Assert.Contains("Information \"であい\"", episodes);
		Assert.Contains("1-1-2", episodes);	// the epilogue
		Assert.Contains("Label \"第1章\"", run.Do("tap UI Root/BackButton", "show"));
		run.Do("tap StoryChapterRoot/StoryChapterParent/ScrollView/Grid/1");
		// Row 0-1-1 of the chapter's list loads StoryScene; after three seconds its first line is
		// on screen.
		Assert.Contains("StoryScene", run.Do("tap DetailChapterRoot/DetailChapterParent/ScrollView/Grid/0-1-1"));
		Assert.Contains("Text \"さばんなちほーにはいろんなフレンズがいるんだよ。\"", run.Do("wait 3", "show"));
		// Skip leaves the scenario and loads StoryReminiscenceScene.
		Assert.Contains("StoryReminiscenceScene", run.Do("tap AdvConsole/Skip"));	// skipped, back to the list
	}
}
