/*
 * Validates the typed name and registers a new account. A completed tap reads the InputName label,
 * disables NameInputControl, and either rejects the name or asks for confirmation. Confirming
 * starts a chain of requests: register, then login, then device token, then the Login component's
 * connectMypage, each started from the previous one's success handler. checkString rejects names
 * containing characters whose values appear in its tables.
 */
using UnityEngine;
using WWWKit;

public class NameInputOkButton : MonoBehaviour
{
	private const int NAME_MIN_LENGTH = 1;
	private const int NAME_MAX_LENGTH = 8;
	
	private bool _onMouse;
    private NameInputControl _inputControl;
	private string _name;
	private string _appUuid;
	private string _uuid;
	private WWWKit.WWWClient _connect;

    private int _onPressCounter = 0;

    void Start ()
	{
		_onMouse = false;
		// A new app UUID is made each time this component starts; it is sent on register and login
		// and saved once registration succeeds.
		MakeUUID ();
		
		Sprite sprite = Resources.Load <Sprite>("Common/Button/btn_large_1");
        gameObject.GetComponent<UI2DSprite>().sprite2D = sprite;
    }
	
	void OnDragOut()
	{
		_onMouse = false;
	}
	
	void Update ()
	{
        if (0 < _onPressCounter) { _onPressCounter--; }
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

            SoundSwitchManager.playSE (SoundManager.SE.DONE);
			UILabel label = GameObject.Find("InputName").gameObject.GetComponent<UILabel>();
			_name = label.text;
            _inputControl = GameObject.Find("Bg/Frame/NameInputWindow").gameObject.GetComponent<NameInputControl>();
            _inputControl.enabled = false;
			// Re-enables the input disabled above; used by each dialog here that sends the player
			// back to editing.
			System.Action retryAction = () =>
			{
                _inputControl.enabled = true;
			};
			System.Action okAction = () =>
			{
				connectRegister();
			};

            if (NAME_MIN_LENGTH > _name.Length)
            {
                CommonDialog.OpenFromText("名前が入力されていません。", "戻る", retryAction);
			}
            else
            {
                if (NAME_MAX_LENGTH < _name.Length)
                {
                    // Names over eight characters are cut before the check, so "ABCDEFGHIJ" is
                    // confirmed as "ABCDEFGH".
                    _name = _name.Substring(0, NAME_MAX_LENGTH);
                }
                if (true == checkString(_name))
                {
                    CommonDialog.OpenFromText("この名前でよろしいですか？\n\n" + _name, "いいえ", "はい", retryAction, okAction);
                }
                else
                {
                    CommonDialog.OpenFromText("機種依存文字が使用されています。\nもう一度名前を入力してください。", "戻る", retryAction);
                }
			}
        }
    }
	
	private void MakeUUID()
	{
		_appUuid = System.Guid.NewGuid().ToString();
		Debug.Log ("MakeUUID");
	}
	
	private void connectRegister()
	{
		_connect = new WWWKit.WWWClient(this);
		_connect.OnSuccess += () =>
		{
			// Both ids are saved to PlayerPrefs before connectLogin, which sends them as uuid and
			// app_uuid.
			PlayerPrefs.DeleteKey("advFlg");
			_uuid = UserData.trnUserStatic.DeviceUuid;
			Debug.Log ("_uuid set");
			PlayerPrefs.SetString("uuid", _uuid);
			PlayerPrefs.SetString("appUuid", _appUuid);
			connectLogin();
		};
		_connect.OnNormalError += (NormalError normalError) =>
		{
			string eLog = string.Empty;
			switch(normalError.ErrorCode)
			{
				// Only error 2002 has a message; any other code opens the dialog with an empty
				// text. Either way the input is re-enabled.
				case 2002: eLog = "不適切な表現が含まれています"; break;
			}
			
			System.Action yesfunc = () =>
			{
                _inputControl.enabled = true;
			};
			CommonDialog.OpenFromText(eLog, "戻る", yesfunc);
		};
		_connect.AddData("name", _name);
		_connect.AddData("app_uuid", _appUuid);
		_connect.postConnect(GameSettings.ApiType.RegisterAccount);
	}
	
	private void connectLogin()
	{
		_connect = new WWWKit.WWWClient(this);
		_connect.OnSuccess += () => 
		{
			connectDeviceToken();
		};
		// Both kinds of login failure offer only OK, which calls connectLogin again, so login is
		// retried until it succeeds.
		_connect.OnNormalError += (NormalError normalError) => 
		{
			System.Action yesfunc = () =>
			{
				connectLogin ();
			};
			CommonDialog.OpenFromText("ログインに失敗しました。\n再度通信を行います。", "OK", yesfunc);
		};
		_connect.OnFailure += (Error error) =>
		{
			error.CancelAutoExecution = true;
			
			System.Action yesfunc = () =>
			{
				connectLogin ();
			};
			CommonDialog.OpenFromText("ログインに失敗しました。\n再度通信を行います。", "OK", yesfunc);
		};
		_connect.AddData("uuid", _uuid);
		_connect.AddData("app_uuid", _appUuid);
		_connect.postConnect(GameSettings.ApiType.Login);
	}

	private void connectDeviceToken()
	{
		_connect = new WWWKit.WWWClient(this);
		_connect.OnSuccess += () =>
		{
			// Success hands off to a Login component added to this object, which then calls
			// connectMypage.
			gameObject.AddComponent<Login>().connectMypage();
		};
		_connect.OnNormalError += (NormalError normalError) => 
		{
			CommonDialog.OpenFromText(normalError.ErrorMessage, "はい", null);
		};
		_connect.AddData("token", GameSettings.DeviceToken);
		_connect.postConnect(GameSettings.ApiType.PostDeviceToken, true);
	}
	
	// 機種依存文字の判別
	public static bool checkString(string text)
	{
		// Returns false at the first rejected character and true otherwise, including for an empty
		// string.
		for (int i = 0; i < text.Length; i++)
		{
			string chara = text.Substring(i, 1); // 1文字づつ取得する
			
			// 確認用
			try
			{
				// If the UTF-8 round trip throws, the name is rejected.
				byte[] utf8Bytes = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(chara);
				System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
				string converted2 = utf8.GetString(utf8Bytes);
				Debug.Log(chara + "=>" + converted2);
			}
			catch
			{
				return false;
			}			
			
			// unicodeFFFE is big-endian UTF-16, so the bytes fold into val high byte first: "A"
			// gives 00 41, so val = 0 * 256 + 65 = 65.
			byte[] bytes = System.Text.Encoding.GetEncoding("unicodeFFFE").GetBytes(chara);
			int val = 0;
			for (int j = 0; j < bytes.Length; j++)
			{
				val = (val << 8) + bytes[j];
			}
			
			
			// ローマ数字や丸数など機種依存文字とされているレンジ
			int[,] depText = new int[,] {
				{ 8544, 8553 },  // Ⅰ～Ⅹ 
				{ 8560, 8569 }, // ⅰ～ⅹ 
				{ 8745, 8747 }, // 積分記号など 
				{ 9312, 9331 }, // 丸数
				{ 12964, 12968 },
				{ 13179, 13182 }, // 元号
				{ 13212, 13214 }, // メートル系単位 
				{ 65377, 65439 }, // 半角カナ・ダイアクリティカルマーク
				{ 4128768, 4128895 },
				{ 4194145, 4194207 }
			};
			
			// A value inside any inclusive pair rejects the character.
			for (int j = 0; j < depText.GetLength(0); j++)
			{
				if ((depText[j, 0] <= val) && (val <= depText[j, 1]))
				{
					return false;
				}
			}
			
			int[,] depText2 = new int[,] {
				{ 63, 8470, 8481, 8721, 8730, 8735, 8736, 8750, 8757, 8786, 8801  },
				{ 8869, 8895, 12317, 12319, 12849, 12850, 12857, 13059, 13069, 13076, 13080 },
				{ 13090, 13091, 13094, 13095, 13099, 13110, 13115, 13129, 13130, 13133, 13137 },
				{ 13143, 13198, 13199, 13217, 13252, 13261, 65282, 65287, 65506, 65508, 821755904 },
			};
			// Rows are scanned from last to first, and a row is searched only when its first entry
			// is at or below val; each row rises left to right, so this finds any exact match in
			// the table. For val 65 only the first row is searched, and no entry equals it.
			for (int j = depText2.GetLength(0) - 1; j >= 0; j--)
			{
				if (depText2[j, 0] <= val)
				{
					for (int k = 0; k < depText2.GetLength(1); k++)
					{
						if (depText2[j, k] == val)
						{
							return false;
						}
					}
				}
			}
		} // for
		
		return true;
	}
}
