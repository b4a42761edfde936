// The scene list, continued (Unity's scene and prefab files are not in the repo): the quest map (AreaMapScene) and the loading
// screen before a battle (LoadingScene), named by the paths their code looks up. Serialized references that the code needs to
// point at a named object of the scene are set here as the scene file would; the prefabs the code instantiates get the
// components that sit on them (a Resources placeholder keeps what is added to it).
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static void AreaMapScene()
	{
		// a serialized field of the scene file
		void Set(Component target, string field, object value) =>
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		// a prefab with components on it (or on its child at `child`)
		GameObject Prefab(string path, string child, params Type[] components)
		{
			GameObject prefab = Resources.Load<GameObject>(path);
			GameObject at = child == null ? prefab : prefab.transform.Find(child).gameObject;
			foreach (Type t in components) at.GetComponent(t);
			return prefab;
		}
		Type button = typeof(BoxCollider), sprite = typeof(UI2DSprite);

		UiRoot();
		Obj("UI Root", typeof(UiControl));
		// map, its quest symbols (QuestSelectObject on the MapObject prefab) and the raid marks
		Obj("UI Root/Map/Map", typeof(SpriteRenderer));
		Hidden("UI Root/Map/Event");
		QuestSelectControl map = Obj("UI Root/Map/Objects", typeof(QuestSelectControl)).GetComponent<QuestSelectControl>();
		Prefab("QuestSelectScene/Prefabs/MapObject", null, button, sprite, typeof(QuestSelectObject));
		// a quest's campaign on its symbol (QuestSelectCampaignAnime shows it)
		Prefab("QuestSelectScene/Prefabs/MapObject", "Campaign", sprite, typeof(QuestSelectCampaignAnime)).transform.Find("Campaign").gameObject.SetActive(false);
		Hidden("UI Root/Raid/Info");
		Obj("UI Root/Raid", typeof(RaidInEffect));
		Prefab("QuestSelectScene/Raid/Prefabs/RaidQuestObject", null, button, sprite, typeof(RaidQuestObject));
		Prefab("QuestSelectScene/Raid/Prefabs/RaidRelief", null, button, sprite, typeof(RaidRelief));
		Obj("UI Root/FormidableEnemyInEffect", button, typeof(FormidableEnemyInEffect));
		Set(Obj("UI Root/FormidableEnemyInEffect").GetComponent<FormidableEnemyInEffect>(), "_localEffect",
			Hidden("UI Root/FormidableEnemyInEffect/_localEffect", typeof(FormidableEnemyLocalEffect)).GetComponent<FormidableEnemyLocalEffect>());

		// quest and area panels
		QuestPanelControl panels = Obj("UI Root/Panels", typeof(QuestPanelControl)).GetComponent<QuestPanelControl>();
		Obj("UI Root/Panels/AreaSelectButton", button, sprite, typeof(AreaSelectButton));
		Obj("UI Root/Panels/ScrollView", typeof(UIPanel));
		Hidden("UI Root/Panels/Back");
		Obj("UI Root/Panels/Back/CloseButton", button, typeof(QuestPanelCloseButton));
		Hidden("UI Root/Panels/RaidReward", button, sprite, typeof(RaidQuestListRaidIcon));
		Hidden("UI Root/Panels/RaidUpdate", button, typeof(RaidUpdate));
		Obj("UI Root/Panels/TrainingRewardButton", button, typeof(TrainingRewardButton));
		Obj("UI Root/Panels/TrainingResetButton", button, sprite, typeof(TrainingResetButton));
		// the training reward window (a web view page) and its close button
		Obj("UI Root/WebviewPanel");
		Prefab("WebView/Prefab/TrainingRewardWindow", "CloseButton", button, typeof(CloseButton));
		Obj("UI Root/Panels/RewardItemButton", button, typeof(RewardItemButton));
		Prefab("QuestSelectScene/Prefabs/QuestPanel", null, button, sprite, typeof(QuestSelectButton));
		// the quest's campaign mark and its time left (QuestSelectButton.drawCampaign shows them)
		Prefab("QuestSelectScene/Prefabs/QuestPanel", "Campaign/TimeText", typeof(UILabel), typeof(QuestPanelCampaignTime));
		Prefab("QuestSelectScene/Prefabs/QuestPanel", "Campaign", sprite).transform.Find("Campaign").gameObject.SetActive(false);
		Prefab("QuestSelectScene/Prefabs/AreaSelectPanel", null, button, sprite, typeof(UIButton), typeof(AreaSelectPanel));
		Prefab("QuestSelectScene/Raid/Prefabs/RaidQuestListObject", null, button, typeof(RaidQuestListObject));
		Set(panels, "_scrollParent", new[] { Obj("UI Root/Panels/ScrollView").GetComponent<UIPanel>() });
		Set(panels, "_backButton", Obj("UI Root/Panels/Back"));
		Set(panels, "_raidRewardButton", Obj("UI Root/Panels/RaidReward"));
		Set(panels, "_selectButton", Obj("UI Root/Panels/AreaSelectButton").GetComponent<UI2DSprite>());
		Set(panels, "_selectButtonBeforeParent", panels.transform);

		// the quest popup: difficulty, friend, party, AP recovery, raid and friend windows
		AreaMapPopupControl popup = Obj("UI Root/Popup", typeof(AreaMapPopupControl)).GetComponent<AreaMapPopupControl>();
		Hidden("UI Root/Popup/Mask");
		foreach (string window in new[] { "Base", "Difficulty", "Friend", "Party", "ApHeal", "RaidBase", "RaidInfo", "FriendConnectWindow", "FriendWindow" })
			Hidden("UI Root/Popup/Main/" + window);
		string[] difficulties = { "SelectNormalButton", "SelectHardButton", "SelectVeryHardButton" };
		for (int i = 0; i < difficulties.Length; i++)
			Obj("UI Root/Popup/Main/Difficulty/Buttons/" + difficulties[i], button, sprite, typeof(QuestDifficultyButton))
				.GetComponent<QuestDifficultyButton>().difficulty = (Difficulty)(i + 1);
		popup._friendPanel = Prefab("QuestSelectScene/Prefabs/FriendPanel", null, button, sprite, typeof(SupporterSelectButton));
		Prefab("QuestSelectScene/Prefabs/FriendPanel", "Status/DetailButton", button, typeof(SupporterPopupOpenButton));
		Obj("UI Root/Popup/Main/FriendWindow/CloseButton", button, typeof(SupporterPopupCloseButton));
		Obj("UI Root/Popup/Main/FriendConnectWindow/YesButton", button, typeof(QuestFriendConnectButton));
		QuestPartyScrollControl party = Obj("UI Root/Popup/Main/Party/PartyScrollView", typeof(UIPanel), typeof(QuestPartyScrollControl)).GetComponent<QuestPartyScrollControl>();
		Set(party, "_partyPanel", Prefab("QuestSelectScene/Prefabs/PartyPanel", null, button, typeof(QuestPartyScrolButton)));
		Prefab("QuestSelectScene/Prefabs/PartyPanel", "FormationButton", button, sprite, typeof(QuestPartyFormationButton));
		Set(party, "_partyParent", party.gameObject);
		Set(party, "_sliderPoint", Resources.Load<GameObject>("QuestSelectScene/Prefabs/SliderPoint"));
		Obj("UI Root/Popup/Main/Party/Arrow/Left", button, sprite, typeof(QuestPartyArrowButton));
		Obj("UI Root/Popup/Main/Party/Arrow/Right", button, sprite, typeof(QuestPartyArrowButton))
			.GetComponent<QuestPartyArrowButton>().angle = QuestPartyArrowButton.PartyArrowAngle.Right;
		Obj("UI Root/Popup/Main/Party/BackButton", button, sprite, typeof(QuestPartyBackButton));
		Obj("UI Root/Popup/Main/Party/SelectNormalButton", button, typeof(UIButton), typeof(QuestGoButton));
		Hidden("UI Root/Popup/Main/Party/SelectConditionalButton", button, typeof(UIButton), typeof(QuestGoConditionalButton));
		Obj("UI Root/Popup/Main/Party/EnterConditionalButton", button, typeof(QuestEnterConditionalButton));
		Obj("UI Root/Popup/Main/Party/FieldGimmick/Button", button, typeof(FieldGimmickButton));
		Set(popup, "_partyGimmickButton", Obj("UI Root/Popup/Main/Party/FieldGimmick/Button").GetComponent<FieldGimmickButton>());
		Obj("UI Root/Popup/Main/ApHeal/ScrollView", typeof(UIPanel), typeof(ScrollViewControl));
		popup._apHealPanel = Prefab("QuestSelectScene/Prefabs/ApHealPanel", "Button", button, typeof(UIButton), typeof(ApRecoveryButton));
		Obj("UI Root/Popup/Main/RaidBase/TryButton", button, typeof(UIButton), sprite, typeof(RaidPopupTryButton));
		Obj("UI Root/Popup/Main/RaidBase/PlayerInfoButon", button, typeof(UIButton), sprite, typeof(RaidPopupInfo));
		Obj("UI Root/Popup/Main/RaidBase/CloseButton", button, typeof(RaidPopup));
		Obj("UI Root/Popup/Main/RaidBase/FieldGimmick/Button", button, typeof(FieldGimmickButton));
		Obj("UI Root/Popup/Main/RaidBase/Serif", typeof(QuestPopupBossSerif));
		Obj("UI Root/Popup/Main/RaidInfo", typeof(RaidInfoPopup));
		Obj("UI Root/Popup/Main/RaidInfo/ScrollView/Grid", typeof(UIGrid));
		Prefab("QuestSelectScene/Raid/Prefabs/RaidInfoPanel", null, button, typeof(RaidInfoPanel));
		Set(map, "_areaMapPopupControlObject", popup);
		Set(map, "_fieldGimmickButtonObject", Obj("UI Root/Popup/Main/RaidBase/FieldGimmick/Button").GetComponent<FieldGimmickButton>());
		Set(map, "_fieldGimmickButtonPartyObject", Obj("UI Root/Popup/Main/Party/FieldGimmick/Button").GetComponent<FieldGimmickButton>());
		Set(map, "_serifObject", Obj("UI Root/Popup/Main/RaidBase/Serif").GetComponent<QuestPopupBossSerif>());
		Set(map, "_formidableEnemyInEffectObject", Obj("UI Root/FormidableEnemyInEffect").GetComponent<FormidableEnemyInEffect>());
		map._RaidUpdate = Obj("UI Root/Panels/RaidUpdate");

		// the user's window: AP and its recovery (the AP labels stay hidden until the window's layout file sets them)
		UserDataWindowControl user = Obj("UI Root/UserDataWindow", button, sprite, typeof(UserDataWindowControl)).GetComponent<UserDataWindowControl>();
		foreach (string label in new[] { "_apLabel", "_apNumLabel", "_apSlashLabel", "_apMaxLabel" }) Hidden("UI Root/UserDataWindow/" + label);
		// the window's fixed texts, as the scene file holds them (QuestUiWindowData.txt places them)
		foreach ((string label, string text) in new[] { ("_lvLabel", "Lv"), ("_apLabel", "AP"), ("_apSlashLabel", "/") })
			Obj("UI Root/UserDataWindow/" + label, typeof(UILabel)).GetComponent<UILabel>().text = text;
		Obj("UI Root/UserDataWindow/ApWindow", typeof(AreaMapApWindow));
		Set(user, "_masks", new[] { Obj("UI Root/Popup/Mask") });
		Set(user, "_uiControl", Obj("UI Root").GetComponent<UiControl>());
		Set(user, "_popup", Obj("UI Root/Popup/Main/Base/Popup").GetComponent<UI2DSprite>());
		// the kirakira purchase windows (AP recovery and the friends box extension offer them) and the main scenes' footer
		ChargingRoot();
		Footer();
	}

	static void LoadingScene()
	{
		UiRoot();
		Obj("UI Root", typeof(LoadingSceneControl));
		Obj("UI Root/ScrollBg", typeof(CommonBgControl));
		// the tips window outlives the load (DontDestroyOnLoad of its root) and starts the battle when tapped
		Obj("TipsLoading/Tips", typeof(BoxCollider), typeof(TipsLoading));
		Hidden("TipsLoading/Tips/Line/Root/Ready");
	}
}
