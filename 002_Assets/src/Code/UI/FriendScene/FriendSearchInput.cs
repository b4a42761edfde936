/*
 * Holds the typed friend ID in `_id`, which the search button polls. On a device, a tap release
 * opens the on-screen number pad, shows a blocking mask, and `Update` copies the keyboard text
 * into `_id` each frame. When input is done, it hides the mask, trims to 9 characters and writes
 * the label. In the Unity editor, `OnGUI` draws a text field instead and mirrors it into the label
 * on every GUI event.
 */
using UnityEngine;

public class FriendSearchInput : MonoBehaviour {
	/// <summary>
	/// Maximum ID length, used by the keyboard path's trim and as the editor field's character
	/// limit.
	/// </summary>
	public const int ID_LENGTH = 9;

	private bool _onMouse;

	// データ入力用
	private TouchScreenKeyboard mKeyboard;
	/// <summary>
	/// Empty until `Start` runs; readers that run before that see null.
	/// </summary>
	public string _id {get; set;}
	// 入力画面表示中マスク
	private GameObject _mask;

	private int _onPressCounter;

	// Use this for initialization
	void Start () {

		_mask = GameObject.Find("UI Root").transform.FindChild("Mask").gameObject;

		_id = string.Empty;
	}
	
	void OnPress(bool isDown){
		if(0 < this._onPressCounter){
			return;
		}
		// 連打対策
		this._onPressCounter = GameSettings.TAP_COUNT;

		if(isDown){
			this._onMouse = true;
		}else{
			if(true == this._onMouse){
				this._onMouse = false;
				// The keyboard and mask are used only outside the OSX and Windows editors; in the
				// editor, `OnGUI` handles input.
				if( 	
				    (RuntimePlatform.OSXEditor != Application.platform)
				    && (RuntimePlatform.WindowsEditor != Application.platform)
				    ){
					// マスク表示
					_mask.SetActive(true);

					// Opens with the current `_id`, so the user edits the previous entry rather
					// than starting blank.
					mKeyboard = TouchScreenKeyboard.Open(this._id, TouchScreenKeyboardType.NumberPad);

				}
			}
		}
	}

	void OnDragOut(){
		this._onMouse = false;
	}

	// 入力受付
	void Update () {
	
		if( 	
		    (RuntimePlatform.OSXEditor != Application.platform)
		    && (RuntimePlatform.WindowsEditor != Application.platform)
		    ){
				if(null != mKeyboard){
					// Copied while typing too, so the search button sees partial input before the
					// keyboard closes.
					this._id = mKeyboard.text;

					if(true == mKeyboard.done){
						// マスク非表示
						_mask.SetActive(false);

						// Example: 12 digits keep the first 9.
						if(9 < mKeyboard.text.Length){
							// 9文字を切り出し
							_id = mKeyboard.text.Substring(0, ID_LENGTH);
						}else{
							_id = mKeyboard.text;
						}
						// UIにも反映させる
						UILabel FriendIDLabel = this.transform.parent.FindChild("ID").gameObject.GetComponent<UILabel>();
						FriendIDLabel.text = _id;

						// Clearing the reference stops polling until the next tap opens a new
						// keyboard.
						mKeyboard = null;
					}
				}

		}


		if(0 < this._onPressCounter){
			this._onPressCounter --;
		}

	}

	void OnGUI(){

		// エディタ以外はリターン
		if(
		   (RuntimePlatform.OSXEditor != Application.platform)
		   && (RuntimePlatform.WindowsEditor != Application.platform)
		   ){
			// On devices, input goes through the touch keyboard instead.
			return;
		}

		float w = Screen.width;
		float h = Screen.height;
		// The field spans 29%–71% of the screen width and 61%–71% of the height; the font is the
		// height / 30, so 36 px at 1080 px tall.
		Rect ltestRect = new Rect(w * 29f / 100f, h * 61f / 100f, w * 42f / 100f, h * 10f / 100f);
		GUI.skin.textField.fontSize = Screen.height / 30;
		_id = GUI.TextField(ltestRect, _id, ID_LENGTH);

		// UIにも反映させる
		UILabel FriendIDLabel = this.transform.parent.FindChild("ID").gameObject.GetComponent<UILabel>();
		
		// このままでは、文字列が広がらないので、毎回切る
		FriendIDLabel.fontSize = 0;
		FriendIDLabel.text = _id;

	}

}
