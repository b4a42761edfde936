/*
 * Confirm button of the character build-up screen. On release it compares the Lv/Before and
 * Lv/After labels and, if the level went up, posts the exp needed to reach the new level. A
 * successful post runs the static _callback and returns through CharacterBuildupControl.kanChange;
 * otherwise the button only plays the close sound.
 */
using UnityEngine;
using WWWKit;

public class BuildUpDoneBtn : MonoBehaviour
{
	bool _isDragOut;
	public static System.Action _callback;
	
	
	// 連打防止
	private int _onPressCounter;
	
	void Start()
	{
		_isDragOut = false;
		
		
	}
	
	void Update()
	{
		if (0 < _onPressCounter )
		{
			// OnPress連続読み込み防止カウンター
			_onPressCounter--;
		}
	}
	
	void OnPress (bool isDown)
	{
		if (0 < _onPressCounter)
		{
			// 連打防止
			return;
		}
		
		// OnPress連続読み込み防止カウンター
		_onPressCounter = GameSettings.TAP_COUNT;

		// _isDragOut is cleared on press and set by a drag-out or by a handled release, so a
		// release after sliding off the button, or a second release, does nothing.
		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) {
				return;
			}
			_isDragOut = true;
			// 強化後のレベル
			int after = int.Parse (GameObject.Find ("Lv/After").GetComponent<UILabel> ().text);
			// 強化前のレベル
			int before = int.Parse (GameObject.Find ("Lv/Before").GetComponent<UILabel> ().text);

			// レベルが変化していたら強化処理を走らせる
			if (before < after) {
				SoundSwitchManager.playSE (SoundManager.SE.DONE);
				connect ();
			} else {
				SoundSwitchManager.playSE (SoundManager.SE.CLOSE);
			}
		}
		
	}
	
	// ドラッグで他のボタンまでスライドした時に起動
	void OnDragOut()
	{
		_isDragOut = true;
	}

	void connect ()
	{
		// 強化後のレベル
		int after = int.Parse (GameObject.Find ("Lv/After").GetComponent<UILabel> ().text);
		
		WWWClient _loadConnect = new WWWClient ( this );
		
		_loadConnect.OnSuccess += () => 
		{
			if ( _callback != null )
			{
				_callback();
			}

			//  育成からキャラクター画面へ「戻る」
			GameObject.Find ("BuildUpControl").GetComponent<CharacterBuildupControl>().kanChange ();
		};
		
		int characterId = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].mstId;
		int rarity = MasterData.mstCharacter[characterId].Rarity;
		int baseExp = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].exp;
		
		// 使用する経験値量 = 強化後レベルの経験値 - 現在の経験値
		int nextLvTotalExp = MasterData.mstLevelCharacter[rarity].characterLevelList[after - 1].Exp;

		int nextExp = nextLvTotalExp - baseExp;
		
		_loadConnect.AddData("base_character_id", CharacterBuildupControl.SelectCharaId.ToString());
		_loadConnect.AddData("use_stock_exp", nextExp.ToString ());
		_loadConnect.postConnect ( GameSettings.ApiType.CharacterBuildup, true );
	}
}
