/*
 * Shows and toggles the favourite (protect) star for the character picked on the status screen.
 * init must run first: it copies CharacterStatusControl.SelectCharaId into _selectCharaId and
 * paints the star from that character's protectFlg. A completed tap calls connectProtectOn or
 * connectProtectOff, depending on the current flag. Each posts the character_id and the new
 * protect value to the CharacterProtect API. Only the OnSuccess handler writes the flag back to
 * UserData, swaps the sprite and opens a confirmation dialog, so local state changes only through
 * that callback.
 */
using UnityEngine;

public class CharacterProtectButton : MonoBehaviour {
	
	/// <summary>
	/// Set on press and cleared on drag-out or release; a release acts only while it is still true,
	/// so dragging off the button cancels the toggle.
	/// </summary>
	private bool _onMouse;
	private WWWKit.WWWClient _connect;

	/// 選択中のキャラID
	private int _selectCharaId;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// Destroy(this) removes only this component, not the GameObject, so after arriving from
		// the dictionary the star sprite remains but taps are no longer handled.
		if (CharacterStatusBackButton.beforeScene == "DictionaryScene")
		{
			Destroy(this);
			return;
		}
	}

	public void init()
	{
		_onMouse = false;

		// 選択中のキャラID
		_selectCharaId = CharacterStatusControl.SelectCharaId;

		// お気に入りボタン
		if (UserData.trnUserCharacter[_selectCharaId].protectFlg == 0) {
			//黒星
			Sprite _sprite = Resources.Load<Sprite> ("CharacterStatusScene/prf_btn_favorite_g");
			// protectFlg 0 shows the gray star and any other value shows the yellow one; the
			// sprite goes to both the displayed sprite and the button's normal state so the two
			// stay in step.
			gameObject.GetComponent<UI2DSprite> ().sprite2D = _sprite;
			gameObject.GetComponent<UIButton> ().normalSprite2D = _sprite;
		} else {
			//黄色星
			Sprite _sprite = Resources.Load<Sprite> ("CharacterStatusScene/prf_btn_favorite");
			gameObject.GetComponent<UI2DSprite> ().sprite2D = _sprite;
			gameObject.GetComponent<UIButton> ().normalSprite2D = _sprite;
		}
	}
	
	/// <summary>
	/// タップ挙動
	/// </summary>
	void OnPress(bool isDown)
	{
		// 連打防止
		if (0 < CharacterStatusSlideControl._onPressCounter) return;
		// The counter is a static on CharacterStatusSlideControl, so it is shared by any handler
		// that reads it; every accepted press or release restarts it at GameSettings.TAP_COUNT,
		// and any event arriving while it is still positive, including a quick release, is
		// dropped.
		CharacterStatusSlideControl._onPressCounter = GameSettings.TAP_COUNT;






		if (isDown) {
			_onMouse = true;
		}
		else if (_onMouse) {
			_onMouse = false;

			SoundSwitchManager.playSE ( SoundManager.SE.DONE ); // 効果音

			// 星を押したとき
			if (UserData.trnUserCharacter [_selectCharaId].protectFlg == 0) {
				// The direction is chosen from the flag at release time: 0 turns protection on,
				// anything else turns it off.
				this.connectProtectOn();
			} else {
				this.connectProtectOff();
			}
		}
	}
	
	void OnDragOut()
	{
		_onMouse = false;
	}

	/// <summary>
	/// 接続 ON
	/// </summary>
	private void connectProtectOn()
	{
		// キャラのNOにあたるIDを保存
		//  キャラNOは同じ種類のキャラを区別する
		int mstCharaId = UserData.trnUserCharacter[_selectCharaId].mstId;

		// 通信クラス
		_connect = new WWWKit.WWWClient(this);

		// 通信終了したとき
		_connect.OnSuccess += () => {

			// ユーザーデータを変更する
			UserData.trnUserCharacter[_selectCharaId].protectFlg = 1;
			//黄色星
			Sprite _sprite = Resources.Load<Sprite> ("CharacterStatusScene/prf_btn_favorite");
			gameObject.GetComponent<UIButton> ().normalSprite2D = _sprite;
			gameObject.GetComponent<UI2DSprite> ().sprite2D = _sprite;

			//ダイアログを表示する

			CommonDialog.OpenFromText(MasterData.mstCharacter[mstCharaId].Name+"を\nお気に入り登録しました。", 
				                          CommonDialog.CommonButtonText.OK);
		};

		// character_id is the user-side key _selectCharaId, not the master id; mstCharaId is used
		// only to name the character in the dialog.
		_connect.AddData("character_id", _selectCharaId.ToString());
		_connect.AddData("protect", "1");

		// API、リトライするかどうか
		// キャラプロテクトはサーバーに接続が必要
		_connect.postConnect(GameSettings.ApiType.CharacterProtect, true);
	}

	/// <summary>
	/// 接続 OFF
	/// </summary>
	private void connectProtectOff()
	{
		// キャラのNOにあたるIDを保存
		int mstCharaId = UserData.trnUserCharacter[_selectCharaId].mstId;

		// 通信クラス
		_connect = new WWWKit.WWWClient(this);
		
		_connect.OnSuccess += () => {
			
			// ユーザーデータを変更する
			UserData.trnUserCharacter[_selectCharaId].protectFlg = 0;
			
			//黒星
			Sprite _sprite = Resources.Load<Sprite> ("CharacterStatusScene/prf_btn_favorite_g");
			this.gameObject.GetComponent<UIButton> ().normalSprite2D = _sprite;
			this.gameObject.GetComponent<UI2DSprite> ().sprite2D = _sprite;

			//ダイアログを表示する
			
			CommonDialog.OpenFromText(MasterData.mstCharacter[mstCharaId].Name+"の\nお気に入り登録を解除しました。", 
				                          CommonDialog.CommonButtonText.OK);
		};
		_connect.AddData("character_id", _selectCharaId.ToString());
		_connect.AddData("protect", "0");

		// API、リトライするかどうか
		// キャラプロテクトはサーバーに接続が必要
		_connect.postConnect(GameSettings.ApiType.CharacterProtect, true);
	}
}
