/*
 * Buys a costume from the exchange shop with gold, coins, キラキラ or an item. The caller sets
 * CostumeData, SelectSize and SelectColor, then calls costumeBuyConnect. It checks the balance and
 * the costume storage limit and, once the player confirms, buyConnect posts the purchase. When the
 * balance is short, isMoneyEnough either opens the purchase flow for pay type 2, whose callback
 * openProduct fetches the product list and shows a charging window, or shows a shortage message.
 * checkSizeDips tests a size index against the costume's size condition, and costumePayItemText
 * builds the balance text for the chosen payment.
 */
using UnityEngine;
using System;
using WWWKit;

public class CostumeBuyControl : MonoBehaviour 
{
		/// <summary>
		/// Size index 0, 1 or 2, shown as S, M or L by getSize; -1 until a size is chosen.
		/// </summary>
		public int SelectSize{get;set;}
	
		public string SelectColor{get;set;}

		/// <summary>
		/// Null until the caller sets it; the public methods return early or give empty text while
		/// it is null.
		/// </summary>
		public ExchangeShopList CostumeData{get;set;}

		void Start () 
		{
				SelectSize = -1;
				SelectColor = string.Empty;
				CostumeData = null;
		}

		/// <summary>
		/// Returns at once when CostumeData is null. The confirm dialog opens only if isMoneyEnough
		/// passes and one more costume fits in storage; when the balance is short, isMoneyEnough
		/// has already shown its own prompt.
		/// </summary>
		public void costumeBuyConnect()
		{
				if(CostumeData == null)
						{
								return;
						}

				Action cancelCallback = ()=>
						{
						};

				Action yesCallback = ()=>
						{
								buyConnect();
						};
				

				// price holds the costume's name, which the dialog shows before the size letter.
				string price = CostumeData.name;
				int payId = CostumeData.payType;
				string payName = string.Empty;
				switch((ShopData.payType)payId)
				{
				case ShopData.payType.Gold     : payName = "ゴールド"; break;
				case ShopData.payType.Coin     : payName = "ジャパリコイン"; break;
				case ShopData.payType.Money    : payName = "キラキラ"; break;
				// For item payment, the display name comes from the master item entry keyed by
				// payId.
				case ShopData.payType.Item     : payName = MasterData.mstItem[CostumeData.payId].Name; break;
			
				default:break;
				}

				string message = string.Empty;
				// 説明ポップアップ
				message = payName + "を使用し、\n" 
						+ price + "(" + getSize(SelectSize) + ")と\n交換しますか？";

				if(isMoneyEnough())
						{
								// Example: with 30 owned costumes and a storage of 30,
								// costumeCount is 31, so the storage-full message opens instead of
								// the confirm dialog.
								int costumeCount = UserData.trnUserCostume.Count + 1;
								int maxCount = UserData.trnUserBasic.costumeStorage;
								if(costumeCount <= maxCount)
										{
												CommonDialog.OpenFromText(message, "いいえ", "はい", cancelCallback, yesCallback);
										}
								else
										{
												CommonDialog.OpenFromText("コスチュームの所持数が最大です。所持数の拡張を行うか、不要なコスチュームを売却して下さい。",
																		  "OK", cancelCallback);
										}
						}
		}

	
		enum payType
		{
				GOLD = 1,
				KIRAKIRA,
				JAPARICOIN,
		}

		/// <summary>
		/// Returns empty text when CostumeData is null. For item payment the name, unit and count
		/// are filled in only if the player owns that item; otherwise the text has an empty name
		/// and a count of 0.
		/// </summary>
		public string costumePayItemText()
		{
				
				if(CostumeData == null)
						{
								return string.Empty;
						}

				
				int payId = CostumeData.payType;
				string payItemName = string.Empty;
				string payItemUnit = string.Empty;
				int payItemCount = 0;
				switch((ShopData.payType)payId)
				{
				case ShopData.payType.Gold     : payItemName = "ゴールド"; 
						payItemUnit = MasterData.mstItem[1].unit;
						payItemCount = UserData.trnUserBasic.gold;
						break;
				case ShopData.payType.Coin     : payItemName = "ジャパリコイン"; 
						payItemUnit = MasterData.mstItem[5].unit;
						payItemCount = UserData.trnUserBasic.parkCoin;
						break;
				case ShopData.payType.Money    : payItemName = "キラキラ"; 
						payItemUnit = MasterData.mstItem[2].unit;
						payItemCount = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
						break;
				case ShopData.payType.Item     : 
						if(UserData.trnUserItem.ContainsKey(CostumeData.payId))
						{
						payItemName = MasterData.mstItem[CostumeData.payId].Name;
						payItemUnit = MasterData.mstItem[CostumeData.payId].unit;
						payItemCount = UserData.trnUserItem[CostumeData.payId].count;
						}
						break;
			
				default:break;
				}

				string money = string.Empty;
				money = payItemName + "を\n" + payItemCount.ToString() + payItemUnit + "所持しています";

				return money;
		}

