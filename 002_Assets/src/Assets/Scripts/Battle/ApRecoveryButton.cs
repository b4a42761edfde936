/*
 * Drives one button in the AP recovery popup. init fills in the name, owned count and icon for an
 * item. A tap then either opens the purchase flow (item 2 with none owned), asks for confirmation,
 * or posts an item-use request. Before a use, the projected AP is checked against a cap of twice
 * the level maximum, and after a successful use a result dialog is shown and the button is
 * refreshed through init. init must run before any tap, because OnPress reads _itemId and
 * _itemCount, and the static texts must be set before taps.
 */
using System;
using UnityEngine;

//アイテムボタン
public class ApRecoveryButton : MonoBehaviour {

	private string _itemName;
	private int _itemCount;
	private int _itemId;

	private bool _onMouse = false;
	private int _beforeAp;
	private bool isOver = false;

	//タップガード用
	int _onPressCounter = 0;

	/// <summary>
	/// Dialog templates are write-only from outside. fixationOverText carries the [max], [max2],
	/// [now], [add], [over] and [item] placeholders that OnPress fills in.
	/// </summary>
	public static string maxNoOverText { private get; set; }
	public static string noOverText { private get; set; }
	public static string fixationOverText { private get; set; }



	void Start()
	{
		_onMouse = false;
	}

