/*
 * Treats a press and release as one tap: it advances the shared tutorial scenario number, then
 * runs the optional callback.
 */
using UnityEngine;

/// <summary>
/// チュートリアルで指示したオブジェクトに付ける
/// タップされたらシナリオ番号を進めてコールバックを呼ぶ（オブジェクト本来の動作はそのまま）
/// </summary>
public class NextSenarioNo : MonoBehaviour {

	/// <summary>
	/// Only a release after a fresh press, without a drag-out in between, calls next.
	/// </summary>
	private bool _isDragOut;
	private System.Action _callBack;

	public void setCallBack(System.Action callBack) {
		_callBack = callBack;
	}

	void OnPress(bool isDown) {
		if (isDown) {
			_isDragOut = false;
		} else if (!_isDragOut) {
			_isDragOut = true;
			next();
		}
	}

	void OnDragOut() {
		_isDragOut = true;
	}

	protected virtual void next() {
		TutorialData.SenarioNo++;
		if (null != _callBack) {
			_callBack();
		}
	}
}
