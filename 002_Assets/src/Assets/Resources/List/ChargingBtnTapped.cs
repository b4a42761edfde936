/*
 * Charging-shop entry button. Start sets its sprite, and a release that was not dragged out plays
 * a sound and requests the product list from the server. When the request succeeds, it opens
 * ChargingWindow under ChargingRoot, or shows a text dialog if ConnectData.shopProductList is
 * still null.
 */
using UnityEngine;
using System;

public class ChargingBtnTapped : MonoBehaviour {

    //ドラッグアウトフラグ管理変数
    private bool _isDragOut;

	private int _onPressCounter;

	// Use this for initialization
	void Start () {
		_isDragOut = false;
		//プレハブ画像読み込み
		//全アイテムを配列で読み込み、後から指定して入れる
		Sprite[] shopSprites = Resources.LoadAll<Sprite>("ScoutScene/scout_obj");

		//面倒だがこれが一番わかりやすい empty照合
		Sprite buttonSprite = Array.Find(shopSprites, delegate (Sprite sprite) {
			// Array.Find returns null when no sprite has this name, which leaves the button
			// without a sprite.
			return sprite.name.Equals("btn_scout_1");
		});

		//UISpriteを取得して、先ほど読み込んだUI画像を入れる
		gameObject.GetComponent<UI2DSprite>().sprite2D = buttonSprite;
	}
	
	// Update is called once per frame
	void Update () {
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

		//タップされたとき
	private void OnPress(bool isDown) {
		//まだ1/2秒経っていなかったら
		if (0 < _onPressCounter) {
			//以前のTapを無視
			return;
		}

		//新たに0.5秒に設定する
		_onPressCounter = GameSettings.TAP_COUNT;

		//タップを押した時
		if (isDown) {
		    // Pressing clears the drag-out mark. On release, only an unmarked press acts, and
		    // marking it afterwards blocks a repeat release.
		    _isDragOut = false;

		//タップを離した時
		} else {

			//ドラッグアウトした時
			if (!_isDragOut) {
							//決定音
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
	            _isDragOut = true;

	            //商品情報リスト通信、その中でデータを持つしかやり方がないのが笑える
	            //商品情報リスト通信を行う（010D）
				connectProductList();
			}
	    }
	}

	void OnDragOut() {
    	_isDragOut = true;
	}

	//商品一覧を取得し、キラキラチャージに遷移するメソッド
	private void connectProductList() {

        WWWKit.WWWClient wwwClient = new WWWKit.WWWClient(this);

        wwwClient.OnSuccess += () => {
			// 成功

			if (ConnectData.shopProductList == null)
			{
				// A null product list after a successful call shows the message loaded from this
				// script file instead of opening the window.
				string selectText = ResourceManager.loadSenarioScript("shop/shop_ui/product_end.txt");
				CommonDialog.OpenFromTextLarge(selectText, "OK", null);
			}
			else
			{
				//以下の一行だけで飛ぶ
				GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow").gameObject.SetActive(true);
			}

			return;
        };

        // Both error handlers do nothing, so the window stays closed after a failed request.
        wwwClient.OnNormalError += (normalError) => {
            // アプリで想定するエラー（正常エラー）
            return;
        };

        wwwClient.OnError += (error) => {
            // アプリで想定しないエラー
            return;
        };

        wwwClient.postConnect(GameSettings.ApiType.ShopProductList, true);
	}
	
}
