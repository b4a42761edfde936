/*
 * Opens the device keyboard when a press is released over this object. Update then copies the
 * keyboard's text into PassWord each frame and, once input is done, trims it to MAX_LENGTH and
 * shows it on the child Label. Dragging out before release cancels the open.
 */
using UnityEngine;
using live2d;

public class TitleInputPass : MonoBehaviour
{
////////定数/////////
	private const int MIN_LENGTH = 6;
	private const int MAX_LENGTH = 12;

////////プロパティ/////////
	public string PassWord { get; set; }
	
////////メンバ/////////
	private bool _isDragOut;
	private TouchScreenKeyboard _keyboard;
	private int _onPressCounter;
	
// Use this for initialization
	void Start ()
	{
		PassWord = string.Empty;
		_isDragOut = false;
	}
		
	void OnPress (bool isDown)
	{
		// Presses are ignored until Update has counted down the counter set by the last accepted
		// press.
		if (0 < _onPressCounter) {
			return;
		} 
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) {
				return;
			}
			if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor) {
				_keyboard = TouchScreenKeyboard.Open (PassWord, TouchScreenKeyboardType.Default);
			}
		}
	}
		
	void OnDragOut ()
	{
		_isDragOut = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
				
		if(Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor){
			if (null != _keyboard) {
				PassWord = _keyboard.text;
				
				if (_keyboard.done) {
					// Only the finished text is cut to MAX_LENGTH; while typing, PassWord holds
					// the full text.
					if (MAX_LENGTH < _keyboard.text.Length) {
						PassWord = _keyboard.text.Substring (0, MAX_LENGTH);
					} else {
						PassWord = _keyboard.text;
					}
					
					UILabel label = transform.FindChild ("Label").GetComponent<UILabel> ();
					
					label.color = Color.black;
					label.text = PassWord;
					
					_keyboard = null;
				}
			}
		}
	}
}
