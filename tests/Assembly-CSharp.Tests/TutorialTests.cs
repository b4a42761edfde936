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
	public void ANewPlayersTutorialGuidesAtHomeAndGoesOnAfterALogin()
	{
		// the server's new player holds the first battle's accessory: the game goes on to the scout step
		Assert.Contains("HomeScene", NewPlayerAtHome());
		Assert.Equal(200, (int)User["tutorialProgress"]);
		Assert.Contains("Label \"冒険に出る前に、仲間を募りましょう！\"", Do("show"));
		Assert.DoesNotContain("SkipButton", Do("show"));
		Do(Tap);
		string shown = Do("show");
		Assert.Contains("Label \"スカウトボタンをタップしてください\"", shown);
		Assert.Matches("TutorialMask\n(.*\n)*    ScoutScene", shown.Replace("\r", ""));

		Assert.Contains("HomeScene", LogInAgain());
		Assert.Contains("Label \"冒険に出る前に、仲間を募りましょう！\"", Do("show"));
	}

	[Fact]
	public void TheSkipButtonEndsTheTutorialAndTheNextLoginGoesHomeWithoutIt()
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
		Assert.Contains("HomeScene", LogInAgain());
		Assert.DoesNotContain("TutorialPanel", Do("show"));
		Assert.Equal(9999, UserData.trnUserBasic.tutorialProgress);
	}
}
