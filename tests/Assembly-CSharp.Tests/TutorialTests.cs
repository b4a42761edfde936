using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The tutorial: UserData.trnUserBasic.tutorialProgress and ProgressUpdate drive the overlay (TutorialPanel) from step to step.
[Collection("Player")]
public class TutorialTests : NewPlayerTestBase
{
	const string Tap = "tap TutorialPanel/TutorialCollider";
	/// <summary>
	/// The leading newline and indent match the panel as a node of the shown tree at that depth,
	/// not the name inside some label's text.
	/// </summary>
	const string Panel = "\n  TutorialBattleEvents";	// the battle lesson's panel over a friend, waiting for a tap or a flick

	// A new player agrees, skips the prologue and names himself: the login goes on with the tutorial.
	string NewPlayer()
	{
		Do("wait 3", "tap UI Root/TitleBg", "wait 5", "tap UI Root/AgreementButton", "tap AdvConsole/Skip");
		Do("type UI Root/Bg/Frame/NameInputWindow かばん", "tap UI Root/Bg/Frame/OkButton");
		return Do("tap " + Dialog + "RightButton");
	}

	// The server's player, at that step of the tutorial, logs in.
	string LogInAt(int step)
	{
		// The step is set on the server before the login, since the login reads it from there.
		User["tutorialProgress"] = step;
		// With the server player's uuid stored, the login takes that player and its step rather
		// than registering a new one.
		PlayerPrefs.SetString("uuid", (string)Server.Player["uuid"]);
		return Do("wait 3", "tap UI Root/TitleBg", "wait 5");
	}

	string LogInAgain()
	{
		// A fresh Player on the same server and data path, so what shows next comes only from what
		// the server kept.
		new Player().Start(ConnectData.urlApp, Application.persistentDataPath);
		return Do("wait 3", "tap UI Root/TitleBg", "wait 5");
	}

	[Fact]
	public void TheScoutStepGuidesToTheFirstDrawThenALoginGoesOnWithTheParty()
	{
		Assert.Contains("HomeScene", LogInAt(200));
		Assert.Contains("Label \"冒険に出る前に、仲間を募りましょう！\"", Do("show"));
		Assert.DoesNotContain("SkipButton", Do("show"));
		Do(Tap);
		// The "\r" is removed so that the "\n" in the patterns below also match output with
		// Windows line ends.
		string home = Do("show").Replace("\r", "");
		Assert.Contains("Label \"スカウトボタンをタップしてください\"", home);
		// Four spaces under TutorialMask means the scout button is lifted into the mask, the only
		// place the overlay lets a tap through.
		Assert.Matches("TutorialMask\n(.*\n)*    ScoutScene", home);
		Assert.Contains("ScoutScene", Do("tap TutorialPanel/TutorialMask/ScoutScene"));
		Assert.Contains("Label \"ここでは、新たな仲間をスカウトすることができます\"", Do("show"));
		for (int i = 0; i < 10; i++) Do(Tap);
		string shown = Do("show").Replace("\r", "");
		Assert.Contains("Label \"では、キラキラを使用して、新しいフレンズを呼び出してみましょう\"", shown);
		// the kirakira header was shown in the overlay, the scout button is now in it
		Assert.Matches("TutorialMask\n(.*\n)*    Base .*\n(.*\n)*    Button1", shown);
		Do("tap TutorialPanel/TutorialMask/Button1");
		Assert.Contains("Text \"キラキラを5個消費して\\nキラキラスカウトを行いますか？\"", Do("show"));
		Do("tap " + Dialog + "SingleButton", "wait 5");
		// The step is posted with the draw itself, before its result is seen.
		Assert.Equal(300, (int)User["tutorialProgress"]);
		Assert.Contains("ScoutResultScene", Do("tap UI Root/scout/ScoutGet"));
		Assert.Contains("Label \"素敵な仲間をスカウトできましたね！\"", Do("wait 1", "show"));
		Do(Tap, Tap);
		Assert.Contains("HomeScene", Do(Tap, "wait 3"));
		Assert.Contains("Label \"続いて、パーティの編成をしましょう！\"", Do("show"));

		// the step is kept on the server: the next login guides to the party
		Assert.Contains("HomeScene", LogInAgain());
		Assert.Contains("Label \"続いて、パーティの編成をしましょう！\"", Do("show"));
	}

