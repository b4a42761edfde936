/*
 * Drives a raid refresh button. Presses are honored only after checkDraw has set _isPress. A valid
 * release posts the RaidUpdate API and, on success, rebuilds the quest panel with destroyQuest and
 * then showQuest(1, true). checkDraw decides both visibility and pressability.
 */
using UnityEngine;
using WWWKit;

public class RaidUpdate : MonoBehaviour {

    private bool _isDragOut;      //タップフラグ
	private QuestPanelControl _control;
	private bool _isPress;
	private int _onPressCounter;
	// Use this for initialization
	void Awake()
	{
	}
	void Start () {
        this._isDragOut = false;
		this._control = GameObject.Find("UI Root/Panels").GetComponent<QuestPanelControl>();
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
		this._onPressCounter = GameSettings.TAP_COUNT;
		// Checked after the counter is set, so presses on a disabled button still restart the
		// window.
		if(!_isPress)return;
		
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
			//SE再生
			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			//最新の情報をサーバーから受け取る
			//リトライとして扱う
			var www = new WWWKit.WWWClient(this);

            // リクエスト成功時のデリゲートを定義
            www.OnSuccess += () =>
            {
				if( null == this._control) {
					return;
				}
				// The old quest display is destroyed before showQuest builds it again.
				this._control.destroyQuest();
				this._control.showQuest(1,true); 

            };

            // リクエスト失敗時のデリゲートを定義
            www.OnError += (Error error) =>
            {
            };

            // 通信エラー時のデリゲートを定義
            www.OnNormalError += (NormalError normalError) =>
            {
				CommonDialog.OpenFromText(normalError.ErrorMessage,"BACK",null);

            };

			//コネクト
			www.postConnect(GameSettings.ApiType.RaidUpdate, true);
        } 
    }

	//ドラッグアウトした時
	//ボタンが外側に出た時実行
	void OnDragOut()
	{
		//ドラッグしてきた結果ボタンを抜けたのでタップ判定をOFF
		this._isDragOut = true;
	}
	public void checkDraw(bool flg = false){
		bool bool1=false;
		// Only when selectAreaId is 1000 or more does it look for a raid whose quest has
		// RaidDetailType 0. A missing mstQuest key throws here.
		if (1000 <= QuestSelectControl.selectAreaId) {
			for(int i=0; UserData.trnRaidList.Count > i; i++) {
				int mapId = UserData.trnRaidList[i].mstMapId;
				int areaId = UserData.trnRaidList[i].mstAreaId;
				int questId = UserData.trnRaidList[i].mstQuestId;
				int raidDetailType = MasterData.mstQuest[mapId][areaId][questId].RaidDetailType;
				if ( raidDetailType == 0) {
						bool1= true;
						break;
				}
			}
		}
		if(flg){
			bool1= true;
		}
		this.gameObject.SetActive(bool1);
		// Visibility and pressability are always set together.
		this._isPress = bool1;
	}
}
