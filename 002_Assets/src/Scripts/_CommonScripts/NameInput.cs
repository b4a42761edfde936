/*
 * A tap target that edits the player name. Outside the editor, a clean release opens the on-screen
 * keyboard. Update mirrors the keyboard text until input is done, then cuts it to 8 characters and
 * writes it to the PlayerName label that ProfileControl.setProfile reads.
 */
using UnityEngine;

public class NameInput : MonoBehaviour
{
	private const int NAME_MIN_LENGTH = 1;
	private const int NAME_MAX_LENGTH = 8;

	public string _name { get; set; }
	private bool _isDragOut;
	private TouchScreenKeyboard _keyboard;
	private int _onPressCounter;
	private void Start()
	{
		_name = GameObject.Find("PlayerName/EntryField/Label").GetComponent<UILabel>().text;
		_isDragOut = false;
	}
	
	/// <summary>
	/// ボタンが押された時の処理！！
	/// </summary>
	/// <param name="isDown"></param>
	private void OnPress(bool isDown)
	{
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown){
			_isDragOut = false;
		}else{
			if (_isDragOut)
			{
				return;
			}
			_isDragOut = true;
		
			//	エディタ以外ではキーボードを開く
			if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
			{
				_keyboard = TouchScreenKeyboard.Open(_name, TouchScreenKeyboardType.Default);
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				return;
			}
			SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
		}
	}
	
	private void OnDragOut()
	{
		_isDragOut = true;
	}


	void Update()
	{
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
		if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && _keyboard != null)
		{
			_name = _keyboard.text;

			//文字入力が終了した
			if (_keyboard.done)
			{
				// Example: a 10-character entry keeps its first 8 characters, and 8 or fewer are
				// kept whole.
				if ( NAME_MAX_LENGTH < _keyboard.text.Length){
					_name = _keyboard.text.Substring( 0 , NAME_MAX_LENGTH );
				}else{
					_name = _keyboard.text;
				}

				var target = GameObject.Find("PlayerName/EntryField/Label").GetComponent<UILabel>();
				target.text = _name;

				// Dropping the keyboard reference stops Update from polling it until the next
				// press opens a new keyboard.
				_keyboard = null;
			}
		}
	}

}
