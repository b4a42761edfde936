using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The tutorial: UserData.trnUserBasic.tutorialProgress and ProgressUpdate drive the overlay (TutorialPanel) from step to step.
[Collection("Player")]
public class TutorialTests : NewPlayerTestBase
{
	const string Tap = "tap TutorialPanel/TutorialCollider";

	// A new player agrees, skips the prologue and names himself: the login goes on with the tutorial.
	string NewPlayerAtHome()
	{
		Do("wait 3", "tap UI Root/TitleBg", "wait 5", "tap UI Root/AgreementButton", "tap AdvConsole/Skip");
		Do("type UI Root/Bg/Frame/NameInputWindow かばん", "tap UI Root/Bg/Frame/OkButton");
		return Do("tap " + Dialog + "RightButton", "wait 3");
	}

	string LogInAgain()
	{
		new Player().Start(ConnectData.urlApp, Application.persistentDataPath);
		return Do("wait 3", "tap UI Root/TitleBg", "wait 5");
	}

	[Fact]
	public void ANewPlayerIsGuidedToTheScoutAndItsFirstDrawThenALoginGoesOnWithTheParty()
	{
		// the server's new player holds the first battle's accessory: the game goes on to the scout step
		Assert.Contains("HomeScene", NewPlayerAtHome());
		Assert.Equal(200, (int)User["tutorialProgress"]);
		Assert.Contains("Label \"冒険に出る前に、仲間を募りましょう！\"", Do("show"));
		Assert.DoesNotContain("SkipButton", Do("show"));
		Do(Tap);
		string home = Do("show").Replace("\r", "");
		Assert.Contains("Label \"スカウトボタンをタップしてください\"", home);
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
		Assert.Equal(300, (int)User["tutorialProgress"]);
		Assert.Contains("ScoutResultScene", Do("tap UI Root/scout/ScoutGet"));

		// the step is kept on the server: the next login guides to the party
		Assert.Contains("HomeScene", LogInAgain());
		Assert.Contains("Label \"続いて、パーティの編成をしましょう！\"", Do("show"));
	}

	[Fact]
	public void APlayerWithoutTheFirstBattlesRewardIsGuidedThroughTheTutorialBattlesLessons()
	{
		User["tutorialProgress"] = 100;
		Server.Player["userAccessory"] = new JsonObject();
		PlayerPrefs.SetString("uuid", (string)Server.Player["uuid"]);
		Assert.Contains("StoryScene", Do("wait 3", "tap UI Root/TitleBg", "wait 5"));
		Assert.Contains("Text \"あっ、はじめまして！ わたしはサーバルキャットのサーバル！\"", Do("wait 3", "show"));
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
		for (int i = 0; i < 4; i++) Do(Tap, "wait 1");
		Assert.Contains("キャラクターパネルをタップすることで、[ff0000]体力を回復することができます", Do("show"));
		Do("tap TutorialPanel/TutorialBattleEvents");
		for (int i = 0; i < 9; i++) Do(Tap, "wait 1");
		shown = Do("show");
		Assert.Contains("Label \"さっそく使ってみましょう\"", shown);
		Assert.Contains("  TutorialBattleEvents", shown);
		Assert.Equal(100, (int)User["tutorialProgress"]);
		BattleManager._tutorialEndCB = null; // the battle is left before its result, which would take the tutorial's end
	}

	[Fact]
	public void TheLastStepShowsThePresentBoxAndEndsTheTutorialForGood()
	{
		User["tutorialProgress"] = 600;
		PlayerPrefs.SetString("uuid", (string)Server.Player["uuid"]);
		Assert.Contains("HomeScene", Do("wait 3", "tap UI Root/TitleBg", "wait 5"));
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
		GameSettings.DEBUG_BUILD = true;
		try
		{
			NewPlayerAtHome();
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
}
