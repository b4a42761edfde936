// The scene list (see Scenes.cs): the battle (BattleScene) and its result (BattleResultScene), named by the paths their code
// looks up. The battle's buttons call the methods of a Completed on them (NGUI's onClick, wired in the scene file); the
// prefabs the code instantiates get the components that sit on them (a Resources placeholder keeps what is added to it).
using System;
using UnityEngine;

public static partial class Scenes
{
	// a prefab with components on it (or on its child at `child`)
	static void BattlePrefab(string path, string child, params Type[] components)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		GameObject at = child == null ? prefab : prefab.transform.Find(child).gameObject;
		foreach (Type t in components) at.GetComponent(t);
	}

	static void BattleScene()
	{
		// a battle button: its onClick calls `method` of the Completed on it
		GameObject Button(string path, string method)
		{
			GameObject go = Obj(path, typeof(BoxCollider), typeof(UIButton), typeof(Completed));
			go.GetComponent<UIButton>().tweenTarget = go;
			go.GetComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<Completed>(), method));
			return go;
		}

		UiRoot();
		Obj("BattleManager", typeof(BattleManager));
		foreach (string root in new[] { "Icon Root", "Window Root", "Skill Root", "WindowSpine Root", "Spine Root", "Effect Root", "Field Root", "FrontSpine Root" }) Obj(root);
		Button("UI Root/StopButton", "OptionButtonClicked");
		Button("UI Root/Dash", "DashButtonClicked");
		Button("Icon Root/Kp_up", "Kp_up_clicked");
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
		BattlePrefab(window + "LoseWindow", null, typeof(BoxCollider), typeof(BattleWindow));
		BattlePrefab(window + "LoseDialog", null, typeof(LoseDialogManager));
		BattlePrefab(window + "MissionFailedWindow", null, typeof(BoxCollider), typeof(BattleWindow));
		BattlePrefab(window + "PurchaseConfirmedDialog", "kirakira", typeof(UILabel), typeof(KiraPossessionUpdate));
		foreach (string button in new[] { "LoseDialog/ContinueBUtton", "LoseDialog/GiveUpButton", "GiveUpConfirmedDialog/GiveUpConfirmedYesButton",
			"GiveUpConfirmedDialog/GiveUpConfirmedNoButton", "PurchaseConfirmedDialog/PurchaseConfirmedYesButton", "PurchaseConfirmedDialog/PurchaseConfirmedNoButton" })
			BattlePrefab(window + button.Split('/')[0], button.Split('/')[1], typeof(BoxCollider), typeof(BattleWindow));
	}

	// The battle's UI Root, Icon Root and FrontSpine Root live on into this scene (BattleManager.moveResult).
	static void BattleResultScene()
	{
		Obj("BattleResultControl", typeof(BattleResultControl));
		Obj("Window Root");
		Obj("WindowSpine Root");
		const string result = "Battle/Prefabs/Result/";
		foreach (string window in new[] { "ResultWindow", "MissionClearWindow", "PlayerLevelUpDialog", "TreasureBoxEffectBg" })
			BattlePrefab(result + window, null, typeof(BoxCollider), typeof(ResultWindow));
		BattlePrefab(result + "TreasureBoxDialog2", "Button", typeof(BoxCollider), typeof(ResultWindow));
		BattlePrefab(result + "BattleCharaGet", null, typeof(BattleCharaGet));
		BattlePrefab(result + "Player_levelupBg", null, typeof(PlayerLevelUpRoteBg));
	}
}