	[Fact]
	public void ANewPlayerIsGuidedThroughTheTutorialBattleAndWinsItsAccessory()
	{
		Assert.Contains("StoryScene", NewPlayer());
		Assert.Equal(100, (int)User["tutorialProgress"]);
		Assert.Contains("Text \"あっ、はじめまして！ わたしはサーバルキャットのサーバル！\"", Do("wait 3", "show"));
		// The loading scene and the battle scene must follow on consecutive lines of the output.
		Assert.Contains("LoadingScene\nBattleScene", Do("tap AdvConsole/Skip").Replace("\r", ""));
		Do("wait 3", "tap TipsLoading/Tips", "wait 3", "tap Icon Root/CharacterIcon0", "wait 10");
		Assert.Contains("Label \"モンスターを撃退します！\"", Do("show"));
		Do(Tap, Tap, Tap);
		string shown = Do("show");
		Assert.Contains("Label \"タップされたフレンズが出撃します！\"", shown);
		Assert.Contains("  TutorialBattleEvents", shown);
		Do("tap TutorialPanel/TutorialBattleEvents");
		Assert.Contains("Label \"その調子です！\"", Do("show"));
		Do(Tap, Tap, Tap);
		Assert.Contains("Label \"ヒグマさん、出番です！\"", Do("show"));
		// quest 10000's first wave of five goes on after the fourth kill: the heal, KP and skill lessons
		Do("tap TutorialPanel/TutorialBattleEvents");
		// The four taps, each with a second of battle, play out the rest of the wave up to the
		// heal lesson. The nine taps below run on to the skill.
		for (int i = 0; i < 4; i++) Do(Tap, "wait 1");
		Assert.Contains("キャラクターパネルをタップすることで、[ff0000]体力を回復することができます", Do("show"));
		Do("tap TutorialPanel/TutorialBattleEvents");
		for (int i = 0; i < 9; i++) Do(Tap, "wait 1");
		shown = Do("show");
		Assert.Contains("Label \"さっそく使ってみましょう\"", shown);
		Assert.Contains("  TutorialBattleEvents", shown);
		// the skill and the けもリンク are flicks up on the friends' panels, the boss's skill is dodged by flicks down
		Do("drag TutorialPanel/TutorialBattleEvents 0 30");
		TapUntil("Label \"強力なスキルが命中しました！\"");
		Assert.Contains("Label \"先ほどと同じように、サーバルさんのスキルを、使用してみましょう\"", TapUntil(Panel));
		Do("drag TutorialPanel/TutorialBattleEvents 0 30");
		Assert.Contains("Label \"[000000]これが「[ff0000]けもリンク[000000]」です！\"", TapUntil(Panel));
		Do("drag TutorialPanel/TutorialBattleEvents 0 30");
		TapUntil("Label \"すごい威力でしたね！\"");
		Assert.Contains("Label \"今ですっ！！　急いで回避しましょう！\"", TapUntil(Panel));
		// The boss's skill needs two flicks down on the panel. The next line's free attacks take
		// two flicks up.
		Do("drag TutorialPanel/TutorialBattleEvents 0 -30", "drag TutorialPanel/TutorialBattleEvents 0 -30");
		Assert.Contains("Label \"再び前進して、自由に攻撃してみましょう\"", TapUntil(Panel));
		Do("drag TutorialPanel/TutorialBattleEvents 0 30", "drag TutorialPanel/TutorialBattleEvents 0 30");
		TapUntil("Label \"何が入っているのでしょうか？\"");
		Assert.Contains("BattleResultScene", Do(Tap, "wait 1"));

		// the boss's treasure box holds the accessory; the win posts the next step and the story goes on home to the scout
		Assert.Contains("Label \"素敵なアクセサリを手に入れました！\"", Do("wait 5", "show"));
		Do("tap Window Root/ResultWindow(Clone)", "tap Window Root/MissionClearWindow(Clone)", "tap Window Root/TreasureBoxEffectBg");
		Assert.Contains("Label \"[ffff00]きばのおまもり[-]を1個獲得しました！\"", Do("show"));
		Do("tap Window Root/TreasureBoxDialog/Button", Tap, Tap);
		Assert.Equal(200, (int)User["tutorialProgress"]);
		// The predicate runs over the id-keyed pairs, so any user accessory with mstId 6 will do.
		Assert.Contains(Server.Player["userAccessory"].AsObject(), a => (int)a.Value["mstId"] == 6);
		Assert.Contains("StoryScene", Do(Tap));
		Assert.Contains("Text \"やったね\"", Do("show"));
		Assert.Contains("HomeScene", Do("tap AdvConsole/Skip"));
		Assert.Contains("Label \"冒険に出る前に、仲間を募りましょう！\"", Do("show"));
	}

