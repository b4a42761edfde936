/*
 * Completes in-app purchases by checking receipts with the game server. purchaseStart saves the
 * pending product, price and display name in PlayerPrefs and starts the store purchase; the
 * helper's success event then calls purchaseOnSuccess. purchaseOnSuccess loads the list of
 * purchase infos and sends them to the server one at a time, by index. Each server reply opens a
 * dialog whose button moves to the next index and calls reConnectPurchase, which either sends the
 * next receipt or, when none are left, starts consumption and runs the stored success callback.
 * restoreConnect handles the restore result: it resets the stored values or prompts a retry, and
 * may send the player back to the title scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using Soomla.Store;
using WWWKit;

public class ConnectPurchase : MonoBehaviour
{
		/// <summary>
		/// Depth given to every dialog this class opens.
		/// </summary>
		const int DEPTH = 10003;
		private MCIAPHelper _iapHelper;
		/// <summary>
		/// Filled by purchaseOnSuccess and read by getNextReceipt by index; it stays null until the
		/// first success event.
		/// </summary>
		private List<PurchaseInfo> _infos;
		/// <summary>
		/// Runs in reConnectPurchase once no receipt is left. purchaseStart sets it, and
		/// restoreConnect replaces it when unconsumed items remain.
		/// </summary>
		private Action _purchaseSuccessCallBack;
		private string _productId;
		private int _price;
		private Analyzer _analyzer;
		private bool _restoreFlag = false;

	    void Start()
		{
				_restoreFlag = false;
				// The handlers below are assigned with =, not +=, so the instance whose Start ran
				// last receives the purchase and restore events.
				_iapHelper = new MCIAPHelper();
				// OnSuccessイベントのデリゲートをセット
				PurchaseEventHandler.PurchaseSuccess = new PurchaseEventHandler.Action(purchaseOnSuccess);
				PurchaseEventHandler.RestoreConnect = restoreConnect;
				// Analyzer is optional. Without it _analyzer stays null and the server success
				// handlers skip purchase tracking.
				if (GameObject.Find("Analyzer"))
					{
						_analyzer = GameObject.Find("Analyzer").GetComponent<Analyzer>();
					}
		}
	
		/// <summary>
		/// Stores the pending purchase (flag 1, price, product id, display name) in PlayerPrefs
		/// before starting the store purchase, so the server handlers and restoreConnect can read
		/// those values later, outside this call.
		/// </summary>
		public void purchaseStart(string item, int price, Action successCallBack, string purchaseName)
		{
				PlayerPrefs.SetInt("ItemRestoreFlag", 1);
				PlayerPrefs.SetInt("ItemRestorePrice", price);
				PlayerPrefs.SetString("ItemRestoreProductid", item);
				PlayerPrefs.SetString("ItemRestoreName", purchaseName);
				Debug.Log("----- purchaseStart -----");
				_productId = item;
				Debug.Log("----- productid is " + _productId + " -----");
				_price = price;
				Debug.Log("----- price is " + _price + " -----");
				_purchaseSuccessCallBack = successCallBack;
				_iapHelper.purchaseStart(item);
		}

		// 消費処理開始
		public void startConsume()
		{
				// Clearing the flag to 0 marks the stored purchase as no longer pending before the
				// helper consumes it.
				PlayerPrefs.SetInt("ItemRestoreFlag", 0);
				Debug.Log("SOOMLA/UNITY consumeStart!");
				_iapHelper.startConsume();
		}

		// 再度プレイ回数確認
		private void reConnectPurchase(PurchaseInfo info, int index)
		{
				// A non-null info means a receipt remains at this index; after the player
				// confirms, it is sent the same way as the first one. A null info means the list
				// is used up.
				if (info != null)
					{
							// 消費処理が完了していない課金が一つでもあった場合はやり直しを促す
							Debug.Log("---- Success 消費処理が完了していません。index:" + index);
							
							// Marks the purchase pending again, then resends this entry with the
							// same index, so its server reply continues the walk from this
							// position.
							Action purchaseAgain = () => 
									{
											PlayerPrefs.SetInt("ItemRestoreFlag", 1);
											var json = info.originalJSON;
											var signature = info.signature;
											var receipt = info.receiptData;
											// 消費処理が完了していない課金が一つでもあった場合はやり直しを促す
											connectGooglePlay(json, signature, index);
									};
				
							CommonDialog.OpenFromTextSetDepth("課金処理が正常に完了しておりません\n再度購入手続きを開始します。", "はい", DEPTH, purchaseAgain);
						
					}
				else
					{
							// ここに来た時点で購入処理は自体は成功している可能性がある
							Debug.Log("---- Success 課金処理完了。index:" + index);
							// Example: with two infos, the reply for index 1 raises the index to
							// 2, getNextReceipt returns null, and the code lands here to consume
							// and run the callback.
							startConsume();
							// ここを通る時点で正常に課金が完了している可能性がある
							_purchaseSuccessCallBack();
					}
		}


		// Androidサーバへ通信処理
		public void connectGooglePlay(string json, string signature, int index)
		{
				// Posts the Base64-encoded JSON and the signature. Success and normal errors both
				// move on to the next index after the dialog closes; OnError does not.
				Debug.Log("---- Android サーバへ通信開始");
				Debug.Log("---- json:" + json);
				Debug.Log("---- signature:" + signature);

				var base64 = new MyBase64str("UTF-8");
				var receipt = base64.Encode(json);

				var wwwClient = new WWWClient(this);
				// For the currency named キラキラ the dialog shows the player's combined paid and free
				// balance from UserData; other purchases show the stored name and info text.
				wwwClient.OnSuccess += () =>
				{
						Action goCallBack = () => 
								{
										// index is captured by the closure, so incrementing it
										// here advances the position used by the next lookup.
										index++;
										PurchaseInfo nextInfo = getNextReceipt(index);
										reConnectPurchase(nextInfo, index);
								};
						var cash = UserData.trnUserBasic.payMoney + UserData.trnUserBasic.freeMoney;
						string purchaseName = PlayerPrefs.GetString("ItemRestoreName", string.Empty);
						string info = PlayerPrefs.GetString("ItemRestoreInfo", string.Empty);
						if ("キラキラ" == purchaseName)
							{
									CommonDialog.OpenFromTextSetDepth("GooglePlayから" + purchaseName + "の購入が完了しました。\n"
															+ purchaseName + "が" + cash + "個になりました。", "はい", DEPTH, goCallBack);
							}
						else
							{
									CommonDialog.OpenFromTextSetDepth(purchaseName + "の購入が完了しました。\n\n" + info, "はい", DEPTH, goCallBack);
							}
						// Price, product id, name and info are read and then cleared. A later
						// reply for another receipt therefore finds price 0 and does not report
						// the same purchase again.
						var buyPrice   = PlayerPrefs.GetInt("ItemRestorePrice", 0);
						var buyItemId  = PlayerPrefs.GetString("ItemRestoreProductid", string.Empty);
						PlayerPrefs.SetInt("ItemRestorePrice", 0);
						PlayerPrefs.SetString("ItemRestoreProductid", string.Empty);
						PlayerPrefs.SetString("ItemRestoreName", string.Empty);
						PlayerPrefs.SetString("ItemRestoreInfo", string.Empty);
						// A price of 0 means nothing is stored, so tracking is skipped.
						if (0 != buyPrice && null != _analyzer)
							{
									// googlePlayのアイテムIDで送信
									_analyzer.sendPurchaseForPartyTrack(buyItemId, 1, "JPY", buyPrice);
							}
				};
				
				// After a normal error the player dismisses the message and the walk still
				// continues to the next receipt.
				wwwClient.OnNormalError += (normalError) =>
				{
						Action goCallBack = () => 
								{
										index++;
										PurchaseInfo nextInfo = getNextReceipt(index);
										reConnectPurchase(nextInfo, index);
								};
						CommonDialog.OpenFromTextSetDepth(normalError.ErrorMessage, "はい", DEPTH, goCallBack);
						Debug.Log("---- ノーマルエラー");
				};
				
				// This dialog has no callback, so the receipt walk stops here and consumption is
				// not started.
				wwwClient.OnError += (error) =>
				{
						CommonDialog.OpenFromTextSetDepth(error.ErrorMessage, "はい", DEPTH, null);
						Debug.Log("---- エラー");
				};
				
				wwwClient.AddData("receipt", receipt);
				wwwClient.AddData("signature", signature);
				wwwClient.postConnect(GameSettings.ApiType.ShopBuyMoneyGP, true);	
		}
		
		
		// iOSサーバへ通信処理
		public void connectAppStore(string receipt, int index)
		{
				// Same flow as connectGooglePlay, except that only the Base64 receipt is posted,
				// to the ShopBuyMoney API; OnError also ends the walk here.
				Debug.Log("---- iOS サーバへ通信開始");
				Debug.Log("---- receipt:" + receipt);
				
				var base64 = new MyBase64str("UTF-8");
				var receiptData = base64.Encode(receipt);
				
				var wwwClient = new WWWClient(this);
				wwwClient.OnSuccess += () =>
				{
						Action goCallBack = () => 
								{
										index++;
										PurchaseInfo nextInfo = getNextReceipt(index);
										reConnectPurchase(nextInfo, index);
								};
						var cash = UserData.trnUserBasic.payMoney + UserData.trnUserBasic.freeMoney;
						string purchaseName = PlayerPrefs.GetString("ItemRestoreName", string.Empty);
						string info = PlayerPrefs.GetString("ItemRestoreInfo", string.Empty);
						if ("キラキラ" == purchaseName)
							{
									CommonDialog.OpenFromTextSetDepth("AppStoreから" + purchaseName + "の購入が完了しました。\n"
															+ purchaseName + "が" + cash + "個になりました。", "はい", DEPTH, goCallBack);
							}
						else
							{
									CommonDialog.OpenFromTextSetDepth(purchaseName + "の購入が完了しました。\n\n" + info, "はい", DEPTH, goCallBack);
							}
						var buyPrice   = PlayerPrefs.GetInt("ItemRestorePrice", 0);
						var buyItemId  = PlayerPrefs.GetString("ItemRestoreProductid", string.Empty);
						PlayerPrefs.SetInt("ItemRestorePrice", 0);
						PlayerPrefs.SetString("ItemRestoreProductid", string.Empty);
						PlayerPrefs.SetString("ItemRestoreName", string.Empty);
						PlayerPrefs.SetString("ItemRestoreInfo", string.Empty);
						if (0 != buyPrice && null != _analyzer)
							{
									// appStoreのアイテムIDで送信
									_analyzer.sendPurchaseForPartyTrack(buyItemId, 1, "JPY", buyPrice);
							}
					
				};
				
				wwwClient.OnNormalError += (normalError) =>
				{
						Action goCallBack = () => 
								{
										index++;
										PurchaseInfo nextInfo = getNextReceipt(index);
										reConnectPurchase(nextInfo, index);
								};
						CommonDialog.OpenFromTextSetDepth(normalError.ErrorMessage, "はい", DEPTH, goCallBack);
						Debug.Log("---- ノーマルエラー");
				};
				
				wwwClient.OnError += (error) =>
				{
						CommonDialog.OpenFromTextSetDepth(error.ErrorMessage, "はい", DEPTH, null);
				};
				
				wwwClient.AddData("receipt", receiptData);	
				wwwClient.postConnect(GameSettings.ApiType.ShopBuyMoney, true);	
		}

		/// <summary>
		/// Called by the purchase success event and by restoreConnect's retry. It reloads the
		/// purchase list and sends entry 0. When the list is null or empty, an error dialog opens
		/// with no callback, and neither consumption nor the success callback runs.
		/// </summary>
		public void purchaseOnSuccess()
		{	
				Debug.Log("---- 課金成功 ----");
				// 購入に成功しても，同じ商品を再度購入するとBillingResponseCode.ITEM_ALREADY_OWDEDが帰ってくることがある
				// その時は消費処理が完了していないNonconsumedItemからレシート情報を取り出す
				// レシートチェックが終わったら呼び出しをするために，nullのとき（消費していない課金がない）を考慮すること
				int index = 0;
				// Reloading _infos here restarts the walk at index 0 with the helper's current
				// list.
				_infos = _iapHelper.getPurchaseInfo();
				PurchaseInfo nextInfo = getNextReceipt(index);
				if (nextInfo != null)
						{
							PlayerPrefs.SetInt("ItemRestoreFlag", 1);
							var json = nextInfo.originalJSON;
							var signature = nextInfo.signature;
							var receipt = nextInfo.receiptData;
							// 消費処理が完了していない課金が一つでもあった場合はやり直しを促す
							connectGooglePlay(json, signature, index);
						}
				else
						{
								CommonDialog.OpenFromTextSetDepth("レシート情報を取得出来ませんでした。", "はい", DEPTH, null);
								return;
						}
		}
		
		/// <summary>
		/// Returns null for a null list or for an index at or beyond Count; callers treat null as
		/// nothing left.
		/// </summary>
		private PurchaseInfo getNextReceipt(int index)
		{
				if (_infos != null)
						{
								if (_infos.Count <= index)
										{
												Debug.Log("---- レシート情報は残っていません。");
												return null;
										}
								else
										{
												Debug.Log("---- レシート情報が残っています。");
												return _infos[index];
										}
						}
				else
						{
								Debug.Log("---- infosはnullです ----");
								return null;
						}
		}
	
		// 通信終了後に指定
		private void restoreConnect(bool success, bool needItem)
		{
				// success with needItem means unconsumed purchases remain. success without
				// needItem means nothing is pending. On failure the flag is kept or reset
				// depending on the stored price.
				Debug.Log("---- restoreConnect");
				if (success)
						{
								if (needItem)
										{
												_restoreFlag = true;
												Debug.Log("---- リストア 消費処理が必要なアイテムが残っています。");
												// タイトル画面とデータ更新画面から来た場合のみ、再度レシートチェックを促す
												if (Application.loadedLevelName == "TitleScene"
														|| Application.loadedLevelName == "UpdateScene"
														|| Application.loadedLevelName == "NameInputScene")
														{
																if (GameObject.Find("ConnectingMaskInWWWClient") )
																{
																		UnityEngine.MonoBehaviour.Destroy(GameObject.Find("ConnectingMaskInWWWClient"));
																}
															
																// In the title, update and name-input scenes, the
																// callback that runs after all resent receipts
																// replaces the one from purchaseStart; it loads
																// TitleScene unless that scene is already loaded.
																_purchaseSuccessCallBack = () => 
																		{
																				if (Application.loadedLevelName != "TitleScene")
																						{
																								SceneTransitionManager.LoadLevel("TitleScene", true, true, true);
																						}
																		};
														}
												else
														{
																_purchaseSuccessCallBack = () => 
																		{
																				startConsume();
																		};
														}
												Action tryAgain = () => 
														{
																// 消費してないやつあったらレシートチェックからやり直す
																// シーンのコンポーネントからのコールなので，ゲームオブジェクト経由で呼び出す
																ConnectPurchase purchase = GameObject.Find("PurchaseControl").GetComponent<ConnectPurchase>();
																purchase.purchaseOnSuccess();
														};
												CommonDialog.OpenFromTextSetDepth("課金処理が正常に完了しておりません\n再度購入手続きを開始します。", "はい", DEPTH, tryAgain);
										}
								else
										{
												// PlayerPrefsの値を初期化
												PlayerPrefs.SetInt("ItemRestoreFlag", 0);
												// Nothing is pending, so the flag and price are
												// reset. From the update or name-input scene the
												// player returns to TitleScene; in TitleScene
												// nothing more happens.
												PlayerPrefs.SetInt("ItemRestorePrice", 0);
												// タイトル画面とデータ更新画面から来た場合のみ、再度レシートチェックを促す
												if (Application.loadedLevelName == "TitleScene"
														|| Application.loadedLevelName == "UpdateScene"
														|| Application.loadedLevelName == "NameInputScene" )
														{
																if (null != GameObject.Find("ConnectingMaskInWWWClient") )
																{
																		UnityEngine.MonoBehaviour.Destroy(GameObject.Find("ConnectingMaskInWWWClient"));
																}
														
																if (Application.loadedLevelName != "TitleScene")
																		{
																				SceneTransitionManager.LoadLevel("TitleScene", true, true, true);
																		}
														}
										}
						}
				else
						{
								// 失敗時にフラグ変動しないとバグるので書く
								int restoreFlag = PlayerPrefs.GetInt("ItemRestoreFlag", 0);
								// Example: flag 1 with price 120 stays 1; flag 1 with price 0
								// becomes 0.
								int purchasePrice = PlayerPrefs.GetInt("ItemRestorePrice", 0);
								// もし購入防止用のフラグが0になっていたら戻しておく
								if (purchasePrice == 0)
										{
												restoreFlag = 0;
										}
								PlayerPrefs.SetInt("ItemRestoreFlag", restoreFlag);
								// タイトル画面とデータ更新画面から来た場合のみ、再度レシートチェックを促す
								if (Application.loadedLevelName == "TitleScene"
										|| Application.loadedLevelName == "UpdateScene"
                                        || Application.loadedLevelName == "NameInputScene" )
										{
												// With a stored price the player is sent back to
												// TitleScene. With none, a Login component is added
												// to this object and connectMypage is called.
												if (purchasePrice != 0)
														{
															if (null != GameObject.Find("ConnectingMaskInWWWClient") )
															{
																	UnityEngine.MonoBehaviour.Destroy(GameObject.Find("ConnectingMaskInWWWClient"));
															}
															if (Application.loadedLevelName != "TitleScene")
																	{
																			SceneTransitionManager.LoadLevel("TitleScene", true, true, true);
																	}
														}
												else
														{
																gameObject.AddComponent<Login>().connectMypage();
														}
										}
						}
		}

		/// <summary>
		/// Reads _iapHelper, which exists only after Start has run.
		/// </summary>
		public bool isConnecting()
		{
				return _iapHelper.isConnecting();
		}
}
