/*
 * Shows the user's gold, the summed free and paid kirakira, and a coin count passed in by the
 * caller in child labels of the header, looking each label up by path on every call.
 */
using UnityEngine;

/// <summary>
/// 共通ヘッダー(UserStatusPanel/Base)の所持数表示
/// </summary>
public class HeaderItems : MonoBehaviour {

	/// <summary>
	/// ゴールド・キラキラの表示を更新
	/// </summary>
	public void updateView() {
		transform.FindChild("gold/Label").GetComponent<UILabel>().text = UserData.trnUserBasic.gold.ToString();
		transform.FindChild("kirakira/Label").GetComponent<UILabel>().text = (UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney).ToString();
	}

	/// <summary>
	/// その他アイテム(ジャパリコイン)の数を表示
	/// </summary>
	public void setOtherItemNum(int num) {
		transform.FindChild("parkCoin/Label").GetComponent<UILabel>().text = num.ToString();
	}
}
