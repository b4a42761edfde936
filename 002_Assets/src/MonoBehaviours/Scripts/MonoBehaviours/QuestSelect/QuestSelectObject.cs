/*
 * Places a quest symbol on the area map and, on a tap, sends the map character to it through
 * QuestMoveCharacter.moveSymbol.
 */
using UnityEngine;

/// <summary>
/// エリアマップのクエストシンボル
/// タップするとキャラクターがそのシンボルまで移動し、着いたらクエストを表示する
/// </summary>
public class QuestSelectObject : MonoBehaviour {

	private bool _isDragOut;
	private int _symbolId;
	private int _onPressCounter;

	public void init(int symbolId, Vector2 position, QuestSelectControl.SymbleCompleteStatus status, string completeParams)
	{
		_symbolId = symbolId;
		transform.localPosition = new Vector3(position.x, position.y, 0f);
		// コンプリートしたシンボルにはコンプリート表示
		if (QuestSelectControl.SymbleCompleteStatus.Complete == status) {
			// Only complete symbols get the Complete sprite, set up from completeParams.
			LayoutUtil.setupSprite(transform.FindChild("Complete").GetComponent<UI2DSprite>(), completeParams);
		}
	}

	void Update()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	private void OnPress(bool isDown)
	{
		if (0 < _onPressCounter) {
			return;
		}
		// Both press and release reset this counter, so a release that comes within TAP_COUNT
		// frames of the press is dropped.
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else if (!_isDragOut) {
			// Marking drag-out once the tap is handled stops a second release from firing before
			// the next press.
			_isDragOut = true;
			QuestMoveCharacter character = GameObject.Find("UI Root/Map/Character").GetComponent<QuestMoveCharacter>();
			// A tap while the character is still moving is ignored, with no sound.
			if (character.isMove()) {
				return;
			}
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			character.moveSymbol(_symbolId);
		}
	}

	private void OnDragOut()
	{
		_isDragOut = true;
	}
}
