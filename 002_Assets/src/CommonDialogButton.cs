/*
 * Keeps an optional callback; on a completed tap it runs it, then destroys the button's parent
 * object.
 */
using System;
using UnityEngine;

/// <summary>
/// 共通ダイアログボタン
/// </summary>

public class CommonDialogButton : MonoBehaviour
{
	//コールバック
	private Action _callBack = null;

	public void setCallBack(Action callBack)
	{
		_callBack = callBack;
	}


	//タップ
	private void OnMouseUpAsButton()
	{
		if (_callBack != null) _callBack();
		Destroy(transform.parent.gameObject);
	}
}
