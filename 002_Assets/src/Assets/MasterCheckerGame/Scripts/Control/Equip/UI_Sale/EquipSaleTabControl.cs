/*
 * Runs a tab on the sale screen. When a tab is pressed it hides itself and reads its index from
 * its parent's name, tab_1 or tab_2. It then shows the mask on every other tab and re-runs
 * EquipSaleControl.Init with that index cast to TabState.
 */
using UnityEngine;

public class EquipSaleTabControl : MonoBehaviour 
{
	//最大のタブ数（上からいくつあるか）
	private const int TAB_MAX = 2;

	/// <summary>
	/// Cleared on press down and set once a press has been handled or the finger drags out.
	/// </summary>
	bool _isDragOut = false;

	private int _onPressCounter;

	// Use this for initialization
	void Start () 
	{
		this._isDragOut = false;
	}

	// Update is called once per frame
	void Update() {
		if (0 < this._onPressCounter)
		{
			this._onPressCounter--;
		}
	}

	void OnPress(bool isDown)
	{

		if (0 < this._onPressCounter)
		{
			return;
		}

		this._onPressCounter = GameSettings.TAP_COUNT;

		// Unlike the other buttons, there is no return here, so the press down itself goes on to
		// switch the tab. The later release finds _isDragOut set and returns.
		if (isDown) {
			this._isDragOut = false;

		}

		if (this._isDragOut == true) {
			return;
		}


		this._isDragOut = true;
		SoundSwitchManager.playSE(SoundManager.SE.DONE);

		//非表示化
		gameObject.SetActive (false);

		// Returns the tab number from the parent's name, or -1 if the name does not match.
		int tabStateIndex = this.checkTabIndex (gameObject.transform.parent.name);
		if (tabStateIndex != -1)
		{
			EquipSaleControl equipSaleControl = GameObject.Find("EquipSaleControl").GetComponent<EquipSaleControl>();
			// The tab number is cast straight to TabState, so tab_1 maps to the TabState whose
			// value is 1.
			equipSaleControl.Init((EquipSaleControl.TabState)tabStateIndex);
		}
	}

	void OnDragOut()
    {
		this._isDragOut = true;
    }

	/// <summary>
	/// 該当するタブより順番を探して、マスクを出す
	/// </summary>
	/// <param name="tabName">Tab name.</param>
	private int checkTabIndex(string tabName) {
		// Only the names tab_1 up to tab_TAB_MAX are checked.
		for ( int i = 1; i <= TAB_MAX; i++)
		{
			if (tabName == "tab_" + i)
			{
				// Masks the other tabs before returning the index.
				this.showMask (i);

				return i;
			}
		}

		// With no match, no mask is shown and Init is not called, but this object has already been
		// hidden.
		return -1;
	}

	/// <summary>
	/// 引数に応じたタブ以外にマスクを表示
	/// </summary>
	/// <param name="activeIndex">マスクを外すタブの順番</param>
	private void showMask(int activeIndex)
	{

		// Looks up each other tab's mask under UI Root/Tab by name and activates it.
		for (int i = 1; i <= TAB_MAX; i++)
		{
			if (activeIndex != i)
			{
				//オフにするタブの親オブジェクトをボタンの名前を取得し
				string targetTabName = "tab_" + i;
				
				//親UIよりの子より、指定したオブジェクトのマスクを表示
				GameObject.Find("UI Root/Tab").transform.FindChild(targetTabName).FindChild("mask").gameObject.SetActive(true);
			}
		}
	}
	
}
