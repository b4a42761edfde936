/*
 * Handles a tap on an accessory entry in the shop. On release it looks up the entry's price and
 * name and asks the player to confirm, then checks gold and storage before posting a purchase
 * request. The entry's parent object carries two things: its name is the master id, and
 * ShopControl maps it to an index into ConnectData.shopLineupList.accessoryShopList. A successful
 * purchase shows a result dialog and plays a guide voice. When that dialog is closed, the
 * owned-count label, the gold label and ShopControl's accessory count are refreshed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using WWWKit;

public class AccessoryBuyTapped : MonoBehaviour {

    //ドラッグアウトフラグ管理変数
    private bool _isDragOut;

	/// <summary>
	/// Master id of the accessory being bought. It is parsed on release and read again by the
	/// purchase request and by its success handler.
	/// </summary>
	private int _itemMstId;
	/// <summary>
	/// Frames left before OnPress accepts another event. Update counts it down by one per frame,
	/// and every accepted press or release resets it to GameSettings.TAP_COUNT.
	/// </summary>
	private int _onPressCounter;



	// Use this for initialization
	void Start () {
		//一旦無条件で初期化
		_itemMstId = 0;
		_isDragOut = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

		//タップされたとき
	void OnPress(bool isDown) {
		//まだ1/2秒経っていなかったら
		if (0 < _onPressCounter) {
			//以前のTapを無視
			return;
		}

		//新たに2秒に設定する
		_onPressCounter = GameSettings.TAP_COUNT;

		//タップを押した時
		if (isDown) {
		    // A new press clears the drag-out mark so the matching release can act; OnDragOut sets
		    // the mark again if the finger leaves the entry.
		    _isDragOut = false;

		//タップを離した時
		} else {

			//ドラッグアウトした時
			if (_isDragOut) {
				return;
			}
			// Marking it true here means a second release without a new press is also ignored.
			_isDragOut = true;

			//決定音
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			//アクセサリストの位置が変わっても、買おうとしているアクセサリのmstIdはとれるように、
			ShopControl shopControl = GameObject.Find("ShopControl").GetComponent<ShopControl>();
			// viewIndex selects the lineup row that gives price and name, while the parsed name
			// gives the id sent to the server. The parent's name must be decimal digits or
			// int.Parse throws FormatException.
			int viewIndex   = shopControl.getObjectFromKey(gameObject.transform.parent.gameObject);
			_itemMstId      = int.Parse(gameObject.transform.parent.gameObject.name);
			Debug.Log("_itemMstId:" + _itemMstId);
			
			AccessoryShopList accessoryShopList = ConnectData.shopLineupList.accessoryShopList[viewIndex];

			//購入金額確認用値
			int buyPrice = accessoryShopList.price;

			//購入アクセサリ名用
			string buyName = accessoryShopList.name;

			//ダイアログを作成(メッセージにはアクセサリ名とゴールドを埋め込む)
			string dialogText = buyPrice.ToString() + "ゴールドを使用し、\n"
														+ buyName + "を\n" 
														+ "購入しますか？";

			// いいえを押したときのコールバック
			System.Action noCallBack = () => {
				// Only logs; it is also reused as the OK handler of the two error dialogs below.
				Debug.Log("NO!!");
			};

			// はいを押したときのコールバック
			System.Action yesCallBack = () => {
				// Gold and storage are checked only after Yes, against the values UserData holds
				// at that moment; buyPrice and buyName were captured when the dialog opened.
				Debug.Log("OK!!");
				//アクセサリ価格が手持ちゴールドを超えていないかチェック
				if (buyPrice <= UserData.trnUserBasic.gold) {
					
					//所持数を超えていないかのチェック
					int _accessoryPossessionNum = UserData.trnUserAccessory.Count + 1;
					// The owned count is taken one higher to test the state after purchase. With
					// storage 10, owning 9 gives 10 <= 10 and the purchase proceeds; owning 10
					// gives 11 and shows the full-storage dialog.
					int _accessoryMaxPossessionNum = UserData.trnUserBasic.accessoryStorage;
					Debug.Log("アクセサリ所持数：" + _accessoryPossessionNum);
					Debug.Log("アクセサリ最大所持数：" + _accessoryMaxPossessionNum);

					//アクセサリの所持数が増える想定のため+1しておく
					if (_accessoryPossessionNum <= _accessoryMaxPossessionNum)
					{
						buyConnect();
					}
					else 
					{
						//アクセサリ所持数が超えている
						CommonDialog.OpenFromText("アクセサリの所持数が最大です。所持数の拡張を行うか、不要なアクセサリを売却して下さい。", "OK", noCallBack);
					}	
				} else {
					//アクセサリ価格が手持ちゴールドを超えている
					CommonDialog.OpenFromText("必要なゴールドが足りません！", "OK", noCallBack);
				}
			};

			// ダイアログ生成
			CommonDialog.OpenFromText(dialogText, "いいえ", "はい", noCallBack, yesCallBack);

		}

	}

	void OnDragOut() {
    	_isDragOut = true;
	}


	//アクセサリを追加し、購入する
	private void buyConnect() {
		//itemTypeをidで取る方法がみつからなかったので直打ちで指定。
		int _itemType = 2;

		//現在においてKemotomaではゴールドで固定させておく
		int _payType = 1;

        // item_type 2 and pay_type 1 are sent as fixed values along with the tapped id; the three
        // AddData calls must come before postConnect.
        WWWClient wwwClient = new WWWClient(this);


        // Runs after the server accepts the purchase; the label updates wait until the player
        // closes the result dialog.
        wwwClient.OnSuccess += () => {
			// 成功							  
	  		//(3) キラキラ・アクセサリ購入 => shop/buy_item

		    //ゴールドの数を更新
		    System.Action yesCallBack = () => {
				Debug.Log("アクセサリ購入完了");

				//所持しているアクセサリ数を表示。
				int accessoryNum = getAcceNum(_itemMstId);
				// Counts owned copies in UserData.trnUserAccessory when the dialog closes, so
				// three stored entries with this id show 3.
				string holdAcceText = "（所持数　" + accessoryNum  + "）";
				//表示
                GameObject _hold_accessory_num = transform.parent.transform.FindChild("NeedNum").gameObject;
               	UILabel holdAcceLabel = _hold_accessory_num.GetComponent<UILabel>();
				holdAcceLabel.text = holdAcceText;

				// Shows whatever gold UserData holds when the dialog closes.
				int goldVal = UserData.trnUserBasic.gold;
	  			GameObject _gold  = GameObject.Find("UserStatusPanel/Base").transform.FindChild("gold/Label").gameObject;
	  			UILabel label = _gold.GetComponent<UILabel>();
	   			label.text = goldVal.ToString();

				//新品キラキラがあれば更新
				ShopControl.updateAccessoryNum ();
			 
				Debug.Log("購入完了!!");
		    	return;
	   		};

			SoundSwitchManager.playSE(SoundManager.SE.BUY);
			//(1) ショップの購入した時の演出で、   
	  		CommonDialog.OpenFromText(MasterData.mstAccessory[_itemMstId].Name + "を購入しました！"
						, "OK", yesCallBack);
			//購入時CB用ガイドボイス
			Action<AudioClip> voiceCallback = (_voice) => {
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playVoice(_voice);
			};
			// Voice playback is handed to a callback that receives the loaded clip and plays it
			// through the SoundManager object; this happens alongside the dialog, not after it.
			ResourceManager.loadVoice(this, ResourceManager.FileTypeVoice.GUIDE_VOICE, 8000, 160, voiceCallback);

			return;
        };

        // Both error handlers only log, so a failed purchase changes no labels or UserData here.
        wwwClient.OnNormalError += (normalError) => {
            // アプリで想定するエラー（正常エラー）
			// エラーが起きたらループさせない方が良い
			Debug.Log("失敗");
            return;
        };

        wwwClient.OnError += (error) => {
            // アプリで想定しないエラー
            // エラーが起きたらループさせない方が良い
			Debug.Log("失敗");
            return;
        };

        wwwClient.AddData("item_type", _itemType.ToString());
        wwwClient.AddData("item_id", _itemMstId.ToString());
        wwwClient.AddData("pay_type", _payType.ToString());

        wwwClient.postConnect(GameSettings.ApiType.ShopBuyItem, true);
		
	}

  	/// <summary>
  	/// Counts entries in UserData.trnUserAccessory whose mstId matches. Each entry is one owned
  	/// item, so repeated copies of the same accessory each add one, and no match returns 0.
  	/// </summary>
  	private int getAcceNum(int acceMstId)
  	{
    	int possessionNum = 0;
    	Dictionary< int, TrnUserAccessory >.KeyCollection keyColl = UserData.trnUserAccessory.Keys;
    	foreach( int key in keyColl ){
      		if( acceMstId == UserData.trnUserAccessory[key].mstId ){
        		++possessionNum;
      		}
    	}
    	return possessionNum;
  	}

}
