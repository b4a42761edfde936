using UnityEngine;

/// <summary>
/// A tab button that asks the manager to switch to this tab on a clean tap.
/// </summary>
public class InfoTabControl : MonoBehaviour{

	private const int TAB_MAX = 4;

	[SerializeField]
	private WebViewNewDrawManager manager;
	
	private bool _isDragOut;
	
	
	private int _onPressCounter;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start (){
		_isDragOut = false;
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update (){
		if (0 < _onPressCounter){
			_onPressCounter--;
		}
	}
	/// <summary>
	/// Ons the press.
	/// </summary>
	/// <param name="isDown">If set to <c>true</c> is down.</param>
	void OnPress (bool isDown){
		// Any event within TAP_COUNT frames of the previous one is dropped, including the release.
		if (0 < _onPressCounter){
			return;
		}
		
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown){
			_isDragOut = false;
		}
		else{
			// A drag off the button since the press cancels the tap.
			if (_isDragOut){
				return;
			}else{
				_isDragOut = true;
				manager.selectTab(gameObject);
			}
		}
	}
	/// <summary>
	/// Ons the drag out.
	/// </summary>
	void OnDragOut (){
		_isDragOut = true;
	}
	/// <summary>
	/// Opens the web view.
	/// </summary>
	/// <param name="type">Type.</param>
	void openWebView(int type){
		// Types 1 to 4 open the event, scout, shop and info notices. Any other value opens
		// nothing.
		switch (type){
		case 1:
			WebVieData.webViewManager.connectWebView(WebViewManager.WebViewApiType.NOTICE_EVENT);
			break;
		case 2:
			WebVieData.webViewManager.connectWebView(WebViewManager.WebViewApiType.NOTICE_SCOUT);
			break;
		case 3:
			WebVieData.webViewManager.connectWebView(WebViewManager.WebViewApiType.NOTICE_SHOP);
			break;
		case 4:
			WebVieData.webViewManager.connectWebView(WebViewManager.WebViewApiType.NOTICE_INFO);
			break;
		default:
			break;
		}
	}
}
