/*
 * Opens the charge product window. A completed tap plays a sound and posts a ShopProductList
 * request. On success it either shows a text dialog loaded from product_end.txt, when no product
 * list came back, or activates one of two windows under ChargingRoot, chosen by the ConnectData
 * flag. Taps are ignored during the press countdown, before the tutorial is finished, and while
 * the chosen window is already active.
 */
using UnityEngine;
using System;
using WWWKit;

/// <summary>
/// 「ハートチャージ」ボタンを押すとハートチャージ一覧が表示
/// </summary>
public class ChargingButton : MonoBehaviour {
	private bool _isDragOut;
	private int _onPressCounter;

	void Start(){
		_isDragOut = false;
		Sprite[] sprites = Resources.LoadAll<Sprite>("ScoutScene/usr_status_obj");
		Sprite nowSprite = Array.Find(sprites, delegate(Sprite sprite){
			return sprite.name.Equals("usr_status_obj_1");
		});
		gameObject.GetComponent<UI2DSprite>().sprite2D = nowSprite;
	}

	void Update()
	{
	
		// タップ連打防止カウンタを構成
		if (0 < _onPressCounter)
		{
			_onPressCounter--;
		}
	}

	// ボタン押下時の処理
	void OnPress(bool isDown)
	{
		// 連打防止中は何もしない
		if (0 < _onPressCounter)
		{
			return;
		}
		// The countdown is armed before the tutorial check, so even ignored taps block input for
		// GameSettings.TAP_COUNT frames, and a release inside that span is dropped too.
		_onPressCounter = GameSettings.TAP_COUNT;

		// チュートリアル中は何もしない
		if ( TutorialData.TutorialEnd != UserData.trnUserBasic.tutorialProgress )
		{
			return;
		}
		if (isDown)
		{
			_isDragOut = false;
		}
		else if ( !_isDragOut )
		{
			_isDragOut = true;
			if (ConnectData.REVIEW == ConnectData.reviewFlg)
			{
				// GameObject.Find only returns active objects, so a hit here means the window is
				// already open and no second request is sent.
				if (null != GameObject.Find("ChargingRoot/ChargingWindow"))
				{
					return;
				}
			}
			else
			{
				if (null != GameObject.Find("ChargingRoot/ChargingWindow_new"))
				{
					return;
				}
			}

			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			connectProductList();
		}
	}

	// ボタン無効化
	void OnDragOut() {
		_isDragOut = true;
	}

	/// <summary>
	/// 商品リストAPIのコネクション
	/// </summary>
	void connectProductList(){
		
		WWWClient client = new WWWClient (this);
		
		client.OnSuccess += delegate {
			if (null == ConnectData.shopProductList)
			{
				String str = ResourceManager.loadSenarioScript("shop/shop_ui/product_end.txt");
				CommonDialog.OpenFromTextLarge(str, "OK", null);
			}
			else
			{
				if (ConnectData.REVIEW == ConnectData.reviewFlg)
				{
					GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow").gameObject.SetActive(true);
				}
				else
				{
					GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow_new").gameObject.SetActive(true);
				}
			}
		};
		
		client.OnNormalError += delegate(NormalError normalError) {
		};
		
		client.OnError += delegate(Error error) {            
		};

		client.postConnect(GameSettings.ApiType.ShopProductList, true);

	}
}
