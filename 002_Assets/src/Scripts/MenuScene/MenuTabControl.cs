/*
 * Switches the menu between the main and setting button lists when a tab is released. The parent
 * object's name, tab_1 or tab_2, gives the index. checkTabIndex turns on the mask of every other
 * tab, and OnPress hides this tab object and activates the matching list. A TAP_COUNT frame guard
 * and a drag-out flag filter the presses.
 */
using UnityEngine;

public class MenuTabControl : MonoBehaviour
{
	/// <summary>
	/// The values 1 and 2 match the tab_ name suffixes; TAB_NONE is 0 and no tab name maps to it.
	/// </summary>
	private enum tabType
	{
		TAB_NONE,	// NONE
		TAB_MAIN,	// main
		TAB_SETTING	// setting
	}

	// タブの数
	private const int TAB_MAX = 2;
	
	private GameObject 	_mainBtnList;
	private GameObject 	_settingBtnList;
	
	private bool 	_isDragOut;
	private int 	_onPressCounter;

	private void Awake()
	{
		_mainBtnList	= GameObject.Find("UI Root").transform.FindChild("Main_Button_List").gameObject;
		_settingBtnList	= GameObject.Find("UI Root").transform.FindChild("Setting_Button_List").gameObject;
	}
	
	private void Start()
	{
		this._isDragOut = false;
	}
	
	private void Update()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	
	private void OnPress(bool isDown)
	{
		// ボタンの誤タップ防止
		if (0 < _onPressCounter) { return; }
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown)
		{
			this._isDragOut = false;
		}
		else
		{
			if (this._isDragOut) { return; }
			this._isDragOut = true;

			// タブ選択SE再生
			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			// タブ選択を一旦非アクティヴに
			gameObject.SetActive(false);

			// タブ選択を行う
			int tabIdx = checkTabIndex(gameObject.transform.parent.name);
			// A name that matches no tab returns -1, which falls to default and leaves both lists
			// as they were, although this tab object has already been deactivated.
			switch((tabType)tabIdx)
			{
				case tabType.TAB_NONE:		// 無効
					break;
				case tabType.TAB_MAIN:		// メイン
					_mainBtnList.SetActive(true);
					_settingBtnList.SetActive(false);
					break;
				case tabType.TAB_SETTING:	// 設定
					_settingBtnList.SetActive(true);
					_mainBtnList.SetActive(false);
					break;
				default: break;
			}
		}
	}
	
	private void OnDragOut()
	{
		this._isDragOut = true;
	}
	
	/// <summary>
	/// チェックタブインデックス
	/// </summary>
	/// <returns>The tab index.</returns>
	/// <param name="tabName">Tab name.</param>
	private int checkTabIndex(string tabName)
	{
		// With TAB_MAX 2, "tab_1" gives 1 and "tab_2" gives 2; the match is exact and
		// case-sensitive.
		for (var i = 1; i <= TAB_MAX; i++) {
			if (tabName == "tab_" + i) {
				this.showMask(i);
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// showMask
	/// </summary>
	/// <param name="activeIndex">Active index.</param>
	private void showMask(int activeIndex)
	{
		// This method only turns masks on. For example, selecting tab 2 activates tab_1/mask and
		// leaves tab_2 alone.
		for (var i = 1; i <= TAB_MAX; i++) {
			if (activeIndex != i) {
				string name = "tab_" + i;
				Debug.Log(name);
				GameObject.Find("UITabList").transform.FindChild(name).FindChild("mask").gameObject.SetActive(true);
			}
		}
	}
}
