/*
 * Shows the player's name, level, gold, combined free and paid currency and a live AP gauge, and
 * toggles a detail popup when the window is tapped. Start fills the static labels once. updateAp
 * runs in Start and again every frame: it projects stamina recovered since the last server update,
 * sizes a normal bar and an over-max bar, and refreshes the popup text only when that text
 * changes. OnPress and OnDragOut share a tap flag and a frame countdown, so a press counts only
 * when it is released without dragging away.
 */
using UnityEngine;
using System;

public class UserDataWindow : MonoBehaviour
{
	/// <summary>
	/// ApRecovery表示文言
	/// </summary>
	private const string RECOVERY_AP_STR_00 = "AP全回復まで残り ";
	private const string RECOVERY_AP_STR_01 = "　 ({0:0}分で1回復)";

	/// <summary>
	/// NextLevel表示文言
	/// </summary>
	private const string NEXT_LEVEL_STR_00 = "次のレベルまであと　";
	private const string NEXT_LEVEL_STR_01 = "EXP";

	/// <summary>
	/// タップされたか
	/// </summary>
	private bool _isTapped;

	/// <summary>
	/// ApRecovery詳細表示
	/// </summary>
	private GameObject _recoveryWindow;

	/// <summary>
	/// 表示中のapDrawStr
	/// </summary>
	private string _drawApString;

	/// <summary>
	/// タップ後動きがあるまで通らない
	/// </summary>
	private int _onPressCounter;

	[SerializeField] UILabel _apText;
	[SerializeField] UILabel _apMaxText;
	[SerializeField] GameObject _apBar;
	[SerializeField] GameObject _apBarLeft;
	[SerializeField] GameObject _apBarCenter;
	[SerializeField] GameObject _apBarRight;

	[SerializeField] GameObject _overBar;
	[SerializeField] GameObject _overBarLeft;
	[SerializeField] GameObject _overBarCenter;
	[SerializeField] GameObject _overBarRight;

	// Use this for initialization
	void Start ()
	{
		string name = UserData.trnUserBasic.name;
		int level = UserData.trnUserBasic.level;

		_isTapped = false;
		
		int gold = UserData.trnUserBasic.gold;
		// The displayed currency total is the free balance plus the paid balance.
		int kirakira=UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
		// ユーザ名
		GameObject.Find ("UI Root/UserDataWindow/UserName").GetComponent <UILabel> ().text = name;
		// Gold
		GameObject.Find ("UI Root/UserDataWindow/Gold").GetComponent <UILabel> ().text = gold.ToString ();
		// キラキラ
		GameObject.Find ("UI Root/UserDataWindow/Kirakira").GetComponent <UILabel> ().text = kirakira.ToString ();		

		// ステミナタイムの初期化
		_recoveryWindow = transform.FindChild ("RecoveryWindowPanel/RecoveryWindow").gameObject;
		// The detail popup starts hidden; OnPress toggles it.
		_recoveryWindow.SetActive(false);

		GameObject.Find ("UI Root/UserDataWindow/Lv").GetComponent <UILabel> ().text = level.ToString ();

		// ステミナ表示更新
		updateAp();
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		updateAp();

		if( 0 < _onPressCounter ){
			_onPressCounter --;
		}
	}

