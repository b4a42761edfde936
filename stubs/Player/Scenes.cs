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

	// A prefab of a scene (not in the repo): the asset Resources holds for `path`, filled once by the caller as a plain object (not a
	// placeholder), so the code's checks for a child that is not there (transform.FindChild) keep their meaning.
	static bool NewPrefab(string path, out GameObject prefab)
	{
		prefab = Resources.Load<GameObject>(path);
		if (!prefab.isPlaceholder) return false;
		prefab.isPlaceholder = false;
		return true;
	}

	// The object at `path` below a prefab or a written object, made where missing (written too), with `components` added.
	static GameObject Part(GameObject parent, string path, params Type[] components)
	{
		Transform t = parent.transform;
		foreach (string name in path.Split('/'))
		{
			Transform next = t.Cast<Transform>().FirstOrDefault(c => c.name == name);
			if (next == null) (next = new GameObject(name) { isPlaceholder = false }.transform).SetParent(t, false);
			t = next;
		}
		foreach (Type c in components) t.gameObject.AddComponent(c);
		return t.gameObject;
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
		TutorialPanel();
	}

	// The tutorial's overlay (prefab Tutorial/TutorialPanel, made by TutorialManager.tutorialPanelGenerate): the guide with
	// its balloon and the finger under TutorialMask, TutorialCollider (a tap goes on), SkipButton (DEBUG_BUILD only).
	static void TutorialPanel()
	{
		const string Panel = "Tutorial/TutorialPanel";
		Prefab(Panel, "", typeof(TutorialManager), typeof(TutorialImageManager));
		Prefab(Panel, "TutorialMask/ParkGuide/Balloon/Label", typeof(UILabel));
		Prefab(Panel, "TutorialMask/TutorialFinger", typeof(UI2DSprite));
		Prefab(Panel, "TutorialCollider", typeof(BoxCollider), typeof(TutorialTapped));
		Prefab(Panel, "SkipButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(TutorialSkipButton));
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
		DebugAdvMenu();
	}

	// The debug scenario test: ADV ID and area ID typed in, the type chosen, Play plays it in StoryScene and comes back.
	static void DebugAdvMenu()
	{
		Obj("UI Root/Debug/Adv/AdvID/Label", typeof(UILabel));
		Obj("UI Root/Debug/Adv/AdvID", typeof(BoxCollider), typeof(UI2DSprite), typeof(DebugAdvAdvInput));
		Obj("UI Root/Debug/Adv/AreaID/Label", typeof(UILabel));
		Obj("UI Root/Debug/Adv/AreaID", typeof(BoxCollider), typeof(UI2DSprite), typeof(DebugAdvAreaInput));
		foreach (string type in new[] { "MainStart", "MainEnd", "SubStart", "SubEnd", "prologue" })
			Obj("UI Root/Debug/Adv/Types/" + type, typeof(BoxCollider), typeof(UI2DSprite), typeof(DebugAdvTypeSelect));
		Obj("UI Root/Debug/Adv/Play", typeof(BoxCollider), typeof(DebugPrologueTapped));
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
		for (int i = 1; 4 >= i; i++) Ref(Prefab("WebView/Prefab/WebViewWindow", "Tabs/Tab" + i, typeof(BoxCollider), typeof(InfoTabControl)).GetComponent<InfoTabControl>(), "manager", window.GetComponent<WebViewNewDrawManager>());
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
		Ref(home, "_moveUi", new[] { Obj("UI Root/UserDataWindow"), Obj("UI Root/HomeButtons"), Obj("UI Root/Banner"), Obj("FooterRoot/UIFooter") });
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
		// drawn over the button with its collider: shown when no present is left, it takes the button's tap
		Hidden("UI Root/AllButton/mask", typeof(UI2DSprite), typeof(BoxCollider)).GetComponent<UI2DSprite>().depth = 1;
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

	// Scenes whose jobs come later: the root with the scene's controller.
	// The scenario player: AdvPlayer finds the view, text window, touch area and console by name; its prefabs are kept under
	// the inactive root Prefabs, and puts a page's emotion (Spine) under Emotions. A tap on AdvTouchArea shows the whole line,
	// then the next; Skip ends the scenario.
	static void StoryScene()
	{
		UiRoot();
		Obj("Main Camera", typeof(Camera)).tag = "MainCamera";
		Hidden("Prefabs");
		Obj("Prefabs/AdvTitle/Caption", typeof(UILabel));
		Obj("Prefabs/AdvTitle/Subtitle", typeof(UILabel));
		Obj("Prefabs/LogWindow/Text", typeof(TextView));
		AdvPlayer player = Obj("UI Root", typeof(SceneStart), typeof(AdvPlayer)).GetComponent<AdvPlayer>();
		Link(player, "advConsole_pre", Obj("Prefabs/AdvConsole", typeof(AdvConsole)).GetComponent<AdvConsole>());
		Link(player, "advChoice_pre", Obj("Prefabs/AdvChoice"));
		Link(player, "advEffect_pre", Obj("Prefabs/AdvEffect", typeof(AdvEffect)).GetComponent<AdvEffect>());
		Link(player, "advTextWindow_pre", Obj("Prefabs/AdvTextWindow", typeof(AdvTextWindow)).GetComponent<AdvTextWindow>());
		AdvLogWindow log = Obj("Prefabs/LogWindow", typeof(AdvLogWindow)).GetComponent<AdvLogWindow>();
		Link(log, "backButton_pre", Obj("Prefabs/BackButton", typeof(BoxCollider), typeof(ButtonController)).GetComponent<ButtonController>());
		Link(player, "logWindow_pre", log);
		Link(player, "title_pre", Obj("Prefabs/AdvTitle", typeof(AdvTitleAnim)));
		Obj("AdvView");
		Obj("Spine Root");
		Obj("Emotions");
		Obj("AdvTextWindow/Text", typeof(TextView));
		Link(Obj("AdvTextWindow", typeof(AdvTextWindow)).GetComponent<AdvTextWindow>(), "_nameText", Obj("AdvTextWindow/NameText", typeof(UILabel)).GetComponent<UILabel>());
		Camera camera = Obj("UI Root/Camera").GetComponent<Camera>();
		Link(Obj("AdvTouchArea", typeof(BoxCollider), typeof(ButtonController), typeof(AdvTouchArea)).GetComponent<ButtonController>(), "targetCamera", camera);
		Link(Obj("AdvConsole/Skip", typeof(BoxCollider), typeof(ButtonController)).GetComponent<ButtonController>(), "targetCamera", camera);
		Obj("AdvConsole", typeof(AdvConsole));
	}
	static void AdvTransitionScene() { UiRoot(); Obj("UI Root", typeof(AdvTransSceneControl)); }
	// Party menu: each button opens the party screen (PartyOrganizaationScene) in its mode, or the bus and equipment scenes.
	static void PartyScene()
	{
		UiRoot();
		Footer();
		Obj("UI Root/Bg", typeof(UI2DSprite), typeof(PMBGControl));
		Obj("UI Root/Chara", typeof(UI2DSprite), typeof(PMCharaControl));
		Obj("UI Root/MenuButton");
		Obj("UI Root/organization", typeof(BoxCollider), typeof(OrganizationButton));
		Obj("UI Root/buildup", typeof(BoxCollider), typeof(StrengthenButton));
		Obj("UI Root/limitBreak", typeof(BoxCollider), typeof(LimitBreakButton));
		Obj("UI Root/farewell", typeof(BoxCollider), typeof(FarewellButton));
		Obj("UI Root/japariBus", typeof(BoxCollider), typeof(JapariBusButton));
		Obj("UI Root/equipSale", typeof(BoxCollider), typeof(EquipSaleButton));
		EquipButton equip = Obj("UI Root/equip", typeof(BoxCollider), typeof(EquipButton)).GetComponent<EquipButton>();
		// the accessory and costume buttons that take its place when the equipment list data is there (their own references unused)
		foreach (EquipButton.equipType type in new[] { EquipButton.equipType.Accessory, EquipButton.equipType.Costume })
		{
			GameObject button = Hidden("UI Root/equip" + type, typeof(UI2DSprite), typeof(BoxCollider), typeof(EquipButton));
			button.isPlaceholder = false;
			Ref(button.GetComponent<EquipButton>(), "_buttonType", type);
			Ref(equip, "_equip" + type + "Button", button);
		}
		Ref(equip, "_saleButton", Obj("UI Root/equipSale"));
		Ref(equip, "_busButton", Obj("UI Root/japariBus"));
	}

	// The party screen in the mode PartyData.Scene names: the deck (Organization, Change) or the box list (BuildUp, Farewell,
	// LimitBreak) with its sort and filter popups. Panels are made from the CharacterPanel prefab under UI Root or ScrollView/Character.
	static void PartyOrganizaationScene()
	{
		UiRoot();
		Footer();
		PartySceneManager manager = Obj("CharacterManager", typeof(PartySceneManager)).GetComponent<PartySceneManager>();
		if (NewPrefab("PartyCommon/Prefabs/CharacterPanel", out manager._characterPanel))
		{
			GameObject panel = manager._characterPanel;
			foreach (Type t in new[] { typeof(UI2DSprite), typeof(UIButton), typeof(BoxCollider), typeof(StatusPanelInit) }) panel.AddComponent(t);
			foreach (string part in new[] { "Frame", "Character", "ElementIcon", "Specific", "StatusIcon", "StatusBtn/Label" }) Part(panel, part, typeof(UI2DSprite));
			// at the panel's foot, off its centre: a tap on the panel does not land on it
			Part(panel, "StatusBtn", typeof(UI2DSprite), typeof(BoxCollider), typeof(StatusBtn)).transform.localPosition = new Vector3(0f, -150f, 0f);
			Part(panel, "Mask", typeof(UI2DSprite)).SetActive(false);
			foreach (string part in new[] { "Mask/Label", "NameLabel", "LimitBreakNum", "SkillLabel/SkillName", "SkillLabel/SkillEffect",
				"EquipLabel/AccessoryName", "EquipLabel/AccessoryEffect" }) Part(panel, part, typeof(UILabel));
			foreach (string stat in new[] { "Level", "Hp", "Atk" })
			{
				Part(panel, "StatusLabel/" + stat, typeof(UILabel));
				Part(panel, "StatusLabel/" + stat + "/" + stat + "Text", typeof(UILabel));
			}
			for (int i = 0; 5 > i; i++) Part(panel, "Rarity/rarity_" + i, typeof(UI2DSprite)).SetActive(false);
		}
		if (NewPrefab("PartyCommon/Prefabs/BlankPanel", out manager._blankPanel))
			foreach (Type t in new[] { typeof(UI2DSprite), typeof(BoxCollider), typeof(CharacterPanelBtn) }) manager._blankPanel.AddComponent(t);
		Obj("UI Root/Title/titleText", typeof(UILabel));
		Obj("UI Root/TitleInfoText", typeof(UILabel));
		foreach (string frame in new[] { "UIFrame", "UIFrameL", "CharacterNum", "CharacterNumL" }) Obj("UI Root/" + frame);
		Obj("UI Root/ScrollView/Character");
		Obj("UI Root/ScrollBar/Bar", typeof(BoxCollider), typeof(PartyScrollBar));
		Obj("UI Root/PartyTabList/changeTab", typeof(BoxCollider), typeof(PartyTabChange));
		for (int i = 1; 6 >= i; i++) Obj("UI Root/PartyTabList/tab_" + i + "/mask", typeof(BoxCollider), typeof(PartyTabControl));
		Obj("UI Root/ReleaseBtn", typeof(BoxCollider), typeof(ReleaseBtn));
		Obj("UI Root/FarewellBtn", typeof(BoxCollider), typeof(FarewellBtn));
		Obj("UI Root/SwitchiBtn", typeof(BoxCollider), typeof(SwitchiBtn));
		Obj("UI Root/PartyBackBtn", typeof(BoxCollider), typeof(PartyBackBtn));
		Obj("UI Root/SortManager", typeof(SortManager));
		Obj("UI Root/SortBase", typeof(BoxCollider), typeof(SortBtn));
		Obj("UI Root/SortBase/ReverseBtn", typeof(BoxCollider), typeof(SortReversedButton));
		Obj("UI Root/FilterManager/FilterBtn", typeof(BoxCollider), typeof(FilterBtn));
		Obj("UI Root/FilterManager/FilterClearBtn", typeof(BoxCollider), typeof(FilterClearBtn));
		Obj("UI Root/OptimalSelect", typeof(OptimalSelect));
		OptimalPopupGenerateBtn optimal = Obj("UI Root/OptimalBtn", typeof(BoxCollider), typeof(OptimalPopupGenerateBtn)).GetComponent<OptimalPopupGenerateBtn>();
		if (NewPrefab("PartyCommon/Prefabs/OptimalPopup", out optimal.popup))
		{
			// an attribute's button gets its collider when the box holds a friend of that attribute (OptimalBtn.checkBtnState)
			Part(optimal.popup, "btn_all", typeof(UI2DSprite), typeof(UIButton), typeof(BoxCollider), typeof(OptimalBtn));
			foreach (string button in new[] { "btn_pure", "btn_passion", "btn_cool" }) Part(optimal.popup, button, typeof(UI2DSprite), typeof(UIButton), typeof(OptimalBtn));
		}
		// the filter popup: a button per flag (those with a text image show), the group, ground, bad ground and rarity pages
		if (NewPrefab("PartyCommon/Prefabs/FilterPopup", out GameObject filter))
		{
			foreach (int flag in new[] { 0, 1, 3, 6, 7, 8, 9, 10, 11, 15, 29, 30 })
			{
				FilterPanelBtn button = Part(filter, "Buttons/" + flag, typeof(UI2DSprite), typeof(BoxCollider), typeof(FilterPanelBtn)).GetComponent<FilterPanelBtn>();
				button.filterType = 29 > flag ? FilterPanelBtn.FilterType.MAIN : FilterPanelBtn.FilterType.GROUND;
				Part(filter, "Buttons/" + flag + "/Label", typeof(UI2DSprite));
			}
			foreach (string page in new[] { "Group", "Ground", "BadGround", "Rarity" })
			{
				Ref(Part(filter, "Buttons/" + page, typeof(UI2DSprite), typeof(BoxCollider), typeof(FilterButtonsOpenBtn)).GetComponent<FilterButtonsOpenBtn>(), "_buttons", Part(filter, page + "Buttons"));
				Part(filter, "Buttons/" + page + "/Label", typeof(UI2DSprite));
				Part(filter, page + "Buttons").SetActive(false);
			}
			Part(filter, "Buttons/BackBtn", typeof(BoxCollider), typeof(FilterBackBtn));
			Part(filter, "GroupButtons/BackBtn", typeof(BoxCollider), typeof(FilterGroupBackBtn));
			Part(filter, "GroundButtons/BackBtn", typeof(BoxCollider), typeof(FilterGroundBackBtn));
			Part(filter, "BadGroundButtons/BackBtn", typeof(BoxCollider), typeof(FilterBadGroundBackBtn));
			Part(filter, "RarityButtons/BackBtn", typeof(BoxCollider), typeof(FilterRarytyBackBtn));
		}
		if (NewPrefab("PartyCommon/Prefabs/GroupFilterButton", out GameObject groupButton))
		{
			foreach (Type t in new[] { typeof(UI2DSprite), typeof(BoxCollider), typeof(FilterPanelBtn) }) groupButton.AddComponent(t);
			foreach (string part in new[] { "Icon", "Label" }) Part(groupButton, part, typeof(UI2DSprite));
		}
		if (NewPrefab("PartyCommon/Prefabs/RarityFilterButton", out GameObject rarityButton))
			foreach (Type t in new[] { typeof(UI2DSprite), typeof(BoxCollider), typeof(FilterPanelBtn) }) rarityButton.AddComponent(t);
		if (NewPrefab("PartyCommon/Prefabs/FilterRarity", out GameObject rarityImage)) rarityImage.AddComponent<UI2DSprite>();
		if (NewPrefab("PartyCommon/Prefabs/SortPopUp", out GameObject sort))
		{
			foreach (PartyData.SortType type in Enum.GetValues(typeof(PartyData.SortType))) Part(sort, ((int)type).ToString(), typeof(BoxCollider), typeof(SortPanelBtn));
			Part(sort, "BackBtn", typeof(BoxCollider), typeof(SortBackBtn));
		}
	}
	// A character's status (or a dictionary entry's, DictionaryDetailControl taking over): the status under UI Root/Root, the
	// pictures under UI Root/Bg and UI Root/BgMove, the balloons, favourite, voice, equipment, buildup and back buttons.
	static void CharacterStatusScene()
	{
		UiRoot();
		Obj("MainCamera", typeof(Camera)).tag = "MainCamera";
		Obj("UI Root/CharacterStatusControl", typeof(BoxCollider), typeof(CharacterStatusSlideControl), typeof(CharacterStatusControl));
		foreach (string bg in new[] { "UI Root/Bg", "UI Root/BgMove" })
		{
			Obj(bg, typeof(SpriteRenderer));
			Obj(bg + "/CharacterProfile/Redlist", typeof(BoxCollider), typeof(CharacterPrfBalloon));
			Obj(bg + "/CharacterProfile/CharaVoice/Voice/VoiceButton", typeof(BoxCollider), typeof(CharacterVoiceButton));
		}
		// written, as the code counts the stars it made (star0, star1, ...) by looking them up
		GameObject status = Obj("UI Root/Bg/CharacterStatus");
		status.isPlaceholder = false;
		foreach (string part in new[] { "AttackType/Icon", "prf_grp_lvcost/GaugeCenter", "prf_grp_lvcost/GaugeLeft", "prf_grp_lvcost/GaugeRight",
			"Group/GroupIcon", "Character", "SpecificIcon" }) Part(status, part, typeof(UI2DSprite));
		Part(status, "AttackType/LimitBreakNum", typeof(UILabel));
		Part(status, "prf_grp_chart", typeof(CharacterStatusRadarChart));
		Ref(Obj("UI Root/Bg/CharacterProfile/MortionViewer", typeof(CharacterStatusAnimationControl)).GetComponent<CharacterStatusAnimationControl>(), "labelSprites", new Sprite[7]);
		Obj("UI Root/Balloon", typeof(CharacterStatusBalloon));
		foreach (string call in new[] { "Affinitys/Affinity1", "Affinitys/Affinity2", "Affinitys/Affinity3", "Nocturnal", "RadarChart" })
			Obj("UI Root/Root/CharacterStatus/" + call, typeof(BoxCollider), typeof(CharacterStatusCallBalloon));
		// the friendship gauge, hidden until CharacterStatusControl reads its layout (status/ui/FriendshipDegree.txt)
		Ref(Obj("UI Root/CharacterStatusControl").GetComponent<CharacterStatusControl>(), "_friendshipBase",
			new[] { Hidden("UI Root/Root/CharacterStatus/Friendship", typeof(CharacterStatusFriendship)).GetComponent<CharacterStatusFriendship>() });
		Obj("UI Root/Root/CharacterStatus/ButtonFavorites", typeof(UI2DSprite), typeof(UIButton), typeof(BoxCollider), typeof(CharacterProtectButton));
		Obj("UI Root/Root/CharacterStatus/Equip/Accessory", typeof(BoxCollider), typeof(EquipOpenButton));
		Ref(Obj("UI Root/Root/CharacterStatus/Equip/Body", typeof(BoxCollider), typeof(EquipOpenButton)).GetComponent<EquipOpenButton>(), "equipType", EquipOpenButton.EquipType.Costume);
		Hidden("UI Root/EquipWindow");
		// the full-screen picture (nothing in the files opens it): its back and background buttons call it as the scene wires them
		CharacterFullscreenControl fullscreen = Hidden("UI Root/Fullscreen", typeof(CharacterFullscreenControl)).GetComponent<CharacterFullscreenControl>();
		Obj("UI Root/Fullscreen/_backButton", typeof(UI2DSprite), typeof(BoxCollider), typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(fullscreen, "onBack"));
		Obj("UI Root/Fullscreen/_bg", typeof(UI2DSprite), typeof(BoxCollider), typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(fullscreen, "onBg"));
		Obj("UI Root/BuildupButton", typeof(UIButton), typeof(BoxCollider), typeof(CharacterStatusBuildupButton));
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(CharacterStatusBackButton));
	}

	// Levelling a character up with stock EXP: the level buttons and slide bar set the level after, the done button asks the server.
	static void CharacterBuildupScene()
	{
		UiRoot();
		Obj("UI Root/BuildUpControl", typeof(CharacterBuildupControl));
		foreach (string label in new[] { "CharacterName", "Lv/Before", "Lv/After", "Exp/Hold", "Exp/Need", "Hp/Before", "Hp/After", "Atk/Before", "Atk/After" })
			Obj("UI Root/" + label, typeof(UILabel));
		Obj("UI Root/Element", typeof(UI2DSprite));
		Obj("UI Root/LvWindow");	// the frames behind Lv and Exp (the tutorial lifts them above its mask)
		Obj("UI Root/ExpWindow");
		Obj("UI Root/BuildUpDoneBtn", typeof(BoxCollider), typeof(BuildUpDoneBtn));
		Obj("UI Root/LevelUpControl/leftBtn", typeof(BoxCollider), typeof(LevelDownSlideBtn));
		Obj("UI Root/LevelUpControl/rightBtn", typeof(BoxCollider), typeof(LevelUpSlideBtn));
		Obj("UI Root/LevelUpControl/SlideBtnParent/bar_center", typeof(UI2DSprite));
		Obj("UI Root/LevelUpControl/SlideBtnParent/SlideBtn", typeof(BoxCollider), typeof(LevelUpSlideBar));
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(CharacterBuildupBackButton));
		Obj("UI Message Root");
		if (NewPrefab("CharacterStatusScene/buildup/TouchArea", out GameObject touch))
			foreach (Type t in new[] { typeof(BoxCollider), typeof(BuildupTouchArea) }) touch.AddComponent(t);
	}

	// Limit break: the crystal and gold it takes, the confirm and cancel buttons; the animation plays under AnimationRoot.
	static void CharacterLimitBreakScene()
	{
		UiRoot();
		Obj("UI Root/LimitBreakControl", typeof(LimitBreakControl));
		foreach (string label in new[] { "NeedItem/Have/Label", "NameSpace/NameLabel", "LimitBreakLevel/Before", "LimitBreakLevel/After",
			"CharacterLevel/Before", "CharacterLevel/After1", "CharacterLevel/After2", "NeedGold/Label" }) Obj("UI Root/" + label, typeof(UILabel));
		foreach (string image in new[] { "NeedItem/Item", "NameSpace/attribute" }) Obj("UI Root/" + image, typeof(UI2DSprite));
		Obj("UI Root/ConfirmBtn", typeof(UIButton), typeof(BoxCollider), typeof(LimitBreakBtn));
		Obj("UI Root/CancelBtn", typeof(BoxCollider), typeof(CancelBtn));
		Hidden("AnimationRoot/Objects", typeof(BoxCollider), typeof(LimitBreakAnimation), typeof(LimitBreakTouchControl));
	}

	// Scout: tabs 1 kirakira, 3 gold, 4 event, 5 ticket (2 and 6 unused; a tab's mask covers it while another is chosen),
	// a panel per gacha of the tab (prefab GachaPanel: Button1 once, Button10 series, Banner), the draw's animation layers
	// (scout: kirakira, scout2: gold, scout3: event box) with the ScoutGet that steps the rewards, and the charging windows.
	static void ScoutScene()
	{
		UiRoot();
		Obj("UI Root/CharacterNum/Num", typeof(UILabel));
		Obj("UI Root/CharacterNum/Max", typeof(UILabel));
		Obj("UI Root/UserStatusPanel/Base/kirakira");
		for (int tab = 1; 6 >= tab; tab++)
		{
			Obj("UI Root/Tabs/tab_" + tab, typeof(BoxCollider), typeof(ScoutTabControl)).SetActive(2 != tab && 6 != tab);
			Obj("UI Root/Tabs/tab_" + tab + "/Mask").SetActive(1 != tab);
		}
		Obj("UI Root/View/ScrollView", typeof(UIPanel));
		Obj("UI Root/View/ScrollBar/Bar", typeof(CommonScrollBar));
		Obj("UI Root/scout", typeof(SetKiraScout));
		Hidden("UI Root/scout/ScoutGet", typeof(BoxCollider), typeof(KiraKiraScoutCtrl));
		Obj("UI Root/scout2", typeof(SetGoldScout));
		Hidden("UI Root/scout2/ScoutGet", typeof(BoxCollider), typeof(GoldScoutCtrl));
		Obj("UI Root/scout3", typeof(SetEventScout)).GetComponent<SetEventScout>()._dialog = Prefab("ScoutScene/Prefabs/EventDialog");
		foreach (string button in new[] { "Button1", "Button10" }) Prefab("ScoutScene/Prefabs/GachaPanel", button, typeof(BoxCollider), typeof(ScoutButton));
		Prefab("ScoutScene/Prefabs/GachaPanel", "Banner", typeof(BoxCollider), typeof(ScoutBanner));
		Prefab("ScoutScene/Prefabs/ButtonsPanel", "Button1", typeof(BoxCollider), typeof(ScoutGachaButton));
		Prefab("ScoutScene/Prefabs/ButtonsPanel", "Button2", typeof(BoxCollider), typeof(ChargingBtnTapped));
		Ref(Prefab("ScoutScene/Prefabs/ButtonsPanel", "Button3", typeof(BoxCollider), typeof(ScoutWebViewButton)).GetComponent<ScoutWebViewButton>(), "_url", ConnectData.urlWebView + "scout/help.htm");
		ScoutSceneManager manager = Obj("ScoutManager", typeof(ScoutSceneManager)).GetComponent<ScoutSceneManager>();
		manager._gachaPanel = Prefab("ScoutScene/Prefabs/GachaPanel");
		manager._butonsPanel = Prefab("ScoutScene/Prefabs/ButtonsPanel");
		Ref(manager, "_tabParent", Obj("UI Root/Tabs").transform);
		ChargingRoot();
		Footer();
	}

	// The scout's result: a panel per friend that joined or was wild released (prefab CharacterPanel with its StatusButton),
	// OK back to the scout, the panels' info switch, and scouting again (AgainButton, shown when a resource names its image).
	static void ScoutResultScene()
	{
		UiRoot();
		Obj("UI Root/ScrollBar/Bar", typeof(PartyScrollBar));
		Obj("UI Root/ScrollView/Character");
		Obj("UI Root/OkButton", typeof(BoxCollider), typeof(ScoutResultOkBtn));
		Obj("UI Root/SwitchButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(UIButton), typeof(ScoutResultSwitchiBtn));
		Obj("UI Root/AgainButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(ScoutButton));
		Obj("UI Root/scout2", typeof(SetGoldScout));
		Hidden("UI Root/scout2/ScoutGet", typeof(BoxCollider), typeof(GoldScoutCtrl));
		Prefab("ScoutResultScene/Prefabs/CharacterPanel", "StatusButton", typeof(BoxCollider), typeof(ScoutResultStatusBtn));
		Obj("ScoutResultManager", typeof(ScoutResultManager)).GetComponent<ScoutResultManager>()._characterPanel = Prefab("ScoutResultScene/Prefabs/CharacterPanel", "", typeof(UIButton));
		// the kirakira layer for scouting again: the tutorial's first draw waits for it to be gone (TutorialScoutManager)
		if (TutorialData.TutorialEnd != UserData.trnUserBasic.tutorialProgress)
		{
			Obj("UI Root").isPlaceholder = false;
			return;
		}
		Obj("UI Root/scout", typeof(SetKiraScout));
		Hidden("UI Root/scout/ScoutGet", typeof(BoxCollider), typeof(KiraKiraScoutCtrl));
	}

	// The shop: tabs 1-5 (exchange, accessory, extension, costume → EquipCostumeScene, friends; a tab's mask takes the tap that
	// chooses it), each tab's list (prefab panels with their BuyButton), the storage extensions, the costume fitting popup,
	// the header with its kirakira button, the shop's own kirakira button and the charging windows.
	static void ShopScene()
	{
		UiRoot();
		for (int tab = 1; 5 >= tab; tab++) Obj("UI Root/UITabList/tab_" + tab + "/mask", typeof(BoxCollider), typeof(ShopTabControl)).SetActive(1 != tab);
		Obj("UI Root/AcceNumWindow");
		Obj("UI Root/CostumeWindow");
		Obj("UI Root/UserStatusPanel/Base", typeof(HeaderItems));
		Obj("UI Root/UserStatusPanel/Base/ChargingButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(ChargingButton));
		Obj("UI Root/PurchaseButton", typeof(BoxCollider), typeof(PurchaseButton2D));
		foreach (string list in new[] { "ExchangeRoot/ExchangeParent", "AccessoryRoot/AccessoryParent", "CostumeRoot/CostumeParent", "CharacterRoot/CharacterParent" })
			Obj("UI Root/" + list + "/ScrollView/Grid", typeof(UIGrid));
		Hidden("UI Root/CostumeRoot/CostumeParent/FitPopup", typeof(CostumePopupControl));
		Obj("UI Root/ExtensionRoot/ExtensionParent/CharaExtension/CharaExtensionBtn", typeof(BoxCollider), typeof(ExtensionTapped));
		Obj("UI Root/ExtensionRoot/ExtensionParent/AccessoryExtension/AccessoryExtensionBtn", typeof(BoxCollider), typeof(ExtensionTapped));
		ShopControl shop = Obj("UI Root/ShopControl", typeof(ShopControl)).GetComponent<ShopControl>();
		shop._exchangePanel = Prefab("ShopScene/Prefabs/ExchangePanel");
		shop._accessoryPanel = Prefab("ShopScene/Prefabs/AccessoryPanel");
		shop._costumePanel = Prefab("ShopScene/Prefabs/CostumePanel");
		shop._chargingPanel = Prefab("ShopScene/Prefabs/ChargingPanel");
		Prefab("ShopScene/Prefabs/ExchangePanel", "BuyButton", typeof(BoxCollider), typeof(ExchangeTapped));
		Prefab("ShopScene/Prefabs/AccessoryPanel", "BuyButton", typeof(BoxCollider), typeof(AccessoryBuyTapped));
		ChargingRoot();
		Footer();
	}

	// The kirakira purchase windows (ChargingRoot): ChargingWindow (list of ChargingPanel prefabs) while the store reviews
	// the app (ConnectData.reviewFlg), else ChargingWindow_new with its fixed product slots and the switch to limited items.
	static void ChargingRoot()
	{
		Hidden("UI Root/ChargingRoot/ChargingWindow", typeof(ChargingListControl));
		Obj("UI Root/ChargingRoot/ChargingWindow/ScrollView/Grid", typeof(UIGrid));
		Prefab("ShopScene/Prefabs/ChargingPanel", "BuyButton", typeof(BoxCollider), typeof(ChargingPurchase));
		Obj("UI Root/ChargingRoot/ChargingWindow").GetComponent<ChargingListControl>()._chargingPanel = Prefab("ShopScene/Prefabs/ChargingPanel");
		Hidden("UI Root/ChargingRoot/ChargingWindow_new", typeof(ChargingWindowControl));
		for (int slot = 1; 6 >= slot; slot++) Obj("UI Root/ChargingRoot/ChargingWindow_new/kirakiraList/" + slot + "/button", typeof(BoxCollider), typeof(ChargingPurchase));
		Hidden("UI Root/ChargingRoot/ChargingWindow_new/Buttons/SwitchingButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(SwitchingButton));
		Prefab("ShopScene/Prefabs/ChargeItemPanel", "SoldOut").SetActive(false);
	}

	// Friends: the lists (friends, requests sent, requests received) and the search by ID under the tabs; each row is a copy of
	// the friend panel prefab and opens the friend's window. UI Root is written out: what the code looks for and is not there stays null.
	static void FriendScene()
	{
		UiRoot();
		const string panel = "FriendScene/Prefabs/FriendPanel";
		Obj("FriendManager", typeof(FriendSceneManager)).GetComponent<FriendSceneManager>()._friendPanel = Prefab(panel, "", typeof(UI2DSprite), typeof(FriendPopupOpenButton));
		Prefab(panel, "RequestButton", typeof(UI2DSprite), typeof(FriendRequestButton)).SetActive(false);
		Prefab(panel, "RequestCancelButton", typeof(FriendRequestCancelButton)).SetActive(false);
		Prefab(panel, "NoticaApproveButton", typeof(FriendNoticeApproveButton)).SetActive(false);
		Prefab(panel, "NoticaRejectButton", typeof(FriendNoticeRejectButton)).SetActive(false);
		Prefab(panel, "New").SetActive(false);
		for (int i = 1; 4 >= i; i++) Obj("UI Root/FriendTabList/tab_" + i + "/mask", typeof(BoxCollider), typeof(FriendTabControl));
		Obj("UI Root/FriendTabList/tab_1/mask").SetActive(false);
		foreach (string sort in new[] { "SortButton", "DegreeSortButton" })
		{
			Obj("UI Root/" + sort, typeof(BoxCollider), typeof(UI2DSprite), typeof(FriendSortPanelButton));
			Obj("UI Root/" + sort + "/SortLabel", typeof(UI2DSprite));
		}
		Obj("UI Root/FriendNum/Num", typeof(UILabel));
		Obj("UI Root/FriendNum/Max", typeof(UILabel));
		Obj("UI Root/Ranktop");
		Obj("UI Root/ScrollView", typeof(UIPanel));
		Obj("UI Root/ScrollBar/Bar", typeof(CommonScrollBar), typeof(FriendScrollBar));
		Hidden("UI Root/Mask");
		Hidden("UI Root/SearchInputWindow");
		Obj("UI Root/SearchInputWindow/UserID/ID", typeof(UILabel));
		Obj("UI Root/SearchInputWindow/UserID/CopyButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(IDCopyButton));
		Obj("UI Root/SearchInputWindow/FriendID/ID", typeof(UILabel));
		Obj("UI Root/SearchInputWindow/FriendID/IDWindow", typeof(BoxCollider), typeof(FriendSearchInput));
		Button("UI Root/SearchInputWindow/FriendID/SearchButton", typeof(UI2DSprite), typeof(FriendSearchButton));
		Hidden("UI Root/FriendWindow");
		Obj("UI Root/FriendWindow/Window/RemoveButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(FriendRemoveButton));
		Obj("UI Root/FriendWindow/Window/FriendKizuna", typeof(FriendKizunaControl));
		Obj("UI Root/FriendWindow/Window/CloseButton", typeof(BoxCollider), typeof(FriendPopupCloseButton));
		Footer();
		Obj("UI Root").isPlaceholder = false;
	}

	// The menu: the main tab (catalogs, profile, story reminiscence, ...) and the settings tab (options, pages, data takeover), each
	// button named after its action; the options and the takeover open over the menu.
	static void MenuScene()
	{
		UiRoot();
		Obj("UI Root", typeof(MenuButtonControl));
		for (int i = 1; 2 >= i; i++) Obj("UI Root/UITabList/tab_" + i + "/mask", typeof(BoxCollider), typeof(MenuTabControl));
		Obj("UI Root/UITabList/tab_1/mask").SetActive(false);
		Obj("UI Root/UIFrame");
		foreach (string button in new[] { "Dictionary", "Profile", "Group", "Accessory", "FriendsInvitation", "ItemCatalog", "SerialCode", "StoryReminiscence", "ADV1" })
			Obj("UI Root/Main_Button_List/" + button, typeof(BoxCollider), typeof(MenuTransitionControl));
		foreach (string button in new[] { "Option", "Acceptable", "Help", "PrivacyPolicy", "Information", "ActOnSettlement", "Takeover", "ActOnSpecified" })
			Obj("UI Root/Setting_Button_List/" + button, typeof(BoxCollider), typeof(MenuTransitionControl));
		Obj("UI Root/Setting_Button_List").SetActive(false);
		Obj("UI Root/WebviewPanel");
		// options: volumes, sound on/off, push notice switches (each switch's buttons are a pair), back (SetOption)
		foreach (string volume in new[] { "BGM", "SE", "Voice" }) Obj("OptionRoot/Option/" + volume + "/Button", typeof(BoxCollider), typeof(SoundControl));
		foreach (string sound in new[] { "btn_on", "btn_off" }) Button("OptionRoot/Option/Sound/" + sound, typeof(UI2DSprite), typeof(SoundControl));
		foreach (var notice in new[] { (NoticeControl.NOTICE_TYPE.Ap, 2), (NoticeControl.NOTICE_TYPE.Raid, 3), (NoticeControl.NOTICE_TYPE.Trigger, 2) })
		{
			NoticeControl[] pair = new NoticeControl[notice.Item2];
			for (int i = 0; notice.Item2 > i; i++)
			{
				pair[i] = Obj("OptionRoot/Option/Notice/" + notice.Item1 + "/" + (NoticeControl.NOTICE_SWITCH)i, typeof(BoxCollider), typeof(UI2DSprite), typeof(NoticeControl)).GetComponent<NoticeControl>();
				Ref(pair[i], "_buttonType", notice.Item1);
				Ref(pair[i], "_buttonSwitchType", (NoticeControl.NOTICE_SWITCH)i);
				Ref(pair[i], "_ButtonOnSprite", Resources.Load<Sprite>("Common/Button/btn_small_1"));
				Ref(pair[i], "_ButtonOffSprite", Resources.Load<Sprite>("Common/Button/btn_small_5"));
			}
			foreach (NoticeControl button in pair) Ref(button, "_pairButtons", pair.Where(other => other != button).ToArray());
		}
		Obj("OptionRoot/Option/BackButton", typeof(BoxCollider), typeof(OptionBackButton));
		// takeover: the ID (GetDeviceId), the password twice and done (SetDevicePass), copy, back
		Hidden("TakeOverRoot/TakeOver", typeof(TakeoverControl));
		Obj("TakeOverRoot/TakeOver/ScrollView", typeof(UIPanel));
		Obj("TakeOverRoot/TakeOver/ScrollBar/Bar", typeof(CommonScrollBar));
		Obj("TakeOverRoot/TakeOver/ScrollView/TakeoverID/ID", typeof(UILabel));
		Obj("TakeOverRoot/TakeOver/ScrollView/TakeoverID/CopyButton", typeof(BoxCollider), typeof(TakeoverIDCopyButton));
		Obj("TakeOverRoot/TakeOver/ScrollView/TakeoverPass/InputWindow/center", typeof(BoxCollider), typeof(InputPassword));
		Obj("TakeOverRoot/TakeOver/ScrollView/TakeoverMorePass/InputWindow/center", typeof(BoxCollider), typeof(InputPasswordMore));
		Ref(Obj("TakeOverRoot/TakeOver/ScrollView/DoneButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(TakeoverDoneButton)).GetComponent<TakeoverDoneButton>(),
			"_font", Prefab("MenuScene/Prefabs/Font", "", typeof(UILabel)));
		Obj("TakeOverRoot/TakeOver/BackButton", typeof(BoxCollider), typeof(TakeoverBackBtn));
		Footer();
	}

	// The profile: leader, ID, name and comment (keyboard on tap), done (SetProfile), back to the menu.
	static void ProfileScene()
	{
		UiRoot();
		Obj("UI Root/ProfileControl", typeof(ProfileControl));
		Obj("UI Root/Character", typeof(UI2DSprite));
		foreach (string field in new[] { "Reader", "GameID", "PlayerName", "Comment" }) Obj("UI Root/" + field + "/EntryField/Label", typeof(UILabel));
		Obj("UI Root/PlayerName/EntryField", typeof(BoxCollider), typeof(NameInput));
		Obj("UI Root/Comment/EntryField", typeof(BoxCollider), typeof(CommentInput));
		Obj("UI Root/Degree");
		Obj("UI Root/DoneButton", typeof(BoxCollider), typeof(ProfileDoneBtn));
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(MenuBackButton));
	}

	// The character catalog (CharacterAlbum): a tab per good field, tie-up and rarity; an owned character's icon opens its status.
	static void DictionaryScene()
	{
		UiRoot();
		Obj("DictionaryControl", typeof(DictionaryControl)).GetComponent<DictionaryControl>()._characterIcon = Prefab("DictionaryScene/Prefabs/CharacterIcon", "", typeof(UI2DSprite));
		foreach (int tab in Enumerable.Range(0, DictionaryTabControl.TAB_MAX).Concat(Enumerable.Range(100, 5)).Append(DictionaryTabControl.TAB_TIE_UP))
			Obj("UI Root/UITabList/tab_" + tab + "/mask", typeof(BoxCollider), typeof(DictionaryTabControl));
		Obj("UI Root/CharacterNum/NowNum", typeof(UILabel));
		Obj("UI Root/CharacterNum/MaxNum", typeof(UILabel));
		Obj("UI Root/ScrollView", typeof(UIPanel));
		Obj("UI Root/Container");
		Obj("UI Root/ScrollBar", typeof(DictionaryScrollControl));
		Obj("UI Root/ScrollBar/Bar", typeof(CommonScrollBar));
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(MenuBackButton));
	}

	// The group catalog (GroupList): a window per group; its member button opens the group's popup (icons or details).
	static void GroupCatalogScene()
	{
		UiRoot();
		Prefab("GroupCtalogScene/Prefabs/GroupWindow", "MemberDetailBtn", typeof(BoxCollider), typeof(GroupPopupViewButton));
		Obj("UI Root/GroupSelectControl", typeof(GroupSelectControl));
		Obj("UI Root/Scroll View/Grid", typeof(UIGrid));
		Obj("UI Root/ScrollBar/Bar", typeof(CommonScrollBar));
		Hidden("GroupPopupRoot/GroupPopup", typeof(GroupPopupControl));
		Obj("GroupPopupRoot/GroupPopup/Scroll View", typeof(UIPanel));
		Obj("GroupPopupRoot/GroupPopup/GroupNameSpace/Label", typeof(UILabel));
		Obj("GroupPopupRoot/GroupPopup/GroupCharaNum/Num", typeof(UILabel));
		Obj("GroupPopupRoot/GroupPopup/GroupCharaNum/Max", typeof(UILabel));
		Button("GroupPopupRoot/GroupPopup/IconButton", typeof(UI2DSprite), typeof(GroupViewChangeButton));
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(MenuBackButton));
	}

	// The accessory catalog: the equip tab (take one or all off) and the sale tab (select, unselect, sell: AccessorySale), sorted by
	// the sort window; a row per accessory, with its name and picture.
	static void AccessoryCatalogScene()
	{
		UiRoot();
		const string panel = "AccessoryCatalogScene/Prefabs/AccessoryPanel";
		Obj("AccessoryCatalogControl", typeof(AccessoryCatalogControl)).GetComponent<AccessoryCatalogControl>()._panel = Prefab(panel, "", typeof(BoxCollider), typeof(SalePanel));
		Prefab(panel, "Equip/RemoveButton", typeof(BoxCollider), typeof(AcceEquipRemoveBtn));
		Prefab(panel, "Sale/Count/Label", typeof(UILabel));
		Prefab(panel, "ItemName/Label", typeof(UILabel));
		Prefab(panel, "ItemImageBase/Icon", typeof(UI2DSprite));
		foreach (string mark in new[] { "Sale/Mask", "Sale/Count" }) Prefab(panel, mark).SetActive(false);
		Obj("UI Root/Tab/Equip/Mask", typeof(BoxCollider), typeof(AccessoryTabControl)).SetActive(false);
		Obj("UI Root/Tab/Sale/Mask", typeof(BoxCollider), typeof(AccessoryTabControl));
		Obj("UI Root/AccessoryNum/Num", typeof(UILabel));
		Obj("UI Root/AccessoryNum/Max", typeof(UILabel));
		Button("UI Root/EquipObjects/RemoveAll", typeof(AcceEquipAllRemoveBtn));
		Button("UI Root/SaleObjects/SelectSaleBtn", typeof(UI2DSprite), typeof(SelectRemoveBtn));
		Button("UI Root/SaleObjects/SaleBtn", typeof(UI2DSprite), typeof(SaleBtn));
		Obj("UI Root/ScrollPanel/ScrollView/Grid", typeof(UIGrid));
		Obj("UI Root/ScrollPanel/ScrollBar/Bar", typeof(CommonScrollBar));
		Obj("UI Root/SortWindow", typeof(BoxCollider), typeof(AccessorySortBtn));
		Obj("UI Root/SortWindow/SortLabel", typeof(UILabel));
		Obj("SortPanel", typeof(SortManager));
		foreach (SortManager.AccessorySortType sort in Enum.GetValues(typeof(SortManager.AccessorySortType)).Cast<SortManager.AccessorySortType>().Skip(1))
			Obj("SortPanel/SortWindow/Buttons/" + (int)sort, typeof(BoxCollider), typeof(UI2DSprite), typeof(AccessorySortPanelBtn));
		Obj("SortPanel/SortWindow").SetActive(false);
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(MenuBackButton));
	}

	// The item catalog: a window per item the player holds (the kirakira's with its detail button).
	static void ItemCatalogScene()
	{
		UiRoot();
		Obj("ItemCatalogManager", typeof(ItemCtalogManager)).GetComponent<ItemCtalogManager>()._itemWindow = Prefab("ItemCatalogScene/Prefabs/ItemWindow");
		Prefab("ItemCatalogScene/Prefabs/ItemWindow", "DetailButton", typeof(BoxCollider), typeof(DetailButton));
		Obj("UI Root/ItemCatalog/ScrollView/Grid");
		Obj("UI Root/ItemCatalog/ScrollBar/Bar", typeof(CommonScrollBar));
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(MenuBackButton));
	}

	// Story reminiscence (StoryProgress): a tab per kind (story, character, group, event); a chapter opens its episodes, an episode
	// plays its scenario (StoryScene).
	static void StoryReminiscenceScene()
	{
		UiRoot();
		StoryReminiscenceControl control = Obj("StoryReminiscenceControl", typeof(StoryReminiscenceControl)).GetComponent<StoryReminiscenceControl>();
		control._storyChapterPanel = Prefab("StoryReminiscenceScene/Prefabs/ChapterPanel", "", typeof(BoxCollider), typeof(ChapterTap));
		control._detailChapterPanel = Prefab("StoryReminiscenceScene/Prefabs/DetailPanel", "", typeof(BoxCollider), typeof(PlayAdv));
		foreach (string list in new[] { "StoryChapter", "CharaChapter", "GroupChapter", "EventChapter", "DetailChapter" })
		{
			Obj(list + "Root/" + list + "Parent/ScrollView/Grid", typeof(UIGrid));
			Obj(list + "Root/" + list + "Parent/ScrollView", typeof(UIPanel));
			Obj(list + "Root/" + list + "Parent/ScrollBar/Bar", typeof(CommonScrollBar));
		}
		for (int i = 1; 4 >= i; i++) Obj("UI Root/TabList/" + i + "/mask", typeof(BoxCollider), typeof(StoryReminiscenceTabControl));
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(StoryReminiscenceSceneBackKey));
	}

	static void ChangeScene() { UiRoot(); Obj("UI Root", typeof(global::ChangeScene)); }
	// Kemolution of the character KemolutionManager.SelectCharaMstId names (nothing in the game loads this scene).
	static void KemolutionScene()
	{
		UiRoot();
		Obj("KemolutionManager", typeof(KemolutionManager));
		foreach (string label in new[] { "NeedLevel/Label", "NeedGold/Label" }) Obj("UI Root/" + label, typeof(UILabel));
		foreach (string image in new[] { "Items/item1", "Items/item2", "Items/item3", "Character/BeforeCharacter", "Character/AfterCharacter" })
			Obj("UI Root/" + image, typeof(UI2DSprite));
		Obj("UI Root/KemolutionButton", typeof(UI2DSprite), typeof(BoxCollider));
		Obj("UI Root/KemolutionBackButton", typeof(BoxCollider), typeof(KemolutionBackButton));
	}

	// An NGUI button (collider, UIButton tinting the object itself, as NGUI's default target) with `components`.
	static GameObject Button(string path, params Type[] components)
	{
		GameObject go = Obj(path, new[] { typeof(BoxCollider), typeof(UIButton) }.Concat(components).ToArray());
		go.GetComponent<UIButton>().tweenTarget = go;
		return go;
	}

	// Japari Bus: the shown bus, the four parts with their build-up buttons, the part popup (its level buttons, slide bar and
	// done button), the roots the build-up animation plays in, and the back button.
	static void JapariBusScene()
	{
		UiRoot();
		Obj("UI Root/JapariBusControl", typeof(JapariBusControl));
		Obj("UI Root/BG", typeof(BoxCollider), typeof(JapariBusFrickManager));
		Obj("UI Root/showBus", typeof(UI2DSprite));
		foreach (string button in new[] { "RetrofitButton", "RightArrow", "LeftArrow" })
			Obj("UI Root/" + button, typeof(BoxCollider), typeof(JapariBusExteriorChangeButton));
		foreach (string part in new[] { "Interior", "Body", "Eco", "Speed" })
			Obj("UI Root/Panels/" + part + "/BuildUpBtn", typeof(BoxCollider), typeof(UI2DSprite), typeof(JapariBusBuildUpBtn));
		Obj("UI Root/StockEXP/logo");
		Hidden("UI Root/BuildUpPopUp/PopUp", typeof(JapariBusBuildUpControl));
		Button("UI Root/BuildUpPopUp/PopUp/LevelUpBtn", typeof(UI2DSprite), typeof(JapariBusLevelUpDoneBtn));
		Obj("UI Root/BuildUpPopUp/PopUp/LevelUpControl/PlusBtn", typeof(BoxCollider), typeof(JapariBusLevelUpBtn));
		Obj("UI Root/BuildUpPopUp/PopUp/LevelUpControl/MinusBtn", typeof(BoxCollider), typeof(JapariBusLevelDownBtn));
		Obj("UI Root/BuildUpPopUp/PopUp/LevelUpControl/SlideBtnParent/SlideBtn", typeof(BoxCollider), typeof(JapariBusBuildUpSlideBar));
		Obj("UI Root/BuildUpAnimRoot");
		Obj("UI Root/TelopAnimRoot");
		Obj("UI Root/CharacterAnimeControl", typeof(JapariBusCharaAnimeControl));
		Obj("UI Root/BackBtn", typeof(BoxCollider), typeof(JapariBusBackButton));
	}

	// Sets a serialized field of a scene or prefab component, as Unity does from the scene or prefab file.
	static T Ref<T>(T component, string field, object value) where T : Component
	{
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
		return component;
	}

	// A prefab (an asset outside the scene, as Resources.Load gives it) or an object below it, with the components it lacks.
	static GameObject Prefab(string path, string child = "", params Type[] components)
	{
		GameObject go = Resources.Load<GameObject>(path);
		if (child != "") go = go.transform.Find(child).gameObject;
		foreach (Type t in components) if (!go.GetComponents<Component>().Any(c => c.GetType() == t)) go.AddComponent(t);
		return go;
	}

	// The sort popups: an item per sort type, named by its number, labelled with its name.
	static void SortPopUp(string path, Type sortType, Func<int, string> name)
	{
		foreach (int type in Enum.GetValues(sortType))
			Prefab(path, type.ToString(), typeof(BoxCollider), typeof(UILabel), typeof(SortPopUpItemBtn)).GetComponent<UILabel>().text = name(type);
	}

	// Equipment: the characters to equip (all, by attribute or by party), sorted by the popup, or back to the party.
	static void EquipListScene()
	{
		UiRoot();
		EquipListControl list = Obj("UI Root/EquipListControl", typeof(EquipListControl)).GetComponent<EquipListControl>();
		list._characterIcon = Prefab("EquipListScene/CharacterIcon");
		Ref(list, "_scrollView", Obj("UI Root/ScrollView", typeof(UIPanel)));
		Ref(list, "_sortButton", Obj("UI Root/SortBtn", typeof(BoxCollider), typeof(UI2DSprite), typeof(EquipListSortBtn)).GetComponent<BoxCollider>());
		SortPopUp("PartyCommon/Prefabs/SortPopUpCharacter", typeof(SortUtil.UserCharacterSort.SortType), t => SortUtil.UserCharacterSort.getSortName((SortUtil.UserCharacterSort.SortType)t));
		Obj("UI Root/ScrollBar/Bar", typeof(CommonScrollBar));
		foreach (EquipListControl.TabState tab in Enum.GetValues(typeof(EquipListControl.TabState)))
			Obj("UI Root/UITabList/tab_" + (int)tab + "/mask", typeof(BoxCollider), typeof(EquipListTabControl)).SetActive(tab != EquipListControl.TabState.ALL);
		Obj("UI Root/BackBtn", typeof(BoxCollider), typeof(EquipListBackBtn));
	}

	// Nine frame pieces (corners, edges, middle) below `parent`, as the equipment windows lay them out.
	static Transform[] Frames(GameObject parent, string name) => Enumerable.Range(0, 9).Select(i => parent.transform.Find(name + "/" + i)).ToArray();

	// A button whose NGUI onClick calls `method` of `target`, with the button as its argument where it takes one.
	static GameObject OnClick(GameObject button, MonoBehaviour target, string method)
	{
		button.GetComponent<BoxCollider>();
		UIButton click = button.GetComponent<UIButton>();
		click.tweenTarget = button;
		if (click.onClick.Count != 0) return button;
		click.onClick.Add(new EventDelegate(target, method));
		foreach (EventDelegate.Parameter parameter in click.onClick[0].parameters) parameter.obj = button;
		return button;
	}

	// The window's dialogs go below an empty object of the scene; the code looks there for the ones it made before.
	static GameObject DialogParent()
	{
		GameObject parent = Obj("UI Root/DialogParent");
		parent.isPlaceholder = false;
		return parent;
	}

	// The popup listing the characters that wear an accessory or costume, to take it off one of them.
	static void RemoveDialogPrefab()
	{
		GameObject dialog = Prefab("EquipScene/EquipRemoveDialog", "", typeof(EquipRemoveDialog));
		EquipRemoveDialog remove = Ref(dialog.GetComponent<EquipRemoveDialog>(), "_characterIcon", Prefab("EquipScene/CharacterIcon"));
		OnClick(dialog.transform.Find("_closeButton").gameObject, remove, "closeOnClick");
	}

	// Accessories of one character: a tab per effect, an icon per accessory (its equip dialog), take off this or all.
	static void EquipAccessoryScene()
	{
		UiRoot();
		GameObject control = Obj("UI Root/EquipAccessoryControl", typeof(EquipAccessoryControl));
		EquipAccessoryControl accessories = control.GetComponent<EquipAccessoryControl>();
		Ref(accessories, "_scrollView", Obj("UI Root/EquipListRoot/ScrollView", typeof(UIPanel)));
		Ref(accessories, "_Frames", Frames(control, "Frames"));
		Ref(accessories, "_tabParent", Obj("UI Root/Tabs").transform);
		Ref(accessories, "_dialogParent", Obj("UI Root"));
		Ref(accessories, "_equipAllRemoveButton", OnClick(Obj("UI Root/RemoveAllBtn", typeof(UI2DSprite)), accessories, "removeAllOnClick").GetComponent<UI2DSprite>());
		Ref(accessories, "_removeCollider", OnClick(Obj("UI Root/RemoveBtn"), accessories, "removeOnClick").GetComponent<BoxCollider>());
		GameObject icon = Prefab("EquipAccessoryScene/AccessoryIcon", "", typeof(BoxCollider), typeof(EquipAccessoryIcon));
		GameObject dialog = Prefab("EquipAccessoryScene/EquipAccessoryDialog", "", typeof(EquipAccessoryDialog));
		Ref(Ref(icon.GetComponent<EquipAccessoryIcon>(), "_collider", icon.GetComponent<BoxCollider>()), "_equipAccessoryDialog", dialog);
		EquipAccessoryDialog equip = Ref(Ref(dialog.GetComponent<EquipAccessoryDialog>(), "_accessoryFrames", Frames(dialog, "AccessoryFrames")), "_characterFrames", Frames(dialog, "CharacterFrames"));
		// the buttons where the tutorial finds them (UI Root/EquipAccessoryDialog/Base/...)
		foreach ((string field, string name, string method) in new[] { ("_doneButton", "DoneButton", "doneOnClick"), ("_backButton", "BackButton", "closeOnClick"), ("_closeButton", "CloseButton", "closeOnClick") })
		{
			GameObject button = OnClick(dialog.transform.Find("Base/" + name).gameObject, equip, method);
			Ref(equip, field, field == "_closeButton" ? button : button.GetComponent<UI2DSprite>());
		}
		Ref(accessories, "_accessoryIcon", icon);
		RemoveDialogPrefab();
		Obj("UI Root/BackBtn", typeof(BoxCollider), typeof(EquipBackBtn));
		Obj("UI Root").isPlaceholder = false;	// the dialogs go below it; the code looks there for the ones it made before
	}

	// Costumes of one character: the exchange lineup, a panel per costume and colour (equip or take off, exchange for a
	// size in the size popup), take off all.
	static void EquipCostumeScene()
	{
		UiRoot();
		GameObject control = Obj("UI Root/EquipControl", typeof(EquipCostumeControl), typeof(CostumeBuyControl));
		EquipCostumeControl costumes = control.GetComponent<EquipCostumeControl>();
		Ref(costumes, "_scrollView", Obj("UI Root/EquipListRoot/ScrollView", typeof(UIPanel)));
		Ref(costumes, "_Frames", Frames(control, "Frames"));
		Ref(costumes, "_tabParent", Obj("UI Root/Tabs").transform);
		Ref(costumes, "_dialogParent", DialogParent());
		Ref(costumes, "_equipAllRemoveButton", OnClick(Obj("UI Root/RemoveAllBtn", typeof(UI2DSprite)), costumes, "removeAllOnClick").GetComponent<UI2DSprite>());
		Ref(costumes, "_balloon", Obj("UI Root/Balloon", typeof(CostumeInfoBalloon)).GetComponent<CostumeInfoBalloon>());
		GameObject panel = Prefab("EquipCostumeScene/CostumePanel", "", typeof(BoxCollider), typeof(EquipCostumePanel));
		GameObject dialog = Prefab("EquipCostumeScene/EquipCostumeDialog", "", typeof(EquipCostumeDialog));
		EquipCostumePanel costume = Ref(Ref(panel.GetComponent<EquipCostumePanel>(), "_baseFrames", Frames(panel, "Frames")), "_equipCostumeDialog", dialog);
		OnClick(panel.transform.Find("_button").gameObject, costume, "callDialog");
		OnClick(panel.transform.Find("_exchangeButton").gameObject, costume, "callShop");
		EquipCostumeDialog equip = dialog.GetComponent<EquipCostumeDialog>();
		dialog.transform.Find("_animRoot").gameObject.isPlaceholder = false;	// the try-on unit goes there; the code looks for the last one
		OnClick(dialog.transform.Find("_doneButton").gameObject, equip, "doneOnClick");
		OnClick(dialog.transform.Find("_closeButton").gameObject, equip, "closeOnClick");
		OnClick(dialog.transform.Find("_exchangeButton").gameObject, equip, "exchangeOnClick");
		Ref(costumes, "_costumePanel", panel);
		foreach (string size in new[] { "0", "1", "2", "Cancel" })
			Prefab("ShopScene/Prefabs/SizeSelectPopup", "Dialog/Buttons/" + size, typeof(BoxCollider), typeof(SizeSelect));
		RemoveDialogPrefab();
		Obj("UI Root/BackBtn", typeof(BoxCollider), typeof(EquipBackBtn));
	}

	// The accessory and costume sort popup (the equipment list and the sale list).
	static void SortPopUpItem()
	{
		SortPopUp("PartyCommon/Prefabs/SortPopUpItem", typeof(SortUtil.UserAccessorySort.SortType), t => SortUtil.UserAccessorySort.getSortName((SortUtil.UserAccessorySort.SortType)t));
	}

	// Sale: a panel per accessory or costume (tap to select up to 10), sell, unselect, sort, tabs, back to the party.
	static void EquipSaleScene()
	{
		UiRoot();
		Obj("UI Root/EquipSaleControl", typeof(EquipSaleControl)).GetComponent<EquipSaleControl>()._panelPrefab =
			Prefab("EquipSaleScene/SalePanel", "", typeof(BoxCollider), typeof(EquipSalePanel));
		Obj("UI Root/ScrollPanel/ScrollView/Grid");
		Obj("UI Root/ScrollPanel/ScrollView", typeof(UIPanel));
		Obj("UI Root/ScrollPanel/ScrollBar/Bar", typeof(CommonScrollBar));
		Button("UI Root/SaleBtn", typeof(UI2DSprite), typeof(EquipSaleSaleBtn));
		Button("UI Root/UnselectBtn", typeof(EquipSaleUnselectedBtn));
		Obj("UI Root/SortBtn", typeof(BoxCollider), typeof(UI2DSprite), typeof(EquipSaleSortBtn));
		SortPopUpItem();
		foreach (int tab in new[] { 1, 2 }) Obj("UI Root/Tab/tab_" + tab + "/mask", typeof(BoxCollider), typeof(EquipSaleTabControl)).SetActive(tab != 1);
		Obj("UI Root/BackBtn", typeof(BoxCollider), typeof(EquipSaleBackBtn));
	}

	// Equipment of one character in one list (the version without the accessory and costume windows): a panel per
	// accessory or costume with its equip button and wearer, tabs, sort, take off all.
	static void EquipScene()
	{
		UiRoot();
		Obj("UI Root/EquipControl", typeof(EquipControl)).GetComponent<EquipControl>()._panelPrefab =
			Prefab("EquipScene/EquipPanel", "", typeof(EquipPanelManager));
		Prefab("EquipScene/EquipPanel", "Button", typeof(BoxCollider), typeof(EquipPanelButton));
		Prefab("EquipScene/EquipPanel", "CharacterImageBase/2D Sprite", typeof(BoxCollider), typeof(EquipPanelCharaBtn));
		Obj("UI Root/EquipListRoot/ScrollView/Grid", typeof(UIGrid));
		Obj("UI Root/EquipListRoot/ScrollView", typeof(UIPanel));
		Obj("UI Root/EquipListRoot/ScrollBar/Bar", typeof(CommonScrollBar));
		Obj("UI Root/RemoveAllBtn", typeof(BoxCollider), typeof(UI2DSprite), typeof(EquipRemoveAllBtn));
		Obj("UI Root/SortBtn", typeof(BoxCollider), typeof(UI2DSprite), typeof(EquipSortBtn));
		SortPopUpItem();
		foreach (int tab in new[] { 1, 2 }) Obj("UI Root/UITabList/tab_" + tab + "/mask", typeof(BoxCollider), typeof(EquipTabControl)).SetActive(tab != 1);
		Obj("UI Root/BackBtn", typeof(BoxCollider), typeof(EquipBackBtn));
	}
}
