// The scene list (see Scenes.cs): the battle (BattleScene) and its result (BattleResultScene), named by the paths their code
// looks up. The battle's buttons call the methods of a Completed on them (NGUI's onClick, wired in the scene file); the
// prefabs the code instantiates get the components that sit on them (a Resources placeholder keeps what is added to it).
using UnityEngine;

public static partial class Scenes
{
	static void BattleScene()
	{
		// a battle button: its onClick calls `method` of the Completed on it
		GameObject Button(string path, string method) =>
			OnClick(Obj(path, typeof(BoxCollider), typeof(UIButton), typeof(Completed)), Obj(path).GetComponent<Completed>(), method);

		UiRoot();
		Obj("BattleManager", typeof(BattleManager));
		foreach (string root in new[] { "Icon Root", "Window Root", "Skill Root", "WindowSpine Root", "Spine Root", "Effect Root", "Field Root", "FrontSpine Root" }) Obj(root);
		Button("UI Root/StopButton", "OptionButtonClicked");
		Button("UI Root/Dash", "DashButtonClicked");
		Button("Icon Root/Kp_up", "Kp_up_clicked");
		Obj("Icon Root/Kp_all");
		Button("Icon Root/SupporterIcon", "SupporterIconClicked");
		for (int i = 0; i < BattleManager.CHARA_MAX; i++)
		{
			Button("Icon Root/CharacterIcon" + i, "rank_up" + i);
			Button("Icon Root/CharacterIcon" + i + "/SkillMax", "skill" + i).AddComponent<SkillMaxEffect>();
			Obj("Effect Root/EnemySkillBaloon" + i, typeof(SkillStartEffect));
		}
		Button("Window Root/OptionWindow/RetireButton", "OptionRetireClicked");
		Button("Window Root/OptionWindow/ContinueButton", "OptionContinueClicked");
		Button("Window Root/OptionWindow/OnOff", "OptionSoundOnOffClicked");
		Obj("UI Root/Navi", typeof(BoxCollider), typeof(NaviDebugButton));

		// the defeat windows and dialogs: each tappable part tells BattleManager.touchCheck its name
		const string window = "Battle/Prefabs/window/";
		Prefab(window + "LoseWindow", "", typeof(BoxCollider), typeof(BattleWindow));
		Prefab(window + "LoseDialog", "", typeof(LoseDialogManager));
		Prefab(window + "MissionFailedWindow", "", typeof(BoxCollider), typeof(BattleWindow));
		Prefab(window + "PurchaseConfirmedDialog", "kirakira", typeof(UILabel), typeof(KiraPossessionUpdate));
		foreach (string button in new[] { "LoseDialog/ContinueBUtton", "LoseDialog/GiveUpButton", "GiveUpConfirmedDialog/GiveUpConfirmedYesButton",
			"GiveUpConfirmedDialog/GiveUpConfirmedNoButton", "PurchaseConfirmedDialog/PurchaseConfirmedYesButton", "PurchaseConfirmedDialog/PurchaseConfirmedNoButton" })
			Prefab(window + button.Split('/')[0], button.Split('/')[1], typeof(BoxCollider), typeof(BattleWindow));
	}

	// The battle's UI Root, Icon Root and FrontSpine Root live on into this scene (BattleManager.moveResult).
	static void BattleResultScene()
	{
		Obj("BattleResultControl", typeof(BattleResultControl));
		Obj("Window Root").isPlaceholder = false;	// the result's windows go below it; the tutorial looks there for the treasure box it made
		Obj("WindowSpine Root");
		const string result = "Battle/Prefabs/Result/";
		foreach (string window in new[] { "ResultWindow", "MissionClearWindow", "PlayerLevelUpDialog", "TreasureBoxEffectBg" })
			Prefab(result + window, "", typeof(BoxCollider), typeof(ResultWindow));
		Prefab(result + "TreasureBoxDialog2", "Button", typeof(BoxCollider), typeof(ResultWindow));
		Prefab(result + "BattleCharaGet", "", typeof(BattleCharaGet));
		Prefab(result + "Player_levelupBg", "", typeof(PlayerLevelUpRoteBg));
	}
}
