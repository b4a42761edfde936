/*
 * Draws the player's AP (stamina) readout on the area map every frame. It projects the stored
 * stamina forward by the recovery ticks elapsed since the last server update, then writes that
 * value and the level's maximum into two labels. It also sizes two three-piece gauges: the base
 * gauge covers stamina up to the maximum, and the over gauge covers the part between one and two
 * times the maximum. Each gauge is a centre sprite whose width is the bar length minus two fixed
 * end caps, with the caps placed at its edges.
 */
using System;
using System.Linq;
using UnityEngine;


public class AreaMapApWindow : MonoBehaviour
{
	//最大サイズ
	private const int CENTER_MAX_SIZE = 181;		//中心
	private const int SIDE_SIZE = 8;				//両端
	/// <summary>
	/// Bar length at a full ratio. The centre gets this minus both end caps, so a full bar gives a
	/// centre 181 wide, the same as CENTER_MAX_SIZE.
	/// </summary>
	private const int ALL_MAX_SIZE = 197;			//全部 * 2

	// Use this for initialization
	void Start()
	{
		updateAp();
}

// Update is called once per frame
void Update()
{
	// Recomputed each frame, so the shown value rises as recovery time passes without any server
	// call.
	updateAp();
}

void updateAp()
{
	// Current time as whole seconds since the Unix epoch, the same scale staminaUpdateTime is
	// compared against.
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


	// Recovery is only projected while stamina is below the maximum, so a stored value at or over
	// the maximum is shown as it is.
	if (staminaUpdateTime < unixTimeSecond && stamina < maxStamina)
	{
		//経過した回復回数が最大値で上限突破の時は上限値に調整
		//そうじゃない時は最大値ではなく計算値を代入
		//どちらでもない時はそもそも回復回数分を足す必要がない
		int recoveryCount = (int)((unixTimeSecond - staminaUpdateTime) / staminaRecoveryTime);
		// Example: 1000 seconds elapsed with a 300-second interval gives 3 ticks. Stamina 95 of
		// 100 becomes 98, while 99 would be clamped to 100.
		if (stamina + recoveryCount < maxStamina)
		{
			stamina += recoveryCount;
		}
		else
		{
			stamina = maxStamina;
		}
	}

	transform.FindChild("Ap").GetComponent<UILabel>().text = stamina.ToString();
	transform.FindChild("ApMax").GetComponent<UILabel>().text = maxStamina.ToString();

	//ゲージ調整

	if (maxStamina < stamina)
	{
		// Reached only when the stored stamina already exceeds the maximum, since the projection
		// above never lifts it past the maximum.
		transform.FindChild("Ap").GetComponent<UILabel>().color = new Color(1.0f, 1.0f, 0.0f);
		transform.FindChild("Ap").GetComponent<UILabel>().fontSize = 32;
	}
	else
	{
		transform.FindChild("Ap").GetComponent<UILabel>().color = new Color(1.0f, 1.0f, 1.0f);
		transform.FindChild("Ap").GetComponent<UILabel>().fontSize = 26;
	}


	//APが0だったら
	if (0 == stamina)
	{
		transform.FindChild("GaugeCenter").gameObject.SetActive(false);
		transform.FindChild("GaugeCenter/GaugeLeft").gameObject.SetActive(false);
		transform.FindChild("GaugeCenter/GaugeRight").gameObject.SetActive(false);

		transform.FindChild("OverGaugeCenter").gameObject.SetActive(false);
		transform.FindChild("OverGaugeCenter/GaugeLeft").gameObject.SetActive(false);
		transform.FindChild("OverGaugeCenter/GaugeRight").gameObject.SetActive(false);
		return;
	}

	//ゲージコンポーネント
	transform.FindChild("GaugeCenter").gameObject.SetActive(true);

	//Centerのサイズ設定
	float ratio = Math.Min(1, (float)stamina / (float)maxStamina);		//最大値以上を指定されてもﾊﾞｸらない様に、割合がMaxを超えていた時は割合を1にする
	// Example: stamina 50 of 100 gives ratio 0.5 and a bar length of (int)(197 * 0.5) = 98.
	int AllSize = (int)(ALL_MAX_SIZE * ratio);

	//APゼロの場合、ミニマムゲージ表示
	if (SIDE_SIZE * 2 >= AllSize)		//もう片方と合計で16未満であれば
	{
		transform.FindChild("GaugeCenter").GetComponent<UI2DSprite>().enabled = false;
		// Too short for a centre, so the centre sprite is hidden and the two caps are drawn back
		// to back at the left end.
		transform.FindChild("GaugeCenter").localPosition = new Vector3(-90, 0, 0);    //ﾊﾞｸらない位置に

		transform.FindChild("GaugeCenter/GaugeLeft").gameObject.SetActive(true);
		transform.FindChild("GaugeCenter/GaugeRight").gameObject.SetActive(true);
		transform.FindChild("GaugeCenter/GaugeLeft").localPosition = new Vector3(0, 0, 0);
		transform.FindChild("GaugeCenter/GaugeRight").localPosition = new Vector3(-1, 0, 0);

	}
	else
	{
		int centerSize = AllSize - SIDE_SIZE * 2;    //合計値から両端の値をひく

		transform.FindChild("GaugeCenter").GetComponent<UI2DSprite>().enabled = true;
		transform.FindChild("GaugeCenter/GaugeLeft").gameObject.SetActive(true);
		transform.FindChild("GaugeCenter/GaugeRight").gameObject.SetActive(true);

		//　両端のゲージは片側ずつ移動してるので、位置は単純に真ん中の大きさを足したり引いたりすればいい
		transform.FindChild("GaugeCenter").localPosition = new Vector3((-CENTER_MAX_SIZE + centerSize) / 2f, 0, 0);
		// With a bar length of 98 the centre is 82 wide (drawn 83) and placed at (-181 + 82) / 2 =
		// -49.5. Its caps sit at -41 and +41 relative to it.
		transform.FindChild("GaugeCenter").GetComponent<UI2DSprite>().width = centerSize + 1;

		transform.FindChild("GaugeCenter/GaugeLeft").localPosition = new Vector3(-(float)centerSize / 2, 0, 0);
		transform.FindChild("GaugeCenter/GaugeRight").localPosition = new Vector3((centerSize / 2f), 0, 0);
	}


	//Overゲージコンポーネント
	transform.FindChild("OverGaugeCenter").gameObject.SetActive(true);

	//ルートからの割合
	ratio = Math.Min(2, (float)stamina / (float)maxStamina) - 1;

	// The over gauge uses only the share above the maximum, capped at one extra maximum. Stamina
	// 150 of 100 gives ratio 0.5 and length 98, while anything up to the maximum gives zero or
	// less.
	AllSize = (int)(ALL_MAX_SIZE * ratio);

	//ルートゲージが最大値をオーバーしていなかったら
	if (0 >= AllSize)
	{
		transform.FindChild("OverGaugeCenter").gameObject.SetActive(false);
		transform.FindChild("OverGaugeCenter/GaugeLeft").gameObject.SetActive(false);
		transform.FindChild("OverGaugeCenter/GaugeRight").gameObject.SetActive(false);
	}

	//オーバーゲージの方が両端の大きさというちょっと特殊な条件式
	//基本的にこっちをちゃんと動かせば多分大丈夫
	if (12 > AllSize)
	{
		// Below 12 the over gauge uses the same caps-only layout as the base gauge's minimal case.
		transform.FindChild("OverGaugeCenter").GetComponent<UI2DSprite>().enabled = false;
		transform.FindChild("OverGaugeCenter").localPosition = new Vector3(-90, 0, 0);    //ﾊﾞｸらない位置に

		transform.FindChild("OverGaugeCenter/GaugeLeft").gameObject.SetActive(true);
		transform.FindChild("OverGaugeCenter/GaugeRight").gameObject.SetActive(true);
		transform.FindChild("OverGaugeCenter/GaugeLeft").localPosition = new Vector3(0, 0, 0);
		transform.FindChild("OverGaugeCenter/GaugeRight").localPosition = new Vector3(-1, 0, 0);
	}
	else
	{
		int centerSize = AllSize - SIDE_SIZE * 2;    //合計値から両端の値をひく

		transform.FindChild("OverGaugeCenter").GetComponent<UI2DSprite>().enabled = true;
		transform.FindChild("OverGaugeCenter/GaugeLeft").gameObject.SetActive(true);
		transform.FindChild("OverGaugeCenter/GaugeRight").gameObject.SetActive(true);

		//　両端のゲージは片側ずつ移動してるので、位置は単純に真ん中の大きさを足したり引いたりすればいい
		transform.FindChild("OverGaugeCenter").localPosition = new Vector3((-CENTER_MAX_SIZE + centerSize) / 2f, 0, 0);
		// Sized and placed with the same arithmetic as the base gauge centre.
		transform.FindChild("OverGaugeCenter").GetComponent<UI2DSprite>().width = centerSize + 1;

		transform.FindChild("OverGaugeCenter/GaugeLeft").localPosition = new Vector3(-(float)centerSize / 2, 0, 0);
		transform.FindChild("OverGaugeCenter/GaugeRight").localPosition = new Vector3((centerSize / 2f), 0, 0);
	}
	}
}
