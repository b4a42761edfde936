/*
 * Cancel button that plays the cancel sound and loads the scene held in its static beforeScene
 * when a press is released without having dragged out. OnDragOut marks the drag, and the next
 * press-down clears it. A frame countdown drops rapid repeat presses.
 */
using UnityEngine;

public class CancelBtn : MonoBehaviour {

	public static string beforeScene = string.Empty;  //! どこの画面から来たのか
	
	private bool _isDragOut;
	private int _onPressCounter = 0;  //! 連続タッチ禁止用のカウンター
	
   
	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
		_isDragOut = false;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		if( 0 < _onPressCounter )
		{
			_onPressCounter--;
		}
	}

	private void OnPress( bool isDown )
	{
		if( 0 < _onPressCounter ) { return; }
		_onPressCounter = GameSettings.TAP_COUNT;

		if( isDown)
		{
			_isDragOut = false;
		}
		else if( !_isDragOut )
		{
			 SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
			SceneTransitionManager.LoadLevel(beforeScene, true, true, true);
		}		
	}
	
	/// <summary>
	/// ドラッグアウト
	/// </summary>
	void OnDragOut()
	{
		_isDragOut = true;
	}
}
