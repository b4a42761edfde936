/*
 * Shows the sum of free and paid currency on this object's UILabel, wrapping a zero total in
 * NGUI's red colour markup. Refreshes in both Start and OnEnable, so the label updates each time
 * the object is re-enabled.
 */
using UnityEngine;

public class KiraPossessionUpdate : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        //キラキラ所持量
        int kiraKira = UserData.trnUserBasic.freeMoney
            + UserData.trnUserBasic.payMoney;

        string s = kiraKira.ToString();
		// A total of 0 becomes "[FF0000]0[-]". Any other total is shown as a plain number.
		if (kiraKira == 0) {
			s = "[FF0000]" + kiraKira.ToString() + "[-]";
		}

		UILabel label = base.GetComponent<UILabel>();

		label.text = "（現在のキラキラ所持数："+ s + "個）";
		label.Update();

    }

	void OnEnable()
	{

		//キラキラ所持量
		int kiraKira = UserData.trnUserBasic.freeMoney
			+ UserData.trnUserBasic.payMoney;
		
		string s = kiraKira.ToString();
		if (kiraKira == 0) {
			s = "[FF0000]" + kiraKira.ToString() + "[-]";
		}
		
		UILabel label = base.GetComponent<UILabel>();
		
		label.text = "（現在のキラキラ所持数："+ s + "個）";
		label.Update();
		
	}
}
