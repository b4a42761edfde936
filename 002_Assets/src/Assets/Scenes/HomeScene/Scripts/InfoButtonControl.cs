/*
 * Notice button on the home screen. On a release after a press that stayed on it, it opens the
 * event notice web view unless an active object named WebViewManager already exists. It stores the
 * current new-notice count in PlayerPrefs and, when InfoDrawType is 1, adds the tabbed
 * WebViewWindow prefab with the event tab selected. The steps match HomeBannerButton.openNotice
 * with the type fixed to NOTICE_EVENT, plus the sound and the saved count.
 */
using UnityEngine;

public class InfoButtonControl : MonoBehaviour
{
	private bool _onMouse;
	int _onPressCounter = 0;

	void Start ()
	{
		if (ConnectData.REVIEW == ConnectData.reviewFlg) {
			gameObject.SetActive(false);

		}
		_onMouse = false;
	}

	void Update()
	{

		if ( 0 < _onPressCounter )
			_onPressCounter--;

	}
		
	void OnPress( bool isDown )
	{
		if ( 0 < _onPressCounter )
			return;
			
		_onPressCounter = GameSettings.TAP_COUNT;

		if( isDown )
		{
			_onMouse = true;
		}
		else
		{
			if( _onMouse )
			{
				_onMouse = false;
				// GameObject.Find returns null when no active object has that name, so a tap while
				// a WebViewManager object exists does nothing.
				if(!GameObject.Find("WebViewManager")){
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				// 前回開いたNEWインフォメーションの数を保存しておく
					PlayerPrefs.SetInt("userLastNoticeNum", UserData.trnMypageNoticeInfo.newNoticeNum);
					
					// Always opens on the event notice type, and the same type is passed to
					// selectTab and saveNoTabFlg.
					WebViewManager.WebViewApiType noticeType = WebViewManager.WebViewApiType.NOTICE_EVENT;
					WebVieData.webViewManager.openWebView(noticeType, 176, 64, 56, 70);
					if (GameSettings.InfoDrawType == 1) {
						// 前回表示情報押下時のタブを選択済み状態で読み込む
						GameObject objNewDraw = Resources.Load<GameObject>( "WebView/Prefab/WebViewWindow" );
						GameObject info3dWindow = ( GameObject )Instantiate(objNewDraw, Vector3.zero, transform.localRotation);
						info3dWindow.GetComponent<WebViewNewDrawManager>().selectTab(noticeType);
						info3dWindow.name = "WebViewWindow";
						info3dWindow.transform.parent = GameObject.Find("UI Root/WebviewPanel").transform;
						info3dWindow.transform.localPosition = new Vector3( 0, 0, 0 );
						info3dWindow.transform.localScale = new Vector3( 1, 1, 1 );
					}
					WebViewNewDrawManager.saveNoTabFlg(noticeType);
				}
			}
		}
	}

	void OnDragOut()
	{
		_onMouse = false;
	}
}