	public void init(int itemId)
	{
		Debug.Log("itemId:" + itemId);

		_itemName = MasterData.mstItem[itemId].Name;
		transform.parent.FindChild("Name/Label").GetComponent<UILabel>().text = _itemName;

		_itemCount = 0;
		// Owned count comes from the item table. Item 2 instead shows free plus paid currency.
		if (UserData.trnUserItem.ContainsKey(itemId))
		{
			_itemCount = UserData.trnUserItem[itemId].count;
		}
		else if(itemId == 2)
		{
			_itemCount = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
		}
		transform.parent.FindChild("HaveCount/Num").GetComponent<UILabel>().text = _itemCount.ToString() + MasterData.mstItem[itemId].unit;

		//１以下だったら
		if(_itemCount == 0 && itemId != 2)
		{
			GetComponent<BoxCollider>().enabled = false;
			updateButton(Color.gray);
		}

		transform.parent.FindChild("Icon/Icon").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, itemId, true);
		_itemId = itemId;
	}

	void Update()
	{
		// Counts down once per frame, and OnPress ignores events until it reaches zero.
		if (0 < _onPressCounter)
		{
			_onPressCounter--;
		}
	}

	void OnPress(bool isDown)
	{
		//タップガード
		if (0 < _onPressCounter)
		{
			return;
		}
		// Set on every accepted event, press or release. So a release within
		// GameSettings.TAP_COUNT frames of its press is ignored as well.
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown)
		{
			_onMouse = true;
		}
		else if (_onMouse)
		{
			// A release counts as a tap only if the press began here and no drag-out has cleared
			// _onMouse.
			_onMouse = false;

			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			if (_itemCount == 0)
			{
				if (_itemId == 2)
				{
					GameSettings.OpenPurchase(openProduct);
				}
			}
			else
			{
				int kind = MasterData.mstItem[_itemId].ItemType;
				//AP回復に合わせる
				if (10 == kind)
				{
					// isOver is set by overAp. In that case only an informational dialog is shown
					// and no request is sent.
					if (isOver)
					{
						CommonDialog.OpenFromText(maxNoOverText, "OK", null);
					}
					else
					{
						CommonDialog.OpenFromText(noOverText, "いいえ", "はい", null, () =>
						{
							connectApRecovery();
						});
					}
				}
				//AP回復型 以外は選択ﾎﾟｯﾌﾟで確認
				else
				{
					int level = UserData.trnUserBasic.level;
					int maxStamina = MasterData.mstLevel[level].MaxStamina;
					int nowAp = getNowAp();
					int addStamina = 0;

					// Kinds 2 and 3 restore a full maximum and kind 12 restores its own
					// itemTypeValue. Any other kind adds nothing to the check.
					if (2 == kind || 3 == kind)
					{
						//ときどき回復
						addStamina = maxStamina;
					}
					else if (12 == kind)
					{
						//回復値取得
						addStamina = MasterData.mstItem[_itemId].itemTypeValue;
					}

					// Example: maximum 100, current 150 and an item adding 100 gives 250 > 200, so
					// the dialog opens with [over] = 50. At 200 or less the request is sent
					// without asking.
					if (maxStamina * 2 >= nowAp + addStamina)
					{						
						//利用OK
						connectApRecovery();
					}
					else
					{
						string overText = fixationOverText;
						overText = overText.Replace("[max]", maxStamina.ToString());
						overText = overText.Replace("[max2]", (maxStamina * 2).ToString());
						overText = overText.Replace("[now]", nowAp.ToString());
						overText = overText.Replace("[add]", addStamina.ToString());
						overText = overText.Replace("[over]", (nowAp + addStamina - (maxStamina * 2)).ToString());
						overText = overText.Replace("[item]", MasterData.mstItem[_itemId].Name);
						CommonDialog.OpenFromText(overText, "いいえ", "はい", null, () =>
						{
							connectApRecovery();
						});
					}
				}
				
			}
		}
	}

	void OnDragOut()
	{
		_onMouse = false;
	}

	void connectApRecovery()
	{
		// Captured before the request so the result dialog can show the AP from before use.
		_beforeAp = getNowAp();

		WWWKit.WWWClient www = new WWWKit.WWWClient(this);
		www.OnSuccess += (() =>{
			int nowAp = UserData.trnUserBasic.stamina;
			int level = UserData.trnUserBasic.level;
			int maxStamina = MasterData.mstLevel[level].MaxStamina;
			string showUnitText = MasterData.mstItem[_itemId].unit;
			
			// The string is built before init refreshes _itemCount, so it shows the pre-use count,
			// and the after value is that count minus one.
			CommonDialog.OpenFromText(_itemName + "を1" + showUnitText + "使用しました。\nAP " + _beforeAp + "/" + maxStamina +
										" → " + nowAp + "/" + maxStamina +
										"\n " + _itemName + " " + _itemCount + showUnitText + " → " + (_itemCount - 1) + showUnitText

										, "OK", () =>
			{
				dialogApRecovery();
			});
			// Re-reads the count and labels after success, which greys an item whose count has
			// dropped to zero.
			init(_itemId);
		});
		
		www.OnNormalError += ((normalError) =>{
			CommonDialog.OpenFromText(normalError.ErrorMessage, "OK", null);
		});

		//フリオの時
		int sendItemId = 0;
		// Item 2 is sent as id 2 when paid currency is zero and as id 3 otherwise.
		if (_itemId == 2)
		{
			if(0 == UserData.trnUserBasic.payMoney)
			{
				sendItemId = _itemId;
			}
			else
			{
				sendItemId = 3;
			}
		}
		else
		{
			sendItemId = _itemId;
		}

		www.AddData("item_id", sendItemId.ToString());
		www.AddData("count", "1");
		www.postConnect(GameSettings.ApiType.ItemUse, true);
	}

	//回復ﾎﾟｯﾌﾟ消去とボタン復活
	private void dialogApRecovery()
	{
		AreaMapPopupControl viewPopup = GameObject.Find("UI Root/Popup").GetComponent<AreaMapPopupControl>();
		// If the popup was not opened for low AP, it is simply closed. Otherwise it moves on to
		// the waiting step. A raid selection opens the raid popup. A normal quest with no level-up
		// difficulty and a trigger content id of -1 or 0 gets difficulty select. Everything else
		// gets party select.
		if(!AreaMapPopupControl._lowAp)
		{
			viewPopup.close();
		}
		else
		{
			if (AreaMapPopupControl.selectCharaId == 0 && AreaMapPopupControl.selectRaidId == 0)
			{
				if (MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][AreaMapPopupControl.selectQuestId].LevelUpDifficulty == 0)
				{
					if (MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][AreaMapPopupControl.selectQuestId].trigerContentId == -1 ||
					MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][AreaMapPopupControl.selectQuestId].trigerContentId == 0)
					{
						viewPopup.showDifficultySelect();
					}
					else
					{
						viewPopup.showPartySelect();
					}
				}
				else
				{
					viewPopup.showPartySelect();
				}
			}
			else if(AreaMapPopupControl.selectRaidId != 0)
			{
				viewPopup.showRaidPopup();
			}
			else
			{
				viewPopup.showPartySelect();
			}
		}
	}

	/// <summary>
	/// Projects stored AP forward by whole recovery ticks since staminaUpdateTime, clamping at the
	/// maximum. A stored value already over the maximum is returned unchanged.
	/// </summary>
	int getNowAp()
	{
		DateTime unixTime = System.DateTime.Now;
		unixTime = unixTime.ToUniversalTime();
		DateTime unixTime2 = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		TimeSpan unixTime3 = unixTime - unixTime2;
		long unixTimeSecond = (long)unixTime3.TotalSeconds;

		int staminaUpdateTime = UserData.trnUserBasic.staminaUpdateTime;
		int staminaRecoveryTime = UserData.trnUserBasic.staminaRecoveryTime;
		int level = UserData.trnUserBasic.level;
		int stamina = UserData.trnUserBasic.stamina;
		int maxStamina = MasterData.mstLevel[level].MaxStamina;

		if (staminaUpdateTime < unixTimeSecond)
		{
			//経過した回復回数が最大値で上限突破の時は上限値に調整
			//そうじゃない時は最大値ではなく計算値を代入
			//どちらでもない時はそもそも回復回数分を足す必要がない
			int recoveryCount = (int)((unixTimeSecond - staminaUpdateTime) / staminaRecoveryTime);
			if (stamina + recoveryCount < maxStamina)
			{
				stamina += recoveryCount;
			}
			else if (stamina < maxStamina)
			{
				stamina = maxStamina;
			}
		}

		return stamina;
	}

	private void updateButton(Color color)
	{
		UIButton button = gameObject.GetComponent<UIButton>();
		button.defaultColor = color;
		button.hover = color;
		button.UpdateColor(true);
	}

	/// <summary>
	/// Passed to GameSettings.OpenPurchase. The charging window name depends on
	/// ConnectData.reviewFlg, and if GameObject.Find already finds that window active, nothing
	/// happens. Otherwise the product list is requested.
	/// </summary>
	private void openProduct()
	{
		//ビジネスモデル
		if (ConnectData.REVIEW == ConnectData.reviewFlg)
		{
			//課金POP中は何もしない
			if (GameObject.Find("ChargingRoot/ChargingWindow") != null)
			{
				return;
			}
			
		}
		else//改
		{
			//課金POP中は何もしない
			if (GameObject.Find("ChargingRoot/ChargingWindow_new") != null)
			{
				return;
			}
		}

		SoundSwitchManager.playSE(SoundManager.SE.DONE);
		connectProductList();
	}

	private void connectProductList()
	{
		WWWKit.WWWClient www = new WWWKit.WWWClient(this);

		www.OnSuccess += () =>
		{
			// A null product list shows a text dialog instead of the store.
			if (ConnectData.shopProductList == null)
			{
				//課金ﾎﾟｯﾌﾟの強制出力
				string displayText = ResourceManager.loadSenarioScript("shop/shop_ui/product_end.txt");
				CommonDialog.OpenFromTextLarge(displayText, "OK" , null); 
			}
			else
			{
				GameObject prefab = Resources.Load<GameObject>("Purchase/CoreEvents");
				GameObject prefab2 = Resources.Load<GameObject>("Purchase/StoreEvents");

				GameObject inst = Instantiate(prefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f)) as GameObject;
				GameObject inst2 = Instantiate(prefab2, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f)) as GameObject;

				// Renamed so the instances carry the prefab names without Unity's (Clone) suffix.
				inst.name = "CoreEvents";
				inst2.name = "StoreEvents";
				
				//ビジネスモデル
				if (ConnectData.REVIEW == ConnectData.reviewFlg)
				{
					GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow").gameObject.SetActive(true);
				}
				else//改
				{
					GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow_new").gameObject.SetActive(true);
				}
			}
		};

		www.OnNormalError += (normalError) =>
		{
			//課金完了報告API以外ではNormalErrorはないはずなので無視で大丈夫
		};

		www.OnError += (error) =>
		{
			//NOP
		};

		www.postConnect(GameSettings.ApiType.ShopProductList, true);
	}

	/// <summary>
	/// APが最大かつオーバーしていないかどうか確認
	/// </summary>
	/// <returns>オーバーしていないならtrueを返す</returns>
	public static bool checkApMax()
	{
		// Returns true when stored AP is already at or above the maximum, or when the elapsed
		// recovery ticks would reach it. Otherwise it returns false, including when
		// staminaUpdateTime is not yet in the past.
		int level = UserData.trnUserBasic.level;
		int stamina = UserData.trnUserBasic.stamina;
		int maxStamina = MasterData.mstLevel[level].MaxStamina;

		if(maxStamina <= stamina)
		{
			return true;
		}

		DateTime unixTime = System.DateTime.Now;
		unixTime = unixTime.ToUniversalTime();
		DateTime unixTime2 = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		TimeSpan unixTime3 = unixTime - unixTime2;
		long unixTimeSecond = (long)unixTime3.TotalSeconds;

		int staminaUpdateTime = UserData.trnUserBasic.staminaUpdateTime;
		int staminaRecoveryTime = UserData.trnUserBasic.staminaRecoveryTime;
		
		if (staminaUpdateTime < unixTimeSecond)
		{
			int recoveryCount = (int)((unixTimeSecond - staminaUpdateTime) / staminaRecoveryTime);
			if(stamina + recoveryCount < maxStamina)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// ApがオーバーしているかどうかでボタンをDisableにする
	/// </summary>
	public void overAp()
	{
		// Only kind 10 items are marked over and greyed. The collider stays enabled, so a tap
		// shows maxNoOverText.
		int kind = MasterData.mstItem[_itemId].ItemType;
		//AP回復の時
		if (10 == kind)
		{
			isOver = true;
			updateButton(Color.gray);
		}
	}

}
