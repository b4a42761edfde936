using UnityEngine;

/// <summary>
/// じゃぱりバス強化の戻るボタン
/// </summary>
public class JapariBusBackButton : MonoBehaviour {
	
	/// <summary>
	/// タップされたか
	/// </summary>
	bool _isDragOut;
	
	/// <summary>
	/// タップ後動きがあるまで通らない
	/// </summary>
	private int _onPressCounter;
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
		_isDragOut = false;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		
		if( 0 < _onPressCounter ){
			_onPressCounter --;
		}
	}
	
	/// <summary>
	/// プレスで呼ばれる
	/// </summary>
	/// <param name="isDown">ボタンを押しているか</param>
	void OnPress (bool isDown) {
		// Each accepted event blocks OnPress for GameSettings.TAP_COUNT frames.
		if( 0 < _onPressCounter ){
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;
		} else {
			// A release acts only once per press, and not after a drag-out.
			if( _isDragOut ){
				return;
			}
			_isDragOut=true;		
			SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
			// Goes back to PartyScene.
			SceneTransitionManager.LoadLevel ("PartyScene", true, true, true);
		}
		
	}
	
	/// <summary>
	/// ドラッグされたらボタン押下処理を行わない（行かない）
	/// </summary>
	void OnDragOut() {
		_isDragOut=true;
	}
}
