/*
 * Turns a horizontal drag on the card area into a page change. When the drag leaves the object, a
 * leftward flick asks DrawControl for the previous page and a rightward one for the next, with a
 * slide sound.
 */
using UnityEngine;

public class UpdateSceneFrickManager : MonoBehaviour {
	
	bool _isFlick;
	bool _isLeftFlick;
	void Start() {
		_isFlick = false;
	}
	
	void OnDragStart() {
		_isFlick = false;
	}
	
	void OnDrag(Vector2 drag) {
		float get_x = Mathf.Abs(drag.x);
		// Only a single event's x delta over 40 counts, not the drag total; smaller later moves
		// leave the last direction in place.
		if (get_x > 40) {
			if (drag.x < 0) {
				_isLeftFlick = true;
			}else {
				_isLeftFlick = false;
			}
			_isFlick = true;
		}
	}
	
	void OnDragOut () {
		DrawControl draw = GameObject.Find("UI Root/TransferWindow/Popup/DrawControl").GetComponent<DrawControl>();
		if (_isFlick && _isLeftFlick) {
			draw.pageUpdate(false);
			SoundSwitchManager.playSE (SoundManager.SE.SLIDE);

		} else if (_isFlick && !_isLeftFlick) {
			draw.pageUpdate(true);
			SoundSwitchManager.playSE (SoundManager.SE.SLIDE);

		}
    }
}
