using UnityEngine;

/// <summary>
/// Debug button that shows or hides the Profile and UseMemory objects found three levels up from
/// this one. It switches both together, based on whether Profile is currently active.
/// </summary>
public class DebugMainProfile : MonoBehaviour
{
	private bool _onMouse;
	/// <summary>
	/// Static, so every instance shares this pair, and the last Awake that runs in a debug build
	/// decides which objects they point to.
	/// </summary>
	private static GameObject _profile;
	private static GameObject _useMemory;
	
	private int _onPressCounter;
	
	private void Awake()
	{
		if (!GameSettings.DEBUG_BUILD)
		{
			return;
		}
		_onMouse = false;
		_profile = this.transform.parent.parent.parent.FindChild("Profile").gameObject;
		_useMemory = this.transform.parent.parent.parent.FindChild("UseMemory").gameObject;
	}

	// Update is called once per frame
	void Update () {
		if (0 < _onPressCounter)
		{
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
			// Only Profile's state is checked; UseMemory is simply set to match it.
			if (_profile.activeSelf)
			{
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
				_profile.SetActive(false);
				_useMemory.SetActive(false);
			}
			else
			{
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				_profile.SetActive(true);
				_useMemory.SetActive(true);
			}
		}
	}

	private void OnDragOut() {
		_onMouse = false;
	}
}
