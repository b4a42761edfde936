/*
 * A button opens a web view popup for its serialized URL and plays a sound, but only when a press
 * is released without dragging out. The static OpenFromWebView path builds the popup: it
 * instantiates a dialog prefab from Resources, optionally reparents it near the calling button,
 * opens the web view, and wires the dialog's single button. That button hides the web view and
 * then runs the caller's callback. While a "WebViewManager" object exists, the static path returns
 * without creating anything.
 */
using UnityEngine;

//スカウト用 web 遷移ボタン
public class ScoutWebViewButton : MonoBehaviour {
	private const SoundManager.SE DEFAULT_OK_SE = SoundManager.SE.CLOSE;	//web遷移音

	bool _isDragOut;
	int _onPressCounter = 0;

	//webview用　読み込み　URL
	[SerializeField] private string _url;

	// Use this for initialization
	void Start () {
		// Starting in the cancelled state means a release with no earlier press does nothing.
		_isDragOut = true;
	}

	// Update is called once per frame
	void Update () {
		if( 0 < this._onPressCounter ){	//押下猶予時間
			this._onPressCounter--;
		}
	}

	//スカウト用 web 遷移ボタンが押されたら
	private void OnPress(bool isDown){
		if( 0 < this._onPressCounter ){
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;
		if( isDown ){
			_isDragOut = false;
		} else {
			if( ! _isDragOut ){
				_isDragOut = true;
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				// An empty button text and no callback are passed, so the dialog button only hides
				// the web view.
				OpenFromWebView(
					_url,
					string.Empty,
					null,
					this.gameObject
					);
			}
		}
	}

	//web遷移ボタン　外に出たらキャンセル
	private void OnDragOut(){
		_isDragOut = true;
	}

	//スカウト用 webview 遷移関数
	public static void OpenFromWebView(string url, string buttonText, System.Action callBack = null, GameObject button=null)
	{
		// The CLOSE sound becomes the dialog button's SE.
		OpenFromWebViewSE( url, buttonText, DEFAULT_OK_SE, callBack, button);
	}

	//スカウト用 webview 遷移関数 （SE指定可）
	public static void OpenFromWebViewSE(string url, string buttonText, SoundManager.SE se, System.Action callBack = null, GameObject button=null){
		// An existing WebViewManager object stops the call before any dialog is created.
		if( GameObject.Find("WebViewManager")){
			return;
		}
		GameObject dialog = getDialog();

		if( null != button ){
			// Climbs three parents from the button, so the button needs at least three ancestors.
			GameObject prntTarget = button.transform.parent.parent.parent.gameObject;	//ボタンの親（ListClipping）
			dialog.transform.parent = prntTarget.transform;	//親を設定
			// In review mode the dialog is attached one level higher, to the parent of that
			// ancestor.
			if( ConnectData.REVIEW == ConnectData.reviewFlg ){
				dialog.transform.parent = prntTarget.transform.parent.transform;
			}
			// The dialog and its popup root take the new parent's layer.
			dialog.layer = prntTarget.layer;
			dialog.transform.FindChild("UI Popup Root").gameObject.layer = dialog.layer;
		}
		dialog.transform.Find("UI Popup Root/WindowL").gameObject.SetActive(true);
		GameObject window = dialog.transform.Find("UI Popup Root/WindowL").gameObject;

		//WebView起動
		WebVieData.webViewManager.openWebView(url, 130, 100, 100, 100, false) ;

		// The web view is hidden before the caller's callback runs.
		System.Action onCallback = delegate() {
			WebVieData.webViewManager.hideWebView();

			if (callBack != null) {
				callBack();
			}
		};
		setButton(window, "SingleButton", buttonText, se, onCallback);
	}

	//ダイアログ取得
	private static GameObject getDialog()
	{
		GameObject commercialDialog;
		commercialDialog = Resources.Load("ShopScene/Prefabs/CommercialDialog") as GameObject;
		// The prefab clone is placed at z = -200 with no rotation.
		return Instantiate( commercialDialog, new Vector3( 0, 0, -200), Quaternion.Euler( 0,0,0)) as GameObject;
	}

	//汎用ボタンセット
	private static void setButton(GameObject dialog, string buttonName, string buttonText, SoundManager.SE se, System.Action callBack) {
		GameObject buttonObj = dialog.transform.Find(buttonName).gameObject;
		buttonObj.SetActive(true);
		CommonDialogUIButton button = buttonObj.GetComponent<CommonDialogUIButton>();
		button.setCallBack(callBack);
		button.setSE( se );
		
		UILabel label = buttonObj.transform.Find("Label").GetComponent<UILabel>();
		label.text = buttonText;
	}
}
