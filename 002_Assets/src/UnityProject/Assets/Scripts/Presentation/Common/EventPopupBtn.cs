using UnityEngine;
using System;

/// <summary>
/// イベント演出再生用のポップアップ中に表示するボタンのスクリプト
/// setCallBack()でボタン押下時のコールバックメソッドを渡してやれば、OKです。
/// </summary>
public class EventPopupBtn : MonoBehaviour {

	/// <summary>
	/// ドラッグアウトしているかどうかのフラグ
	/// </summary>
	private bool _isDragOut;


	/// <summary>
	/// ボタン押下時にコールされるメソッド
	/// </summary>
	private Action _callBack;

	/// <summary>
	/// タップ連打防止カウント
	/// </summary>
	private int _onPressCounter;

	// Use this for initialization
	void Start () {
		// Starts true, so a release without a press on this button does nothing.
		_isDragOut = true;
	}
	
	// Update is called once per frame
	void Update () {
		// タップ連打防止カウンタを構成
		if (0 < _onPressCounter)
		{
			_onPressCounter--;
		}		
	}

	/// <summary>
	/// ボタンが押下された時の挙動
	/// </summary>
	/// <param name="isDown">If set to <c>true</c> is down.</param>
	void OnPress(bool isDown){
		// 連打防止中は何もしない
		if (0 < _onPressCounter)
		{
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if(isDown){
			_isDragOut = false;
		}else if(!_isDragOut){
			_isDragOut = true;
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			if(null != _callBack){
				// The callback runs before the popup is destroyed. A null callback just closes it.
				_callBack();
			}
			// Assumes the button sits two levels below the popup root; Unity destroys the root at
			// the end of the frame.
			Destroy(transform.parent.parent.gameObject);
		}
	}

	/// <summary>
	/// ドラッグアウトされた時
	/// </summary>
	void OnDragOut(){
		_isDragOut = true;
	}

	/// <summary>
	/// ボタン押下時に呼び出すメソッドをセットします。
	/// </summary>
	/// <param name="callBack">Call back.</param>
	public void setCallBack(Action callBack){
		_callBack = callBack;
	}

}
