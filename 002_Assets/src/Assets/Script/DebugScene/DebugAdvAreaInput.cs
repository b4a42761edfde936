/*
 * Same debug ID input as the adventure ID field, but it writes to the "AreaID/Label" NGUI label.
 * In the editor, OnGUI's text field drives the label; on devices, the touch keyboard opened on
 * release drives it through Update. A frame counter shared by OnPress and Update spaces out
 * accepted presses.
 */
using UnityEngine;


public class DebugAdvAreaInput : MonoBehaviour {
	private bool _onMouse;
	private TouchScreenKeyboard mKeyboard;
	private int _onPressCounter;
	#region properties
	/// <summary>name取得および設定</summary>
	public string _name { get; set; }

	#endregion
	// Use this for initialization
	void Start () {
		_name = string.Empty;
		var sprite = Resources.Load<Sprite>("Common/Button/btn_large_1");
		this.gameObject.GetComponent<UI2DSprite>().sprite2D = sprite;
	}


	private void OnDragOut() {
		_onMouse = false;
	}
	
	private void OnPress (bool isDown) {
		if (0 < _onPressCounter)
		{
			return;
		}
		// Both the down and the up event restart the cooldown, so a release within TAP_COUNT
		// frames of the press is ignored.
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_onMouse = true;
		} else if (_onMouse) {
			_onMouse = false;
			if (
				(Application.platform == RuntimePlatform.OSXEditor)
				||
				(Application.platform == RuntimePlatform.WindowsEditor)
			)
			{
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
			}
			else
			{
				//キーボードを開く
				mKeyboard = TouchScreenKeyboard.Open( _name, TouchScreenKeyboardType.Default );
				// Unlike the adventure ID field, the keyboard is opened before the DONE sound
				// plays.
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
			}
		}
	}

	
	public void Update ()
	{
		// This if has no braces, so it guards only the keyboard block below; the counter decrement
		// after it runs on every platform.
		if (
			(Application.platform != RuntimePlatform.OSXEditor)
			&&
			(Application.platform != RuntimePlatform.WindowsEditor)
		)
		if (mKeyboard != null)
		{
			// _name tracks the typing every frame, but the label is set only when the keyboard
			// reports done.
			_name = mKeyboard.text;
			if ( mKeyboard.done )
			{
				_name = mKeyboard.text;
				var label = GameObject.Find("AreaID/Label").gameObject.GetComponent<UILabel>();
				label.text = _name;
				mKeyboard = null;
			}
		}
		//1秒ごとに押せるようにする
		if (0 < _onPressCounter)
		{
			_onPressCounter--;
		}
	}
	
	void OnGUI() {
		if (
			(Application.platform == RuntimePlatform.OSXEditor) 
			|| 
			(Application.platform == RuntimePlatform.WindowsEditor)
		  )
		{
			float w = Screen.width;
			float h = Screen.height;
			//作成されたテキストボックス
			Rect textFiled = new Rect(w * 39 / 150, h * 17 / 44, w * 22 / 100, h / 11);
			GUI.skin.textField.fontSize = Screen.height / 30;
			_name = GUI.TextField(textFiled, _name, 100);
			var label = GameObject.Find("AreaID/Label").gameObject.GetComponent<UILabel>();
			label.fontSize = 0;
			label.text = _name;
		}
	}
}
