/*
 * Handles the purchase button on the pre-transition intro screen. A release that follows a press
 * plays a sound and requests the shop product list, but only after the tutorial and when no
 * charging window is already open. On success one of two charging windows opens, and single
 * StoreEvents and CoreEvents objects are made to exist. _onPressCounter, counted down once per
 * frame in Update, drops press events that come too soon after the previous one.
 */
using UnityEngine;
using WWWKit;
//using ConstantParam;

/// <summary>
/// 遷移前紹介シーンで使用するボタンControl
/// </summary>
public class PurchaseButton2D : MonoBehaviour
{
	/// <summary>
	/// Set on release or drag-out so one press starts at most one request; cleared again on the
	/// next press-down.
	/// </summary>
	private bool _isTapped = false;

    /// <summary>
    /// Frames left before another OnPress is accepted; 0 means ready.
    /// </summary>
    int _onPressCounter = 0;
	
	void Start ()
    {
        _isTapped = false;
	}
	
	void Update ()
    {
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
	}

    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter)
        {
            return;
        }
        // The cooldown is armed before the tutorial check, so even ignored events restart it, and
        // press and release both pass through it.
        _onPressCounter = GameSettings.TAP_COUNT;

        // チュートリアルが終わってなければ進まないように処理
        if (TutorialData.TutorialEnd != UserData.trnUserBasic.tutorialProgress)
        {
            return;
        }

		Debug.Log("OnPress");
        if (isDown)
        {
            _isTapped = false;
        }
        else if (!_isTapped)
        {
            _isTapped = true;

            // The ConnectData flag picks which of the two charging window objects is in use; if
            // that window already exists, the tap does nothing.
            if (ConnectData.REVIEW == ConnectData.reviewFlg)
            {
                if (GameObject.Find("UI Root/ChargingRoot/ChargingWindow") != null)
                {
                    return;
                }
            }
            else
            {
                if (GameObject.Find("UI Root/ChargingRoot/ChargingWindow_new") != null)
                {
                    return;
                }
            }

			SoundSwitchManager.playSE(SoundManager.SE.DONE);
            connectProductList();
        }
    }

    void OnDragOut()
    {
        _isTapped = true;
    }

    private void connectProductList()
    {
        WWWClient client = new WWWClient(this);

        // 成功
        client.OnSuccess += () =>
        {
            // A null product list after a successful request shows the end-of-sale text from the
            // scenario script instead of opening the window.
            if (ConnectData.shopProductList == null)
            {
                string str = ResourceManager.loadSenarioScript("shop/shop_ui/product_end.txt");
                CommonDialog.OpenFromTextLarge(str, "OK");
            }
            //受注BOXが0個だと来ない 宝石が追加されないので解決用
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

                //ショップかスタミナ回復のストアイベントかどうかを判定するためのNGUI
                if (!GameObject.Find("StoreEvents"))
                {
                    GameObject eventobj = GameObject.Instantiate(Resources.Load<GameObject>("Purchase/StoreEvents")) as GameObject;
                    eventobj.name = "StoreEvents";
                }

                //ゲームコアのチャージかスタッフカスタムのチャージかを判定するためのNGUI
                if (!GameObject.Find("CoreEvents"))
                {
                    GameObject eventobj = GameObject.Instantiate(Resources.Load<GameObject>("Purchase/CoreEvents")) as GameObject;
                    eventobj.name = "CoreEvents";
                }
            }
        };

        // NormalError
        client.OnNormalError += (NormalError normalError) =>
        {
        };

        // Error
        client.OnError += (Error error) =>
        {
        };
        client.postConnect(GameSettings.ApiType.ShopProductList, true);
    }
}
