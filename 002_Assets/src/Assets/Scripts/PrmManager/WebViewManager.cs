// Stand-in for the game's in-app web view: the page is drawn by a native web view (a renderer,
// not rebuilt), so what openWebView opens here is an object named "WebViewManager" that keeps
// the address (in its label) and is closed by hideWebView.
using UnityEngine;

public class WebViewManager
{
	public enum WebViewApiType
	{
		NOTICE_EVENT = 1,	// お知らせ（イベント）
		NOTICE_SCOUT,		// お知らせ（スカウト）
		NOTICE_SHOP,		// お知らせ（ショップ）
		NOTICE_INFO,		// お知らせ（インフォメーション）
		TRAINING_REWARD,	// 修行の報酬
		Invite,				// 友達招待
		SERIAL,				// シリアルコード
		Contact,			// お問い合わせ
	}

	// 種類ごとのページ（ConnectData.urlWebView からのパス）
	private static readonly string[] API_PAGE = {
		string.Empty,
		"info/event.htm",
		"info/scout.htm",
		"info/shop.htm",
		"info/info.htm",
		"training/reward.htm",
		"invite/invite.htm",
		"serial/serial.htm",
		"contact/contact.htm",
	};

	private GameObject _webView;

	// URLを指定して開く（isBanner: 直バナーからの全画面表示）
	public void openWebView(string url, int left, int top, int right, int bottom, bool isBanner)
	{
		hideWebView();
		_webView = new GameObject("WebViewManager");
		_webView.AddComponent<UILabel>().text = url;
		Debug.Log("openWebView:" + url);
	}

	// 種類を指定して開く
	public void openWebView(WebViewApiType type, int left, int top, int right, int bottom)
	{
		openWebView(ConnectData.urlWebView + API_PAGE[(int)type], left, top, right, bottom, false);
	}

	// 開いているWebViewのページを切り替える
	public void connectWebView(WebViewApiType type)
	{
		if (isWebView()) {
			_webView.GetComponent<UILabel>().text = ConnectData.urlWebView + API_PAGE[(int)type];
		}
	}

	public void hideWebView()
	{
		if (null != _webView) {
			Object.Destroy(_webView);
			_webView = null;
		}
	}

	public bool isWebView()
	{
		return null != _webView;
	}
}
