/*
 * Submits a takeover password. A clean release reads both password fields, checks them with
 * checkPassword, and either shows an error dialog chosen by ErrorType or posts id, pass and
 * check_pass as SetDevicePass. On success it reformats _expireDate with format and opens a large
 * dialog with two added labels: captions right-aligned and the ID and password left-aligned at the
 * same point. Its OK hides the takeover screen and shows the settings lists again. Normal errors,
 * errors and failures each show their message in a dialog, and the last two first set
 * CancelAutoExecution.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;
using SimpleJSON;
using WWWKit;

public class TakeoverDoneButton : MonoBehaviour {
	private const int MIN_LENGTH = 6;
	private const int MAX_LENGTH = 12;

	/// <summary>
	/// Prefab added twice to the success dialog; its root must carry a UILabel.
	/// </summary>
	[SerializeField]
	private GameObject _font;

	/// <summary>
	/// Static, so the rewrite done by format stays for every later reader. format expects a date
	/// part and a time part split by one space, using '-' and ':' inside them.
	/// </summary>
	public static string _expireDate = "2015-03-13 21:20:41";

	private bool	_isDragOut;

	/// <summary>
	/// Both are refilled by checkPassword on each release and hold the exact values that are
	/// posted.
	/// </summary>
	private string _pass;
	private string _morePass;

	private int		_onPressCounter;

	void Start () {
		_pass = string.Empty;
		_morePass = string.Empty;

		_isDragOut = false;

		// ボタン画像
		Sprite btnImg = Resources.Load<Sprite>("Common/Button/btn_large_1");
		this.gameObject.GetComponent<UI2DSprite>().sprite2D = btnImg;
	}
	
	void Update () {
		if (0 < _onPressCounter) _onPressCounter--;
	}

	private void OnPress (bool isDown) {
		if (0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) return;

			DateTime now = DateTime.Now;
			DateTime expire = now.AddDays(14);
			string yyyy = expire.Year.ToString() + "年";
			string mm = expire.Month.ToString() + "月";
			string dd = expire.Day.ToString() + "日 ";
			string HH = expire.Hour.ToString() + ":";
			string ss = expire.Minute.ToString();
			string expireConcat = yyyy + mm + dd + HH + ss;

			string typeMessage_1 = "半角英数字を組み合わせて\nパスワードを設定してください。";
			string typeMessage_2 = "パスワードが一致していません。";

			// Runs from the success dialog's OK and returns the screen to the settings view.
			Action SuccessCallBack = delegate() {
				GameObject.Find ("TakeOverRoot/TakeOver").gameObject.SetActive(false);
				GameObject.Find ("UI Root").transform.FindChild("Setting_Button_List").gameObject.SetActive(true);
				GameObject.Find ("UI Root").transform.FindChild("UITabList").gameObject.SetActive(true);
				GameObject.Find ("UI Root").transform.FindChild("UIFrame").gameObject.SetActive(true);
			};

			// TYPE_1 means a bad character mix, TYPE_2 that the two entries differ, TYPE_3 that
			// both are empty, and TYPE_4 that the first entry is shorter than 6.
			switch (checkPassword()) {
			case ErrorType.NONE:
			{
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				WWWClient client = new WWWClient(this);
				
				client.OnSuccess += delegate () {
					// Reformatting happens inside the success handler, so the dialog shows the
					// rewritten _expireDate.
					format();

					string message = "パスワードが設定されました。\n\n\n\n\n引継ぎIDと、設定したパスワードの有効期限は、\n" +
						_expireDate
							+ " までとなります。\n[ff0000]※期限を過ぎた場合、パスワードの再設定が必要となります。[-]\n\n他端末でアカウントを引継いでプレイする場合は、ゲームのア\n" +
								"プリをダウンロード後、タイトル画面の「データ引継ぎ」ボタ\n" +
									"ンから、引継ぎIDと設定したパスワードを入力してください。";

					GameObject window = CommonDialog.OpenFromTextVeryLarge(message, "OK", SuccessCallBack);

					//ラベル説明
					GameObject label = NGUITools.AddChild(window, _font);
					UILabel explanation = label.GetComponent<UILabel>();
					explanation.text = "あなたの引継ぎID：\n" + "設定されたパスワード：";
					explanation.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Right;
					label.transform.localPosition = new Vector3(0.0f, 116f, 0.0f);
					label.transform.localScale = new Vector3(1, 1, 1);

					//ラベル肉
					GameObject selection = NGUITools.AddChild(window, _font);
					UILabel tmp = selection.GetComponent<UILabel>();
					// NGUI color tags give the ID and the password their own colors.
					tmp.text = "[00ffff]" + TakeoverControl.MigrationId + "\n[80ff00]" + _pass;
					tmp.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Left;
					selection.transform.localPosition = new Vector3(0.0f, 116f, 0.0f);
					selection.transform.localScale = new Vector3(1, 1, 1);
				};
				client.OnNormalError += delegate(NormalError normalError) {
					CommonDialog.OpenFromTextLarge(normalError.ErrorMessage, "OK", null);
				};
				client.OnError += delegate(Error error) {
					error.CancelAutoExecution = true;
					CommonDialog.OpenFromTextLarge(error.ErrorMessage, "OK", null);
				};
				client.OnFailure += delegate(Error error) {
					error.CancelAutoExecution = true;
					CommonDialog.OpenFromTextLarge(error.ErrorMessage, "OK", null);
				};
				// The posted ID is whatever TakeoverControl.MigrationId holds at release time.
				client.AddData("id", TakeoverControl.MigrationId);
				client.AddData("pass", _pass);
				client.AddData("check_pass", _morePass);
				client.postConnect(GameSettings.ApiType.SetDevicePass, true);
			}
				break;

			case ErrorType.TYPE_1:
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
				CommonDialog.OpenFromText(typeMessage_1, CommonDialog.CommonButtonText.OK);
				break;

			case ErrorType.TYPE_2:
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
				CommonDialog.OpenFromText(typeMessage_2, CommonDialog.CommonButtonText.OK);
				break;

			case ErrorType.TYPE_3:
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
				CommonDialog.OpenFromText("パスワードを入力してください。", CommonDialog.CommonButtonText.OK);
				break;

			case ErrorType.TYPE_4:
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
				CommonDialog.OpenFromText("6文字以上12文字以内で\nパスワードを入力してください。", CommonDialog.CommonButtonText.OK);
				break;

			case ErrorType.UNKOWN:
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
				Debug.Log ("不明のエラーです");
				break;

			default:
				break;
			}
		}
	}

	// 入力されたパスワードの確認.
	ErrorType checkPassword (){
		// パスワードのゲームオブジェクトを取得.
		GameObject inputPassObj = GameObject.Find("TakeoverPass/InputWindow/center");
		GameObject morePassObj = GameObject.Find("TakeoverMorePass/InputWindow/center");

		// パスワードの文字取得.
		_pass = inputPassObj.GetComponent<InputPassword>().PassWord;
		_morePass = morePassObj.GetComponent<InputPasswordMore>().PassWord;

		// パスワードのチェック.
		if (_pass == string.Empty && _morePass == string.Empty) {
			Debug.Log ("パスワードを入力してください。");
			return ErrorType.TYPE_3;
		}

		// Only the first entry's length is checked, and the match test covers the second. The
		// 12-character upper bound comes from the input fields cutting their text.
		if (_pass.Length < 6) {
			Debug.Log ("6文字以上にしてください。");
			return ErrorType.TYPE_4;
		}

		if (_pass == _morePass) {
			// The steps remove digits, then lower-case letters, then upper-case letters; anything
			// left is another character. For "abc123", str is "abc" and str3 is empty, and 6 > 3
			// gives NONE.
			string str = Regex.Replace(_pass, "[0-9]", "");
			string str2 = Regex.Replace(str, "[a-z]", ""); // 英小文字を消す
			string str3 = Regex.Replace(str2, "[A-Z]", ""); // 英大文字を消す

			if (str3 == string.Empty)
			{
				int passLength = _pass.Length;
				// An empty str means the entry was all digits, as with "123456".
				if (str == string.Empty)
				{
					Debug.Log ("数字のみです。");
					return ErrorType.TYPE_1;
				}

				int intLength = str.Length;

				// str keeps all the letters, so equal lengths mean no digit. For "abcdef", 6 <= 6
				// gives TYPE_1.
				if (passLength <= intLength)
				{
					Debug.Log ("英字のみです。");
					return ErrorType.TYPE_1;
				}

				Debug.Log ("正常です。");
				return ErrorType.NONE;
			}

			Debug.Log ("英数字以外の文字を入れないで下さい。");
			return ErrorType.TYPE_1;
		}

		Debug.Log ("再入力したパスワードが違います。");
		return ErrorType.TYPE_2;
	}


	private void connect() {
		WWWClient client = new WWWClient(this);
	}

	private void OnDragOut () {
		_isDragOut = true;
	}

	/// <summary>
	/// Splits on the space, then on '-' and ':', and rebuilds the text as year, month and day with
	/// Japanese units, then hour:minute, dropping the seconds. A text without the space or either
	/// separator makes an index go out of range.
	/// </summary>
	private void format () {
		// 日にちでスプリット
		string[] half = _expireDate.Split(' ');

		// 年月日の分割
		string[] first = half[0].Split('-');
		// 時分秒の分割
		string[] second = half[1].Split(':');

		// フォーマットの修正
		_expireDate = first[0] + "年" + first[1] + "月" + first[2] + "日  " +
						second[0] + ":" + second[1] + "  ";

		Debug.Log ("format : " + _expireDate);
	}

	/// <summary>
	/// Result of checkPassword; the switch in OnPress uses it to choose the dialog and sound.
	/// </summary>
	private enum ErrorType {
		NONE,

		TYPE_1,
		TYPE_2,
		TYPE_3,
		TYPE_4,

		UNKOWN,
	}
}
