/*
 * Returns to the scene named in CharacterBuildupBackButton.beforeScene when a press on this object
 * is released. A frame countdown, refilled on every accepted press, makes it ignore presses that
 * come too soon after the last one.
 */
using UnityEngine;

public class BuildupTouchArea : MonoBehaviour {

	private int _onPressCounter = 0;  //! 連続タッチ禁止用のカウンター

	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
		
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

		Debug.Log ("タッチ");
		if( !isDown )
		{
			SceneTransitionManager.LoadLevel(CharacterBuildupBackButton.beforeScene, true, true, true);
		}
	}
}
