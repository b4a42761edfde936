/*
 * Takeover ID field on the title screen, with the same keyboard flow as the password fields. A
 * release not dragged off opens the on-screen keyboard outside the Windows editor and player.
 * Update mirrors the text into ID and, once the keyboard reports done, cuts it to MAX_LENGTH and
 * shows it in the child Label in black. ID is cleared only in Start, not on re-enable, and the
 * label is never cleared here.
 */
using UnityEngine;

public class TitleInputID : MonoBehaviour {
	private const int MIN_LENGTH = 6;
	private const int MAX_LENGTH = 12;

	private bool _isDragOut;

	private TouchScreenKeyboard	_keyboard;

	public string ID { get; set; }

	private int		_onPressCounter;

	void Start () {
		ID = string.Empty;
		_isDragOut = false;
	}

	private void OnPress (bool isDown) {
		if (0 < _onPressCounter) return;
		// Presses are accepted only once the per-frame countdown in Update has reached zero.
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) return;

			if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer) {
				_keyboard = TouchScreenKeyboard.Open(ID, TouchScreenKeyboardType.Default);
			}
		}
	}

	private void OnDragOut () {
		_isDragOut = true;
	}

	void Update () {
		if (0 < _onPressCounter) _onPressCounter--;

		if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer) {
			if (_keyboard != null) {
				// While the keyboard is open, ID follows the raw text, even past 12 characters.
				ID = _keyboard.text;

				if (_keyboard.done == true) {
					if (MAX_LENGTH < _keyboard.text.Length) {
						// For example, a 13-character ID keeps its first 12 characters.
						ID = _keyboard.text.Substring(0, MAX_LENGTH);
					}
					else {
						ID = _keyboard.text;
					}

					UILabel label = transform.FindChild("Label").GetComponent<UILabel>();
					label.color = Color.black;
					label.text = ID;

					_keyboard = null;
				}
			}
		}
	}
}