		/// <summary>
		/// An index outside 0..2 returns true before any check. A null CostumeData, an id missing
		/// from mstCostume, or a size that conflicts with UseCondSize returns false. Example: with
		/// BOTH_NOT_M, size 1 gives false, while sizes 0 and 2 give true.
		/// </summary>
		public bool checkSizeDips(int size)
		{
				if(0 > size || 2 < size)
						{
								return true;
						}

				if(CostumeData == null)
						{
								return false;
						}

				int costumeMstId = CostumeData.id;
				if(MasterData.mstCostume.ContainsKey(costumeMstId) == false)
						{
								return false;
						}

				int condSize = MasterData.mstCostume[costumeMstId].UseCondSize;
				// Condition values not listed here fall to default and allow every size.
				switch(condSize)
				{
				case (int)GameSettings.COND_SIZE_TYPE.BOTH_S:
				if(size != 0)
						{
								return false;
						}
				break;
				case (int)GameSettings.COND_SIZE_TYPE.BOTH_M:
				if(size != 1)
						{
								return false;
						}
				break;
				case (int)GameSettings.COND_SIZE_TYPE.BOTH_L:
				if(size != 2)
						{
								return false;
						}
				break;
				case (int)GameSettings.COND_SIZE_TYPE.BOTH_NOT_S:
				if(size == 0)
						{
								return false;
						}
				break;
				case (int)GameSettings.COND_SIZE_TYPE.BOTH_NOT_M:
				if(size == 1)
						{
								return false;
						}
				break;
				case (int)GameSettings.COND_SIZE_TYPE.BOTH_NOT_L:
				if(size == 2)
						{
								return false;
						}
				break;
				default:
				break;
				}

				return true;
		}

		/// <summary>
		/// Posts the item type, costume id, pay type, pay item id, size and color to ShopBuyItem.
		/// On success the dialog button refreshes EquipCostumeControl on this object, and a guide
		/// voice is loaded and played through SoundManager. Errors are only logged.
		/// </summary>
		private void buyConnect()
		{
				int itemType = (int)ShopData.ItemType.Costume;
				int payType = CostumeData.payType;
				int payItemId = CostumeData.payId;

				// 購入
				var wwwClient = new WWWClient(this);
				wwwClient.OnSuccess += () =>
						{
								Action touchCallback = () => 
										{
												gameObject.GetComponent<EquipCostumeControl>().updateStatus();
										};
								// 説明ポップアップ
								CommonDialog.OpenFromText(MasterData.mstCostume[CostumeData.id].Name + "(" + getSize(SelectSize) + ")と\n交換しました！", "OK", touchCallback);
								
								// ボイスの取得
								System.Action<AudioClip> loadedCallback = (AudioClip _voice) =>
								{
										GameObject.Find("SoundManager").GetComponent<SoundManager>().playVoice(_voice);
								};	
								ResourceManager.loadVoice(this, ResourceManager.FileTypeVoice.GUIDE_VOICE
						                          , 8000, 170, loadedCallback);
				};

				wwwClient.OnNormalError += (normalError) =>
				{
						Debug.Log("失敗");
				};

				wwwClient.OnError += (error) =>
				{
						Debug.Log("失敗");
				};

				wwwClient.AddData("item_type",itemType.ToString());
				wwwClient.AddData("item_id",CostumeData.id.ToString());
				wwwClient.AddData("pay_type",payType.ToString());
				wwwClient.AddData("pay_item_id",payItemId.ToString());
				wwwClient.AddData("size", SelectSize.ToString());
				wwwClient.AddData("color", SelectColor);
				wwwClient.postConnect(GameSettings.ApiType.ShopBuyItem, true);
		}

		/// <summary>
		/// Any index other than 0, 1 or 2, including the unchosen -1, gives an empty string.
		/// </summary>
		private string getSize(int selectSize)
		{
				string size = string.Empty;
				switch(selectSize)
				{
				case 0   : size = "S";break;
				case 1   : size = "M";break;
				case 2   : size = "L";break;
				default  :break;
				}
				return size;
		}

