/*
 * Plus button for the proposed level. On a release that did not drag out, it reads the After label
 * and, unless isTopLevel refuses, raises the proposal by one through
 * CharacterBuildupControl.updateAfterLevel and steps the slider knob forward with
 * moveSlideBar(true). A refusal only plays the close sound. A frame countdown drops presses that
 * follow too quickly.
 */
using UnityEngine;

public class LevelUpSlideBtn : MonoBehaviour {

	private bool _isDragOut;							// どっこにドラッグしてるか（ドラッグが危ない場所なら変わる）
	public float _addLevel;								// どのくらい上昇するか
	private int _onPressCounter = 0;  //! 連続タッチ禁止用のカウンター

	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
		_isDragOut = false;
		_addLevel = 0.0f;
	}
	
	/// <summary>
	/// タッチ時の処理
	/// </summary>
	/// <param name="isDown">押されたかどうか</param>
	private void OnPress( bool isDown )
	{
		if( 0 < _onPressCounter ) { return; }
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown)
		{
			_isDragOut = false;
		}
		else
		{
			// 危ない場所に出たらドラックしない
			if( _isDragOut ) { return; }

			_isDragOut = true;

			// 現在のAfterのレベルを取得
			int afterLv = int.Parse( GameObject.Find( "UI Root/Lv/After" ).GetComponent<UILabel>().text );
			
			// 上限レベルだったらレベルを動かせないようにする
			if( isTopLevel( afterLv ) )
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
				
				// レベルを変える（現在のレベルに1足した値で計算させる）
				control.updateAfterLevel( afterLv + 1 );
				
				// スライダーを移動させる
				GameObject.Find("LevelUpControl/SlideBtnParent/SlideBtn").GetComponent< LevelUpSlideBar >().moveSlideBar( true );
			}		
		}
	}

	void OnDragOut()
	{
		_isDragOut = true;
	}

	/// <summary>
	/// レベルの上げすぎ防止
	/// </summary>
	private bool isTopLevel( int afterLv )
	{
		// 現在の選択idを取得
		int selectId = CharacterBuildupControl.SelectCharaId;

		// マスターidを取得
		int buildId = UserData.trnUserCharacter[ selectId ].mstId;

		// 最大レベルを超えた
		int level_limit = MasterData.mstCharacter[ buildId ].MaxLevel;

		// 限界突破（限界突破回数）
		int limitBreak = UserData.trnUserCharacter[ selectId ].limitBreakCount;

		// 限界突破をしていたら最大レベルを取り直す
		if( 0 < limitBreak )
		{
			level_limit = MasterData.mstCharacter[ buildId ].limitBreakStatus[ limitBreak - 1 ].LimitBreakMaxLevel;
		}

		// The proposal is refused at the cap, which is the base MaxLevel or, after limit breaks,
		// the cap of tier limitBreakCount-1.
		if( level_limit <= afterLv )
		{
			return true;
		}
		else
		{
			// レアリティを取得
			int rarity = MasterData.mstCharacter[ buildId ].Rarity;

			// 現在の経験地
			int nowExp = UserData.trnUserCharacter[ selectId ].exp;

			// 次のレベルに必要な経験値
			int needExp = MasterData.mstLevelCharacter[ rarity ].characterLevelList[ afterLv ].Exp;

			// 減る経験値	
			int minusExp = needExp - nowExp;

			// 所有経験値を求める
			int userExp = UserData.trnUserBasic.stockExp;

			// Below the cap, the next level is allowed only if the stock covers
			// characterLevelList[afterLv].Exp minus the character's exp, the same cost the
			// slider's init uses. E.g. afterLv 7, an entry of 2100 and exp 1000 need 1100, so a
			// stock of 600 is refused.
			if( userExp < minusExp ){ return true; }

		}

		return false;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		if( 0 < _onPressCounter )
		{
			_onPressCounter--;
		}
	}
}
