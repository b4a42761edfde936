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

	// A serialized field of a scene component that the scene file sets.
	static void Field(Component c, string name, object value)
	{
		c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(c, value);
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
		UiRoot();
		Obj("UI Root/Logo", typeof(LogoControl));
	}

	static void TitleScene()
	{
		UiRoot();
		Obj("UI Root/TitleBg", typeof(BoxCollider), typeof(TitleBg), typeof(TitleControl));
		Obj("UI Root/Ver", typeof(TitleSetVer));
		Obj("UI Root/ID", typeof(BoxCollider), typeof(TitleSetID), typeof(TitleDebugTapped));
		Obj("UI Root/RecoveryButton", typeof(BoxCollider), typeof(RecoveryTapped));
		Hidden("UI Root/RecoveryWindow");
		Obj("UI Root/RecoveryWindow/DoneButton", typeof(BoxCollider), typeof(RecoveryDoneButton));
		Obj("UI Root/RecoveryWindow/CancelButton", typeof(BoxCollider), typeof(RecoveryCancelButton));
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
		Hidden("UI Root/WebViewCloseButton", typeof(BoxCollider), typeof(WebViewCloseButton));
	}

	static void HomeScene()
	{
		UiRoot();
		Obj("UI Root/UserDataWindow/Kirakira");
		Obj("UI Root/UserDataWindow", typeof(BoxCollider), typeof(UserDataWindow));
		Obj("UI Root/Leader");
		Obj("UI Root/HomeBg", typeof(HomeControl));
		Obj("UI Root/HomeParty", typeof(HomePartyControl));
		Obj("UI Root/HomeButtons", typeof(ButtonControl));
		Obj("UI Root/HomeButtons/HomeButton1", typeof(BoxCollider), typeof(InfoButtonControl));
		Obj("UI Root/HomeButtons/HomeButton2", typeof(BoxCollider), typeof(HomePresentButton));
		Obj("UI Root/HomeButtons/HomeButton3", typeof(BoxCollider), typeof(HomeMissionButton));
		Obj("UI Root/HomeButtons/HomeButton4", typeof(BoxCollider), typeof(HomeEventMissionButton));
		Obj("UI Root/Banner/BannerScrollView", typeof(HomeBannerScrollControl));
		Obj("UI Root/Banner/LeftArrow", typeof(BoxCollider), typeof(HomeBannerArrowButton));
		Obj("UI Root/Banner/RightArrow", typeof(BoxCollider), typeof(HomeBannerArrowButton))
			.GetComponent<HomeBannerArrowButton>().angle = HomeBannerArrowButton.BannerArrowAngle.Right;
	}

	// Scenes whose jobs come later: the root with the scene's controller.
	static void NameInputScene() { UiRoot(); Obj("UI Root", typeof(NameInputSceneControl)); }
	static void StoryScene() { UiRoot(); Obj("UI Root", typeof(SceneStart), typeof(AdvPlayer)); }
	static void LoadingScene() { UiRoot(); Obj("UI Root", typeof(LoadingSceneControl)); }
	static void BattleScene() { UiRoot(); Obj("BattleManager", typeof(BattleManager)); }
	static void AdvTransitionScene() { UiRoot(); Obj("UI Root", typeof(AdvTransSceneControl)); }
	static void BattleResultScene() { UiRoot(); Obj("UI Root", typeof(BattleResultControl)); }
	static void AreaMapScene() { UiRoot(); Obj("UI Root", typeof(QuestSelectControl)); }
	static void LoginBonusScene() { UiRoot(); Obj("UI Root", typeof(LoginBonusControl)); }
	static void BoxLoginBonusScene() { UiRoot(); Obj("UI Root", typeof(BoxLoginBonusControl)); }
	// Party menu: each button opens the party screen (PartyOrganizaationScene) in its mode, or the bus and equipment scenes.
	static void PartyScene()
	{
		UiRoot();
		Obj("UI Root/Bg", typeof(UI2DSprite), typeof(PMBGControl));
		Obj("UI Root/Chara", typeof(UI2DSprite), typeof(PMCharaControl));
		Obj("UI Root/MenuButton");
		Obj("UI Root/organization", typeof(BoxCollider), typeof(OrganizationButton));
		Obj("UI Root/strengthen", typeof(BoxCollider), typeof(StrengthenButton));
		Obj("UI Root/limitBreak", typeof(BoxCollider), typeof(LimitBreakButton));
		Obj("UI Root/farewell", typeof(BoxCollider), typeof(FarewellButton));
		Obj("UI Root/japariBus", typeof(BoxCollider), typeof(JapariBusButton));
		Obj("UI Root/equipSale", typeof(BoxCollider), typeof(EquipSaleButton));
		EquipButton equip = Obj("UI Root/equip", typeof(BoxCollider), typeof(EquipButton)).GetComponent<EquipButton>();
		Field(equip, "_equipAccessoryButton", Hidden("UI Root/equipAccessory", typeof(BoxCollider), typeof(EquipButton)));
		Field(Obj("UI Root/equipAccessory").GetComponent<EquipButton>(), "_buttonType", EquipButton.equipType.Accessory);
		Field(equip, "_equipCostumeButton", Hidden("UI Root/equipCostume", typeof(BoxCollider), typeof(EquipButton)));
		Field(Obj("UI Root/equipCostume").GetComponent<EquipButton>(), "_buttonType", EquipButton.equipType.Costume);
		Field(equip, "_saleButton", Obj("UI Root/equipSale"));
		Field(equip, "_busButton", Obj("UI Root/japariBus"));
	}

	// The party screen in the mode PartyData.Scene names: the deck (Organization, Change) or the box list (BuildUp, Farewell,
	// LimitBreak) with its sort and filter popups. Panels are made from the CharacterPanel prefab under UI Root or ScrollView/Character.
	static void PartyOrganizaationScene()
	{
		UiRoot();
		PartySceneManager manager = Obj("CharacterManager", typeof(PartySceneManager)).GetComponent<PartySceneManager>();
		if (NewPrefab("PartyCommon/Prefabs/CharacterPanel", out manager._characterPanel))
		{
			GameObject panel = manager._characterPanel;
			foreach (Type t in new[] { typeof(UI2DSprite), typeof(UIButton), typeof(BoxCollider), typeof(StatusPanelInit) }) panel.AddComponent(t);
			foreach (string part in new[] { "Frame", "Character", "ElementIcon", "Specific", "StatusIcon", "StatusBtn/Label" }) Part(panel, part, typeof(UI2DSprite));
			Part(panel, "StatusBtn", typeof(UI2DSprite), typeof(BoxCollider), typeof(StatusBtn));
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
				Field(Part(filter, "Buttons/" + page, typeof(UI2DSprite), typeof(BoxCollider), typeof(FilterButtonsOpenBtn)).GetComponent<FilterButtonsOpenBtn>(), "_buttons", Part(filter, page + "Buttons"));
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
		Field(Obj("UI Root/Bg/CharacterProfile/MortionViewer", typeof(CharacterStatusAnimationControl)).GetComponent<CharacterStatusAnimationControl>(), "labelSprites", new Sprite[7]);
		Obj("UI Root/Balloon", typeof(CharacterStatusBalloon));
		foreach (string call in new[] { "Affinitys/Affinity1", "Affinitys/Affinity2", "Affinitys/Affinity3", "Nocturnal", "RadarChart" })
			Obj("UI Root/Root/CharacterStatus/" + call, typeof(BoxCollider), typeof(CharacterStatusCallBalloon));
		Obj("UI Root/Root/CharacterStatus/Friendship", typeof(CharacterStatusFriendship));
		Obj("UI Root/Root/CharacterStatus/ButtonFavorites", typeof(UI2DSprite), typeof(UIButton), typeof(BoxCollider), typeof(CharacterProtectButton));
		Obj("UI Root/Root/CharacterStatus/Equip/Accessory", typeof(BoxCollider), typeof(EquipOpenButton));
		Field(Obj("UI Root/Root/CharacterStatus/Equip/Body", typeof(BoxCollider), typeof(EquipOpenButton)).GetComponent<EquipOpenButton>(), "equipType", EquipOpenButton.EquipType.Costume);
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
	static void JapariBusScene() { UiRoot(); Obj("UI Root", typeof(JapariBusControl)); }
	static void EquipListScene() { UiRoot(); Obj("UI Root", typeof(EquipListControl)); }
	static void EquipScene() { UiRoot(); Obj("UI Root", typeof(EquipControl)); }
	static void EquipAccessoryScene() { UiRoot(); Obj("UI Root", typeof(EquipAccessoryControl)); }
	static void EquipCostumeScene() { UiRoot(); Obj("UI Root", typeof(EquipCostumeControl)); }
	static void EquipSaleScene() { UiRoot(); Obj("UI Root", typeof(EquipSaleControl)); }
	static void ScoutScene() { UiRoot(); Obj("ScoutManager", typeof(ScoutSceneManager)); }
	static void ScoutResultScene() { UiRoot(); Obj("ScoutResultManager", typeof(ScoutResultManager)); }
	static void ShopScene() { UiRoot(); Obj("UI Root", typeof(ShopControl)); }
	static void PresentBoxScene() { UiRoot(); Obj("PresentBoxManager", typeof(PresentBoxManager)); }
	static void MissionScene() { UiRoot(); Obj("UI Root", typeof(MissionControl)); }
	static void LevelMissionScene() { UiRoot(); Obj("UI Root", typeof(LevelMissionControl)); }
	static void FriendScene() { UiRoot(); Obj("FriendManager", typeof(FriendSceneManager)); }
	static void MenuScene() { UiRoot(); Obj("UI Root", typeof(MenuButtonControl)); }
	static void ProfileScene() { UiRoot(); Obj("UI Root", typeof(ProfileControl)); }
	static void DictionaryScene() { UiRoot(); Obj("UI Root", typeof(DictionaryControl)); }
	static void GroupCatalogScene() { UiRoot(); Obj("UI Root", typeof(GroupSelectControl)); }
	static void AccessoryCatalogScene() { UiRoot(); Obj("UI Root", typeof(AccessoryCatalogControl)); }
	static void ItemCatalogScene() { UiRoot(); Obj("UI Root", typeof(ItemCtalogManager)); }
	static void StoryReminiscenceScene() { UiRoot(); Obj("UI Root", typeof(StoryReminiscenceControl)); }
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
}