		/// <summary>
		/// GameObject.Find returns only active objects. So when the window for the current review
		/// flag is already open, this returns without a sound or a request.
		/// </summary>
		private void openProduct()
		{

				// レビュー用or審査対応前ショップか
				if(ConnectData.REVIEW == ConnectData.reviewFlg)
						{
								if(GameObject.Find("ChargingRoot/ChargingWindow") != null)
										{
												return;
										}
						}
				else
						{
								// 通常アイテム一覧
								if(GameObject.Find("ChargingRoot/ChargingWindow_new") != null)
										{
												return;
										}
						}
				SoundSwitchManager.playSE(SoundManager.SE.DONE);

				// 商品情報が99:00:00になるバグ対応
				connectProductList();
		}
		
		/// <summary>
		/// If ConnectData.shopProductList is still null after a successful request, the text from
		/// product_end.txt is shown; otherwise the window that matches the review flag is
		/// activated. Errors are ignored.
		/// </summary>
		private void connectProductList()
		{				
				var wwwClient = new WWWClient(this);
				wwwClient.OnSuccess += () =>
						{
								if(ConnectData.shopProductList == null)
										{
												string view = ResourceManager.loadSenarioScript("shop/shop_ui/product_end.txt");
												CommonDialog.OpenFromTextLarge(view, "OK", null);
										}
								else
										{
								
										// レビュー用or審査対応前ショップか
										if(ConnectData.REVIEW == ConnectData.reviewFlg)
										{
												// supershopの場合はキャンペーン価格の表示を行う
												GameObject popup = GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow").gameObject;
												popup.SetActive(true);
										}
										else
										{
												// 通常アイテム一覧
												GameObject popup = GameObject.Find("ChargingRoot").transform.FindChild("ChargingWindow_new").gameObject;
												popup.SetActive(true);
										}
								}
				

				};
				
				wwwClient.OnNormalError += (normalError) =>
				{
				};
				
				wwwClient.OnError += (error) =>
				{
				};
				
				wwwClient.postConnect(GameSettings.ApiType.ShopProductList, true);
		}
		
		/// <summary>
		/// Returns true when the chosen balance covers CostumeData.price; otherwise it shows a
		/// prompt and returns false.
		/// </summary>
		private bool isMoneyEnough()
		{
				int price = CostumeData.price;
				int payId = CostumeData.payType;
				int payItemId = CostumeData.payId;
				string payItemName = string.Empty;
				string alertMessage = string.Empty;
				switch((ShopData.payType)payId)
				{
				case ShopData.payType.Gold     : payItemName = "ゴールド"; 
						if(price <= UserData.trnUserBasic.gold)
						{
								return true;
						}
						break;
				case ShopData.payType.Coin     : payItemName = "ジャパリコイン";
						if(price <= UserData.trnUserBasic.parkCoin)
						{
								return true;
						}
						break;
				case ShopData.payType.Money    : payItemName = "キラキラ";
						int payMoney = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
						if(price <= payMoney)
						{
								return true;
						}
						break;
				case ShopData.payType.Item     : 
						int count = 0;
						if(UserData.trnUserItem.ContainsKey(payItemId))
						{
						if(price <= UserData.trnUserItem[payItemId].count)
						{
								return true;
						}
						else
						{
							count = UserData.trnUserItem[payItemId].count;
						}

						}
						// When the player does not own the item, count stays 0, so the message
						// reports 0.
						payItemName = MasterData.mstItem[payItemId].Name;
						alertMessage = "\n" + payItemName + "を\n";
						alertMessage += "[ffff00]" + count + "[-]";
						alertMessage += MasterData.mstItem[payItemId].unit;
						alertMessage += "所持しています";

						break;
				default:break;
				}
				
				string message = notEnoughString(payItemName);
				// Pay type 2 opens the purchase flow with openProduct as its callback instead of
				// showing a message. For the other types alertMessage is appended, and it is
				// non-empty only for item payment.
				if(payId == 2)
								{
										GameSettings.OpenPurchase(openProduct);
								}
						else
								{
										message += alertMessage;
										CommonDialog.OpenFromText(message, "OK", null);
								}

				return false;
		}

		private string notEnoughString(string moneyName)
		{
				return "必要な" + moneyName + "が足りません！";
		}
}
