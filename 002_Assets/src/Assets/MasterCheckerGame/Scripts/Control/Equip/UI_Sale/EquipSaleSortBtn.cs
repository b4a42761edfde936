/*
 * Runs the sort button on the sale list. It uses the same press-counter and drag-out handling as
 * the other buttons, and a completed tap plays the DONE sound and instantiates the SortPopUpItem
 * prefab. getSortItems builds an id-to-label map from the accessory or costume sort-type enum,
 * chosen by the current tab of EquipSaleControl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 売却一覧画面にてソートボタンが押された際の処理
/// </summary>
public class EquipSaleSortBtn : MonoBehaviour
{
	const int PANEL_BASE_Y = 187;
	const int PANEL_SPACE = 88;

	const int VIEW_SIZE = 470;		//1ページの表示数
	const int BAR_SIZE  = 412;		//バーのサイズ

	bool _isDragOut;

	/// <summary>
	/// Found once in Start by object name, so an object named EquipSaleControl with that component
	/// must exist when this button starts.
	/// </summary>
	EquipSaleControl _equipSaleControl;

	private int _onPressCounter;

	// Use this for initialization
	void Start ()
	{
		this._isDragOut = false;
		this._equipSaleControl = GameObject.Find("EquipSaleControl").GetComponent<EquipSaleControl>();

		Sprite normal = Resources.Load<Sprite>("Common/Button/btn_small_3");
		(this.gameObject.GetComponent<UI2DSprite>()).sprite2D = normal;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(0 < this._onPressCounter)
		{
			this._onPressCounter--;
		}
	}

	void OnPress(bool isDown)
	{

		if(0 < this._onPressCounter)
		{
			return;
		}
		
		// Both press and release reload the counter, and Update counts it down.
		this._onPressCounter = GameSettings.TAP_COUNT;

		if(isDown)
		{
			this._isDragOut = false;
			return;
		}
		// Skips the popup if the finger was dragged off the button or the release was already
		// handled.
		if(this._isDragOut == true) return;

		this._isDragOut = true;

		SoundSwitchManager.playSE(SoundManager.SE.DONE);

		Debug.Log("タッチ");

		//セレクトポップアップを起動
		GameObject staminaRecoverPopUp = Instantiate(Resources.Load("PartyCommon/Prefabs/SortPopUpItem"), Vector3.zero, this.transform.localRotation) as GameObject;
		// Gives the instance the fixed name SortPopUp instead of the default clone name.
		staminaRecoverPopUp.name = "SortPopUp";
	}

	void OnDragOut()
    {
		this._isDragOut = true;
    }

	/// <summary>
	/// 現在のタブに応じて、ソート対象のデータを取得
	/// </summary>
	/// <returns></returns>
	private Dictionary<int, string> getSortItems()
	{
		Dictionary<int, string> selectItems = new Dictionary<int, string>();
		// Any other tab state returns an empty map.
		switch (this._equipSaleControl._curtTabState)
		{
			case EquipSaleControl.TabState.ACCESSORY:
				foreach (SortUtil.UserAccessorySort.SortType sortType in Enum.GetValues(typeof(SortUtil.UserAccessorySort.SortType)))
				{
					// The key is the enum's integer value and the label comes from SortUtil. Two
					// enum members sharing a value would make Add throw.
					int sortKey = (int)sortType;
					string sortValue = SortUtil.UserAccessorySort.getSortName(sortType);
					selectItems.Add(sortKey, sortValue);
				}
				break;
			case EquipSaleControl.TabState.COSTUME:
				foreach (SortUtil.UserCostumeSort.SortType sortType in Enum.GetValues(typeof(SortUtil.UserCostumeSort.SortType)))
				{
					int sortKey = (int)sortType;
					string sortValue = SortUtil.UserCostumeSort.getSortName(sortType);
					selectItems.Add(sortKey, sortValue);
				}
				break;
		}
		return selectItems;
	}
}