	// Taps the guide on, a second of the battle each, until the screen shows the text.
	string TapUntil(string text)
	{
		string shown = Do("show");
		// There are at most 30 rounds of a tap and a second of battle. If the text never shows,
		// the assert below fails instead of looping on.
		for (int i = 0; i < 30 && !shown.Contains(text); i++) shown = Do(Tap, "wait 1", "show");
		Assert.Contains(text, shown);
		return shown;
	}

	[Fact]
	public void ThePartyStepGuidesThroughTheOrganizationAndTheAccessoryOnToTheQuestStep()
	{
		// the tutorial points at accessory 6 (the first battle's, an ATK one) in the accessory list
		Server.Player["userAccessory"]["4"]["mstId"] = 6;
		// the tutorial points at the third friend of the change list (all but the tapped one): the server's new player has only the deck's three
		Server.Player["userCharacter"]["4"] = JsonNode.Parse("{\"id\":4,\"mstId\":11,\"lv\":1,\"exp\":0,\"hp\":600,\"attack\":90,\"limitBreakCount\":0,\"equipAccessoryId\":0,\"equipCostumeId\":0,\"friendshipDegree\":0,\"protectFlg\":0}");
		Assert.Contains("HomeScene", LogInAt(300));
		Do(Tap, Tap);
		Assert.Contains("PartyScene", Do("tap TutorialPanel/TutorialMask/PartyScene", "wait 2"));
		Assert.Contains("PartyOrganizaationScene", Do(Tap, "tap TutorialPanel/TutorialMask/organization", "wait 2"));
		Do(Tap, "wait 1", "tap TutorialPanel/TutorialMask/CharaPanel2", "wait 1");
		// the change list (the friends but the tapped one): the third is under the finger
		string shown = Do("show").Replace("\r", "");
		Assert.Contains("TitleInfoText \"入替するフレンズを選択してください\"", shown);
		// Here the fourth friend, アライグマ, stands third in the change list, and the finger comes
		// after it in the mask.
		Assert.Matches("TutorialMask\n    CharaPanel4 \\[enabled\\]\n(.*\n)*      NameLabel \"アライグマ\"\n(.*\n)*    TutorialFinger", shown);
		Do("tap TutorialPanel/TutorialMask/CharaPanel4", "wait 2");
		Assert.Contains("Label \"選択したフレンズがパーティに追加されました！\"", Do("show"));
		Assert.Contains("Label \"続いて、3人目のフレンズも追加してみて下さい\"", Do(Tap, "wait 1", "show"));

		// the third place, then the second of the change list (the friends but the tapped one)
		Assert.Matches("TutorialMask\n(.*\n)*    CharaPanel3 <status_black_tutorial> \\[enabled\\]\n(.*\n)*    TutorialFinger", Do(Tap, "wait 1", "show").Replace("\r", ""));
		shown = Do("tap TutorialPanel/TutorialMask/CharaPanel3", "wait 1", "show").Replace("\r", "");
		Assert.Matches("TutorialMask\n    CharaPanel2 \\[enabled\\]\n(.*\n)*      NameLabel \"ヒグマ\"\n(.*\n)*    TutorialFinger", shown);
		Assert.Contains("Label \"これで3人のパーティが編成されました\"", Do("tap TutorialPanel/TutorialMask/CharaPanel2", "wait 2", "show"));
		Assert.Contains("Label \"続いて、先ほどバトルで獲得した、アクセサリを装備してみましょう\"", Do(Tap, Tap, Tap, "show"));
		// the deck is saved, then the leader's status button is under the finger
		Assert.Matches("TutorialMask\n(.*\n)*    CharaPanel1 \\[enabled\\]\n(.*\n)*      StatusBtn .*\n(.*\n)*    TutorialFinger", Do(Tap, "wait 2", "show").Replace("\r", ""));
		// The five places hold the leader 1, the added friend 4 and the ヒグマ 2, and the last two
		// places are empty.
		Assert.Equal("1,4,2,,", (string)Server.Player["userDeck"]["1"]["CharacterIdList"]);
		Assert.Contains("CharacterStatusScene", Do("tap TutorialPanel/TutorialMask/CharaPanel1/StatusBtn", "wait 3"));
		// Only the Accessory slot of the equip panel is lifted into the mask.
		Assert.Matches("TutorialMask\n    Equip \"\"\n      Accessory", Do("show").Replace("\r", ""));
		Assert.Contains("EquipAccessoryScene", Do("tap TutorialPanel/TutorialMask/Equip/Accessory", "wait 3"));
		// The list names its entries by mstId (6), while the character stores the user accessory's
		// id, 4, set above.
		Assert.Contains("_accessoryName \"きばのおまもり\"", Do("tap UI Root/EquipListRoot/ScrollView/6", "wait 1", "show"));
		Assert.Contains("CharacterStatusScene", Do("tap UI Root/EquipAccessoryDialog/Base/DoneButton", "wait 3"));
		Assert.Contains("Label \"アクセサリを装備できました\"", Do("show"));
		Assert.Equal(4, (int)Server.Player["userCharacter"]["1"]["equipAccessoryId"]);
		Assert.Equal(400, (int)User["tutorialProgress"]);

		// the step's end: home, where the quest step begins
		Assert.Contains("HomeScene", Do(Tap, Tap, Tap, "wait 3"));
		Assert.Contains("Label \"準備が整いましたね！\"", Do("show"));
	}

