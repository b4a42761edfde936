/*
 * Completes a device transfer. On a release that did not drag out, it posts the entered transfer
 * id, the password and a freshly made app UUID to the ChangeDevice API. On success it stores the
 * account uuid and app UUID in PlayerPrefs, hides its parent panel and shows a completion dialog.
 * On a normal error it only shows the message, and the button stays usable.
 */
using UnityEngine;
using System;
using WWWKit;

public class TransferDoneButton : MonoBehaviour {
	// 引継ぎ後の新しいUUID(changeDeviceCallBack で記録)
	public static string NewUUID = string.Empty;

	private bool	_isDragOut;

	private int		_onPressCounter;

	void Start () {
		_isDragOut = false;

		// ボタン画像
		Sprite btnImg = Resources.Load<Sprite>("Common/Button/btn_large_1");
		this.gameObject.GetComponent<UI2DSprite>().sprite2D = btnImg;
	}

	void Update () {
		if (0 < _onPressCounter) _onPressCounter--;
	}

	private void OnPress (bool isDown) {
		// Press and release both pass through this frame counter, so a release that comes within
		// TAP_COUNT frames of the press is dropped.
		if (0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) return;

			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			// タイトルで入力された引継ぎIDとパスワード
			string id = FindObjectOfType<TitleInputID>().ID;
			string pass = FindObjectOfType<TitleInputPass>().PassWord;
			// この端末のアプリUUID(新規登録と同じく作る)
			string appUuid = Guid.NewGuid().ToString();

			WWWClient client = new WWWClient(this);
			client.OnSuccess += delegate () {
				// 引継いだアカウントでログインするためUUIDを記録
				PlayerPrefs.SetString("uuid", NewUUID);
				PlayerPrefs.SetString("appUuid", appUuid);

				// OFFする
				this.gameObject.transform.parent.gameObject.SetActive(false);

				CommonDialog.OpenFromText("データの引継ぎが完了しました。\nタイトル画面をタップすると\nゲームが始まります。", CommonDialog.CommonButtonText.OK);
			};
			client.OnNormalError += delegate(NormalError normalError) {
				CommonDialog.OpenFromText(normalError.ErrorMessage, CommonDialog.CommonButtonText.OK);
			};
			client.AddData("id", id);
			client.AddData("pass", pass);
			client.AddData("app_uuid", appUuid);
			client.postConnect(GameSettings.ApiType.ChangeDevice, true);
		}
	}

	private void OnDragOut () {
		_isDragOut = true;
	}
}
