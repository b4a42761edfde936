/*
 * Turns a horizontal drag of more than 100 units into a switch to the neighbouring id in
 * _slideList. It updates the selected id and runs the matching control's init again. It also
 * decrements the shared _onPressCounter every frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラステータス画面の左右スライド
/// 前の画面が _slideList に並べたキャラ（図鑑からはマスターID、それ以外はユーザーキャラID）を
/// 左右にスライドして切り替える。画面のボタンが共有する連打防止カウンタもここで減らす
/// </summary>
public class CharacterStatusSlideControl : MonoBehaviour
{
	private const float SLIDE_LENGTH = 100f;	// スライドと判定する距離

	public static int _onPressCounter;
	public static List<string> _slideList = new List<string>();

	private float _dragX;

	void Update()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	void OnPress(bool isDown)
	{
		if (isDown) {
			_dragX = 0f;
		} else if (SLIDE_LENGTH < Mathf.Abs(_dragX)) {
			// Dragging left (negative x) moves to the next entry, and dragging right moves to the
			// previous one.
			slide(0f > _dragX ? 1 : -1);
		}
	}

	void OnDrag(Vector2 delta)
	{
		_dragX += delta.x;
	}

	// 前後のキャラに切り替える
	private void slide(int direction)
	{
		bool isDictionary = "DictionaryScene" == CharacterStatusBackButton.beforeScene;
		int nowId = isDictionary ? DictionaryDetailControl.SelectMstId : CharacterStatusControl.SelectCharaId;
		int index = _slideList.IndexOf(nowId.ToString());
		// If the current id is not in the list, the slide is cancelled.
		if (0 > index) {
			return;
		}
		// Wraps at both ends: with 5 entries, index 4 plus 1 gives 0, and index 0 minus 1 gives 4.
		index = (index + direction + _slideList.Count) % _slideList.Count;

		SoundSwitchManager.playSE(SoundManager.SE.DONE);
		GameObject control = GameObject.Find("CharacterStatusControl");
		if (isDictionary) {
			DictionaryDetailControl.SelectMstId = int.Parse(_slideList[index]);
			control.GetComponent<DictionaryDetailControl>().init();
		} else {
			CharacterStatusControl.setCharacterId(int.Parse(_slideList[index]));
			control.GetComponent<CharacterStatusControl>().init();
		}
	}
}