	[Fact]
	public void TheLastStepShowsThePresentBoxAndEndsTheTutorialForGood()
	{
		Assert.Contains("HomeScene", LogInAt(600));
		Assert.Contains("Label \"おつかれさまでした\"", Do("show"));
		for (int i = 0; i < 10; i++) Do(Tap);
		Assert.Matches("TutorialMask\n(.*\n)*    HomeButton2", Do("show").Replace("\r", ""));
		Do(Tap, Tap, Tap);
		Assert.Contains("Label \"では、引き続き探検を続けましょう！\"", Do("show"));

		// the end is kept on the server; the home page then gives the day's first login bonus
		Assert.Contains("LoginBonusScene", Do(Tap));
		Assert.Equal(9999, (int)User["tutorialProgress"]);
		Assert.DoesNotContain("TutorialPanel", Do("show"));
		Assert.Contains("HomeScene", LogInAgain());
		Assert.DoesNotContain("TutorialPanel", Do("show"));
	}

	[Fact]
	public void TheSkipButtonEndsTheTutorial()
	{
		// The skip button shows only in a debug build (the scout test asserts it is absent
		// otherwise), so the flag is raised here and lowered in finally. It is static, and a leak
		// would put the button into the later tests of the "Player" collection.
		GameSettings.DEBUG_BUILD = true;
		try
		{
			LogInAt(200);
			Do("tap TutorialPanel/SkipButton");
			Assert.Contains("Text \"チュートリアルをスキップしますか？\"", Do("show"));
			// its end asks for the home page, which gives the day's first login bonus
			Assert.Contains("LoginBonusScene", Do("tap " + Dialog + "RightButton"));
			Assert.Equal(9999, (int)User["tutorialProgress"]);
			Assert.DoesNotContain("TutorialPanel", Do("show"));
		}
		finally
		{
			GameSettings.DEBUG_BUILD = false;
		}
	}

