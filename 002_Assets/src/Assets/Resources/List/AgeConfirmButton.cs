/*
 * Button behaviour for the age-confirmation dialog. A release that was not dragged out plays a
 * sound and runs the callback stored by setCallBack, if any, then destroys the parent dialog
 * object.
 */
using UnityEngine;

public class AgeConfirmButton : MonoBehaviour {

	//ドラッグアウトフラグ管理変数
	private bool _isDragOut;
	/// <summary>
	/// Frames to wait before another OnPress counts; each accepted event resets it to TAP_COUNT.
	/// </summary>
	private int _onPressCounter;
	private System.Action _callBack = null;

	public void setCallBack(System.Action callBack)
	{
		_callBack = callBack;
	}

	// Use this for initialization
	void Start () {
		_isDragOut = false;
	}

	//連続タップ禁止処理
	void Update () {
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	void OnPress(bool isDown) {
		//まだ禁止時間が経っていなかったら
		if (0 < _onPressCounter) {
			//以前のTapを無視 
			return;
		}

		//新たに2秒に設定する
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {

			//ドラッグアウトした時
			if (_isDragOut) {
				return;
			}

			_isDragOut = true;

			// A null callback plays the cancel sound instead, and the dialog is still destroyed
			// below after either branch.
			if (_callBack != null)
			{
				//決定音
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				//押されたボタンと連携してコールバックデリゲートを切り替える
				_callBack();
			} else {
				//決定はしない時じゃね
				SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
			}

			Destroy(this.transform.parent.gameObject);
		}
	}

	void OnDragOut() {
		_isDragOut = true;
	}
}
