/*
 * Back button on the present box. An accepted release plays the cancel sound and calls the Home
 * API. HomeScene is loaded only from that call's success handler.
 */
using UnityEngine;
using WWWKit;
using SimpleJSON;

public class PresentBoxBackButton : MonoBehaviour {
	//--- field ---
	private bool _isDragOut;
	private int _onPressCounter;

	//--- method ---
	// 初期化処理
	private void Start() {
		_isDragOut = false;
	}
	
	// 更新処理
	private void Update() {
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	
	// タップ処理
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;
		}
		else {
			// The flag is set before the request, so another release without a new press sends no
			// second Home call.
			if (!_isDragOut) {
				_isDragOut = true;
				
				// SE再生
				SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

				WWWClient client = new WWWClient(this);

				client.OnSuccess += delegate() {
					// ホームシーンへ
					SceneTransitionManager.LoadLevel("HomeScene",true,true,true);
				};

				// ホームAPIの取得
				client.postConnect(GameSettings.ApiType.Home,true);
			}
		}
	}

	// ドラッグアウト処理
	private void OnDragOut() {
		_isDragOut = true;
	}
}
