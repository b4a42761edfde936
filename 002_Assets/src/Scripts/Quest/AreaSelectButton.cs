/*
 * A button that, on a release not preceded by a drag-out, plays a sound and asks the
 * QuestPanelControl under UI Root/Panels to show area selection. A per-frame cooldown throttles
 * presses.
 */
using UnityEngine;

public class AreaSelectButton : MonoBehaviour {

	private bool _isDragOut;

	private int _onPressCounter;

	private void Awake ()
	{
	}

	void Start()
	{
		_isDragOut = false;
	}

	void Update()
	{
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	void OnPress(bool isDown)
	{
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		if (isDown){
			_isDragOut = false;
		}else if (!_isDragOut){
			_isDragOut = true;
			//	ここで画面を切り替え
			var questPanelControl = GameObject.Find("UI Root/Panels").GetComponent<QuestPanelControl>();
			if(null == questPanelControl){
				return;
			}
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			questPanelControl.showAreaSelect();
		}
	}
	
	private void OnDragOut()
	{
		_isDragOut = true;
	}

	private float getColorFloat ( int color )
	{
		// Maps a 0–255 channel value to the 0–1 range; for example, 255 gives 1.0.
		return (float)color / 255.0f;
	}

}
