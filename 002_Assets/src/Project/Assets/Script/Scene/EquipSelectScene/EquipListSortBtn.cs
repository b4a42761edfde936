/*
 * Sort button of the character list. A release that was not dragged off the button opens the sort
 * pop-up prefab, unless an object named SortPopUp already exists. The same per-frame countdown as
 * the list icons filters repeated presses. getSortItems maps each sort type's integer value to its
 * display name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EquipListSortBtn : MonoBehaviour {

	//ポップアップの土台位置
	private const int PANEL_BASE_Y = 187;
	//ボタンの間隔
	private const int PANEL_SPACE = 88;
	//ドラムロールの背景の大きさ
	private const int VIEW_SIZE = 470;
	//スクロールバーの長さ
	private const int BAR_SIZE = 412;

	//ドラッグフラグ
	private bool _isDragOut;

	//回数カウンタ
	private int _onPressCounter = 0;

    // Use this for initialization
    void Start()
    {
        _isDragOut = false;
		Sprite sprite = Resources.Load<UnityEngine.Sprite>("Common/Button/btn_small_3");
        gameObject.GetComponent<UI2DSprite>().sprite2D = sprite;
    }

	void Update(){
		//カウンタが0より大きかったら
		if (0 < _onPressCounter) {
			//減らす
			_onPressCounter--;
		}
	}

    /// <summary>
    /// Press and release both start the GameSettings.TAP_COUNT countdown, so events arriving before
    /// Update has counted it down to zero are dropped.
    /// </summary>
    void OnPress(bool isDown)
    {
		//カウンタが0より大きかったらリターン
		if (0 < _onPressCounter) return;
		//カウンタセット
		_onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            //OnPressでDown時にドラッグフラグを初期化
            _isDragOut = false;
        }
        else
        {
            //ドラッグされていたら終了
            if (_isDragOut) return;

            _isDragOut = true;
            
            //ポップアップが生成されていなかったら
            if (GameObject.Find("SortPopUp") == null)
            {
                //SEを鳴らす
                SoundSwitchManager.playSE(SoundManager.SE.DONE);
                //ポップアップを生成
                GameObject partyPopUp = (GameObject)Instantiate(Resources.Load("PartyCommon/Prefabs/SortPopUpCharacter"), Vector3.zero, transform.localRotation);
                // This name must match the Find above, which is what stops a second pop-up from
                // opening while one is present.
                partyPopUp.name = "SortPopUp";
            }
        }
    }

    //ドラッグアウトすると、やめる
    void OnDragOut()
    {
        _isDragOut = true;
    }
    
    /// <summary>
    /// ソートボタン用のdictionaryを返却する
    /// </summary>
    private Dictionary<int, string> getSortItems() {
        
        Dictionary<int, string> items = new Dictionary<int, string>();
        // Covers every declared SortType, keyed by integer value; two members sharing a value
        // would make Add throw.
        foreach (SortUtil.UserCharacterSort.SortType type in Enum.GetValues(typeof(SortUtil.UserCharacterSort.SortType)))
        {
            //ボタンにセットするタグを生成
            int tag = (int)type;
            //ボタン用テクスチャに書かれた文字列を生成
            string buttonText = SortUtil.UserCharacterSort.getSortName(type);
            
            items.Add(tag, buttonText);
        }
        
        return items;
    }
}
