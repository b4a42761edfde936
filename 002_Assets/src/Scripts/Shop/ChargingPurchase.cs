/*
 * Handles a tap on a shop buy button. The button's name holds the product id, and _isItem, set by
 * buyItem, chooses whether that id is read from saleItem or saleMoney. A release that is not a
 * drag-out leads through age dialogs, a purchase confirmation and, for currency, a holding-limit
 * check. The purchase is then handed to a ConnectPurchase on a "PurchaseControl" object, whose
 * callback refreshes the currency labels and reloads the shop list. When an item restore is
 * pending, the tap only prepares the PurchaseControl object and opens no dialogs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChargingPurchase : MonoBehaviour
{
	public static string Receipt { get; set; }
	
	public static string OriginalJSON { get; set; }
	
	public static string Signeture { get; set; }
	
	private bool	_isItem;		// 限定アイテムかどうか
	private bool	_isDragOut;		// ボタンを押したあと、領域外に指を移動したかどうか
	private int		_moneyId;		// 課金アイテムID
	private int		_amount;		// キラキラ配布数
	private int		_price;			// 金額
	private string	_productId;		// プロダクトID
	private string	_name;			// キラキラ…もろもろ
	private string	_info;
	
	void Awake()
	{
		// Each new button starts in currency mode; buyItem must be called after instantiation to
		// switch it, as both list builders do right after adding the panel.
		_isItem = false;	// キラキラがセットされている
	}
	
	void Start ()
	{
		_isDragOut = false;
	}

	// 焦れボタンを多数かけないように
	private int _onPressCounter = 0;
	void Update()
	{
		if (0 < _onPressCounter)
		{
			_onPressCounter--;
		}
	}
	
	private void OnPress(bool isDown)
	{
		if (0 < _onPressCounter)
		{
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown)
		{
			_isDragOut = false;
		} 
		else
		{
			// A release after a drag-out, or a second release, does nothing; the flag is cleared
			// again on the next press.
			if (_isDragOut) return;
			_isDragOut = true;

			// 決定SE
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			// The dialogs run only while the stored restore state equals NONE.
			if (PlayerPrefs.GetInt("ItemRestoreFlag", 0) == (int)ChargingItemRestore.RestoreState.NONE)
			{			
				// ドラッグじゃなければ、購入先の決済先のマネーか限定アイテム
				if (GameObject.Find("PurchaseControl") == null)
				{
					new GameObject("PurchaseControl").AddComponent<ConnectPurchase>();
				}
				
				// name自身に、IDが入っているので、カットします
				_moneyId		= int.Parse(this.gameObject.name);
				if (_isItem)
				{
					_amount 	= ConnectData.shopProductList.saleItem[_moneyId].amount;
					_price 		= ConnectData.shopProductList.saleItem[_moneyId].price;
					_productId 	= ConnectData.shopProductList.saleItem[_moneyId].productId;
					_name 		= ConnectData.shopProductList.saleItem[_moneyId].name;
					_info 		= ConnectData.shopProductList.saleItem[_moneyId].information;
				}
				else
				{
					_amount 	= ConnectData.shopProductList.saleMoney[_moneyId].amount;
					_price 		= ConnectData.shopProductList.saleMoney[_moneyId].price;
					_productId 	= ConnectData.shopProductList.saleMoney[_moneyId].productId;
					_name 		= "キラキラ";
					_info 		= string.Empty;
				}
				
				
				string title = "年齢確認";
				string message = "未成年者が"+_name+"を購入する場合は\n親権者の同意が必要です。\n年齢確認のため、\nあなたの年齢を選択して下さい";

				Sprite[] sprites	= Resources.LoadAll<Sprite>("ShopScene/shop_obj");
				Sprite okSprite = System.Array.Find(sprites, sprite => sprite.name.Equals("btn_shop_1"));
				Sprite cancelSprite = System.Array.Find(sprites, sprite => sprite.name.Equals("btn_shop_2"));
				
				// The first callback passed opens the parental-consent dialog and the second opens
				// the 20-or-older confirmation; both end in openPurchaseDialog.
				Action YoungCallback = () =>
				{
					Debug.Log ("未成年確認ダイアログ");
					openMinorDialog();
				};
				
				Action MinorCallback = () =>
				{
					Debug.Log ("成人確認ダイアログ");
					openYoungDialog();
				};
				
				AgeConfirmDialog.OpenDialog(title, message, okSprite, cancelSprite, string.Empty, string.Empty, YoungCallback, MinorCallback);
			}
			else
			{
				// An idle PurchaseControl is destroyed, while one that reports isConnecting is
				// left in place; the following check adds a new one only if Find returns none.
				if (GameObject.Find("PurchaseControl") != null)
				{
					if (!GameObject.Find("PurchaseControl").GetComponent<ConnectPurchase>().isConnecting())
					{
						GameObject.Destroy(GameObject.Find("PurchaseControl"));
					}
				}
				
				// ドラッグじゃなければ、購入先の決済先のマネーか限定アイテム
				if (GameObject.Find("PurchaseControl") == null)
				{
					new GameObject("PurchaseControl").AddComponent<ConnectPurchase>();
				}
			}
		}
	}
	
	/// <summary>
	/// Marks the press as dragged out so the matching release is ignored.
	/// </summary>
	private void OnDragOut()
	{
		_isDragOut = true;
	}
	
	
	void openMinorDialog()
	{
		string title = "未成年者購入確認";
		string message = "未成年者は、親権者（お父さんやお母さん）の\n許可がないと"+_name+"を購入できません。\n\n許可をもらいましたか？";
		Sprite okSprite = Resources.Load<Sprite> ("Common/Button/btn_large_2");
		Sprite cancelSprite = Resources.Load<Sprite> ("Common/Button/btn_large_1");
		
		Action okCallback = () =>
		{
			openPurchaseDialog();
		};
		
		AgeConfirmDialog.OpenDialog(title, message, okSprite, cancelSprite, "いいえ", "はい", null, okCallback);
	}
	
	void openYoungDialog()
	{
		string title = "年齢確認";
		string message = "「20歳以上」を選択しました。\n\n間違いありませんか？";
		Sprite okSprite = Resources.Load<Sprite> ("Common/Button/btn_large_2");
		Sprite cancelSprite = Resources.Load<Sprite> ("Common/Button/btn_large_1");
		
		Action okCallback = () =>
		{
			openPurchaseDialog();
		};
		
		AgeConfirmDialog.OpenDialog(title, message, okSprite, cancelSprite, "いいえ", "はい", null, okCallback);
	}
	
	void openPurchaseDialog()
	{
		Debug.Log("productId:" + _productId);
		Debug.Log ("_moneyId:" + _moneyId);
		Action NoCallback = () =>
		{
			Debug.Log ("NO!!");
		};
		
		Action OKCallback = () =>
		{
			// _info is stored in PlayerPrefs before the purchase starts.
			PlayerPrefs.SetString("ItemRestoreInfo", _info);
			
			if (_isItem)
			{
				purchaseStart(_productId, _price, _name);
			}
			else
			{
				//使い切れないキラキラの購入ストップ調査の為、商品数が上限数に達しないかチェック
				int maxMoney =  MasterData.mstItem[(int)Def.ITEM.MONEY].possessionLimitCount;
				int nowKirakiraNum = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
				Debug.Log ("購入後のキラキラ数:" + (nowKirakiraNum + _amount));
				if (maxMoney < nowKirakiraNum + _amount)
				{
					string messsage = "キラキラが最大所持数を超えるため\n購入できません";
					CommonDialog.OpenFromText(messsage, "はい", null);
					
				}
				else
				{
					purchaseStart(_productId, _price, _name);
				}
				
			}
		};
		
		string purchaseMessage = _name + _amount + "個を\n" + _price + "円で購入しますか？";
		if (_isItem)
		{
			purchaseMessage = _name + "を\n" + _price + "円で購入しますか？";
		}
		CommonDialog.OpenFromText(purchaseMessage, "いいえ", "はい", NoCallback, OKCallback);
		
		// In the battle scene the new dialog and its direct children move to layer 14, and its
		// popup panel moves to depth 10003; deeper descendants keep their layer. The dialog must
		// already exist when OpenFromText returns.
		if (Application.loadedLevelName == "BattleScene")
		{
			GameObject obj = GameObject.Find("CommonDialog(Clone)");
			obj.layer = 14;
			for (int i = 0; i < obj.transform.childCount; i++) {
				obj.transform.GetChild(i).gameObject.layer = obj.layer;
			}
			UIPanel uiPanel = GameObject.Find("CommonDialog(Clone)").transform.FindChild("UI Popup Root").gameObject.GetComponent<UIPanel>();
			uiPanel.depth = 10003;
		}
		
	}
	
	private void purchaseStart(string id, int price, string purchaseName)
	{
		// Passed to ConnectPurchase as its completion callback. Outside the battle scene it first
		// refreshes the visible currency labels, the header, gold and the AP recovery buttons from
		// UserData. In both cases it then reloads the product list, unless reviewFlg equals
		// REVIEW.
		Action purchaseCallback = () =>
		{
			if (Application.loadedLevelName == "BattleScene")
			{
				//購入後、WebAPIをもう1度受信し直し、ショップの商品のボタンを再作成
				if (ConnectData.REVIEW != ConnectData.reviewFlg)
				{
					if ("BattleScene".Equals(Application.loadedLevelName))
					{
						GameObject.Find("Window Root").transform.FindChild("ChargingWindow").GetComponent<ChargingWindowControl>().updateProdutList();
					}
					else
					{
						GameObject.Find ("ChargingRoot").transform.FindChild("ChargingWindow_new").GetComponent<ChargingWindowControl>().updateProdutList();
					}
				}
			}
			else
			{
				//キラキラ数を更新
				int kirakiraNum = UserData.trnUserBasic.payMoney + UserData.trnUserBasic.freeMoney ;
				//ショップのキラキラ数
				if (GameObject.Find("ChargingWindow/KirakiraNum/Label"))
				{
					GameObject.Find("ChargingWindow/KirakiraNum/Label").GetComponent<UILabel>().text = kirakiraNum.ToString();
				}
				//共通ヘッダー
				if (GameObject.Find("UserStatusPanel/Base"))
				{
					HeaderItems item = GameObject.Find("UserStatusPanel/Base").GetComponent<HeaderItems>() as HeaderItems;
					if (null != item)
					{
						item.updateView();
					}
				}

				if (GameObject.Find("UserDataWindow/KiraKira"))
				{
					GameObject.Find("UserDataWindow/KiraKira").GetComponent<UILabel>().text = kirakiraNum.ToString();
				}

				if (GameObject.Find("UserDataWindow/Gold"))
				{
					GameObject.Find("UserDataWindow/Gold").GetComponent<UILabel>().text = UserData.trnUserBasic.gold.ToString();
				}

				updateApRecovery();

				//購入後、WebAPIをもう1度受信し直し、ショップの商品のボタンを再作成
				if (ConnectData.REVIEW != ConnectData.reviewFlg)
				{
					if ("BattleScene".Equals(Application.loadedLevelName))
					{
						GameObject.Find("Window Root").transform.FindChild("ChargingWindow").GetComponent<ChargingWindowControl>().updateProdutList();
					}
					else
					{
						GameObject.Find ("ChargingRoot").transform.FindChild("ChargingWindow_new").GetComponent<ChargingWindowControl>().updateProdutList();
					}
				}
			}
		};

		// Requires the PurchaseControl object with its ConnectPurchase component, which OnPress
		// creates.
		GameObject.Find("PurchaseControl").GetComponent<ConnectPurchase>().purchaseStart( id, price, purchaseCallback, purchaseName );  	
	}
	
	/// <summary>
	/// Runs only when the AP heal scroll view exists. Each AP recovery item with a nonzero sortNo
	/// has its button re-initialised, provided a panel named Panel{id} is found.
	/// </summary>
	private  void updateApRecovery()
	{
		// 回復アイテムの更新
		GameObject ScrollView = GameObject.Find("UI Root/Popup/Main/ApHeal/ScrollView");
		if (null != ScrollView)
		{
			Dictionary<int, MstItem> tmp = MasterData.mstItem;		
			foreach (var pair in tmp)
			{
				int tmpID = pair.Key;
				switch(tmp[tmpID].ItemType)
				{
				case (int)Def.ITEMTYPE.RECOVER_AP:
				case (int)Def.ITEMTYPE.RECOVER_AP_ALL:
				case (int)Def.ITEMTYPE.RECOVER_AP_EACH:
					if (tmp[tmpID].sortNo == 0) continue;		// ゼロなら有効化されていない

					GameObject tmpPanel = GameObject.Find(string.Format("UI Root/Popup/Main/ApHeal/ScrollView/Panel{0:0}/Button", tmpID));
					if (null != tmpPanel)
					{
						tmpPanel.GetComponent<ApRecoveryButton>().init(tmpID);
					}
					break;
				}
			}
		}
		
		
	}
	
	// ワンクリだったら
	public void buyItem()
	{
		_isItem		= true;
	}
}
