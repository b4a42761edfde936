/*
 * Handles taps on the raid quest object. A valid release plays a sound and calls
 * QuestPanelControl.showQuest(1, true). It then forces the RaidUpdate button visible through
 * checkDraw(true). It uses the same countdown and drag-out guard as the other raid buttons.
 */
using UnityEngine;

public class RaidQuestObject : MonoBehaviour {

    private bool _isDragOut;      //タップフラグ
	private int _onPressCounter;
	// Use this for initialization
	void Awake()
	{
	}
	void Start () {
        this._isDragOut = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (0 < this._onPressCounter) {
			this._onPressCounter--;
		}
	}

    //ボタンが押された時実行
    // Called when click on player's game object.
    void OnPress(bool isDown)
    {
		//連打防止
		if (0 < this._onPressCounter) {
			return;
		}
		// Set before the isDown check, so a release within TAP_COUNT frames of its press is
		// dropped.
		this._onPressCounter = GameSettings.TAP_COUNT;
		
        // リターン
        if (isDown == true) {
            this._isDragOut = false;
            return;
        }
        else {
			//ドラッグ状態から戻っていない場合returnする
			if ( this._isDragOut == true ) {
				return;
			}
            
            this._isDragOut = true;
			QuestPanelControl _control;
			_control = GameObject.Find("UI Root/Panels").GetComponent<QuestPanelControl>();
			// If QuestPanelControl is missing, no sound plays and nothing else happens.
			if ( null == _control ) {
				return;
			}

			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			_control.showQuest(1,true); 

			//インフォメーション更新
			QuestSelectControl _questControl;
			_questControl = GameObject.Find("UI Root/Map/Objects").GetComponent<QuestSelectControl>();
			// Passing true makes the refresh button active and pressable whatever area is
			// selected.
			_questControl._RaidUpdate.GetComponent<RaidUpdate>().checkDraw(true);

        } 
    }

	//ドラッグアウトした時
	//ボタンが外側に出た時実行
	void OnDragOut()
	{
		//ドラッグしてきた結果ボタンを抜けたのでタップ判定をOFF
		this._isDragOut = true;
	}
}
