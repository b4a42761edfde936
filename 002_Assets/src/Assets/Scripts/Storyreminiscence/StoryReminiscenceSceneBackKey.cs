/*
 * Back key of the story reminiscence scene. After the cancel sound, it asks
 * StoryReminiscenceControl to step back when its _detailFlg is set, and otherwise loads MenuScene
 * through SceneTransitionManager.
 */
using UnityEngine;

public class StoryReminiscenceSceneBackKey : MonoBehaviour {
	private bool	_isDragOut;

	private int		_onPressCounter;

	void Start () {
		_isDragOut = false;
	}

	void Update () {
		if (0 < _onPressCounter) _onPressCounter--;
	}

	private void OnPress (bool isDown) {
		if (0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) return;

			SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
			// The control object is found by name on every release, so an object named
			// StoryReminiscenceControl must be active in the scene.
			if (
				GameObject.Find("StoryReminiscenceControl").GetComponent<StoryReminiscenceControl>()._detailFlg == true
			) {
				GameObject.Find("StoryReminiscenceControl").GetComponent<StoryReminiscenceControl>().onPushBackKey();
			}
			else {
				SceneTransitionManager.LoadLevel("MenuScene", true, true, true);
			}
		}
	}

	private void OnDragOut () {
		_isDragOut = true;
	}
}
