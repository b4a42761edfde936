/*
 * Decides whether a quest costing `cost` AP can start, using the player's AP projected from the
 * recovery timer. When the cost is more than that AP, it shows a message if the cost exceeds twice
 * the level's max AP, or otherwise opens the AP recovery popup (flagged for raids when `raid` is
 * true), and returns false.
 */
using UnityEngine;

public class ApCheck {
	
	// AP確認ダイアログ

	public static bool checkApDialog (int cost, bool raid) {
		//Apの表示情報を更新する
		Debug.Log ("checkApDialog");
		System.DateTime dtNow = System.DateTime.Now;
		dtNow = dtNow.ToUniversalTime();
		System.DateTime dt1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		System.TimeSpan span = dtNow - dt1970;
		long timeNow = (long)span.TotalSeconds;
		
		int updateTime = UserData.trnUserBasic.staminaUpdateTime;
		int recoveryTime = UserData.trnUserBasic.staminaRecoveryTime;
		int level = UserData.trnUserBasic.level;
		int apNow = UserData.trnUserBasic.stamina;
		int apMax = MasterData.mstLevel[level].MaxStamina;
		Debug.Log ("ap:" + apNow);
		
		// 更新するタイミングになっているか
		if(updateTime < timeNow) {
			// Whole recovery intervals since the last update, e.g. 100 s elapsed with recoveryTime
			// 30 gives 3; the result is capped at apMax, and AP already at or above apMax is left
			// as stored.
			int addAp = (int)((timeNow - updateTime) / recoveryTime);
			if(apNow + addAp < apMax) {
				apNow += addAp;
			} else if(apNow < apMax) {
				apNow = apMax;
			}
			Debug.Log ("addAp:" + addAp);
		}
		
		if(cost > apNow) {
			// Recovery cannot push AP past twice the max, so such a cost can never be paid.
			if(cost > apMax*2) {
				CommonDialog.OpenFromText("消費APがAP回復の上限を越えているため\nクエストを開始できません。\nレベルを上げてから再度挑戦しましょう。", "OK", null);
			} else {
				// AP回復ダイアログへ
				AreaMapPopupControl popupControl = GameObject.Find("UI Root/Popup").GetComponent<AreaMapPopupControl>();
				if(raid){
					AreaMapPopupControl.m_isRaidPopUp = true;
				}

				popupControl.showApHeal(true);
			}
			return false;
		} else {
			return true;
		}
	}

}
