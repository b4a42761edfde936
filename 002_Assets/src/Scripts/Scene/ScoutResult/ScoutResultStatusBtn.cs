/*
 * Button that opens the character status scene for the character tied to its parent object. A
 * press down arms it and dragging out disarms it. Only an armed release plays the sound, asks the
 * manager for the id bound to the parent, stores it as an integer in
 * CharacterStatusControl.SelectCharaId and loads the scene.
 */
using UnityEngine;

/// <summary>
/// スカウト結果のステータスボタンの処理
/// </summary>
public class ScoutResultStatusBtn : MonoBehaviour
{
	/// <summary>
	/// 範囲外フラグ
	/// </summary>
	private bool		_isDragOut	= false;
	private ScoutResultManager 		_manager;
	private int			_onPressCounter;
	
	private void Start()
	{
		// The manager is found by object name once, at Start.
		_manager = GameObject.Find( "ScoutResultManager" ).GetComponent< ScoutResultManager >();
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
		else if ( !_isDragOut )
		{
			// Disarms before leaving, so a second release without a new press does nothing.
			_isDragOut = true;
			SoundSwitchManager.playSE( SoundManager.SE.DONE );		// SE 再生
			
			// 表示対象となってるキャラクターを取得し、表示
			string id = _manager.getCharacterId( gameObject.transform.parent.gameObject );
			CharacterStatusControl.SelectCharaId = int.Parse( id );
			SceneTransitionManager.LoadLevel( "CharacterStatusScene", true, true, true );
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
