using UnityEngine;

/// <summary>
/// Debug button on TitleScene that, after a yes/no confirmation, erases every PlayerPrefs key
/// except ResourceVersion and blanks the user ID labels. Awake shows the stored searchId in three
/// groups, or a not-registered message when it is empty.
/// </summary>
public class DebugMainUserReset : MonoBehaviour
{
	private bool _onMouse;
	private UILabel _label;
	
	private int _onPressCounter;

	private void Awake()
	{
		if (!GameSettings.DEBUG_BUILD)
		{
			return;
		}
		_label = this.transform.FindChild("ID").gameObject.GetComponent<UILabel>();
		string searchId = PlayerPrefs.GetString("searchId");
		if(searchId == string.Empty)
		{
			_label.text = "ユーザー登録されていません";
		}
		else
		{
			// Splits the ID into groups of three characters: for example, 123456789 is shown as ID
			// 123,456,789.
			_label.text = "ID " + searchId.Substring(0, 3) + "," + searchId.Substring(3, 3) + "," + searchId.Substring(6, 3);
		}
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
			// Resetting is allowed only on TitleScene; on other scenes a release just plays the
			// close sound and shows a notice.
			if (Application.loadedLevelName != "TitleScene") {
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
				CommonDialog.OpenFromText("この機能はタイトル画面でのみ使用可能です" , "OK", null);
			}
			else {
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
			
				System.Action callback = () => {
					// ResourceVersion is read before DeleteAll and written back afterwards, so it
					// is the only key that survives the reset.
					var resourceVersion = PlayerPrefs.GetInt("ResourceVersion");
					PlayerPrefs.DeleteAll();
					PlayerPrefs.SetInt("ResourceVersion", resourceVersion);
					// Clears the ID label under the title scene's UI Root, as well as this
					// button's own label below.
					GameObject.Find("UI Root/Text/ID").GetComponent<UILabel>().text = string.Empty;
					//他のキャラで取得のユーザーIDラベルをリセット
					_label.text = "ユーザー登録されていません";
					CommonDialog.OpenFromText("ユーザーをリセットしました" , "OK", null);
				};
				System.Action cancel = () => {
					return;
				};
				CommonDialog.OpenFromText("ユーザーリセットを行いますか？" , "いいえ", "はい" , cancel , callback);
			}
		}
	}

	private void OnDragOut() {
		_onMouse = false;
	}
}
