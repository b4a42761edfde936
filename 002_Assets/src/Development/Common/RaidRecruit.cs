/*
 * Shows a button that shares the player's own raid through the RaidShare API. Start scans
 * UserData.trnRaidList for raids that still have time left, are not finished, and were discovered
 * by the current user. The button stays visible only if such a raid exists. If one of them has
 * requestFlg other than 1, the button uses the help3 sprite and a collider sized to it. Otherwise
 * it uses the help4 sprite and the collider is removed, so it cannot be tapped. OnPress repeats
 * the scan at release time, and on success marks the raid requested and switches to the help4
 * state.
 */
using UnityEngine;
using System;
using WWWKit;


/*
 * ・レイドボタン（ボタン１）
 * ボタンを押してリクエストを送る
 * */

public class RaidRelief : MonoBehaviour {

    private bool _isDragOut;      //タップフラグ
	private QuestPanelControl _control;
	private bool _isPress;
	//内部データ
	private int _connectRaidId;
	/// <summary>
	/// Found in Start on the sibling object named RaidFriendSuper.
	/// </summary>
	RaidFriendSuper _raidState;
	private int _onPressCounter;
	// Use this for initialization
	void Awake()
	{
	}
	void Start () {
        this._isDragOut = false;
		this._raidState = this.transform.parent.Find("RaidFriendSuper").GetComponent<RaidFriendSuper>() as RaidFriendSuper;
		bool raidFind = false;
		bool drawFlg = true;
		long nowTime = RaidFriendSuper.getNowTime();
		for(var raidCount = 0; raidCount < UserData.trnRaidList.Count; raidCount++) {
			// Time left, measured against RaidFriendSuper.getNowTime; zero or less means the raid
			// has expired.
			long timeLimit = UserData.trnRaidList[raidCount].timeLimit - nowTime;
			if ( timeLimit <= 0) continue;
			if( UserData.trnRaidList[raidCount].finishedFlg == 1 )continue;
			// Any active raid of this user keeps the button visible, even one already shared.
			if(UserData.trnUserBasic.userId == UserData.trnRaidList[raidCount].discoveryUserId){
				drawFlg = false;
				// requestFlg 1 means already shared, and the first unshared raid is the one used.
				if( UserData.trnRaidList[raidCount].requestFlg != 1 ){
					this._connectRaidId = UserData.trnRaidList[raidCount].raidId;
					raidFind = true;
					break;
				}
			}
		}
		if(raidFind){
			Sprite bgSprite = ResourceManager.loadSprite("raid/raid/raid_button_help3.png");
			if(null != bgSprite) {
				UI2DSprite sprite = this.gameObject.GetComponent<UI2DSprite> ();
				sprite.sprite2D = bgSprite;
				// The collider is matched to the sprite size so the tap area equals the image.
				sprite.SetDimensions((int)bgSprite.textureRect.width, (int)bgSprite.textureRect.height);
				BoxCollider _collider = this.gameObject.GetComponent<BoxCollider>();
				_collider.size = new Vector3 (bgSprite.textureRect.width, bgSprite.textureRect.height, 0);
			}
		}else{
			//救援ボタン
			Sprite bgSprite = ResourceManager.loadSprite("raid/raid/raid_button_help4.png");
			if(null != bgSprite) {
				UI2DSprite sprite = this.gameObject.GetComponent<UI2DSprite> ();
				sprite.sprite2D = bgSprite;
				sprite.SetDimensions((int)bgSprite.textureRect.width, (int)bgSprite.textureRect.height);
				BoxCollider _collider = this.gameObject.GetComponent<BoxCollider>();
				// Without a collider the button shows but receives no taps.
				UnityEngine.Object.Destroy( _collider );
			}
		}
		// The file holds "x,y" as integers. Empty content leaves the position as it is, and
		// non-numeric values make int.Parse throw.
		string strFile = ResourceManager.loadSenarioScript("raid/raid/raid_button_help.txt");
		if( 0 < strFile.Length ) {
			string[] params_temp = strFile.Split(new Char[] {','});
			this.gameObject.transform.localPosition = new UnityEngine.Vector3((int.Parse(params_temp[0])),(int.Parse(params_temp[1])),0);
		}
		if(drawFlg){
			// Hidden when the user has no active raid of their own.
			this.gameObject.SetActive(false);
		}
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
		// Set before the isDown check, so both press and release restart the repeat-tap window.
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


			// Rescanned at release with the same filters, so the id sent reflects the list at that
			// moment.
			bool raidFind = false;
			long nowTime = RaidFriendSuper.getNowTime();
			for(var raidCount = 0; raidCount < UserData.trnRaidList.Count; raidCount++) {
				long timeLimit = UserData.trnRaidList[raidCount].timeLimit - nowTime;
				if ( timeLimit <= 0) continue;
				if( UserData.trnRaidList[raidCount].finishedFlg == 1 )continue;
				if (UserData.trnUserBasic.userId == UserData.trnRaidList[raidCount].discoveryUserId) {
					if( UserData.trnRaidList[raidCount].requestFlg != 1 ){
						this._connectRaidId = UserData.trnRaidList[raidCount].raidId;
						raidFind = true;
						break;
					}
				}
			}
			if(raidFind){
           		SoundSwitchManager.playSE(SoundManager.SE.RAID_CALL);
	            var www = new WWWKit.WWWClient(this);

	            // リクエスト成功時のデリゲートを定義
	            www.OnSuccess += () => {
					for(var raidCount = 0; raidCount < UserData.trnRaidList.Count; raidCount++) {
						if(this._connectRaidId == UserData.trnRaidList[raidCount].raidId) {
							// Sets requestFlg to 1 on the shared raid, so later scans pass over
							// it.
							this._connectRaidId = UserData.trnRaidList[raidCount].requestFlg =1;
							break;
						}
					}
					Debug.Log("OnSuccess 2");
					//救援ボタン
					Sprite bgSprite = ResourceManager.loadSprite("raid/raid/raid_button_help4.png");
					if(null != bgSprite) {
						UI2DSprite sprite = this.gameObject.GetComponent<UI2DSprite> ();
						sprite.sprite2D = bgSprite;
						sprite.SetDimensions((int)bgSprite.textureRect.width, (int)bgSprite.textureRect.height);
						BoxCollider _collider = this.gameObject.GetComponent<BoxCollider>();
						// The same disabled state that Start uses when nothing is left to share.
						UnityEngine.Object.Destroy( _collider );
					}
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

	            // パラメータをセット
				www.AddData("raid_id", this._connectRaidId.ToString());
	
				//コネクト
				www.postConnect(GameSettings.ApiType.RaidShare, true);
			}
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
