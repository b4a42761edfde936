/*
 * Confirms resource recovery. A clean release resets the stored resource version, deletes the
 * resource files and directory, sets the saved master data version to 0 and reloads its revision.
 * It then hides the recovery window and shows a dialog saying that tapping the title screen starts
 * the download again.
 */
using UnityEngine;

public class RecoveryDoneButton : MonoBehaviour {
	private bool	_isDragOut;

	private int		_onPressCounter;

	void Start () {
		// Starting true means a release acts only after a press on this button has cleared the
		// flag.
		_isDragOut = true;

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
			// Setting the flag here makes the deletion run once per press.
			_isDragOut = true;

			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			// リソースバージョン削除
			ResourceVersionManager.resetVersion();

			// リソースファイル削除
			ResourceManager.DeleteResource();
			ResourceManager.DeleteDirectory();

			// マスターバージョン削除
			PlayerPrefs.SetInt(MasterData.MASTER_VERSION_KEY, 0);
			// The revision is reloaded only after the stored version is set to 0.
			MasterData.loadDataRevision();
			
			// OFFする
			this.gameObject.transform.parent.gameObject.SetActive(false);

			CommonDialog.OpenFromText("リソースを一旦削除しました。\nタイトル画面をタップすることで、\nリソースの再ダウンロードが\n開始されます。", CommonDialog.CommonButtonText.OK);
		}
	}

	private void OnDragOut () {
		_isDragOut = true;
	}
}
