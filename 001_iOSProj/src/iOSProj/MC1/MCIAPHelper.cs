#if UNITY_IOS || UNITY_ANDROID
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using System;
using System.Text.RegularExpressions;

public class MCIAPHelper : MonoBehaviour {

	public static PurchaseEventHandler handler;

	private List<PurchaseInfo> purchaseInfos = new List<PurchaseInfo>();

	public MCIAPHelper(){
		Debug.Log("---- MCIAHelper Init!!");

		SoomlaStore.Initialize(new global::Soomla.Store.MCAssets());


		//イベント呼び出し
		if(handler == null){
			handler = new PurchaseEventHandler();
		}else{
			refreshInventory();
		}

		// minimize processing performance
		SoomlaStore.StartIabServiceInBg();
	}

	/*
	 *商品 IDを渡して購入処理
	 *
	 * args String productID
	 */
	public void purchaseStart(string productID){

		if(!MCIAPHelper.handler.isConnecting){
			StoreInventory.BuyItem(productID);
		}
	}

	public bool isPurchasing(){
		return SoomlaStore.IsPurchasing ();
	}

	public List<PurchaseInfo> getPurchaseInfo(){

		string i18nPurchaseInfoStr = SoomlaStore.GetPurchaseInfo();


		Debug.Log("---- レシート情報取得:" + i18nPurchaseInfoStr);

		// check
		if(i18nPurchaseInfoStr != null){
			string[] split = Regex.Split(i18nPurchaseInfoStr,"#SOOM#");

			if(split.Length == 2){
				purchaseInfos.Add(new PurchaseInfo(split[0],split[1]));
			}else if(split.Length > 2){
				for(int i=0;i<split.Length;i+=2){
					purchaseInfos.Add(new PurchaseInfo(split[i],split[i+1]));
				}
			}
		}else{
			return null;
		}
		return purchaseInfos;
	}

	public void startConsume(){
		Debug.Log("---- 消費処理");

		Debug.Log("SoomlaStore.StartConsume");
		SoomlaStore.StartConsume();

		if(purchaseInfos.Count > 0){
			purchaseInfos.Clear();
		}
	}

	public bool isInitialized(){
		Debug.Log("isInitialized:" + SoomlaStore.IsInitialized());
		return SoomlaStore.IsInitialized();
	}

	public void refreshInventory(){
		SoomlaStore.RefreshInventory();
	}

	public bool isConnecting(){
		return MCIAPHelper.handler.isConnecting;
	}
}
#endif
