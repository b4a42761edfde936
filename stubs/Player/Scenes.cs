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
	static void PresentBoxScene() { UiRoot(); Obj("PresentBoxManager", typeof(PresentBoxManager)); }
	static void MissionScene() { UiRoot(); Obj("UI Root", typeof(MissionControl)); }
	static void LevelMissionScene() { UiRoot(); Obj("UI Root", typeof(LevelMissionControl)); }
	// Friends: the lists (friends, requests sent, requests received) and the search by ID under the tabs; each row is a copy of
	// the friend panel prefab and opens the friend's window. UI Root is written out: what the code looks for and is not there stays null.
	static void FriendScene()
	{
		UiRoot();
		const string panel = "FriendScene/Prefabs/FriendPanel";
		Prefab(panel, "", typeof(UI2DSprite), typeof(FriendPopupOpenButton));
		Prefab(panel, "RequestButton", typeof(UI2DSprite), typeof(FriendRequestButton)).SetActive(false);
		Prefab(panel, "RequestCancelButton", typeof(FriendRequestCancelButton)).SetActive(false);
		Prefab(panel, "NoticaApproveButton", typeof(FriendNoticeApproveButton)).SetActive(false);
		Prefab(panel, "NoticaRejectButton", typeof(FriendNoticeRejectButton)).SetActive(false);
		Prefab(panel, "New").SetActive(false);
		Obj("FriendManager", typeof(FriendSceneManager)).GetComponent<FriendSceneManager>()._friendPanel = Resources.Load<GameObject>(panel);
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
		GameObject search = Obj("UI Root/SearchInputWindow/FriendID/SearchButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(UIButton), typeof(FriendSearchButton));
		search.GetComponent<UIButton>().tweenTarget = search;
		Hidden("UI Root/FriendWindow");
		Obj("UI Root/FriendWindow/Window/RemoveButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(FriendRemoveButton));
		Obj("UI Root/FriendWindow/Window/FriendKizuna", typeof(FriendKizunaControl));
		Obj("UI Root/FriendWindow/Window/CloseButton", typeof(BoxCollider), typeof(FriendPopupCloseButton));
		Obj("FooterRoot/UIFooter/FriendScene/New");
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
		foreach (string button in new[] { "Dictionary", "Profile", "Group", "FriendsInvitation", "ItemCatalog", "SerialCode", "StoryReminiscence", "ADV1" })
			Obj("UI Root/Main_Button_List/" + button, typeof(BoxCollider), typeof(MenuTransitionControl));
		foreach (string button in new[] { "Option", "Acceptable", "Help", "PrivacyPolicy", "Information", "ActOnSettlement", "Takeover", "ActOnSpecified" })
			Obj("UI Root/Setting_Button_List/" + button, typeof(BoxCollider), typeof(MenuTransitionControl));
		Obj("UI Root/Setting_Button_List").SetActive(false);
		Obj("UI Root/WebviewPanel");
		// options: volumes, sound on/off, push notice switches (each switch's buttons are a pair), back (SetOption)
		foreach (string volume in new[] { "BGM", "SE", "Voice" }) Obj("OptionRoot/Option/" + volume + "/Button", typeof(BoxCollider), typeof(SoundControl));
		foreach (string sound in new[] { "btn_on", "btn_off" })
		{
			GameObject button = Obj("OptionRoot/Option/Sound/" + sound, typeof(BoxCollider), typeof(UI2DSprite), typeof(UIButton), typeof(SoundControl));
			button.GetComponent<UIButton>().tweenTarget = button;
		}
		foreach (var notice in new[] { (NoticeControl.NOTICE_TYPE.Ap, 2), (NoticeControl.NOTICE_TYPE.Raid, 3), (NoticeControl.NOTICE_TYPE.Trigger, 2) })
		{
			NoticeControl[] pair = new NoticeControl[notice.Item2];
			for (int i = 0; notice.Item2 > i; i++)
			{
				pair[i] = Obj("OptionRoot/Option/Notice/" + notice.Item1 + "/" + (NoticeControl.NOTICE_SWITCH)i, typeof(BoxCollider), typeof(UI2DSprite), typeof(NoticeControl)).GetComponent<NoticeControl>();
				Set(pair[i], "_buttonType", notice.Item1);
				Set(pair[i], "_buttonSwitchType", (NoticeControl.NOTICE_SWITCH)i);
				Set(pair[i], "_ButtonOnSprite", Resources.Load<Sprite>("Common/Button/btn_small_1"));
				Set(pair[i], "_ButtonOffSprite", Resources.Load<Sprite>("Common/Button/btn_small_5"));
			}
			foreach (NoticeControl button in pair) Set(button, "_pairButtons", pair.Where(other => other != button).ToArray());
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
		Set(Obj("TakeOverRoot/TakeOver/ScrollView/DoneButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(TakeoverDoneButton)).GetComponent<TakeoverDoneButton>(),
			"_font", Prefab("MenuScene/Prefabs/Font", "", typeof(UILabel)));
		Obj("TakeOverRoot/TakeOver/BackButton", typeof(BoxCollider), typeof(TakeoverBackBtn));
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
		Prefab("DictionaryScene/Prefabs/CharacterIcon", "", typeof(UI2DSprite));
		Obj("DictionaryControl", typeof(DictionaryControl)).GetComponent<DictionaryControl>()._characterIcon = Resources.Load<GameObject>("DictionaryScene/Prefabs/CharacterIcon");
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
		GameObject view = Obj("GroupPopupRoot/GroupPopup/IconButton", typeof(BoxCollider), typeof(UI2DSprite), typeof(UIButton), typeof(GroupViewChangeButton));
		view.GetComponent<UIButton>().tweenTarget = view;
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(MenuBackButton));
	}

	// The accessory catalog: the equip tab (take one or all off) and the sale tab (select, unselect, sell: AccessorySale), sorted by
	// the sort window; a row per accessory.
	static void AccessoryCatalogScene()
	{
		UiRoot();
		const string panel = "AccessoryCatalogScene/Prefabs/AccessoryPanel";
		Prefab(panel, "", typeof(BoxCollider), typeof(SalePanel));
		Prefab(panel, "Equip/RemoveButton", typeof(BoxCollider), typeof(AcceEquipRemoveBtn));
		Prefab(panel, "Sale/Count/Label", typeof(UILabel));
		foreach (string mark in new[] { "Sale/Mask", "Sale/Count" }) Prefab(panel, mark).SetActive(false);
		Obj("AccessoryCatalogControl", typeof(AccessoryCatalogControl)).GetComponent<AccessoryCatalogControl>()._panel = Resources.Load<GameObject>(panel);
		Obj("UI Root/Tab/Equip/Mask", typeof(BoxCollider), typeof(AccessoryTabControl)).SetActive(false);
		Obj("UI Root/Tab/Sale/Mask", typeof(BoxCollider), typeof(AccessoryTabControl));
		Obj("UI Root/AccessoryNum/Num", typeof(UILabel));
		Obj("UI Root/AccessoryNum/Max", typeof(UILabel));
		Obj("UI Root/EquipObjects/RemoveAll", typeof(BoxCollider), typeof(UIButton), typeof(AcceEquipAllRemoveBtn));
		Obj("UI Root/SaleObjects/SelectSaleBtn", typeof(BoxCollider), typeof(UI2DSprite), typeof(UIButton), typeof(SelectRemoveBtn));
		Obj("UI Root/SaleObjects/SaleBtn", typeof(BoxCollider), typeof(UI2DSprite), typeof(UIButton), typeof(SaleBtn));
		Obj("UI Root/ScrollPanel/ScrollView/Grid", typeof(UIGrid));
		Obj("UI Root/ScrollPanel/ScrollBar/Bar", typeof(CommonScrollBar));
		Obj("UI Root/SortWindow", typeof(BoxCollider), typeof(AccessorySortBtn));
		Obj("UI Root/SortWindow/SortLabel", typeof(UILabel));
		Obj("SortPanel", typeof(SortManager));
		foreach (SortManager.AccessorySortType sort in Enum.GetValues(typeof(SortManager.AccessorySortType)).Cast<SortManager.AccessorySortType>().Skip(1))
			Obj("SortPanel/SortWindow/Buttons/" + (int)sort, typeof(BoxCollider), typeof(UI2DSprite), typeof(AccessorySortPanelBtn));
		Obj("SortPanel/SortWindow").SetActive(false);
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(MenuBackButton));
		foreach (GameObject button in new[] { Obj("UI Root/EquipObjects/RemoveAll"), Obj("UI Root/SaleObjects/SelectSaleBtn"), Obj("UI Root/SaleObjects/SaleBtn") })
			button.GetComponent<UIButton>().tweenTarget = button;
	}

	// The item catalog: a window per item the player holds (the kirakira's with its detail button).
	static void ItemCatalogScene()
	{
		UiRoot();
		Prefab("ItemCatalogScene/Prefabs/ItemWindow", "DetailButton", typeof(BoxCollider), typeof(DetailButton));
		Obj("ItemCatalogManager", typeof(ItemCtalogManager)).GetComponent<ItemCtalogManager>()._itemWindow = Resources.Load<GameObject>("ItemCatalogScene/Prefabs/ItemWindow");
		Obj("UI Root/ItemCatalog/ScrollView/Grid");
		Obj("UI Root/ItemCatalog/ScrollBar/Bar", typeof(CommonScrollBar));
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(MenuBackButton));
	}

	// Story reminiscence (StoryProgress): a tab per kind (story, character, group, event); a chapter opens its episodes, an episode
	// plays its scenario (StoryScene).
	static void StoryReminiscenceScene()
	{
		UiRoot();
		Prefab("StoryReminiscenceScene/Prefabs/ChapterPanel", "", typeof(BoxCollider), typeof(ChapterTap));
		Prefab("StoryReminiscenceScene/Prefabs/DetailPanel", "", typeof(BoxCollider), typeof(PlayAdv));
		StoryReminiscenceControl control = Obj("StoryReminiscenceControl", typeof(StoryReminiscenceControl)).GetComponent<StoryReminiscenceControl>();
		control._storyChapterPanel = Resources.Load<GameObject>("StoryReminiscenceScene/Prefabs/ChapterPanel");
		control._detailChapterPanel = Resources.Load<GameObject>("StoryReminiscenceScene/Prefabs/DetailPanel");
		foreach (string list in new[] { "StoryChapter", "CharaChapter", "GroupChapter", "EventChapter", "DetailChapter" })
		{
			Obj(list + "Root/" + list + "Parent/ScrollView/Grid", typeof(UIGrid));
			Obj(list + "Root/" + list + "Parent/ScrollView", typeof(UIPanel));
			Obj(list + "Root/" + list + "Parent/ScrollBar/Bar", typeof(CommonScrollBar));
		}
		for (int i = 1; 4 >= i; i++) Obj("UI Root/TabList/" + i + "/mask", typeof(BoxCollider), typeof(StoryReminiscenceTabControl));
		Obj("UI Root/BackButton", typeof(BoxCollider), typeof(StoryReminiscenceSceneBackKey));
	}

	// A serialized private field, as the scene file sets it.
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	// A prefab (an asset outside the scene, as Resources.Load gives it) or an object below it, with the components it lacks.
	static GameObject Prefab(string path, string child = "", params Type[] components)
	{
		GameObject go = Resources.Load<GameObject>(path);
		if (child != "") go = go.transform.Find(child).gameObject;
		foreach (Type t in components) if (!go.GetComponents<Component>().Any(c => c.GetType() == t)) go.AddComponent(t);
		return go;
	}
	static void ChangeScene() { UiRoot(); Obj("UI Root", typeof(global::ChangeScene)); }
	static void KemolutionScene() { UiRoot(); Obj("KemolutionManager", typeof(KemolutionManager)); }
}
