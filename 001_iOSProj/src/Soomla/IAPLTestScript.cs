/*
 * Debug screen that drives MCIAPHelper with four buttons: two buy fixed product ids, one logs
 * stored receipts, and one starts consumption.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPLTestScript : MonoBehaviour {
	
	private MCIAPHelper iapHelper;
	
	void Start () {
		// OnGUI uses this helper, so Start must run before any button is pressed.
		iapHelper = new MCIAPHelper();
	}
	
	void Update () {
		
	}
	
	void OnGUI(){
		
		// Each button is 300 by 100, centred horizontally and stacked at y 100 to 400.
		if(GUI.Button(new Rect(Screen.width * 0.5f - 150f,100f,300f,100f),"ITEM 1")){
			iapHelper.purchaseStart("kira_1");
		}
		
		if(GUI.Button(new Rect(Screen.width * 0.5f - 150f,200f,300f,100f),"ITEM 2")){
			iapHelper.purchaseStart("kira_4");
		}
		
		if(GUI.Button(new Rect(Screen.width * 0.5f - 150f,300f,300f,100f),"GET PURCHASE INFO")){
			// Null means the store reported no receipt string. Otherwise this is the helper's
			// accumulated list, which startConsume clears.
			List<PurchaseInfo> infos = iapHelper.getPurchaseInfo();
			if(infos != null){
				foreach(PurchaseInfo info in infos){
					Debug.Log("SOOMLA/UNITY ORIGINAL JSON : " + info.originalJSON +  " SIGNATURE : " + info.signature);
				}
			}
		}
		
		if(GUI.Button(new Rect(Screen.width * 0.5f - 150f,400f,300f,100f),"START CONSUME")){
			Debug.Log("SOOMLA/UNITY consumeStart!");
			iapHelper.startConsume();
		}
	}
}
