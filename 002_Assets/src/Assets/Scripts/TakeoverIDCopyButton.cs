/*
 * Copies the takeover ID in TakeoverControl.MigrationId to the clipboard after a press and release
 * that were not dragged off. Start prepares one of two paths. Outside the Windows editor and
 * player, it keeps the Android current activity, then posts a runnable to its UI thread that sets
 * a plain-text ClipData. On Windows it finds GUIUtility's non-public static systemCopyBuffer by
 * reflection and writes to it. Each path reports in a dialog.
 */
using UnityEngine;
using System.Reflection;

public class TakeoverIDCopyButton : MonoBehaviour {
	private bool	_onMouse;

	private PropertyInfo _copyBuffer;

	private AndroidJavaClass _jc;
	private AndroidJavaObject _activity;

	private int		_onPressCounter;

	void Start () {
		_onMouse = false;

		System.Type GUIUtilityType = typeof(GUIUtility);

		if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer) {
			_jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			_activity = _jc.GetStatic<AndroidJavaObject>("currentActivity");
		} else {
			// If reflection finds no such property, a dialog says so at start, and every press
			// later shows the copy failure dialog.
			_copyBuffer = GUIUtilityType.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);
			if (_copyBuffer == null) {
				CommonDialog.OpenFromText("コピーバッファの生成に失敗しました", CommonDialog.CommonButtonText.OK, null);
			}
		}
	}

	void Update () {
		if (0 < _onPressCounter) _onPressCounter--;
	}

	private void OnPress (bool isDown) {
		if (0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_onMouse = true;
		} else {
			if (_onMouse) {
				_onMouse = false;

				// Read at release time and captured by the runnable below, so the copied text is
				// the ID current at this press.
				string searchId = TakeoverControl.MigrationId;

				//アドロイド端末の場合
				if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer) {
					SoundSwitchManager.playSE(SoundManager.SE.DONE);
					// The clipboard is reached through runOnUiThread. The success dialog opens
					// right after the runnable is posted, without waiting for it to run.
					_activity.Call("runOnUiThread", 
					               new AndroidJavaRunnable(() => {
						AndroidJavaObject clipboard = _activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
						AndroidJavaClass clipData = new AndroidJavaClass("android.content.ClipData");
						AndroidJavaObject text = clipData.CallStatic<AndroidJavaObject>("newPlainText", "sipmle text", searchId);
						clipboard.Call("setPrimaryClip", text);
					})
					); 
					CommonDialog.OpenFromText("コピーに成功しました。", CommonDialog.CommonButtonText.OK, null);
				} else {
					if (_copyBuffer != null) {
						SoundSwitchManager.playSE(SoundManager.SE.DONE);
						// A static property takes null as its target, and null as the index
						// argument for a property without indexers.
						_copyBuffer.SetValue(null, searchId, null);
						CommonDialog.OpenFromText("コピーに成功しました。", CommonDialog.CommonButtonText.OK, null);
					} else {
						SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
						CommonDialog.OpenFromText("コピーに失敗しました", CommonDialog.CommonButtonText.OK, null);
					}
				}
			}
		}
	}

	private void OnDragOut () {
		_onMouse = false;
	}
}
