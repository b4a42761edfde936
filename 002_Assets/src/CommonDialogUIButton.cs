/*
 * Handles one dialog button. On release after a press not dragged out, it runs the callback once,
 * plays the set sound, and destroys the object three parents up. Update counts the throttle down
 * each frame; each handled press or release resets it to GameSettings.TAP_COUNT.
 */
using System;
using UnityEngine;

/// <summary>
/// 共通ダイアログボタン
/// </summary>

public class CommonDialogUIButton : MonoBehaviour
{
	//コールバック
	private Action _callBack = null;
	private SoundManager.SE _se = SoundManager.SE.DONE;
	private bool _onMouse = false;
	private int _onPressCounter = 0;

	public void setCallBack(Action callBack)
	{
		_callBack = callBack;
	}

	public void setSE(SoundManager.SE se)
	{
		_se = se;
	}


	private void Update()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

    //ボタン動かす処理
    private void OnPress (bool isDown)
	{
		if (0 < _onPressCounter) { return; }
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown)
		{
			_onMouse = true;
		}
		else if (_onMouse)
		{
			_onMouse = false;
			if (_callBack != null) 
			{
				_callBack ();
				_callBack = null;
			}
			SoundSwitchManager.playSE (_se);
			// With the hierarchy used by CommonDialog (root / UI Popup Root / window / button),
			// this destroys the instantiated dialog root.
			Destroy (transform.parent.parent.parent.gameObject);
		}
    }

	private void OnDragOut()
	{
		_onMouse = false;
	}
}
