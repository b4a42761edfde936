using UnityEngine;

/// <summary>
/// Debug button that, after a confirmation dialog, destroys the object three parents above it,
/// which turns off the debug button display.
/// </summary>
public class DebugCut : MonoBehaviour
{
	private bool _onMouse;
	private Transform _onButton;
	private int _onPressCounter;
	
	private void Awake()
	{
		if (!GameSettings.DEBUG_BUILD)
		{
			return;
		}
		_onMouse = false;
		// Stays null outside debug builds; OnPress only builds the destroy callback when
		// DEBUG_BUILD is true.
		_onButton = this.transform;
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
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			System.Action callback = () => {
				GameObject.Destroy(_onButton.parent.parent.parent.gameObject);
			};
			System.Action cancel = () => {
				return;
			};
			// The cancel action does nothing and is passed alongside "いいえ"; the destroy callback
			// is passed alongside "はい".
			CommonDialog.OpenFromText("デバッグボタン表示をオフにします" , "いいえ", "はい", cancel, callback);
		}
	}
	
	private void OnDragOut() {
		_onMouse = false;
	}
}
