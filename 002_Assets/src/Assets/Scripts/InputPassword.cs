/*
 * Password entry field, read by TakeoverDoneButton.checkPassword as the first entry. A release
 * that was not dragged off opens the on-screen keyboard, seeded with PassWord, on any platform but
 * the Windows editor or player. Update then copies the keyboard text into PassWord each frame
 * until the keyboard reports done, and then shows the result in the child Label. On Windows no
 * keyboard opens, so PassWord stays empty. OnEnable clears both the value and the label.
 */
using UnityEngine;

public class InputPassword : MonoBehaviour {
	private const int MIN_LENGTH = 6;
	private const int MAX_LENGTH = 12;

	private bool	_isDragOut;

	private TouchScreenKeyboard _keyboard;

	private int		_onPressCounter;

	public string PassWord { get; set; }


	private void OnEnable() {
		PassWord = string.Empty;
		transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;

		_isDragOut = false;
	}

	private void OnPress (bool isDown) {
		// While the counter is above zero, presses are ignored. Update lowers it by one each
		// frame, so after a press the next one is accepted only GameSettings.TAP_COUNT frames
		// later.
		if (0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) return;

			if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer) {
				_keyboard = TouchScreenKeyboard.Open(PassWord, TouchScreenKeyboardType.Default);
			}
		}
	}

	private void OnDragOut () {
		_isDragOut = true;
	}



	void Update () {
		if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer) {
			if (_keyboard != null) {
				// Until done, PassWord follows the raw keyboard text, so a reader can see partial
				// or overlong input.
				PassWord = _keyboard.text;

				if (_keyboard.done == true) {
					// For example, a 15-character entry keeps its first 12 characters, and an
					// entry of 12 or fewer is kept whole.
					if (MAX_LENGTH < _keyboard.text.Length) {
						PassWord = _keyboard.text.Substring(0, MAX_LENGTH);
					}
					else {
						PassWord = _keyboard.text;
					}

					UILabel label = transform.FindChild("Label").GetComponent<UILabel>();
					label.color = Color.black;
					label.text = PassWord;

					// Dropping the reference stops Update from polling a closed keyboard until the
					// next release opens a new one.
					_keyboard = null;
				}
			}
		}

		if (0 < _onPressCounter) _onPressCounter--;
	}
}
