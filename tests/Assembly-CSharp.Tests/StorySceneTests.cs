/*
 * Drives the scenario player through the test base's Do command runner. Each test reaches
 * StoryScene by a different route: the title's agreement, a quest's party button, or the title's
 * debug panel. It then pages lines with taps on the touch area and checks which scene follows.
 */
using UnityEngine;
using Xunit;

// The scenario player (StoryScene): scenarios from the server stand-in's resource pack, paged by taps, then the next scene.
[Collection("Player")]
public class StorySceneTests : NewPlayerTestBase
{
	const string Touch = "tap AdvTouchArea";

	[Fact]
	public void ThePrologueIsPagedByTapsAndLeadsToTheNameInput()
	{
		Do("wait 3", "tap UI Root/TitleBg", "wait 5");
		Assert.Contains("StoryScene", Do("tap UI Root/AgreementButton"));
		string first = Do("show");
		Assert.Contains("NameText \"ラッキービースト\"", first);
		Assert.DoesNotContain("Text \"ようこそジャパリパークへ。\"", first);

		// a tap shows the whole line, the next tap the next line
		Assert.Contains("Text \"ようこそジャパリパークへ。\"", Do(Touch, "show"));
		// A pair of taps first completes the shown line, then turns to the next one, so each pair
		// moves by exactly one line.
		Do(Touch, Touch);
		Assert.Contains("Text \"ここはいろいろなフレンズがくらす、おおきな動物園だよ。\"", Do("show"));
		Do(Touch, Touch);
		// The wait lets the last line finish before it is read; the scene stays StoryScene until
		// the closing tap.
		Assert.Contains("Text \"まずはきみの名前をおしえてね。\"", Do("wait 3", "show"));
		Assert.Equal("StoryScene", Scene);
		Assert.Contains("NameInputScene", Do(Touch));
	}

	[Fact]
	public void AMainQuestsStoryPlaysBeforeItsBattle()
	{
		const string Popup = "UI Root/Popup/Main/";
		LogInFromTitle();
		// The static is cleared so that a supporter chosen in an earlier test in the same process
		// does not carry over into this popup.
		AreaMapPopupControl.selectSupporterId = 0;
		SceneTransitionManager.LoadLevel("AreaMapScene", false, true, true);
		Do("wait 1", "tap UI Root/Map/Objects/1", "wait 1", "tap UI Root/Panels/ScrollView/10101",
			"tap " + Popup + "Difficulty/Buttons/SelectNormalButton", "tap " + Popup + "Friend/ScrollView/2001");
		Assert.Contains("StoryScene", Do("tap " + Popup + "Party/SelectNormalButton"));
		Do(Touch);
		string shown = Do("show");
		Assert.Contains("NameText \"サーバル\"", shown);
		Assert.Contains("Text \"さばんなちほーにはいろんなフレンズがいるんだよ。\"", shown);
		Do(Touch);	// the next page, its emotion (emo_1) played out under Emotions
		string next = Do("show");
		Assert.Contains("NameText \"ヒグマ\"", next);
		// Line endings are normalized because the printed tree may contain carriage returns.
		Assert.Contains("Emotions\n  emo_1(Clone)", next.Replace("\r", ""));
		Assert.Contains("LoadingScene", Do(Touch));
	}

	[Fact]
	public void TheDebugScenarioTestPlaysTheChosenScenario()
	{
		// The finally block puts the static flag back to false even when an assertion fails, so
		// later tests see it off.
		GameSettings.DEBUG_BUILD = true;
		try
		{
			Do("wait 3", "tap UI Root/TitleBg", "wait 5");
			EngineLoop.LoadScene("TitleScene");
			const string Adv = "UI Root/Debug/Adv/";
			Do("type " + Adv + "AdvID 1", "type " + Adv + "AreaID 10", "tap " + Adv + "Types/SubEnd");
			Assert.Contains("タイプに SUB_BATTLE_END を設定しました", Do("show"));
			Do("tap " + Dialog + "SingleButton");
			Assert.Contains("StoryScene", Do("tap " + Adv + "Play"));
			Do(Touch);
			Assert.Contains("Text \"きいてくれてありがとう！ これからもよろしくね！\"", Do("show"));
			Assert.Contains("TitleScene", Do(Touch));
			// a scenario the pack lacks goes straight on
			Do("type " + Adv + "AdvID 9", "type " + Adv + "AreaID 10", "tap " + Adv + "Types/SubEnd", "tap " + Dialog + "SingleButton");
			// Both names print from one tap: StoryScene opens, finds no scenario, and moves on to
			// TitleScene at once.
			Assert.Contains("StoryScene\nTitleScene", Do("tap " + Adv + "Play").Replace("\r", ""));
		}
		finally
		{
			GameSettings.DEBUG_BUILD = false;
		}
	}
}
