/*
 * Fills the user status window from UserData and MasterData. Start writes the level, the
 * experience still needed, the combined free and paid currency and the gold, and sizes the
 * experience bar once. Update recalculates stamina from elapsed time every frame and redraws the
 * AP label and bar. Both bars are built from a left cap, a scaled center piece and a right cap
 * placed in local units.
 */
using UnityEngine;
using System;

public class UserDataCommonWindow : MonoBehaviour {

	private const int USER_MAX_LEVEL = 100;

	private UILabel apLabel;
	private GameObject apGaugeRight;
	private GameObject apGaugeCenter;
	private GameObject apGaugeLeft;

	void Start () {
		int nowLevel = UserData.trnUserBasic.level;
		int maxLevel = MasterData.mstLevel.Count;
		UILabel level = GameObject.Find("UI Root/UserDataWindow/Lv").GetComponent<UILabel>();
		apLabel = GameObject.Find("UI Root/UserDataWindow/Ap/Ap").GetComponent<UILabel>();
		apGaugeCenter = transform.FindChild("Ap/Bar/GaugeCenter").gameObject;
		apGaugeLeft = transform.FindChild("Ap/Bar/GaugeLeft").gameObject;
		apGaugeRight = transform.FindChild("Ap/Bar/GaugeRight").gameObject;
		UILabel exp = GameObject.Find("exp").GetComponent<UILabel>();
		UILabel kirakira = GameObject.Find("UI Root/UserDataWindow/Kirakira").GetComponent<UILabel>();
		UILabel gold = GameObject.Find("UI Root/UserDataWindow/Gold").GetComponent<UILabel>();

		if (null != UserData.trnUserBasic) {
			level.text = nowLevel.ToString();
			if (nowLevel < USER_MAX_LEVEL) {
				// mstLevel is indexed by level, and each Exp is a cumulative threshold, so entry
				// nowLevel + 1 holds the total that starts the next level; the label shows that
				// total minus the current exp.
				int nextExp = MasterData.mstLevel[nowLevel + 1].Exp - UserData.trnUserBasic.exp;
				exp.text = "あと" + nextExp.ToString();
			} else {
				exp.text = "あと" + "0".ToString();
			}
			int payMoney = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
			kirakira.text = payMoney.ToString();
			gold.text = UserData.trnUserBasic.gold.ToString();
		}

		// The bar is hidden at or past the last master level, or when exp sits exactly on the
		// current level's start value.
		if (nowLevel >= maxLevel || UserData.trnUserBasic.exp == MasterData.mstLevel[nowLevel].Exp) {
			// 通常時(バー表示なし)
			transform.FindChild("Exp/Bar/GaugeCenter").gameObject.SetActive(false);
			transform.FindChild("Exp/Bar/GaugeLeft").gameObject.SetActive(false);
			transform.FindChild("Exp/Bar/GaugeRight").gameObject.SetActive(false);
		} else {
			// This is the fraction of the way through the current level: a start of 100, a next
			// threshold of 200 and exp 150 give 0.5, a length of 69.5 out of 139, a center scale
			// of 30.75, a center x of -100.75 and the right cap at -68.5.
			float parsentage = ((float)UserData.trnUserBasic.exp - (float)MasterData.mstLevel[nowLevel].Exp)
				/ ((float)MasterData.mstLevel[nowLevel + 1].Exp - (float)MasterData.mstLevel[nowLevel].Exp);
			float length = 139f * parsentage;

			// Bars of 10 units or less drop the center piece and place the right cap 5 units after
			// the left one.
			if(10f >= length){
				transform.FindChild("Exp/Bar/GaugeCenter").gameObject.SetActive(false);
				transform.FindChild("Exp/Bar/GaugeLeft").localPosition = new Vector3(-133f, -5f, 0f);
				transform.FindChild("Exp/Bar/GaugeRight").localPosition = new Vector3(-133f + 5f, -5f, 0f);
			}else{
				transform.FindChild("Exp/Bar/GaugeCenter").localScale = new Vector3((length - 8f) / 2f, 1f, 0f);
				transform.FindChild("Exp/Bar/GaugeCenter").localPosition = new Vector3((-133f + (-138f + length)) / 2f, -5f, 0f);
				transform.FindChild("Exp/Bar/GaugeLeft").localPosition = new Vector3(-133f, -5f, 0f);
				transform.FindChild("Exp/Bar/GaugeRight").localPosition = new Vector3(-138f + length, -5f, 0f);
			}
		}
		updateAp();
	}

	void Update () {
		updateAp();
	}

	private void updateAp(){
		// The current Unix time in seconds, compared with staminaUpdateTime, which the code treats
		// as a Unix timestamp.
		DateTime nowTime = DateTime.Now.ToUniversalTime();
		DateTime unixTimeStamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		TimeSpan span = nowTime - unixTimeStamp;
		long intUnixTime = (long)span.TotalSeconds;
		int nowStamina = UserData.trnUserBasic.staminaUpdateTime;
		int recoveryTimeStamp = UserData.trnUserBasic.staminaRecoveryTime;
		int level = UserData.trnUserBasic.level;
		int stamina = UserData.trnUserBasic.stamina;
		int limitStamina = MasterData.mstLevel[level].MaxStamina;


		if (nowStamina < intUnixTime) {
			// One point recovers per staminaRecoveryTime seconds using integer division, so 650
			// seconds at 300 per point gives 2 points, capped at the level's MaxStamina. The
			// result is only displayed and is not written back to UserData.
			int recoveredStamina = (int)((intUnixTime - nowStamina)/recoveryTimeStamp);
			if (stamina + recoveredStamina < limitStamina) {
				stamina += recoveredStamina;
			} else {
				stamina = limitStamina;
			}
		}

		apLabel.text = stamina.ToString() + "/" + limitStamina.ToString();

		if (stamina == 0) {
			// 通常時(バー表示なし)
			apGaugeCenter.SetActive(false);
			apGaugeLeft.SetActive(false);
			apGaugeRight.SetActive(false);
		} else {
			float parsentage = (float)stamina / (float)limitStamina;
			float length = 178f * parsentage;
			
			// A short bar hides the center piece and sets the caps at x 9 and 14.
			if(10 >= length){
				apGaugeCenter.SetActive(false);
				apGaugeLeft.SetActive(true);
				apGaugeRight.SetActive(true);
				apGaugeLeft.transform.localPosition = new Vector3(9f, -5f, 0f);
				apGaugeRight.transform.localPosition = new Vector3(4f + 10f, -5f, 0f);
				
			}else{
				apGaugeCenter.SetActive(true);
				apGaugeLeft.SetActive(true);
				apGaugeRight.SetActive(true);
				// With 50 of 100 stamina, the length is 89, the center scale 40.5, the center x 51
				// and the right cap at 93.
				apGaugeCenter.transform.localScale = new Vector3((length - 8f) / 2f, 1f, 0f);
				apGaugeCenter.transform.localPosition = new Vector3((9f + (4f + length)) / 2f, -5f, 0f);
				apGaugeLeft.transform.localPosition = new Vector3(9f, -5f, 0f);
				apGaugeRight.transform.localPosition = new Vector3(4f + length, -5f, 0f);
			}
		}

	}
}
