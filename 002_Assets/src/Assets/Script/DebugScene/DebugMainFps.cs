using UnityEngine;

/// <summary>
/// Debug button that cycles Application.targetFrameRate through fpsArray and shows the current
/// value in its Param label.
/// </summary>
public class DebugMainFps : MonoBehaviour
{
	private bool _onMouse;
	private UILabel _label;
	private int _onPressCounter;

	private int[] fpsArray = {30, 60};
	/// <summary>
	/// Stays -1 when the current frame rate is not in fpsArray, for example when it is -1. The
	/// first press then computes (-1+1)%2 = 0 and sets the rate to 30.
	/// </summary>
	private int _target = -1;
	
	private void Awake()
	{
		if (!GameSettings.DEBUG_BUILD)
		{
			return;
		}
		if (fpsArray.Length == 0)
		{
			return;
		}

		_label = this.transform.FindChild("Param").gameObject.GetComponent<UILabel>();
		_label.text = Application.targetFrameRate.ToString();
		for (int i = 0; i < fpsArray.Length; i++) {
			if (fpsArray[i] == Application.targetFrameRate) {
				_target = i;
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (0 < _onPressCounter) {
			 _onPressCounter--;
        }
    }
	
	private void OnPress(bool isDown)
	{
		if (0 < _onPressCounter)
		{
			return;
		}
		
		_onPressCounter = GameSettings.TAP_COUNT;
		if (isDown) {
			_onMouse = true;
		} else if (_onMouse && GameSettings.DEBUG_BUILD) {
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			_target = (_target + 1) % fpsArray.Length;
			// Sets the new rate first and then writes the same array entry to the label, so the
			// label shows what was set.
			Application.targetFrameRate = fpsArray[_target];
			_label.text = fpsArray[_target].ToString();
		}
	}

	private void OnDragOut() {
		_onMouse = false;
	}
}
