/*
 * Handles the limit-break confirm button. A completed tap reads the owned-item count from the
 * NeedItem label; if it is zero, it plays a close sound and stops. Otherwise it asks for
 * confirmation using the item and character names. Confirming posts the LimitBreak request, and
 * its success callback enables the animation objects and plays the limit-break sound.
 */
using UnityEngine;
using System;

public class LimitBreakBtn : MonoBehaviour {

	private bool _isDragOut;
	private int _onPressCounter;

	void Start ()
	{
		_isDragOut = false;
	}

	void Update()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	
	void OnPress(bool isDown)
	{
		if (0 < _onPressCounter) return;
		// Both press and release restart the countdown that Update decrements each frame, so an
		// event arriving within TAP_COUNT frames of the last accepted one, including the matching
		// release, is ignored.
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;
		}
		else {
			if (_isDragOut)  return;
			_isDragOut = true;

			// 持っている枚数
			int itemCount = int.Parse(GameObject.Find("NeedItem/Have/Label").GetComponent<UILabel>().text);

			if (itemCount <= 0) {
				// ダイアログなし
				SoundSwitchManager.playSE( SoundManager.SE.CLOSE );
				return;
			}

			// 効果音
			SoundSwitchManager.playSE( SoundManager.SE.DONE );



			// サーバーに接続する
			Action func =  () => {
				connectLimitbreak();
			};

			// 野生解放に必要なアイテムの名前
			string limitBreakItemName = GameObject.Find("LimitBreakControl").GetComponent<LimitBreakControl>().ItemName;

			int mstCharaId = UserData.trnUserCharacter[LimitBreakControl.SelectCharaId].mstId;
			string breakCharacterName = MasterData.mstCharacter[mstCharaId].Name;

			// ダイアログを表示し選択ボタンが押されたら
			string msgText = limitBreakItemName+"を消費し、"+breakCharacterName+"を野生解放させますか？";
			CommonDialog.OpenFromText(msgText, "いいえ", "はい", null, func);
		}
	}

	void OnDragOut()
	{
		_isDragOut = true;
	}

	/// <summary>
	/// 接続
	/// </summary>
	private void connectLimitbreak()
	{
		// 通信クラス
		WWWKit.WWWClient client_ = new WWWKit.WWWClient(this);

		// 通信終了したとき
		client_.OnSuccess += () => {

			// リミットブレイクアニメーションを開始する
			startAnimation();
		};

		// サーバーからキャラの情報を取得する際に使用する
		client_.AddData("character_id", LimitBreakControl.SelectCharaId.ToString());
		client_.postConnect(GameSettings.ApiType.LimitBreak, true);
	}
	
	/// <summary>
	/// 表示切替
	/// アニメーションを開始する
	/// </summary>
	private void startAnimation()
	{
		GameObject.Find("AnimationRoot").transform.FindChild("Objects").gameObject.SetActive(true); 
		// 野生開放演出の開始タイミングで効果音を再生
		SoundSwitchManager.playSE ( SoundManager.SE.CHARACTER_LIMIT_BREAK );
	}
}
