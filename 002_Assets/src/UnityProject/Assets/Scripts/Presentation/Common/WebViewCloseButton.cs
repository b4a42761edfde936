/*
 * Closes the shared web view on a completed tap. It then re-enables the colliders of three buttons
 * found by name and deactivates itself until something reactivates it.
 */
using UnityEngine;

/// <summary>
/// 「×」ボタンを押したら、WebViewを閉じて各ボタンを有効に戻す
/// </summary>
public class WebViewCloseButton : MonoBehaviour
{
	private bool _onMouse;
	private int _onPressCounter;

	void Start()
	{
		_onMouse = false;
	}

	// ボタン無効化
	void OnDragOut()
	{
		_onMouse = false;
	}

	void Update()
	{
		// タップ連打防止カウンタを構成
		if (0 < _onPressCounter)
		{
			_onPressCounter--;
		}
	}
	// ボタン押下時の処理
	void OnPress( bool isDown )
	{
		// 連打防止中は何もしない
		if (0 < _onPressCounter)
		{
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if( isDown ){
			_onMouse = true;
		}else if( _onMouse ){
			_onMouse = false;
			WebVieData.webViewManager.hideWebView();

			// GameObject.Find only sees active objects, so each named button must be active here.
			GameObject.Find("AgreementButton").GetComponent<BoxCollider>().enabled = true;
			GameObject.Find("CancelButton").GetComponent<BoxCollider>().enabled = true;
			GameObject.Find("ShowAgreementButton").GetComponent<BoxCollider>().enabled = true;
			gameObject.SetActive(false);
		}
	}
}