	[Fact]
	public void TheBuildupStepLevelsTheServalUpWithStockExpAndGoesOnToThePresentBox()
	{
		Assert.Contains("HomeScene", LogInAt(500));
		Assert.Contains("Label \"バトルのコツは、つかめましたか？\"", Do("show"));
		Do(Tap, Tap, Tap);
		// the deck is saved without the ヒグマ, who leaves (character/sale), before the guide points at the party button
		Assert.Null(Server.Player["userCharacter"]["2"]);
		// The ヒグマ's id 2 is taken out, and its place is left empty rather than closed up.
		Assert.Equal("1,,3,,", (string)Server.Player["userDeck"]["1"]["CharacterIdList"]);
		Assert.Contains("PartyScene", Do("tap TutorialPanel/TutorialMask/PartyScene"));
		Assert.Contains("PartyOrganizaationScene", Do("tap TutorialPanel/TutorialMask/buildup"));
		Assert.Contains("Label \"今回はサーバルさんを強化してみましょう\"", Do("show"));
		Do(Tap);
		Assert.Matches("TutorialMask\n(.*\n)*    CharaPanel1 .*\n(.*\n)*      NameLabel \"サーバル\"", Do("show").Replace("\r", ""));
		Assert.Contains("CharacterBuildupScene", Do("tap TutorialPanel/TutorialMask/CharaPanel1"));
		Assert.Contains("Label \"強化は、バトルで獲得したストックEXPを使用します\"", Do("show"));
		Do(Tap, Tap, Tap);
		Assert.Contains("After \"2\"", Do("tap TutorialPanel/TutorialMask/rightBtn", "show"));
		Do("tap TutorialPanel/TutorialMask/BuildUpDoneBtn", "wait 3");
		Assert.Contains("Label \"レベルアップに成功しました！\"", Do("show"));
		// level 2 takes 120 of the 800 stock EXP (500 and the ヒグマ's 300); the step after is kept on the server
		Assert.Equal(2, (int)Server.Player["userCharacter"]["1"]["lv"]);
		// 800 stock EXP less the 120 that level 2 takes leaves 680.
		Assert.Equal(680, (int)User["stockExp"]);
		Assert.Equal(600, (int)User["tutorialProgress"]);
		Do(Tap, Tap, Tap);
		Assert.Contains("HomeScene", Do(Tap));
		Assert.Contains("Label \"おつかれさまでした\"", Do("show"));
	}

