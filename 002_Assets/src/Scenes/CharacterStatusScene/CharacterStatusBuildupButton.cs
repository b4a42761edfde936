/*
 * Enables the buildup button unless the level shown on the status screen has reached the shown
 * maximum. In that case it turns the button gray and ignores releases. A press followed by a
 * release on the button copies the selected character id to CharacterBuildupControl and loads
 * CharacterBuildupScene.
 */
using UnityEngine;

public class CharacterStatusBuildupButton : MonoBehaviour {
	private bool _onMouse;
	private bool _isMaxLevel;
	
	private void Start () {
		init();
	}

	public void init() {
		// キャラステータスにあるレベルを取得
		UILabel levelText =  GameObject.Find("UI Root").transform.FindChild("Root/CharacterStatus/LvCost/Level").GetComponent<UILabel>();
		string levelStr = levelText.text;
		// int.Parse throws a FormatException if the label text is not an integer.
		int level = int.Parse(levelStr);

		// キャラステータスにある最大レベルを取得
		UILabel maxLevelText = GameObject.Find("UI Root").transform.FindChild("Root/CharacterStatus/LvCost/MaxLevel").GetComponent<UILabel>();
		string maxLevelStr = maxLevelText.text;
		int maxLevel = int.Parse(maxLevelStr);

		// 現在レベルと最大レベルの比較判定
		if (level >= maxLevel) {
			// 上限到達（グレー表示に変更）
			updateBuildUpButton(Color.gray);
			_isMaxLevel = true;
		} else {
			// 上限未到達（白表示に変更）
			updateBuildUpButton(Color.white);
			_isMaxLevel = false;
		}
		// テスト用処理
		Debug.Log("Lv" + level);
		Debug.Log("MaxLv" + maxLevel);
	
		// 変数を初期化
		_onMouse = false;
	}
	
	private void OnPress (bool isDown) {
		if (0 < CharacterStatusSlideControl._onPressCounter) {
			return;
		}
		CharacterStatusSlideControl._onPressCounter = GameSettings.TAP_COUNT;
		
		// ダウンした瞬間
		if (isDown) {
			// フラグ設定
			_onMouse = true;
			
			// ダウンしてキャンセルしていた場合
		} else if (_onMouse && !_isMaxLevel) {
			// フラグを下す
			_onMouse = false;
			
			SoundSwitchManager.playSE (SoundManager.SE.DONE);
			// Must be set before loading so the buildup scene knows which character to show.
			CharacterBuildupControl.SelectCharaId = CharacterStatusControl.SelectCharaId;
			SceneTransitionManager.LoadLevel("CharacterBuildupScene", true, true, true);
		}
	}
	
	private void OnDragOut () {
		// ボタンを押すモーションのフラグを下す
		_onMouse = false;
	}


	/// <summary>
	/// 強化ボタンの色更新
	/// </summary>
	/// <param name="color">色</param>
	private void updateBuildUpButton(Color color)
	{
		// 強化ボタンを取得
		UIButton _buiurdBtn = gameObject.GetComponent<UIButton>();
		// ボタンの色設定
		_buiurdBtn.defaultColor = color;							// デフォルト
		// Hover gets the same color so hovering does not show the enabled look on a gray button.
		_buiurdBtn.hover = color;									// ホバー
		_buiurdBtn.UpdateColor(true);								// コンポーネント更新
	}
}