	/// <summary>
	/// ApLabel、ApBar、APゲージの更新物を行う
	/// </summary>
	private void updateAp()
	{
		// 現在時刻を取得
		DateTime currentTime = DateTime.Now;
		// curTime is Unix time in whole seconds, compared below with the stored staminaUpdateTime.
		currentTime = currentTime.ToUniversalTime();
		
		// 1970年１月１日 00:00:00 からの経過時間（秒単位）
		DateTime baseDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		TimeSpan curSpan  = currentTime - baseDate;
		long    curTime  =  (long)curSpan.TotalSeconds;
		int staminaTime = UserData.trnUserBasic.staminaUpdateTime;
		int staminaRecoveryTime = UserData.trnUserBasic.staminaRecoveryTime;

		int level = UserData.trnUserBasic.level;
		int stamina = UserData.trnUserBasic.stamina;
		int maxStamina = MasterData.mstLevel[level].MaxStamina;

		if( staminaTime < curTime && stamina < maxStamina ){
			// Recovery counts whole elapsed intervals; for example, stamina 10 of max 50, 700
			// seconds since the update and a 300-second interval give 2, so 12 is shown, and the
			// result is capped at max. Stamina already at or above max is shown as stored.
			int recCnt = (int)( ( curTime - staminaTime ) / staminaRecoveryTime );
			if( stamina + recCnt < maxStamina ){
				stamina = stamina + recCnt;
			} else {
				stamina = maxStamina;
			}
		}
		
		_apText.text = stamina.ToString();
		_apMaxText.text = maxStamina.ToString();

		// Stamina above max can only come from the stored value, because recovery caps at max; it
		// is drawn larger and yellow.
		if( maxStamina < stamina ){
			_apText.color = new Color( 1f, 1f, 0f );
			_apText.fontSize = 30;
		} else {
			_apText.color = new Color( 1f, 1f, 1f );
			_apText.fontSize = 25;
		}

		if( stamina == 0 ){
			_apBar.SetActive(false);
			_overBar.SetActive(false);
		} else {
			// スプライト生成時にはscale1f固定でKSに動作
			_apBar.SetActive(true);
			// Scale is reset to 1 each frame before the short-bar branch may shrink it, so the
			// scaling never compounds across frames.
			_apBar.transform.localScale = new Vector3( 1f, 1f, 1f );
			// Gageの比率により生成
			float ratio = Math.Min( 1f, (float)stamina / (float)maxStamina );
			// The fill length is 176 units times the ratio capped at 1, and below 12 the whole bar
			// is scaled down instead of stretching the centre piece. For example, 25 of 50 gives
			// 88, which is even, so the centre is 76 (drawn 77 wide) and the right cap sits 82
			// units right of the left cap.
			float size = (float)(188-12)*ratio;
			if( size < 12 ){
				_apBarCenter.SetActive(false);
				_apBarRight.transform.localPosition = new Vector3( 11f, -5f, 0f );
				float apBarSize = (size / 12f);
				Debug.Log("rate:"+apBarSize);
				_apBar.transform.localScale = new Vector3( apBarSize, 1f, 1f );
			} else {
				// An odd whole length is raised by one so the centre width comes out even.
				if( (int)size % 2 == 1 ){
					size ++;
				}
				int centerSize = (int)size - 12;
				int rightPos = 6 + centerSize;
				_apBarCenter.SetActive(true);
				_apBarCenter.GetComponent<UI2DSprite>().width = centerSize + 1;
				Vector3 position = _apBarLeft.transform.localPosition;
				_apBarCenter.transform.localPosition = new Vector3 (position.x + 5.5f, position.y, position.z);
				_apBarRight.transform.localPosition = new Vector3 (position.x + rightPos, position.y, position.z);
			}

			// スプライト生成時にはscale1f固定でKSに動作
			float overRatio = Math.Min( 2f, (float)stamina / (float)maxStamina)-1;
			float overSize = (float)(188-12)*overRatio;
			_overBar.SetActive(true);
			_overBar.transform.localScale = new Vector3(1,1,1f);

			if (overSize <= 0) {
				_overBar.SetActive (false);
			}

			if( overSize < 12 ){
				_overBarCenter.SetActive(false);
				_overBarRight.transform.localPosition = new Vector3( 11f, -5f, 0f );
				float apOverBarSize = (overSize / 12f);
				_overBar.transform.localScale = new Vector3( apOverBarSize, 1f, 1f );
			} else {
				if( (int)overSize % 2 == 1 ){
					overSize ++;
				}
				int overCenterSize = (int)overSize - 12;
				int overRightPos = 6 + overCenterSize;
				_overBarCenter.SetActive(true);
				_overBarCenter.GetComponent<UI2DSprite>().width = overCenterSize + 1;
				Vector3 position = _overBarLeft.transform.localPosition;
				_overBarCenter.transform.localPosition = new Vector3 (position.x + 5.5f, position.y, position.z);
				_overBarRight.transform.localPosition = new Vector3 (position.x + overRightPos, position.y, position.z);
			}
		}

		// APポップアップラベルを更新
		string apDrawStr = string.Empty;
		// Full recovery is timed from the stored stamina and update time, not the projected value.
		// The countdown shows hours and minutes with seconds dropped, so 3725 seconds left shows
		// "01:02", and hours wrap at 100.
		int recTime = staminaTime + ( maxStamina - UserData.trnUserBasic.stamina ) * staminaRecoveryTime;
		// The per-point interval is shown in whole minutes, so 300 seconds shows 5.
		string position_deg = string.Format(RECOVERY_AP_STR_01, staminaRecoveryTime / 60 );
		if( recTime > curTime ){
			long sa = recTime - curTime;
			int min = (int)((sa / 60) % 60);
			int hou = (int)((sa / 3600) % 100);
			apDrawStr = RECOVERY_AP_STR_00 + string.Format( "{0:00}:{1:00}", hou, min ) + position_deg;
		} else {
			apDrawStr = RECOVERY_AP_STR_00 + "--:--" + position_deg;
		}
		// Always true here, so the next-level text always goes on a second line.
		if( 0 < apDrawStr.Length ){
			apDrawStr += "\n";
		}
		// The EXP still needed is the next level's Exp from the level table minus the player's
		// EXP; at the last level in the table "---" is shown.
		if( MasterData.mstLevel.ContainsKey( level + 1 ) ){
			apDrawStr += NEXT_LEVEL_STR_00 + ( MasterData.mstLevel[level + 1].Exp - UserData.trnUserBasic.exp ) + NEXT_LEVEL_STR_01;
		} else {
			apDrawStr += NEXT_LEVEL_STR_00 + "---" + NEXT_LEVEL_STR_01;
		}
		// The popup label is rewritten only when the text differs from what is already shown.
		if( _drawApString != apDrawStr ){
			_drawApString = apDrawStr;
			GameObject childLabelObj = _recoveryWindow.transform.FindChild ("Label").gameObject;
			childLabelObj.GetComponent<UILabel>().text = _drawApString;
		}
	}

	/// <summary>
	/// ステミナ詳細ボタンのタップ
	/// </summary>
	private void OnPress( bool isDown )
	{
		// A press event within GameSettings.TAP_COUNT frames of the last accepted one is ignored,
		// and that includes the release of the same press.
		if( 0 < _onPressCounter ){
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if( isDown ){
			_isTapped = false;
		} else {
			// _isTapped is cleared on press down and set by OnDragOut, so a release after dragging
			// away does nothing; setting it here also stops a repeated release from toggling the
			// popup again.
			if( ! _isTapped ){
				_isTapped = true;
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				_recoveryWindow.SetActive( ! _recoveryWindow.activeSelf );
			}
		}
	}
	
	/// <summary>
	/// ボタン押下後、ドラッグされたらボタン押下処理を行わない（行かない）
	/// </summary>
	private void OnDragOut()
	{
		_isTapped = true;
	}
}
