/*
 * Opens the sort popup for the equip screen. Taps are filtered the same way as the other equip
 * buttons: a frame counter that Update counts down, plus a drag-out flag. On a valid release it
 * plays a sound and instantiates the SortPopUpItem prefab at the origin, named "SortPopUp".
 * getSortItems builds sort choices for the tab EquipControl is showing: accessory or costume sort
 * types, keyed by each enum value's integer.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ソートボタンクラス.
/// </summary>
public class EquipSortBtn : MonoBehaviour
{
    private const int PANEL_BASE_Y = 187;
    private const int PANEL_SPACE = 88;
    private const int VIEW_SIZE = 470;
    private const int BAR_SIZE = 412;

    bool _isDragOut;
    EquipControl _equipControl;
    int _onPressCounter;

    // Use this for initialization
    void Start()
    {
        _isDragOut = false;
        // Expects a GameObject named EquipControl with that component to exist when Start runs;
        // the lookup is not retried later.
        _equipControl = GameObject.Find("EquipControl").GetComponent<EquipControl>();

        Sprite normalSp = Resources.Load<Sprite>("Common/Button/btn_small_3");

        gameObject.GetComponent<UI2DSprite>().sprite2D = normalSp;
    }

    // Update is called once per frame
    void Update()
    {
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }

    // OnPressイベント
    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter)
        {
            return;
        }
        // The counter is reset on both down and up events, so a release within
        // GameSettings.TAP_COUNT frames of the press is ignored.
        _onPressCounter = GameSettings.TAP_COUNT;
        if (isDown)
        {
            _isDragOut = false;
            return;
        }
        if (_isDragOut)
        {
            return;
        }
        // Setting the flag means a second release without a new press does nothing.
        _isDragOut = true;
        SoundSwitchManager.playSE(SoundManager.SE.DONE);

        // ソートポップアップ生成
        GameObject obj = Instantiate(Resources.Load("PartyCommon/Prefabs/SortPopUpItem"), Vector3.zero, transform.localRotation) as GameObject;
        obj.name = "SortPopUp";
    }

    // 外して離したら
    void OnDragOut()
    {
        _isDragOut = true;
    }

    /// <summary>
    /// ソート項目を取得する.
    /// </summary>
    /// <returns>指定カテゴリのソート項目一覧.</returns>
    private Dictionary<int , string > getSortItems()
    {
        Dictionary<int, string> items = new Dictionary<int, string>();

        switch( _equipControl.CurtTabState )
        {
            case EquipControl.TabState.ACCESSORY:
                {
                    // Dictionary.Add throws on a repeated key. Two enum members with the same
                    // integer value would therefore fail here.
                    foreach( SortUtil.UserAccessorySort.SortType sortType in System.Enum.GetValues(typeof(SortUtil.UserAccessorySort.SortType)) )
                    {
                        int sortIndex = (int)sortType;
                        string sortName = SortUtil.UserAccessorySort.getSortName(sortType);
                        items.Add(sortIndex, sortName);
                    }
                }
                break;

            case EquipControl.TabState.COSTUME:
                {
                    foreach( SortUtil.UserCostumeSort.SortType sortType in System.Enum.GetValues(typeof(SortUtil.UserCostumeSort.SortType)) )
                    {
                        int sortIndex = (int)sortType;
                        string sortName = SortUtil.UserCostumeSort.getSortName(sortType);
                        items.Add(sortIndex, sortName);
                    }
                }
                break;
        }
        // Returns an empty dictionary when the tab is neither ACCESSORY nor COSTUME.
        return items;
    }


}
