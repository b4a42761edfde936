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
