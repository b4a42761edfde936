/*
 * Minus button for the proposed level. On a release that did not drag out, it reads the After
 * label. If that is above the character's stored level, it lowers the proposal by one through
 * updateAfterLevel and steps the slider knob back with moveSlideBar(false); otherwise it only
 * plays the close sound.
 */
using UnityEngine;

public class LevelDownSlideBtn : MonoBehaviour {
	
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

		if( isDown )
		{
			_isDragOut = false;
		}
		else
		{
			if( _isDragOut ) { return; }
			_isDragOut = true;


			// 現在のレベル
			int lv = UserData.trnUserCharacter[ CharacterBuildupControl.SelectCharaId ].lv;

			// 現在のAfterのレベルを取得
			int afterLv = int.Parse( GameObject.Find( "UI Root/Lv/After" ).GetComponent<UILabel>().text );

			// At or below the stored level there is nothing to take back, so no level change and
			// no slider movement happen.
			if( lv >= afterLv )
			{
				// Se再生
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
			}
			else
			{
				// ボタンのSE
				SoundSwitchManager.playSE(SoundManager.SE.DONE);	

				// レベルを可変させるスクリプトを取得
				CharacterBuildupControl control = GameObject.Find( "BuildUpControl" ).GetComponent< CharacterBuildupControl >();

				// レベルを変える
				control.updateAfterLevel( afterLv - 1 );
				
				// スライダーを移動させる
				GameObject.Find("LevelUpControl/SlideBtnParent/SlideBtn").GetComponent< LevelUpSlideBar >().moveSlideBar( false );
			}
		}
	}
	
	void OnDragOut()
	{
		_isDragOut = true;
	}
}
