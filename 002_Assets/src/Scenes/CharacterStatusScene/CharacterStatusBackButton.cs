/*
 * Back button that, after a press and release, plays the cancel sound, resets the equip window
 * focus and loads the scene stored in beforeScene.
 */
using UnityEngine;

public class CharacterStatusBackButton : MonoBehaviour {
	private bool _onMouse;

	/// <summary>
	/// Also read by the other status scripts to choose between dictionary data and owned-character
	/// data.
	/// </summary>
	public static string beforeScene = string.Empty;

	private void Start () {
		// 変数を初期化
		_onMouse = false;
		Sprite sp = Resources.Load<Sprite>("Common/Button/btn_large_5");
		gameObject.GetComponent<UI2DSprite>().sprite2D = sp;
	}

	private void OnPress (bool isDown) {
		// Counter shared by all status buttons: while it is positive, every press is ignored, and
		// each accepted event sets it to TAP_COUNT again.
		if (0 < CharacterStatusSlideControl._onPressCounter) {
			return;
		}
		CharacterStatusSlideControl._onPressCounter = GameSettings.TAP_COUNT;

		// ダウンした瞬間
		if (isDown) {
			// フラグ設定
			_onMouse = true;

			// ダウンしてキャンセルしていた場合
		} else if (_onMouse) {
			// フラグを下す
			_onMouse = false;

			SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
			
			// 装備選択ウィンドウタッチ関数を初期化
			EquipWindowControl.ResetFocus();
			SceneTransitionManager.LoadLevel(beforeScene, true, true, true);
		}
	}
	
	private void OnDragOut () {
		// ボタンを押すモーションのフラグを下す
		_onMouse = false;
	}
}
