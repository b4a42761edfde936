/*
 * Shows the membership agreement. Start sets the button sprite. A press followed by a release
 * without drag-out plays a sound and opens a fixed page in a web-view dialog, passing
 * SoundManager.SE.CLOSE.
 */
using UnityEngine;

/// <summary>
/// 「会員規約」を表示する。
/// </summary>
public class ShowAgreementButton : MonoBehaviour
{
	private bool _onMouse;
	public GameObject _agreementWindowPrefab;
	private int _onPressCounter;

	void Start()
	{
		_onMouse = false;
		Sprite buttonSprite = Resources.Load<Sprite>(
			"Common/Button/btn_large_3");
		gameObject.GetComponent<UI2DSprite>().sprite2D = buttonSprite;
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
		// A press or release inside the countdown is dropped.
		_onPressCounter = GameSettings.TAP_COUNT;

		if( isDown ){
			_onMouse = true;
		}else if( _onMouse ){
			_onMouse = false;

			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			string url = string.Empty;
                            
			url = "http://mb.agreement.example/rule/mobile_agreement.aspx";
			CommonDialog.OpenFromWebViewSEL(url, string.Empty, SoundManager.SE.CLOSE, null);
		}
	}
}
