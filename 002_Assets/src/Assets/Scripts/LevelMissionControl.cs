/*
 * Builds and runs the level-mission screen. On Start, loadParamSet reads MissionWindowData.txt to
 * lay out the frame pieces, the scroll view and the scroll bar, and to create the tab buttons with
 * their per-tab sprites. It then reads Achievement.txt to build the achievement-rate widgets, and
 * loadResources collects the sprites shared by every panel. Refresh then requests mission
 * progress, and its success callback, initLevelMissionList, updates the tab visuals and calls
 * Init. Init filters UserData.levelMissionList by the selected tab, orders it through a SortedList
 * key and creates one panel per mission through addMissionPanel. A tab click goes through
 * tabSelect and changeTab, which rebuild from the cached list, while drawUpdate rebuilds after a
 * new request; all of these share _selectTab, the per-tab lists indexed by tab number,
 * _levelMissionPanel and _panelDrawPos.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// レベルミッション画面の制御を行うクラスです.
/// </summary>
public class LevelMissionControl : MonoBehaviour
{

	/// <summary>
	/// Local Y of the first panel in the grid; each following panel sits PANEL_RANGE_Y lower,
	/// giving 140, -40, -220 and so on.
	/// </summary>
	private const int PANEL_START_POS_Y = 140;

	/// <summary>
	/// Vertical step between panels, also used for the scroll content height: 5 panels give 5 * 180
	/// = 900.
	/// </summary>
	private const int PANEL_RANGE_Y = 180;

	/// <summary>
	/// Visible list height passed to the scroll bar when the layout file does not supply one;
	/// loadParamSet replaces it with the computed list height.
	/// </summary>
	private const int DEFAULT_BAR_BASE_SIZE = 436;

	/// <summary>
	/// Thickness of the frame border pieces; it is subtracted twice from the screen size and halved
	/// when the edges are centred.
	/// </summary>
	private const int FRAME_SIZE = 32;

	/// <summary>
	/// Tab index 0; on this tab Init shows missions whose daily value is 0.
	/// </summary>
	private const int TAB_NORMAL = 0;

	/// <summary>
	/// Tab index 1; on this tab Init shows missions whose daily value is 1.
	/// </summary>
	private const int TAB_DAILY = 1;

	private const int TAB_EVENT = 2;

	private const int TAB_BINGO = 3;

	/// <summary>
	/// Means no tab filtering in Init; loadParamSet also uses it as "not chosen yet" until the
	/// first created tab takes over.
	/// </summary>
	private const int TAB_ALL = -1;

	/// <summary>
	/// Y position for the next panel; Init resets it and addMissionPanel lowers it after each
	/// panel.
	/// </summary>
	private int _panelDrawPos;

	/// <summary>
	/// Panels currently in the grid; changeTab and drawUpdate destroy them and start a new list,
	/// and its count sets the scroll content height.
	/// </summary>
	private List<GameObject> _levelMissionPanel = new List<GameObject>();

	private GameObject _missionPanel;

	/// <summary>
	/// When this is not TAB_ALL, it indexes the per-tab sprite lists, so it must be an index that
	/// loadParamSet filled.
	/// </summary>
	private int _selectTab;

	/// <summary>
	/// Handed to each panel through setImage; loadResources fills it by position: 4 single sprites,
	/// 3 name bases, 9 menu bases, the reward panel and the clear stamp.
	/// </summary>
	private List<UnityEngine.Sprite> _useImage;

	/// <summary>
	/// Sprite sheet searched by name for the name-base and menu-base sprites.
	/// </summary>
	private Sprite[] _status_name_obj;

	private List<Sprite> _tabSprites = new List<Sprite>();

	private List<Sprite> _tabMaskSprites = new List<Sprite>();

	private List<Sprite> _tabIconSprites = new List<Sprite>();

	/// <summary>
	/// Local position given to _iconObj when the tab is selected; it is zero for tabs without an
	/// icon.
	/// </summary>
	private List<Vector3> _tabIconPositions = new List<Vector3>();

	/// <summary>
	/// When the selected tab's entry here is null, addMissionPanel leaves the panel skin untouched,
	/// even if the other per-tab sprites exist.
	/// </summary>
	private List<Sprite> _tabPanelSprites = new List<Sprite>();

	private List<Sprite> _itemImageBaseSprites = new List<Sprite>();

	private List<Sprite> _missionNameSprites = new List<Sprite>();

	private List<Sprite> _conditionsWindowSprites = new List<Sprite>();

	private List<Sprite> _rewardWindowSprites = new List<Sprite>();

	/// <summary>
	/// Scroll view position saved from the layout; Init moves the view back here after each
	/// rebuild.
	/// </summary>
	private int _scrollViewOffsetX;

	private int _scrollViewOffsetY;

	/// <summary>
	/// Visible list height handed to CommonScrollBar.settingScrollBar.
	/// </summary>
	private int _barBaseSize;

	[SerializeField]
	private Transform _tabParent;

	/// <summary>
	/// One entry per tab index, null for a tab line marked "N"; each tab object is named after its
	/// index, and tabSelect parses that name back.
	/// </summary>
	private List<GameObject> _tabList = new List<GameObject>();

	/// <summary>
	/// Filled only when a common mask sprite exists, with one mask per created tab.
	/// </summary>
	private List<GameObject> _tabMaskList = new List<GameObject>();

	/// <summary>
	/// Clear icon per tab index, null for an absent tab or when the layout gives no icon.
	/// </summary>
	private List<GameObject> _tabClearIconList = new List<GameObject>();

	/// <summary>
	/// Receives an entry only where a clear icon is created.
	/// </summary>
	private List<UILabel> _tabClearNumList = new List<UILabel>();

	/// <summary>
	/// When this is set, unselected tabs show an overlay child. When it is null, unselected tabs
	/// switch to their own sprite from _tabMaskSprites.
	/// </summary>
	private Sprite _tabMaskSprite;

	[SerializeField]
	private UI2DSprite _iconObj;

	[SerializeField]
	private MissionAllGetButton _allGetButton;

	/// <summary>
	/// Label that shows the rate; it stays null when Achievement.txt has no "Num" text row.
	/// </summary>
	private GameObject AchievementLabel;

	/// <summary>
	/// Text column of the "Num" row, appended after the whole-number rate; a rate of 87.9 with a
	/// suffix "%" shows "87%".
	/// </summary>
	private string AchievementEscapement = string.Empty;

	// Use this for initialization
	private void Start()
	{
		// This order is required: the tabs, _selectTab and _useImage must exist before Refresh's
		// callback builds the panels.
		loadParamSet();
		loadResources();
		Refresh();
	}

	private void loadParamSet()
	{
		_scrollViewOffsetX = 0;
		_scrollViewOffsetY = 0;
		_barBaseSize = DEFAULT_BAR_BASE_SIZE;
		// Defaults are set first, so an empty or short file still leaves usable values, with no
		// tab filtering.
		_selectTab = TAB_ALL;

		string csv = ResourceManager.loadSenarioScript("mission/ui/MissionWindowData.txt");
		if (0 < csv.Length) {
			string[] spritLine = csv.Split('\n');
			// With fewer than three lines the whole method returns, which also skips the
			// Achievement.txt section below.
			if (3 > spritLine.Length) {
				return;
			}

			// 画面サイズ比と中心位置の計算
			string[] strData = spritLine[0].Split(',');
			// By use, these four values are the left, top, right and bottom margins: the first and
			// third set the width, and the second and fourth set the height.
			int frameUpperLeft = int.Parse(strData[0]);
			int frameUpper = int.Parse(strData[1]);
			int frameUpperRight = int.Parse(strData[2]);
			int frameLeft = int.Parse(strData[3]);
			// Assumes a 960x640 screen with its origin at the centre. With margins 10,20,10,30
			// this gives width 960-10-10-64 = 876, height 640-20-30-64 = 526, centre X 0 and
			// centre Y (30-20)/2 = 5.
			int frameSizeX = 960 - frameUpperLeft - frameUpperRight - FRAME_SIZE * 2;
			int frameSizeY = 640 -  frameUpper - frameLeft - FRAME_SIZE * 2;
			int frameCenterX = (frameUpperLeft - frameUpperRight) / 2;
			int frameCenterY = (frameLeft - frameUpper) / 2;
			// Each edge piece is centred FRAME_SIZE/2 inside its margin; with a top margin of 20,
			// the top row sits at 320-16-20 = 284.
			int frameUpperPos = 640 / 2 - FRAME_SIZE / 2 - frameUpper;
			int frameBottomPos = -640 / 2 + FRAME_SIZE / 2 + frameLeft;
			int frameLeftPos = -960 / 2 + FRAME_SIZE / 2 + frameUpperLeft;
			int frameRightPos = 960 / 2 - FRAME_SIZE / 2 - frameUpperRight;
			// Corner pieces keep their own size; below, only the stretched dimension of the edge
			// and centre pieces is set.
			GameObject.Find("UI Root/UIFrame/top_left").transform.localPosition = new Vector3(frameLeftPos,
				frameUpperPos, 0);
			GameObject.Find("UI Root/UIFrame/top").transform.localPosition = new Vector3(frameCenterX,
				frameUpperPos, 0);
			GameObject.Find("UI Root/UIFrame/top_right").transform.localPosition = new Vector3(frameRightPos,
				frameUpperPos, 0);
			GameObject.Find("UI Root/UIFrame/left").transform.localPosition = new Vector3(frameLeftPos,
				frameCenterY, 0);
			GameObject.Find("UI Root/UIFrame/center").transform.localPosition = new Vector3(frameCenterX,
				frameCenterY, 0);
			GameObject.Find("UI Root/UIFrame/right").transform.localPosition = new Vector3(frameRightPos,
				frameCenterY, 0);
			GameObject.Find("UI Root/UIFrame/bottom_left").transform.localPosition = new Vector3(frameLeftPos,
				frameBottomPos, 0);
			GameObject.Find("UI Root/UIFrame/bottom").transform.localPosition = new Vector3(frameCenterX,
				frameBottomPos, 0);
			GameObject.Find("UI Root/UIFrame/bottom_right").transform.localPosition = new Vector3(frameRightPos,
				frameBottomPos, 0);
			GameObject.Find("UI Root/UIFrame/top").GetComponent<UIWidget>().width = frameSizeX;
			GameObject.Find("UI Root/UIFrame/left").GetComponent<UIWidget>().height = frameSizeY;
			GameObject.Find("UI Root/UIFrame/center").GetComponent<UIWidget>().width = frameSizeX;
			GameObject.Find("UI Root/UIFrame/center").GetComponent<UIWidget>().height = frameSizeY;
			GameObject.Find("UI Root/UIFrame/right").GetComponent<UIWidget>().height = frameSizeY;
			GameObject.Find("UI Root/UIFrame/bottom").GetComponent<UIWidget>().width = frameSizeX;

			// ミッションリストの描画位置セット
			strData = spritLine[1].Split(',');
			// The list offsets are added to the frame margins, so a frame left margin of 10 plus
			// an offset of 40 puts the list 50 units from the screen edge.
			int decoFrameUpperLeft = int.Parse(strData[0]) + frameUpperLeft;
			int decoFrameUpper = int.Parse(strData[1]) + frameUpper;
			int decoFrameUpperRight = int.Parse(strData[2]) + frameUpperRight;
			int decoFrameBottom = int.Parse(strData[3]) + frameLeft;
			// Unlike the frame size, FRAME_SIZE is not subtracted here.
			int decoFrameSizeX = 960
				- decoFrameUpperLeft - decoFrameUpperRight;
			int decoFrameSizeY = 640
				- decoFrameUpper - decoFrameBottom;
			int decoFrameCenterX = (decoFrameUpperLeft - decoFrameUpperRight) / 2;
			int decoFrameCenterY = (decoFrameBottom - decoFrameUpper) / 2;

			GameObject scrollViewObj = GameObject.Find(
					"LevelMissionRoot/LevelMissionParent/ScrollView");
			// The clip region is centred on the panel's own origin, and the panel is then moved to
			// the list centre.
			scrollViewObj.GetComponent<UIPanel>().baseClipRegion = new Vector4(
					0, 0, decoFrameSizeX, decoFrameSizeY);
			scrollViewObj.transform.localPosition
				= new Vector3(decoFrameCenterX, decoFrameCenterY, 0);
			Debug.Log("scrollViewY = " + decoFrameCenterY);
			// Saved because dragging moves the panel transform; Init restores these values when it
			// rebuilds.
			_scrollViewOffsetX = decoFrameCenterX;
			_scrollViewOffsetY = decoFrameCenterY;
			// The grid's top sits 100 units below the top of the clip area, and panels start at
			// PANEL_START_POS_Y inside it.
			scrollViewObj.transform.FindChild("Grid").localPosition = new Vector3(0, decoFrameSizeY/2-100, 0);

			_barBaseSize = decoFrameSizeY;

			// スクロールバーの描画位置セット
			strData = spritLine[2].Split(',');
			int scrollBarSizeX = int.Parse(strData[1]);
			int scrollBarSizeY = int.Parse(strData[2]);
			GameObject scrollBarObj = GameObject.Find(
					"LevelMissionRoot/LevelMissionParent/ScrollBar");
			// "L" and "R" anchor the bar to the inner edge of that side's margin plus the offsets.
			// Any other value hides the bar, but the repositioning below still runs.
			switch (strData[0]) {
				case "L" :
					// 左につける
					scrollBarObj.SetActive(true);
					// With a left margin of 10 and an offset of 20, X = -480+10+20 = -450.
					scrollBarObj.transform.localPosition
						= new Vector3(-960/2 + frameUpperLeft + scrollBarSizeX,
							frameCenterY + scrollBarSizeY, 0);
					break;

				case "R" :
					// 右につける
					scrollBarObj.SetActive(true);
					scrollBarObj.transform.localPosition
						= new Vector3(960/2 - frameUpperRight + scrollBarSizeX,
							frameCenterY + scrollBarSizeY, 0);
					break;

				default :
					// つけない
					scrollBarObj.SetActive(false);
					break;
			}

			// スクロールバーをリポジショニング
			scrollBarObj.transform.FindChild("Base/Top").localPosition = new Vector3(0, decoFrameSizeY/2-4, 0);
			scrollBarObj.transform.FindChild("Base/Center").localPosition = new Vector3(0, 0, 0);
			scrollBarObj.transform.FindChild("Base/Bottom").localPosition = new Vector3(0, -decoFrameSizeY/2+4, 0);
			scrollBarObj.transform.FindChild("Base/Center").GetComponent<UI2DSprite>().height = decoFrameSizeY-4;

			// Only three-line files reach this test as true, since fewer lines returned earlier;
			// such a layout has no tabs.
			if (3 >= spritLine.Length) {
				_selectTab = TAB_ALL;
			} else {
				// タブ画像取得
				string[] clearIconData = spritLine[3].Split(' ');
				Sprite iconSprite = null;
				if ("N" != clearIconData[1]) {
					iconSprite = ResourceManager.loadSprite(clearIconData[1]);
				}
				string[] tabCommonMasks = spritLine[5].Split(' ');
				_tabMaskSprite = null;
				if ("N" != tabCommonMasks[1]) {
					_tabMaskSprite = ResourceManager.loadSprite(tabCommonMasks[1]);
				}
				List<Vector3> tabPositions = new List<Vector3>();
				for (int i = 6; spritLine.Length > i; i++) {
					strData = spritLine[i].Split(' ');
					if ("N" == strData[1]) {
						tabPositions.Add(new Vector3(0, 0, 0));
						_tabSprites.Add(null);
						_tabMaskSprites.Add(null);
						_tabIconSprites.Add(null);
						_tabIconPositions.Add(new Vector3(0, 0, 0));
						_tabPanelSprites.Add(null);
						_itemImageBaseSprites.Add(null);
						_missionNameSprites.Add(null);
						_conditionsWindowSprites.Add(null);
						_rewardWindowSprites.Add(null);
					} else {
						string[] positions = strData[0].Split(',');
						tabPositions.Add(new Vector3(
								int.Parse(positions[0]),
								int.Parse(positions[1]), 0));
						_tabSprites.Add(ResourceManager.loadSprite(strData[1]));
						// タブごとのマスク画像は
						// タブ共通のマスク画像が取得されていなければ取得する
						if (null == _tabMaskSprite) {
							_tabMaskSprites.Add(ResourceManager.loadSprite(strData[2]));
						} else {
							_tabMaskSprites.Add(null);
						}
						if ("N" == strData[3]) {
							_tabIconSprites.Add(null);
							_tabIconPositions.Add(new Vector3(0, 0, 0));
						} else {
							_tabIconSprites.Add(ResourceManager.loadSprite(strData[3]));
							string[] iconPosition = strData[4].Split(',');
							int x = int.Parse(iconPosition[0]);
							int y = int.Parse(iconPosition[1]);
							_tabIconPositions.Add(new Vector3(x, y, 0));
						}
						if ("N" == strData[5]) {
							_tabPanelSprites.Add(null);
						} else {
							_tabPanelSprites.Add(ResourceManager.loadSprite(strData[5]));
						}
						// 名前欄背景
						if ("N" == strData[6]) {
							_itemImageBaseSprites.Add(null);
						} else {
							_itemImageBaseSprites.Add(ResourceManager.loadSprite(strData[6]));
						}
						// ミッション名
						if ("N" == strData[7]) {
							_missionNameSprites.Add(null);
						} else {
							_missionNameSprites.Add(ResourceManager.loadSprite(strData[7]));
						}
						// 条件
						if ("N" == strData[8]) {
							_conditionsWindowSprites.Add(null);
						} else {
							_conditionsWindowSprites.Add(ResourceManager.loadSprite(strData[8]));
						}
						// 報酬
						if ("N" == strData[9]) {
							_rewardWindowSprites.Add(null);
						} else {
							_rewardWindowSprites.Add(ResourceManager.loadSprite(strData[9]));
						}
					}
				}

				// タブ作成
				for (int i = 0; i < _tabSprites.Count; i++) {
					if (null == _tabSprites[i]) {
						_tabList.Add(null);
						_tabMaskList.Add(null);
						_tabClearIconList.Add(null);
						continue;
					}
					// The first tab that is actually created becomes the initial selection.
					if (_selectTab == TAB_ALL) {
						_selectTab = i;
					}
					// The name carries the tab index so that tabSelect can recover it.
					GameObject tab = new GameObject(i.ToString());
					UI2DSprite tabUiSprite = tab.AddComponent<UI2DSprite>();
					tabUiSprite.depth = 0;
					tabUiSprite.sprite2D = _tabSprites[i];
					tab.transform.parent = _tabParent;
					tab.transform.localScale = new Vector3(1, 1, 1);
					tab.transform.localPosition = tabPositions[i];
					tab.AddComponent<BoxCollider>();
					// With autoResizeBoxCollider on, the collider follows the sprite size set by
					// MakePixelPerfect.
					tabUiSprite.autoResizeBoxCollider = true;
					tabUiSprite.MakePixelPerfect();
					UIButton tabButton = tab.AddComponent<UIButton>();
					// Every button state is white so the button never tints the tab; selection is
					// shown by swapping the sprite or the mask instead.
					tabButton.defaultColor = Color.white;
					tabButton.disabledColor = Color.white;
					tabButton.hover = Color.white;
					tabButton.pressed = Color.white;
					// EventDelegate binds by method name, so renaming tabSelect breaks the click.
					// Its first parameter is set to the tab object, so a click calls
					// tabSelect(tab).
					EventDelegate eventDelegate = new EventDelegate(this, "tabSelect");
					EventDelegate.Parameter eventParam = eventDelegate.parameters[0];
					eventParam.obj = tab;
					tab.GetComponent<UIButton>().onClick.Add(eventDelegate);
					_tabList.Add(tab);

					// マスク作成
					if (null != _tabMaskSprite) {
						GameObject tabMask = new GameObject("Mask");
						UI2DSprite tabMaskUiSprite = tabMask.AddComponent<UI2DSprite>();
						tabMaskUiSprite.depth = 1;
						tabMaskUiSprite.sprite2D = _tabMaskSprite;
						tabMaskUiSprite.MakePixelPerfect();
						tabMask.transform.parent = tab.transform;
						tabMask.transform.localScale = new Vector3(1, 1, 1);
						tabMask.transform.localPosition = new Vector3(0, 0, 0);
						_tabMaskList.Add(tabMask);
					}

					// 達成済みアイコン作成
					if ("N" == clearIconData[1]) {
						_tabClearIconList.Add(null);
					} else {
						GameObject clearIcon = new GameObject("icon");
						GameObject clearNum = new GameObject("num");
						string[] iconPos = clearIconData[0].Split(',');
						int iconX = int.Parse(iconPos[0]);
						int iconY = int.Parse(iconPos[1]);
						string[] numPos = clearIconData[2].Split(',');
						int numX = int.Parse(numPos[0]);
						int numY = int.Parse(numPos[1]);
						int numFontSize = int.Parse(clearIconData[3]);
						string numColor = clearIconData[4];
						string numFont = clearIconData[5];
						UI2DSprite clearIconUiSprite = clearIcon.AddComponent<UI2DSprite>();
						// The number label is drawn at depth 6, over the icon at depth 5.
						clearIconUiSprite.depth = 5;
						clearIconUiSprite.sprite2D = iconSprite;
						clearIconUiSprite.MakePixelPerfect();
						UILabel clearNumLabel = clearNum.AddComponent<UILabel>();
						clearNumLabel.depth = 6;
						clearNumLabel.text = string.Empty;
						clearNumLabel.fontSize = numFontSize;
						clearNumLabel.color = TextUtil.getColorFromText(numColor);
						GameObject font = Resources.Load<GameObject>("Fonts/BMFonts/" + numFont);
						clearNumLabel.bitmapFont = font.GetComponent<UIFont>();
						clearIcon.transform.parent = tab.transform;
						clearIcon.transform.localScale = new Vector3(1, 1, 1);
						clearIcon.transform.localPosition = new Vector3(iconX, iconY, 0);
						clearNum.transform.parent = clearIcon.transform;
						clearNum.transform.localScale = new Vector3(1, 1, 1);
						clearNum.transform.localPosition = new Vector3(numX, numY, 0);
						_tabClearIconList.Add(clearIcon);
						_tabClearNumList.Add(clearNumLabel);
						clearIcon.SetActive(false);
					}
				}
			}
		}

		// 達成率スプライト
		csv = ResourceManager.loadSenarioScript("mission/ui/Achievement.txt");
		if (0 < csv.Length) {
			string[] spritLine = csv.Split('\n');
			GameObject achievementWindow = null;
			GameObject achievementFont = Resources.Load<GameObject>("Fonts/BMFonts/Humming_B_fuchi");
			for (int i = 0; i < spritLine.Length; i++) {
				Debug.Log("spritLine[i]:" + spritLine[i]);
				string[] Achievementplace = spritLine[i].Split(',');
				GameObject achievementObject = null;
				// InvariantCulture makes "1.5" parse the same on devices whose locale uses a
				// decimal comma.
				Vector3 postion = new Vector3(float.Parse(Achievementplace[2], CultureInfo.InvariantCulture), float.Parse(Achievementplace[3], CultureInfo.InvariantCulture));

				// Rows of any other type create nothing and are skipped by the null check below.
				switch (Achievementplace[0])
				{
					case "img":
						achievementObject = UtilUI2DSprite.getUI2DSpriteObject(this.transform, ResourceManager.loadSprite(Achievementplace[5]), postion);
						UtilUI2DSprite.setUI2DSpriteDepth(achievementObject, int.Parse(Achievementplace[4]));
					break;
					case "text":
					// Text rows are parented under the last "Window" row, so rows that come before
					// any Window row are skipped.
					if (null == achievementWindow) {
						continue;
					}
						achievementObject = UtilUILabel.getUILabelObject(achievementWindow.transform, Achievementplace[6], postion);
						UtilUILabel.setUILabelDepth(achievementObject, int.Parse(Achievementplace[4]));
						UtilUILabel.setUILabelFont(achievementObject, achievementFont);
						UtilUILabel.setUILabelFontSize(achievementObject, int.Parse(Achievementplace[5]));
						// The "Num" row becomes the live rate label, with a right pivot so the
						// number grows leftward from its position; other text uses a left pivot.
						if ("Num" == Achievementplace[1])
						{
							AchievementLabel = achievementObject;
							AchievementEscapement = Achievementplace[6];
							UtilUILabel.setUILabelPivot(achievementObject, UIWidget.Pivot.Right);
							// The cast truncates, so a rate of 99.9 shows as 99.
							string text = ((int)UserData.levelMissionAchievement).ToString() + AchievementEscapement;
							UtilUILabel.setUILabelText(AchievementLabel, text);
						}
						else
						{
						UtilUILabel.setUILabelPivot(achievementObject, UIWidget.Pivot.Left);
						}
						UtilUILabel.setUILabelPos(achievementObject, postion);
					break;
				}
				if (null != achievementObject) {
					// The object is named after field 1, and that is the name the "Window" and
					// "Icon" checks test.
					achievementObject.name = Achievementplace[1];
					if ("Window" == Achievementplace[1])
					{
						achievementWindow = achievementObject;
					if (100 <= UserData.levelMissionAchievement)
					{
							UtilUI2DSprite.setUI2DSpriteDepth(achievementObject, ResourceManager.loadSprite(Achievementplace[6]));
						}
					}
					// The icon is shown only when the achievement rate is 100 or more. It is set
					// only at load, while Init refreshes just the number.
					if ("Icon" == Achievementplace[1])
					{
						achievementObject.SetActive(false);
					if (100 <= UserData.levelMissionAchievement)
					{
							achievementObject.SetActive(true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Entries are positional, so adding or removing one shifts every later sprite that panels
	/// receive through setImage. Array.Find yields null when no sprite has the name, which keeps
	/// the positions intact.
	/// </summary>
	private void loadResources()
	{
		// おおざっぱにスプライトを取得
		Sprite itemBase = Resources.Load<Sprite>("ShopScene/frm_1");
		Sprite infoBaseList = Resources.Load<Sprite>("AccessoryCatalogScene/info_base_list_1");
		Sprite smallBtn = Resources.Load<Sprite>("Common/Button/btn_small_1");
		Sprite btn13Txt = Resources.Load<Sprite>("Common/Button/Text/btn1_txt13");
		_status_name_obj = Resources.LoadAll<Sprite>("Common/status_name_obj/status_name_obj");
		Sprite panelReward = Resources.Load<Sprite>("MissionScene/mis_panel_rew");
		Sprite clear_stamp = Resources.Load<Sprite>("MissionScene/clear_stamp_L");
		_useImage = new List<Sprite>();
		_useImage.Add(itemBase);
		_useImage.Add(infoBaseList);
		_useImage.Add(smallBtn);
		_useImage.Add(btn13Txt);
		for (int i = 1; i <= 3; i++) {
			// fileNmae is declared inside the loop, so each lambda sees the name built for its own
			// i.
			string fileNmae = "status_win_name_base" + i.ToString();
			_useImage.Add(Array.Find(_status_name_obj,
						(sprite) => sprite.name.Equals(fileNmae)));
		}
		for (int i = 1; i <= 9; i++) {
			string fileNmae = "status_win_menu_base" + i.ToString();
			_useImage.Add(Array.Find(_status_name_obj,
						(sprite) => sprite.name.Equals(fileNmae)));
		}
		_useImage.Add(panelReward);
		_useImage.Add(clear_stamp);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Refresh()
	{
		// The success callback initLevelMissionList builds the list. The error handlers do
		// nothing, so a failed request leaves the screen as it was.
		UserData.missionData = null;

		// ミッション達成進捗を取得.
		WWWKit.WWWClient client = new WWWKit.WWWClient(this);
		client.OnSuccess += initLevelMissionList;
		client.postConnect(GameSettings.ApiType.levelMissionProgress, true);
		client.OnError += error => { };
		client.OnNormalError += normalError => { };
	}

	// Update is called once per frame
	private void Update()
	{

	}

	/// <summary>
	/// Re-selecting the current tab returns before the sound plays. Otherwise the panels are
	/// destroyed and rebuilt from the cached UserData.levelMissionList without a new request.
	/// </summary>
	private void changeTab(int selectTab)
	{
		if (_selectTab == selectTab) {
			return;
		}
		_selectTab = selectTab;

		SoundSwitchManager.playSE(SoundManager.SE.DONE);
		for (int i = 0; i < _levelMissionPanel.Count; i++) {
			NGUITools.Destroy(_levelMissionPanel[i]);
		}
		_levelMissionPanel = new List<GameObject>();

		initLevelMissionList();
	}

	/// <summary>
	/// Runs after a successful progress request and on every tab change. It restyles the tabs,
	/// rebuilds the panels through Init and may open the empty-list and tutorial dialogs.
	/// </summary>
	public void initLevelMissionList() {
		// タブ表示の更新
		for (int i = 0; i < _tabList.Count; i++) {
			if (null == _tabList[i]) {
				continue;
			}
			// The selected tab shows its own sprite and moves _iconObj to that tab's icon. An
			// unselected tab either shows the overlay mask or switches to its per-tab mask sprite.
			if (_selectTab == i) {
				_tabList[i].GetComponent<UI2DSprite>().sprite2D = _tabSprites[i];
				_tabList[i].GetComponent<UIButton>().normalSprite2D = _tabSprites[i];
				_iconObj.sprite2D = _tabIconSprites[i];
				_iconObj.MakePixelPerfect();
				_iconObj.transform.localPosition = _tabIconPositions[i];
				if (null != _tabMaskSprite) {
					_tabMaskList[i].SetActive(false);
				}
			} else {
				if (null != _tabMaskSprite) {
					_tabList[i].GetComponent<UI2DSprite>().sprite2D = _tabSprites[i];
					_tabList[i].GetComponent<UIButton>().normalSprite2D = _tabSprites[i];
					_tabMaskList[i].SetActive(true);
				} else {
					_tabList[i].GetComponent<UI2DSprite>().sprite2D = _tabMaskSprites[i];
					_tabList[i].GetComponent<UIButton>().normalSprite2D = _tabMaskSprites[i];
				}
			}
			_tabList[i].GetComponent<UI2DSprite>().autoResizeBoxCollider = true;
			_tabList[i].GetComponent<UI2DSprite>().MakePixelPerfect();
		}

		// An empty list opens a dialog whose OK posts a Home request and loads HomeScene on
		// success; Init still runs while the dialog is open.
		if (UserData.levelMissionList.Count == 0) {
			string text = "ミッションが存在しません。" + "\n" + "ホームへ戻ります。";
			CommonDialog.OpenFromText(text, "OK", () => {
					WWWKit.WWWClient client = new WWWKit.WWWClient(this);
					client.OnSuccess += delegate () {
						SceneTransitionManager.LoadLevel("HomeScene", true, true, true);
						};
					client.postConnect(GameSettings.ApiType.Home, true);
				});
		}

		Init();

		// The NotMission placeholder shows when no panel was created, for example when every
		// mission on the tab has status 2; the scroll bar is then given a content height of 0.
		if (_levelMissionPanel.Count != 0) {
			GameObject notMission = GameObject.Find("UI Root").transform.FindChild("NotMission").gameObject;
			notMission.SetActive(false);
		} else {
			GameObject notMission = GameObject.Find("UI Root").transform.FindChild("NotMission").gameObject;
			notMission.SetActive(true);
			CommonScrollBar commonScroll = GameObject.Find("LevelMissionRoot/LevelMissionParent/ScrollBar/Bar").GetComponent<CommonScrollBar>();
			commonScroll.setScrollViewPath("LevelMissionRoot/LevelMissionParent/ScrollView");
			commonScroll.settingScrollBar(_levelMissionPanel.Count * PANEL_RANGE_Y, _barBaseSize);
		}

		// ミッション初回操作チュートリアル.
		string tutorialKey = "first_mission";
		int tutorialVer = 1;
		if (tutorialVer > PlayerPrefs.GetInt(tutorialKey, 0)) {
			System.Action action = delegate () {
				PlayerPrefs.SetInt(tutorialKey, tutorialVer);
			};
			string text = "〜ミッションについて〜"
					+ "\n" + "\n" + "[fccc00]ミッション[-]をクリアすると、[fccc00]"
					+ "ジャパリコイン" + "[-]や[fccc00]" + "ゴールド" + "[-]などの"
					+ "報酬を得ることができます。"
					+ "\n" + "ミッションをクリアする度に、新たなミッションが出現します。"
					+ "より多くのミッションをクリアし、[fccc00]コンプリート[-]を目指しましょう。";
			CommonDialog.OpenFromTextLargeAlignment(text, "OK", NGUIText.Alignment.Left, action);
		}
	}

	private void Init()
	{
		// ポップアップ配置位置
		_panelDrawPos = PANEL_START_POS_Y;
		GameObject scrollObj = GameObject.Find("LevelMissionRoot/LevelMissionParent/ScrollView/Grid").gameObject;
		_missionPanel = (GameObject)Resources.Load("MissionScene/Prefabs/LevelMissionPanel");
		// すべて達成したか判定
		bool isNotAllClear = false;
		// 達成ミッション数計算用リスト
		List<int> clearMissionNum = new List<int>();
		// One counter per tab slot, but only slots 0 and 1 are counted, chosen by the daily value.
		for (int i = 0; i < _tabClearIconList.Count; i++) {
			clearMissionNum.Add(0);
		}

		SortedList<string, int> sortedList = new SortedList<string, int>();

		// In tab mode, a mission with daily 0 appears only on TAB_NORMAL and daily 1 only on
		// TAB_DAILY; other daily values pass on any tab.
		for (int i = 0; i < UserData.levelMissionList.Count; i++) {
			if (_selectTab != TAB_ALL) {
				// 達成ミッション数カウント
				if (UserData.levelMissionList[i].status == 1) {
					isNotAllClear = true;
					if (UserData.levelMissionList[i].daily == 0) {
						clearMissionNum[0]++;
					} else if (UserData.levelMissionList[i].daily == 1) {
						clearMissionNum[1]++;
					}
				}
				// タブで分別
				if (_selectTab != TAB_NORMAL
						&& UserData.levelMissionList[i].daily == 0) {
					continue;
				}
				if (_selectTab != TAB_DAILY
						&& UserData.levelMissionList[i].daily == 1) {
					continue;
				}
			}
			// The key is 9-status in one digit, then sortNo and id in five digits each. Status 1,
			// sortNo 12 and id 345 give "80001200345", and status 0 starts with "9", so higher
			// statuses list first. The order holds while the numbers fit those widths, and a
			// repeated key keeps the later index.
			sortedList[string.Format("{0:0}{1:00000}{2:00000}",
					9 - UserData.levelMissionList[i].status,
					UserData.levelMissionList[i].sortNo,
					UserData.levelMissionList[i].id)] = i;
		}
		if (_selectTab != TAB_ALL) {
			// A tab's clear icon is hidden when its count is 0; otherwise the icon shows the
			// count.
			for (int i = 0; i < _tabClearNumList.Count; i++) {
				if (clearMissionNum[i] == 0) {
					_tabClearIconList[i].SetActive(false);
				} else {
					_tabClearIconList[i].SetActive(true);
					_tabClearNumList[i].text = "" + clearMissionNum[i];
				}
			}
		}

		// SortedList enumerates in ascending key order, and addMissionPanel skips missions with
		// status 2.
		foreach (KeyValuePair<string, int> pair in sortedList) {
			addMissionPanel(pair.Value);
		}
		if (isNotAllClear) {
			setNoClearItem(false);
		} else {
			setNoClearItem(true);
		}
		// Reposition runs after all panels are added. The SpringPanel is disabled so it stops
		// moving the view, and the position and clipOffset are then reset together to show the top
		// of the list.
		scrollObj.GetComponent<UIGrid>().Reposition();
		GameObject scrollViewObj = GameObject.Find("LevelMissionRoot/LevelMissionParent/ScrollView").gameObject;
		if (scrollViewObj.GetComponent<SpringPanel> ()) {
			scrollViewObj.GetComponent<SpringPanel> ().enabled = false;
		}
		scrollViewObj.transform.localPosition = new Vector3(_scrollViewOffsetX, _scrollViewOffsetY, 0);
		scrollViewObj.GetComponent<UIPanel>().clipOffset = Vector2.zero;

		// Updates the rate label with the value from the latest progress response.
		if (null != AchievementLabel) {
			string text = ((int)UserData.levelMissionAchievement).ToString() + AchievementEscapement;
			UtilUILabel.setUILabelText(AchievementLabel, text);
		}
	}

	/// <summary>
	/// 一覧にパネルを追加描画します.
	/// </summary>
	public void addMissionPanel(int index)
	{
		// A mission with status 2 creates no panel and does not advance _panelDrawPos.
		if (UserData.levelMissionList [index].status == 2) {
			return;
		}
		if (null == _missionPanel) {
			_missionPanel = (GameObject)Resources.Load("MissionScene/Prefabs/LevelMissionPanel");
		}
		GameObject scrollObj = GameObject.Find("LevelMissionRoot/LevelMissionParent/ScrollView/Grid").gameObject;
		GameObject missionPanel = NGUITools.AddChild(scrollObj, _missionPanel);
		missionPanel.GetComponent<LevelMissionPanelInit>().setImage(_useImage);
		missionPanel.GetComponent<LevelMissionPanelInit>().setLevelMissionData(UserData.levelMissionList[index]);
		// The name is the status followed by the five-digit id, so status 1 and id 345 give
		// "100345".
		missionPanel.name = string.Format("{0:0}{1:00000}", UserData.levelMissionList[index].status, UserData.levelMissionList[index].id);
		missionPanel.transform.localPosition = new Vector3(0, _panelDrawPos, 0);
		_panelDrawPos -= PANEL_RANGE_Y;
		_levelMissionPanel.Add(missionPanel);
		GameObject itemIcon = missionPanel.transform.FindChild("ItemImageBase/Icon").gameObject;
		GameObject nameText = missionPanel.transform.FindChild("MissionName/Label").gameObject;
		GameObject conditionText = missionPanel.transform.FindChild("ConditionsWindow/Text").gameObject;
		GameObject rewardText = missionPanel.transform.FindChild("RewardWindow/Text").gameObject;
		GameObject clearIcon = missionPanel.transform.FindChild("ClearIcon").gameObject;

		// リストからイラストの読み込み先を判定
		switch (UserData.levelMissionList[index].rewardType) {
			case 1 :
				setCharaIcon(itemIcon, index);
				break;

			case 2 :
				itemIcon.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(
						ResourceManager.FileType.ITEM,
						5, true);
				break;
			case 3 :
				itemIcon.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(
						ResourceManager.FileType.ITEM,
						UserData.levelMissionList[index].rewardTypeValue, true);
				break;
		}

		// リストから名前の文字、条件を読み込み
		MstLevelMission mstData = MasterData.mstLevelMission[UserData.levelMissionList[index].id];
		nameText.GetComponent<UILabel>().text = mstData.Name;
		conditionText.GetComponent<UILabel>().text = mstData.Information;
		// "+=" appends the reward to the text already in the prefab label.
		rewardText.GetComponent<UILabel>().text += UserData.levelMissionList[index].reward;

		//進捗などのチェック
		if (UserData.levelMissionList[index].status == 0) {
			clearIcon.SetActive(false);
			missionPanel.transform.FindChild("GetButton").GetComponent<RewardButton>().showReward(false);
		}

		// 見た目を操作
		if (_selectTab != TAB_ALL
				&& null != _tabPanelSprites[_selectTab]) {
			missionPanel.GetComponent<UI2DSprite>().sprite2D
				= _tabPanelSprites[_selectTab];
		}
		if (_selectTab != TAB_ALL
				&& null != _tabPanelSprites[_selectTab]) {
			itemIcon.transform.parent.GetComponent<UI2DSprite>().sprite2D
				= _itemImageBaseSprites[_selectTab];
			itemIcon.transform.parent.GetComponent<UI2DSprite>()
				.MakePixelPerfect();
		}
		if (_selectTab != TAB_ALL
				&& null != _tabPanelSprites[_selectTab]) {
			missionPanel.transform.FindChild("MissionName")
				.GetComponent<UI2DSprite>().sprite2D = null;
			missionPanel.transform.FindChild("MissionName/right")
				.GetComponent<UI2DSprite>().sprite2D = null;
			missionPanel.transform.FindChild("MissionName/center")
				.GetComponent<UI2DSprite>().sprite2D = _missionNameSprites[_selectTab];
			missionPanel.transform.FindChild("MissionName/center")
				.GetComponent<UI2DSprite>().MakePixelPerfect();
		}
		if (_selectTab != TAB_ALL
				&& null != _tabPanelSprites[_selectTab]) {
			// The eight border slices are cleared so that only the single per-tab sprite on the
			// centre piece is drawn.
			missionPanel.transform.FindChild("ConditionsWindow/LT")
				.GetComponent<UI2DSprite>().sprite2D = null;
			missionPanel.transform.FindChild("ConditionsWindow/T")
				.GetComponent<UI2DSprite>().sprite2D = null;
			missionPanel.transform.FindChild("ConditionsWindow/RT")
				.GetComponent<UI2DSprite>().sprite2D = null;
			missionPanel.transform.FindChild("ConditionsWindow/L")
				.GetComponent<UI2DSprite>().sprite2D = null;
			missionPanel.transform.FindChild("ConditionsWindow/R")
				.GetComponent<UI2DSprite>().sprite2D = null;
			missionPanel.transform.FindChild("ConditionsWindow/LB")
				.GetComponent<UI2DSprite>().sprite2D = null;
			missionPanel.transform.FindChild("ConditionsWindow/B")
				.GetComponent<UI2DSprite>().sprite2D = null;
			missionPanel.transform.FindChild("ConditionsWindow/RB")
				.GetComponent<UI2DSprite>().sprite2D = null;
			missionPanel.transform.FindChild("ConditionsWindow/C")
				.GetComponent<UI2DSprite>().sprite2D = _conditionsWindowSprites[_selectTab];
			missionPanel.transform.FindChild("ConditionsWindow/C")
				.GetComponent<UI2DSprite>().MakePixelPerfect();
		}
		if (_selectTab != TAB_ALL
				&& null != _tabPanelSprites[_selectTab]) {
			rewardText.transform.parent.GetComponent<UI2DSprite>().sprite2D
				= _rewardWindowSprites[_selectTab];
			rewardText.transform.parent.GetComponent<UI2DSprite>().MakePixelPerfect();
		}
		GameObject rewardButton = missionPanel.transform.FindChild("GetButton").gameObject;
		rewardButton.GetComponent<RewardButton>().setLevelMissionId(
				UserData.levelMissionList[index].id);
		// Updated after every panel, so the content height grows by 180 per panel against
		// _barBaseSize.
		CommonScrollBar commonScroll = GameObject.Find(
				"LevelMissionRoot/LevelMissionParent/ScrollBar/Bar")
			.GetComponent<CommonScrollBar>();
		commonScroll.setScrollViewPath("LevelMissionRoot/LevelMissionParent/ScrollView");
		commonScroll.settingScrollBar(_levelMissionPanel.Count * PANEL_RANGE_Y, _barBaseSize);
	}

	/// <summary>
	/// 表示を更新します.
	/// </summary>
	public void drawUpdate()
	{
		// ポップアップを消す
		Debug.Log("表示の更新");
		for (int i = 0; i < _levelMissionPanel.Count; i++) {
			Debug.Log("オブジェクト削除");
			NGUITools.Destroy(_levelMissionPanel[i]);
		}
		_levelMissionPanel = new List<GameObject>();
		Refresh();
	}

	/// <summary>
	/// rewardTypeValue is used as the character number for both the icon and the master lookup.
	/// Three layers are added at the icon's origin: base at depth 2, frame at 4 and rarity at 5.
	/// </summary>
	private void setCharaIcon(GameObject itemIcon, int index) {
		itemIcon.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(
			ResourceManager.FileType.CHARA_ICON,
			UserData.levelMissionList[index].rewardTypeValue, true);
		itemIcon.GetComponent<UI2DSprite>().MakePixelPerfect();

		GameObject iconBg = new GameObject("iconBg");
		GameObject iconCircle = new GameObject("iconCircle");
		GameObject iconRare = new GameObject("iconRare");

		int mst_no = UserData.levelMissionList[index].rewardTypeValue;
		int attr = MasterData.mstCharacter[mst_no].Attribute;
		int rarity = MasterData.mstCharacter[mst_no].Rarity;
		int ev_lb = MasterData.mstCharacter[mst_no].EventLimitBreakFlag;

		iconBg.transform.parent = itemIcon.transform;
		iconCircle.transform.parent = itemIcon.transform;
		iconRare.transform.parent = itemIcon.transform;
		iconBg.transform.localPosition = new Vector3(0,0,0);
		iconCircle.transform.localPosition = new Vector3(0,0,0);
		iconRare.transform.localPosition = new Vector3(0,0,0);

		iconBg.AddComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(
			ResourceManager.FileType.CHARA_CIRCLE_BASE, attr, rarity, true);
		iconCircle.AddComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(
			ResourceManager.FileType.CHARA_CIRCLE_FRAME, attr, rarity, true);
		iconRare.AddComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(
			ResourceManager.FileType.CHARA_CIRCLE_RARE, ev_lb, rarity, true);

		iconBg.GetComponent<UI2DSprite>().MakePixelPerfect();
		iconCircle.GetComponent<UI2DSprite>().MakePixelPerfect();
		iconRare.GetComponent<UI2DSprite>().MakePixelPerfect();

		iconBg.GetComponent<UI2DSprite>().depth = 2;
		iconCircle.GetComponent<UI2DSprite>().depth = 4;
		iconRare.GetComponent<UI2DSprite>().depth = 5;
	}

	/// <summary>
	/// The name was set to the tab index in loadParamSet; int.Parse throws for any other name.
	/// </summary>
	public void tabSelect(GameObject obj)
	{
		string itemName = obj.name;
		changeTab(int.Parse(itemName));
	}

	/// <summary>
	/// The flag is inverted: true hides the all-get reward, and Init passes true when no status-1
	/// mission was counted.
	/// </summary>
	private void setNoClearItem(bool on) {
		_allGetButton.showReward(!on);
	}
}
