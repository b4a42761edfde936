/**==================================================================================================================**/
// フレンド絆ステータス表示切り替えコントロール
/**==================================================================================================================**/

using UnityEngine;
using System;					//Mathで使用

/**
 * @class	FriendKizunaControl
 * @brief	フレンド絆ステータス表示切り替えコントロールクラス
 */
public class FriendKizunaControl : MonoBehaviour
{
	// 切り替え時間
	private const float CHANGE_TIME	= 5.0f;

	// フェード時間
	private const float FADE_TIME	= 1.0f;

	// 切り替えフラグ
	bool _isKizuna;

	// HP
	int _hpAll;

	// 攻撃力
	int _attackAll;

	// HP補正
	int _hpAllCorrection;

	// 攻撃力補正
	int _attackAllCorrection;

	// 切り替え待ち時間
	float _changeWaitTime;

	/**
	 * @brief	更新
	 * @retval	void
	 */
	private void Update()
	{
		// 切り替え待ち時間カウント
		this._changeWaitTime -= Time.deltaTime;

		// 切り替え待ち時間が丁度経過
		if( 0.0f > this._changeWaitTime ) {
			// Once the countdown passes zero it restarts at CHANGE_TIME and the view flips, so
			// each view holds for about five seconds, including a one-second fade at its end.
			this._changeWaitTime = CHANGE_TIME;
			this._isKizuna = !this._isKizuna;
		}

		// 切り替え時の状態
		float state = Math.Max( 0.0f, (1.0f - this._changeWaitTime) / FADE_TIME );

		GameObject statusEl = this.transform.parent.FindChild( "FriendStatus" ).gameObject;

		// The fade value is max(0, (1 - wait) / FADE_TIME), which stays 0 until the last second
		// before a flip and then rises to 1. For example, wait 0.25 gives 0.75. In the kizuna view
		// the totals fade in and the green corrections fade out, so at the flip the alphas already
		// match the other view and nothing jumps.
		if( this._isKizuna ) {
			// フレンドのステータス
			statusEl.transform.FindChild( "Hp/Label" ).GetComponent<UILabel>().color = new Color( 0, 0, 0, state );
			statusEl.transform.FindChild( "Atk/Label" ).GetComponent<UILabel>().color = new Color( 0, 0, 0, state );
			statusEl.transform.FindChild( "Hp/CorrectionLabel" ).GetComponent<UILabel>().color = new Color( 0, 1, 0, 1-state );
			statusEl.transform.FindChild( "Atk/CorrectionLabel" ).GetComponent<UILabel>().color = new Color( 0, 1, 0, 1-state );
		} else {
			// フレンドのステータス
			statusEl.transform.FindChild( "Hp/Label" ).GetComponent<UILabel>().color = new Color( 0, 0, 0, 1-state );
			statusEl.transform.FindChild( "Atk/Label" ).GetComponent<UILabel>().color = new Color( 0, 0, 0, 1-state );
			statusEl.transform.FindChild( "Hp/CorrectionLabel" ).GetComponent<UILabel>().color = new Color( 0, 1, 0, state );
			statusEl.transform.FindChild( "Atk/CorrectionLabel" ).GetComponent<UILabel>().color = new Color( 0, 1, 0, state );
		}
	}


	/**
	 * @brief	パラメーターのセット
	 * @param	int hpAll
	 * @param	int attackAll
	 * @param	int hpAllCorrection
	 * @param	int attackAllCorrection
	 * @retval	void
	 */
	public void setParam( int hpAll, int attackAll, int hpAllCorrection, int attackAllCorrection )
	{
		// The view starts as the plain totals. The wait starts at CHANGE_TIME + FADE_TIME (6 s),
		// so the first fade begins when wait reaches 1, after 5 s, and the first flip comes at 6
		// s.
		this._isKizuna = false;
		this._changeWaitTime = CHANGE_TIME + FADE_TIME;

		// The four values are stored, but only this method reads them, to fill the label texts.
		this._hpAll					= hpAll;
		this._attackAll				= attackAll;
		this._hpAllCorrection		= hpAllCorrection;
		this._attackAllCorrection	= attackAllCorrection;

		// FriendStatus is looked up as a sibling under this object's parent, the same place Update
		// reads it each frame.
		GameObject statusEl = this.transform.parent.FindChild( "FriendStatus" ).gameObject;
		statusEl.transform.FindChild( "Hp/Label" ).GetComponent<UILabel>().text	= this._hpAll.ToString();
		statusEl.transform.FindChild( "Atk/Label" ).GetComponent<UILabel>().text	= this._attackAll.ToString();
	 
		// The totals are set fully opaque at once so the popup looks right before the first Update
		// runs.
		statusEl.transform.FindChild( "Hp/Label" ).GetComponent<UILabel>().color		= new Color( 0, 0, 0, 1 );
		statusEl.transform.FindChild( "Atk/Label" ).GetComponent<UILabel>().color	= new Color( 0, 0, 0, 1 );
	 
		// The correction texts get a "+" prefix and start fully transparent green, matching the
		// fade value 0 of the non-kizuna view.
		statusEl.transform.FindChild( "Hp/CorrectionLabel" ).GetComponent<UILabel>().text		= "+" + this._hpAllCorrection.ToString();
		statusEl.transform.FindChild( "Atk/CorrectionLabel" ).GetComponent<UILabel>().text		= "+" + this._attackAllCorrection.ToString();
		statusEl.transform.FindChild( "Hp/CorrectionLabel" ).GetComponent<UILabel>().color		= new Color( 0, 1, 0, 0 );
		statusEl.transform.FindChild( "Atk/CorrectionLabel" ).GetComponent<UILabel>().color	= new Color( 0, 1, 0, 0 );

	}
}