	[Fact]
	public void TheQuestStepGuidesToTheSecondBattleWhoseLessonsLeadHomeToTheBuildupStep()
	{
		const string Events = "tap TutorialPanel/TutorialBattleEvents";
		// The first Label line of the screen. The greedy ".*" stops at that line's last quote,
		// since "." never crosses a newline.
		string Label() => System.Text.RegularExpressions.Regex.Match(Do("show"), "Label \"(.*)\"").Groups[1].Value;

		// the deck as the party step leaves it: the friend the scout step drew (アライグマ here) in the second place
		Server.Player["userCharacter"]["4"] = JsonNode.Parse("{\"id\":4,\"mstId\":11,\"lv\":1,\"exp\":0,\"hp\":600,\"attack\":90,\"limitBreakCount\":0,\"equipAccessoryId\":0,\"equipCostumeId\":0,\"friendshipDegree\":0,\"protectFlg\":0}");
		Server.Player["userDeck"]["1"]["CharacterIdList"] = "1,4,2,,";
		Assert.Contains("HomeScene", LogInAt(400));
		Assert.Equal("準備が整いましたね！", Label());
		Do(Tap, Tap, Tap);
		Assert.Contains("AreaMapScene", Do("tap TutorialPanel/TutorialMask/AreaMapScene", "wait 2"));
		Do(Tap, "tap UI Root/Map/Objects/1", "wait 2", Tap, Tap);
		Do("tap TutorialPanel/TutorialMask/10101", "wait 2");
		Assert.Equal("ここでは、クエストの情報を確認したり…", Label());
		Do(Tap, Tap, Tap, Tap, Tap);
		Assert.Matches("TutorialMask\n(.*\n)*      SelectNormalButton(.*\n)*    TutorialFinger", Do("show").Replace("\r", ""));
		Do("tap TutorialPanel/TutorialMask/Buttons/SelectNormalButton", "wait 2");
		Assert.Equal("次に、一緒に戦ってくれるお友達を選択しましょう", Label());
		Do(Tap, "tap TutorialPanel/TutorialMask/2001", "wait 2", Tap);
		Assert.Contains("StoryScene", Do("tap TutorialPanel/TutorialMask/SelectNormalButton"));
		// The quest's start gave the player a token on the server before the battle opens.
		Assert.NotEqual("", (string)Server.Player["questToken"]);
		Assert.Contains("LoadingScene\nBattleScene", Do("wait 3", "tap AdvConsole/Skip").Replace("\r", ""));

		// the battle's lessons: the bus, the dead line and the sortie of the three
		Do("wait 3", "tap TipsLoading/Tips", "wait 3");
		Assert.StartsWith("[000000]これが私たちの移動手段", Label());
		Do(Tap, Tap, "wait 5");
		Assert.Equal("この部分が「デッドライン」となります", Label());
		Do(Tap, Tap, Tap, Tap, Tap, Events, Events, Events);
		// Split gives one more piece than there are matches: three friends at rank 1 give four
		// pieces.
		Assert.Equal(3, Do("show").Split("RankText\n        text \"1\"").Length - 1);
		// the friend button, then the KP-up button in the second wave
		Do("wait 10");
		Assert.Equal("敵モンスターがたくさん出現しました！", Label());
		Do(Tap, Tap, Tap, Events, "wait 15");
		Assert.Equal("強力な助っ人でしたね！", Label());
		Do(Tap, Tap, Tap, "wait 10", Tap);
		Assert.Equal("ところでこちらのボタンにはお気づきですか？", Label());
		Do(Tap, Tap, Tap, Events);
		Assert.Equal("ただし、KPを消費するので注意して下さいね", Label());
		for (int i = 0; i < 6; i++) Do(Tap);
		Do("wait 40");
		Assert.Equal("こ…これは！\u3000サーバルさんの姿をしたモンスターが…", Label());
		Assert.Contains("BattleResultScene", Do(Tap, Tap, Tap, Tap, "wait 10"));
		Assert.Equal(500, (int)User["tutorialProgress"]);

		// the result: the character won starts the last lesson, the result's end goes home to the buildup step
		Do("tap Window Root/ResultWindow(Clone)", "tap Window Root/MissionClearWindow(Clone)", "wait 8", "tap Window Root/MissionClearWindow(Clone)", "wait 2");
		Assert.Equal("！", Label());
		for (int i = 0; i < 6; i++) Do(Tap);
		Assert.Contains("HomeScene", Do("tap Window Root/MissionClearWindow(Clone)", "wait 5"));
		Assert.Equal("バトルのコツは、つかめましたか？", Label());
		Assert.DoesNotContain("StopButton", Do("show"));
	}
}
