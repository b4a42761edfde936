using UnityEngine;

/// <summary>
/// スカウト結果のOKボタンの処理
/// </summary>
public class ScoutResultOkBtn : MonoBehaviour
{
	/// <summary>
	/// 範囲外フラグ
	/// </summary>
	private bool		_isDragOut	= false;
	private int			_onPressCounter;

	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
		// Starting true means a release with no down first seen by this button does nothing.
		_isDragOut		= true;		// 押下時にドラッグされている状態
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
		if( 0 < _onPressCounter )
		{
			--_onPressCounter;
		}
	}

	/// <summary>
	/// ボタンが押されたときのコールバック
	/// </summary>
	private void OnPress( bool isDown )
	{
		if( 0 < _onPressCounter )
		{
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		// 押した時の処理
		if ( isDown )
		{
			_isDragOut = false;
		}
		// 離した時の処理
		else
		{
			// The scene loads only when a release follows a down with no drag-out in between.
			// Resetting the flag keeps a repeated release from loading again.
			if ( ! _isDragOut )
			{
				_isDragOut = true;
				SoundSwitchManager.playSE( SoundManager.SE.DONE );		// SE 再生
				SceneTransitionManager.LoadLevel("ScoutScene", true, true, true);
			}
		}
	}

	/// <summary>
	/// ドラッグ範囲外なら押下フラグをつける
	/// </summary>
	private void OnDragOut()
	{
		_isDragOut = true;
	}
}
