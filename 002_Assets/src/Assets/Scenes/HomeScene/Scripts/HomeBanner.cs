/// <summary>
/// Homeシーンのバナーボタン制御用クラス
/// </summary>
using UnityEngine;

/// <summary>
/// Banner tap handler. initButton must run before a tap so that _scene and _url hold the banner's
/// target. A release after a press that stayed on the banner opens a browser, loads a scene, or
/// opens a notice web view, depending on _scene.
/// </summary>
public class HomeBannerButton : MonoBehaviour
{
	/// <summary>
	/// Compared against the scene number passed to initButton; a number not listed here does
	/// nothing on tap.
	/// </summary>
	private enum BannerSceneId
	{
		BROWSER = 0,
		QUEST = 1,
		SCOUT = 6,
		SHOP = 7,
		WEB_VIEW = 100,
		NOTICE_EVENT = 110,
		NOTICE_SCOUT = 111,
		NOTICE_SHOP = 112,
		NOTICE_INFO = 113
	}
	private const int TAB_MAX = 4;			// アプリ内ブラウザタブ最大数
	private bool _onMouse;
	/// <summary>
	/// Shared by every banner. HomeBannerScrollControl reads it to stop easing and to restart its
	/// auto-advance timer while a banner is held. Awake resets it to false.
	/// </summary>
	public static bool isPress = false;
	string _url = string.Empty;
	int _scene;
	/// <summary>
	/// Frames left during which presses are ignored. It is set to GameSettings.TAP_COUNT on each
	/// accepted press edge and counted down in Update.
	/// </summary>
	int _onPressCounter = 0;
	void Awake()
	{
		isPress = false;
	}

	void Start ()
	{

	}

	public void initButton( int scene, string url )
	{
		_scene = scene;
		_url = url;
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
			isPress = true;
		}
		else
		{
			// OnDragOut clears _onMouse, so a release after dragging off the banner only clears
			// isPress and opens nothing.
			if( _onMouse )
			{
				_onMouse = false;
				switch( _scene )
				{
					// 外部ブラウザ
					case (int)BannerSceneId.BROWSER:
						// An empty URL opens nothing.
						if(string.Empty != _url)
							Application.OpenURL(_url);
						break;

					// クエストTOP
					case (int)BannerSceneId.QUEST:
						SceneTransitionManager.LoadLevel( "AreaMapScene", true, true, true );
						break;

					// スカウト
					case (int)BannerSceneId.SCOUT:
						SceneTransitionManager.LoadLevel( "ScoutScene", true, true, true );
						break;

					// ショップ
					case (int)BannerSceneId.SHOP:
						SceneTransitionManager.LoadLevel( "ShopScene", true, true, true );
						break;

					// アプリ内ブラウザ（直バナ）
					case (int)BannerSceneId.WEB_VIEW:
						if(string.Empty != _url)
							WebVieData.webViewManager.openWebView(_url, 0, 0, 0, 0, true);
						break;

					// アプリ内ブラウザ（お知らせ）
					case (int)BannerSceneId.NOTICE_EVENT:
						openNotice(WebViewManager.WebViewApiType.NOTICE_EVENT);
						break;

					case (int)BannerSceneId.NOTICE_SCOUT:
						openNotice(WebViewManager.WebViewApiType.NOTICE_SCOUT);
						break;

					case (int)BannerSceneId.NOTICE_SHOP:
						openNotice(WebViewManager.WebViewApiType.NOTICE_SHOP);
						break;

					case (int)BannerSceneId.NOTICE_INFO:
						openNotice(WebViewManager.WebViewApiType.NOTICE_INFO);
						break;
				}
			}

			isPress = false;
		}

	}

	void OnDragOut()
	{
		_onMouse = false;
	}

	/// <summary>
	/// おしらせ表示
	/// </summary>
	/// <param name="noticeType"></param>
	void openNotice(WebViewManager.WebViewApiType noticeType)
	{
		// When InfoDrawType is 1, the tabbed WebViewWindow prefab is also created under "UI
		// Root/WebviewPanel" with this notice type's tab already selected. saveNoTabFlg then
		// receives the type in either case.
		WebVieData.webViewManager.openWebView(noticeType, 176, 64, 56, 70);
		if (GameSettings.InfoDrawType == 1)
		{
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
