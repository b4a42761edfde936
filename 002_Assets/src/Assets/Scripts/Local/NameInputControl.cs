/*
 * Keeps the player's name input and mirrors it into the InputName label. On a device a completed
 * tap opens the on-screen keyboard, and Update copies its text into _name, cutting it to eight
 * characters and writing the label once the keyboard is done. In the editor OnGUI draws a text
 * field instead. NameInputOkButton disables this component while its dialogs are open, which stops
 * both Update and OnGUI.
 */
using UnityEngine;

public class NameInputControl : MonoBehaviour
{
	private const int NAME_MIN_LENGTH = 1;
	private const int NAME_MAX_LENGTH = 8;

	private bool _onMouse;
	public string _name { get; set; }
	private TouchScreenKeyboard mKeyboard;

    private int _onPressCounter = 0;

    void Start ()
	{
		_name = string.Empty;
    }
	
	void OnDragOut()
	{
		_onMouse = false;
	}
	
	void OnPress(bool isDown)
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
			
			if ((Application.platform != RuntimePlatform.OSXEditor) && (Application.platform != RuntimePlatform.WindowsEditor))
			{
				mKeyboard = TouchScreenKeyboard.Open (_name, TouchScreenKeyboardType.Default);
			}
		}
	}
	
	void Update ()
	{
        if (0 < _onPressCounter) { _onPressCounter--; }
        if ((Application.platform != RuntimePlatform.OSXEditor) && (Application.platform != RuntimePlatform.WindowsEditor))
		{
			if (mKeyboard != null)
			{
				_name = mKeyboard.text;
				if (mKeyboard.done)
				{
					// Truncation happens only when the keyboard is done; text read in earlier
					// frames can be longer.
					if (NAME_MAX_LENGTH < mKeyboard.text.Length)
					{
						_name = mKeyboard.text.Substring(0, NAME_MAX_LENGTH);
					}
					else
					{
						_name = mKeyboard.text;
					}
					
					UILabel label = GameObject.Find("InputName").gameObject.GetComponent<UILabel>();
					label.text = _name;
					mKeyboard = null;
				}
			}
		}
	}
	
	private void OnGUI()
	{
		if ((Application.platform != RuntimePlatform.OSXEditor) && (Application.platform != RuntimePlatform.WindowsEditor))
		{
		}
		else
		{
			float width = Screen.width;
			float height = Screen.height;
			
			// Scales with the screen: on 1000 by 440 the field is at (390, 170), 220 wide and 40
			// high, and the font size is 440 / 30 = 14.
			Rect rect = new Rect(width * 39.0f / 100.0f, height * 17.0f / 44.0f, width * 22.0f / 100.0f, height / 11.0f);
			GUI.skin.textField.fontSize = Screen.height / 30;
			_name = GUI.TextField(rect, _name, NAME_MAX_LENGTH);

			UILabel label = GameObject.Find("InputName").gameObject.GetComponent<UILabel>();
			label.fontSize = 0;
			label.text = _name;
		}
	}
}
