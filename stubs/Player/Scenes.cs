// The scene list (Unity's scene files are not in the repo): for each scene the game loads, its root objects with the game's
// components on them, named by the paths the game's code looks up (GameObject.Find, transform.Find). One method per scene,
// named after it; Register adds every such method. Objects made while a scene loads are placeholders (see EngineLoop), so
// what the code looks up below them and the widgets it asks for are made on demand.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic).Where(m => m.Name.EndsWith("Scene")))
			EngineLoop.RegisterScene(m.Name, () => m.Invoke(null, null));
	}

	// The object at `path` (root/child/...), made where missing, with `components` added in order.
	static GameObject Obj(string path, params Type[] components)
	{
		string[] names = path.Split('/', 2);
		GameObject root = EngineLoop.Roots().LastOrDefault(r => r.name == names[0]) ?? new GameObject(names[0]);
		GameObject go = 1 < names.Length ? root.transform.Find(names[1]).gameObject : root;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Hidden(string path, params Type[] components)
	{
		GameObject go = Obj(path, components);
		go.SetActive(false);
		return go;
	}

	// NGUI's root with its camera, as every scene has.
	static void UiRoot() { Obj("UI Root/Camera", typeof(Camera), typeof(UICamera), typeof(CameraManager)); }

	// The first scene also holds the managers that live through every load (DontDestroyOnLoad in their Start/Awake).
	static void LogoScene()
	{
		Obj("TransitionWindow", typeof(SceneTransitionManager));
		Obj("SoundManager", typeof(SoundManager));
		Obj("BackKeyManager", typeof(BackKeyManager));
		Obj("Analyzer", typeof(Analyzer));
		Obj("TapAnimeManagerBefore", typeof(TapAnimeManager));
		UiRoot();
		Obj("UI Root/Logo", typeof(LogoControl));
	}

	static void TitleScene()
	{
		UiRoot();
		Obj("UI Root/TitleBg", typeof(BoxCollider), typeof(TitleBg), typeof(TitleControl));
		Obj("UI Root/Ver", typeof(TitleSetVer));
		Obj("UI Root/Text/ID", typeof(BoxCollider), typeof(TitleSetID), typeof(TitleDebugTapped));
		Obj("UI Root/RecoveryButton", typeof(BoxCollider), typeof(RecoveryTapped));
		Hidden("UI Root/RecoveryWindow");
		Obj("UI Root/RecoveryWindow/DoneButton", typeof(BoxCollider), typeof(RecoveryDoneButton));
		Obj("UI Root/RecoveryWindow/CancelButton", typeof(BoxCollider), typeof(RecoveryCancelButton));
		// data transfer: nothing in the code opens this window, so it is open on the title; TransferDoneButton closes it
		Obj("UI Root/TransferWindow/InputID/Label", typeof(UILabel));
		Obj("UI Root/TransferWindow/InputID", typeof(BoxCollider), typeof(TitleInputID));
		Obj("UI Root/TransferWindow/InputPass/Label", typeof(UILabel));
		Obj("UI Root/TransferWindow/InputPass", typeof(BoxCollider), typeof(TitleInputPass));
		Obj("UI Root/TransferWindow/DoneButton", typeof(BoxCollider), typeof(TransferDoneButton));
		Obj("UI Root/TransferWindow/CloseButton", typeof(BoxCollider), typeof(RecoveryCancelButton));
		if (GameSettings.DEBUG_BUILD) DebugMenu();
	}

	// The debug menu (DEBUG_BUILD only); DebugCut removes it, DebugMainProfile shows Profile and UseMemory.
	static void DebugMenu()
	{
		Type[] buttons = { typeof(DebugMainConnectPass), typeof(DebugMainUserReset), typeof(DebugMainEncode), typeof(DebugMainFps),
			typeof(DebugMainProfile), typeof(DebugInfo), typeof(DebugCut), typeof(DebugLogin), typeof(DebugMypage) };
		foreach (Type t in buttons) Obj("UI Root/Debug/Window/Buttons/" + t.Name, typeof(BoxCollider), t);
		Hidden("UI Root/Debug/Profile");
		Hidden("UI Root/Debug/UseMemory");
		Obj("UI Root/Debug/DeviceToken", typeof(UILabel), typeof(DebugDeviceToken));
	}

	static void UpdateScene()
	{
		UiRoot();
		Obj("UI Root/TransferWindow", typeof(UpdateControl));
		Obj("UI Root/TransferWindow/Popup/DrawControl", typeof(DrawData), typeof(DrawControl));
		for (int i = 1; 5 >= i; i++) Obj("UI Root/TransferWindow/Popup/Update/Rarety/" + i, typeof(UI2DSprite));
		for (int i = 0; 9 >= i; i++) Obj("UI Root/TransferWindow/Popup/PageLinkParent/" + i + "/PageNum");
		Obj("UI Root/TransferWindow/Popup/slide_arrow/slide_arrow1", typeof(BoxCollider), typeof(UpdateSceneButtonControl));
		Obj("UI Root/TransferWindow/Popup/slide_arrow/slide_arrow2", typeof(BoxCollider), typeof(UpdateSceneButtonControl));
		Obj("UI Root/TransferWindow/Popup/dl_bg/dl_bg", typeof(BoxCollider), typeof(UpdateSceneFrickManager));
	}

	static void RegisterScene()
	{
		UiRoot();
		Obj("UI Root/AgreementButton", typeof(BoxCollider), typeof(AgreementButton));
		Obj("UI Root/CancelButton", typeof(BoxCollider), typeof(CancelButton));
		Obj("UI Root/ShowAgreementButton", typeof(BoxCollider), typeof(ShowAgreementButton));
		// nothing in the code shows it, so it is shown: it closes the terms page and hides itself
		Obj("UI Root/WebViewCloseButton", typeof(BoxCollider), typeof(WebViewCloseButton));
	}

	static void NameInputScene()
	{
		UiRoot();
		Obj("UI Root", typeof(NameInputSceneControl));
		Obj("UI Root/Bg/Frame/NameInputWindow/InputName", typeof(UILabel));
		Obj("UI Root/Bg/Frame/NameInputWindow", typeof(BoxCollider), typeof(NameInputControl));
		Obj("UI Root/Bg/Frame/OkButton", typeof(BoxCollider), typeof(NameInputOkButton));
		Obj("UI Root/Navi/Face");
	}

	// A tap anywhere (UI Root) pages the text; Panel1..7 are the days of mstLogin, their parts shown by LoginBonusControl.
	static void LoginBonusScene()
	{
		UiRoot();
		Obj("UI Root", typeof(LoginBonusControl));
		for (int i = 1; 7 >= i; i++)
			foreach (string part in new[] { "Item", "Base", "Circle", "Rare", "Stamp" }) Hidden("UI Root/Window/Panel/Panel" + i + "/" + part, typeof(UI2DSprite));
		Hidden("UI Root/Window/Panel/EffectStamp", typeof(UI2DSprite), typeof(LoginBonusStumpEffect));
		Obj("UI Root/TextWindow/Label", typeof(UILabel));
		Obj("UI Root/Title/titleText", typeof(UILabel));
		Obj("UI Root/Navi/Face");
		Obj("UI Root/SkipButton", typeof(BoxCollider), typeof(LoginBonusSkipButton));
	}

	// A tap anywhere (UI Root) pages the text; the prefabs it instantiates are kept under the inactive root Prefabs.
	static void BoxLoginBonusScene()
	{
		UiRoot();
		Hidden("Prefabs");
		GameObject panel = Obj("Prefabs/LineupPanel");
		foreach (string part in new[] { "Base", "Circle", "Rare" }) Hidden("Prefabs/LineupPanel/" + part, typeof(UI2DSprite));
		Hidden("Prefabs/LineupPanel/Size", typeof(UILabel));
		panel.AddComponent<LineupPanel>();
		Obj("Prefabs/SelectBox", typeof(BoxCollider));
		Hidden("Prefabs/ResultDialog/Dialog/Window_Bingo");
		BoxLoginBonusControl control = Obj("UI Root").AddComponent<BoxLoginBonusControl>();
		LineupWindowControl lineup = Obj("UI Root/LineupWindow").AddComponent<LineupWindowControl>();
		Link(lineup, "LineupPanelPref", panel);
		Link(lineup, "LineupPanelParent", Obj("UI Root/LineupWindow/Grid"));
		Link(lineup, "Amount", Obj("UI Root/LineupWindow/Amount", typeof(UILabel)).GetComponent<UILabel>());
		Link(lineup, "AllAmount", Obj("UI Root/LineupWindow/AllAmount", typeof(UILabel)).GetComponent<UILabel>());
		BoxSelectWindowControl select = Hidden("UI Root/BoxSelectWindow", typeof(BoxSelectWindowControl)).GetComponent<BoxSelectWindowControl>();
		Link(select, "boxLoginBonusControl", control);
		Link(select, "SelectBoxPref", Obj("Prefabs/SelectBox"));
		Link(select, "SelectBoxPanelParent", Obj("UI Root/BoxSelectWindow/Grid"));
		Link(control, "lineupWindow", lineup);
		Link(control, "boxSelectWindow", select);
		Link(control, "textEmotion", Obj("UI Root/TextWindow/Emotion"));
		Link(control, "textWindow", Obj("UI Root/TextWindow/Label", typeof(UILabel)).GetComponent<UILabel>());
		Link(control, "_dialog", Obj("Prefabs/ResultDialog"));
		Obj("UI Root/Title/titleText", typeof(UILabel));
		Obj("UI Root/Navi/Face");
		Obj("UI Root/EffectCamera");
	}

	// A serialized reference, as the scene file sets it (a field left null gets a placeholder child, see EngineLoop).
	static void Link(Component c, string field, UnityEngine.Object value)
	{
		c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
	}

	static void HomeScene()
	{
		UiRoot();
		Obj("UI Root/UserDataWindow/Kirakira");
		Obj("UI Root/UserDataWindow", typeof(BoxCollider), typeof(UserDataWindow));
		Obj("UI Root/Leader");
		Obj("UI Root/WebviewPanel");
		// the notice window (InfoButtonControl, HomeBannerButton): tabs 1-4 (InfoTabControl) and its close button
		GameObject window = Prefab("WebView/Prefab/WebViewWindow", "", typeof(WebViewNewDrawManager));
		for (int i = 1; 4 >= i; i++) Set(Prefab("WebView/Prefab/WebViewWindow", "Tabs/Tab" + i, typeof(BoxCollider), typeof(InfoTabControl)).GetComponent<InfoTabControl>(), "manager", window.GetComponent<WebViewNewDrawManager>());
		Prefab("WebView/Prefab/WebViewWindow", "CloseButton", typeof(BoxCollider), typeof(CloseButton));
		// the buttons that hide the UI (uiChange) and bring it back (uiIn)
		Obj("UI Root/HomeBg/_uiChangeButton", typeof(BoxCollider), typeof(UIButton));
		Obj("UI Root/HomeBg/_uiOpenButton", typeof(BoxCollider), typeof(UIButton));
		Obj("UI Root/HomeBg", typeof(HomeControl));
		HomeControl home = Obj("UI Root/HomeBg").GetComponent<HomeControl>();
		Obj("UI Root/HomeBg/_uiChangeButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(home, "uiChange"));
		Obj("UI Root/HomeBg/_uiOpenButton").GetComponent<UIButton>().onClick.Add(new EventDelegate(home, "uiIn"));
		Obj("UI Root/HomeParty", typeof(HomePartyControl));
		Obj("UI Root/HomeButtons", typeof(ButtonControl));
		Obj("UI Root/HomeButtons/HomeButton1", typeof(BoxCollider), typeof(InfoButtonControl));
		Obj("UI Root/HomeButtons/HomeButton2", typeof(BoxCollider), typeof(HomePresentButton));
		Obj("UI Root/HomeButtons/HomeButton3", typeof(BoxCollider), typeof(HomeMissionButton));
		Obj("UI Root/HomeButtons/HomeButton4", typeof(BoxCollider), typeof(HomeEventMissionButton));
		Prefab("HomeScene/Prefabs/HomeBanner", "", typeof(BoxCollider), typeof(HomeBannerButton));
		Obj("UI Root/Banner/BannerScrollView", typeof(UIPanel), typeof(HomeBannerScrollControl));
		Obj("UI Root/Banner/LeftArrow", typeof(BoxCollider), typeof(HomeBannerArrowButton));
		Obj("UI Root/Banner/RightArrow", typeof(BoxCollider), typeof(HomeBannerArrowButton))
			.GetComponent<HomeBannerArrowButton>().angle = HomeBannerArrowButton.BannerArrowAngle.Right;
		Footer();
		Set(home, "_moveUi", new[] { Obj("UI Root/UserDataWindow"), Obj("UI Root/HomeButtons"), Obj("UI Root/Banner"), Obj("FooterRoot/UIFooter") });
	}

	// The footer of the main scenes: a button per scene, named after it (PartyFooterBtn loads it).
	static void Footer()
	{
		foreach (string scene in new[] { "HomeScene", "PartyScene", "AreaMapScene", "ScoutScene", "ShopScene", "FriendScene", "MenuScene" })
			Obj("FooterRoot/UIFooter/" + scene, typeof(BoxCollider), typeof(SpriteRenderer), typeof(TweenScale), typeof(PartyFooterBtn), typeof(FooterButtonMotion));
	}

	static void PresentBoxScene()
	{
		UiRoot();
		Obj("UI Root/ScrollBar/Bar", typeof(CommonScrollBar));
		Obj("UI Root/ScrollView", typeof(UIPanel));
		Obj("UI Root/NumBase/Num", typeof(UILabel));
		Hidden("UI Root/NoItem", typeof(UILabel));
		Obj("UI Root/AllButton", typeof(BoxCollider), typeof(PresentAllGetButton));
		Hidden("UI Root/AllButton/mask");
		// a tab's mask covers it while another is chosen, and takes the tap that chooses it
		for (int i = 1; 3 >= i; i++) Obj("UI Root/Tabs/tab_" + i + "/mask", typeof(BoxCollider), typeof(PresentBoxTabControl)).SetActive(1 != i);
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(PresentBoxBackButton));
		Obj("PresentBoxManager", typeof(PresentBoxManager)).GetComponent<PresentBoxManager>()._presentPanel =
			Prefab("PresentBoxScene/Prefabs/PresentPanel", "GetButton", typeof(BoxCollider), typeof(PresentGetButton)).transform.parent.gameObject;
	}

	static void MissionScene()
	{
		UiRoot();
		Obj("TransitionManager", typeof(MissionTransitionControl));
		Obj("UI Root/Bg/Panels", typeof(MissionPanelControl));
		for (int i = 1; MissionSettings.MISSION_NUM >= i; i++)
		{
			Obj("UI Root/Bg/Panels/" + i, typeof(SkeletonAnimation), typeof(MissionPanel));
			Obj("UI Root/Bg/Panels/" + i + "/PanelButton", typeof(BoxCollider), typeof(UIButton), typeof(MissionPanelButton));
		}
		Obj("UI Root/Bg/Panels/CompleteAnimation", typeof(SkeletonAnimation));
		Hidden("UI Root/Bg/Info");
		Obj("UI Root/Bg", typeof(MissionControl));
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(MissionBackButton));
	}

	static void LevelMissionScene()
	{
		UiRoot();
		Obj("LevelMissionRoot/LevelMissionParent/ScrollView", typeof(UIPanel));
		Obj("LevelMissionRoot/LevelMissionParent/ScrollView/Grid", typeof(UIGrid));
		Obj("LevelMissionRoot/LevelMissionParent/ScrollBar/Bar", typeof(CommonScrollBar));
		Prefab("MissionScene/Prefabs/LevelMissionPanel", "", typeof(BoxCollider), typeof(LevelMissionPanelInit));
		Prefab("MissionScene/Prefabs/LevelMissionPanel", "GetButton", typeof(BoxCollider), typeof(RewardButton));
		Hidden("UI Root/NotMission");
		Obj("UI Root/Bg/_allGetButton", typeof(BoxCollider), typeof(MissionAllGetButton));
		Obj("UI Root/Bg", typeof(LevelMissionControl));
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(MissionBackButton));
	}

	// A prefab of Resources (a placeholder: art is not shipped) with the components the game's code expects on the object at `path` in it.
	static GameObject Prefab(string asset, string path, params Type[] components)
	{
		Transform t = Resources.Load<GameObject>(asset).transform;
		GameObject go = path.Length == 0 ? t.gameObject : t.Find(path).gameObject;
		foreach (Type c in components) if (!go.GetComponents<Component>().Any(has => has.GetType() == c)) go.AddComponent(c);
		return go;
	}

	// A serialized private field, as the scene file sets it.
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	// Scenes whose jobs come later: the root with the scene's controller.
	static void StoryScene() { UiRoot(); Obj("UI Root", typeof(SceneStart), typeof(AdvPlayer)); }
	static void AdvTransitionScene() { UiRoot(); Obj("UI Root", typeof(AdvTransSceneControl)); }
	static void PartyScene() { UiRoot(); Obj("UI Root", typeof(PMCharaControl)); }
	static void PartyOrganizaationScene() { UiRoot(); Obj("CharacterManager", typeof(PartySceneManager)); }
	static void CharacterStatusScene() { UiRoot(); Obj("UI Root", typeof(CharacterStatusControl)); }
	static void CharacterBuildupScene() { UiRoot(); Obj("UI Root", typeof(CharacterBuildupControl)); }
	static void CharacterLimitBreakScene() { UiRoot(); Obj("UI Root", typeof(LimitBreakControl)); }
	static void JapariBusScene() { UiRoot(); Obj("UI Root", typeof(JapariBusControl)); }
	static void EquipListScene() { UiRoot(); Obj("UI Root", typeof(EquipListControl)); }
	static void EquipScene() { UiRoot(); Obj("UI Root", typeof(EquipControl)); }
	static void EquipAccessoryScene() { UiRoot(); Obj("UI Root", typeof(EquipAccessoryControl)); }
	static void EquipCostumeScene() { UiRoot(); Obj("UI Root", typeof(EquipCostumeControl)); }
	static void EquipSaleScene() { UiRoot(); Obj("UI Root", typeof(EquipSaleControl)); }
	static void ScoutScene() { UiRoot(); Obj("ScoutManager", typeof(ScoutSceneManager)); }
	static void ScoutResultScene() { UiRoot(); Obj("ScoutResultManager", typeof(ScoutResultManager)); }
	static void ShopScene() { UiRoot(); Obj("UI Root", typeof(ShopControl)); }
	static void FriendScene() { UiRoot(); Obj("FriendManager", typeof(FriendSceneManager)); }
	static void MenuScene() { UiRoot(); Obj("UI Root", typeof(MenuButtonControl)); }
	static void ProfileScene() { UiRoot(); Obj("UI Root", typeof(ProfileControl)); }
	static void DictionaryScene() { UiRoot(); Obj("UI Root", typeof(DictionaryControl)); }
	static void GroupCatalogScene() { UiRoot(); Obj("UI Root", typeof(GroupSelectControl)); }
	static void AccessoryCatalogScene() { UiRoot(); Obj("UI Root", typeof(AccessoryCatalogControl)); }
	static void ItemCatalogScene() { UiRoot(); Obj("UI Root", typeof(ItemCtalogManager)); }
	static void StoryReminiscenceScene() { UiRoot(); Obj("UI Root", typeof(StoryReminiscenceControl)); }
	static void ChangeScene() { UiRoot(); Obj("UI Root", typeof(global::ChangeScene)); }
	static void KemolutionScene() { UiRoot(); Obj("KemolutionManager", typeof(KemolutionManager)); }
}
