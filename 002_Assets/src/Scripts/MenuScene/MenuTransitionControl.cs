/*
 * Runs the action of a menu button on release, choosing it by the button GameObject's own name.
 * The action is a scene load, an in-app web view, an external URL, or the in-scene Option or
 * Takeover panel. Awake caches and hides both panels before anything can open them. OnPress
 * applies the TAP_COUNT guard and the drag-out check, plays the confirm sound, then calls
 * sceneTransitionControl. Opening a panel hides the setting list, frame and tab list, so only the
 * panel stays visible.
 */
using UnityEngine;
using System.Collections.Generic;
using WWWKit;
using LitJson;

public class MenuTransitionControl : MonoBehaviour
{
	// 遷移について記載

	// ヘルプ
	const string HELP_URL = "help/help_top.htm";
	// 利用規約
	const string AGREEMENT_URL_ANDROID = "http://mb.publisher.example/rule/mobile_agreement.aspx";
	const string AGREEMENT_URL_IOS     = "http://mb.publisher.example/rule/mobile_agreement_ios.aspx";
	// 利用規約
	const string SERVICE_AGREEMENT_URL_ANDROID = "http://mb.publisher.example/rule/agreement.aspx";
	const string SERVICE_AGREEMENT_URL_IOS     = "http://mb.publisher.example/rule/mobile_agreement_ios.aspx";
	
	// プライバシーポリシー
	const string PRIVACY_POLICY_URL = "http://mb.publisher.example/rule/privacypolicy.aspx";
	// 特定商取引法
	const string SETTLEMENT_URL = "http://mb.publisher.example/rule/settlement_kemo.aspx";
	// 特定商取引法（表記）
	const string TOKUSYO_URL = "http://mb.publisher.example/rule/tokusyo_kemo.aspx";
	
	private bool _isDragOut;
	// Setting
	private GameObject 	_option;
	private GameObject 	_takeover;
	/// <summary>
	/// The takeover scroll view is cached so its position can be reset each time the panel opens.
	/// </summary>
	private GameObject 	_takeoverScrollView;

	private int _onPressCounter;

	private void Awake()
	{
		_option = GameObject.Find("OptionRoot").transform.FindChild("Option").gameObject;
		_option.SetActive(false);
		_takeover = GameObject.Find("TakeOverRoot").transform.FindChild("TakeOver").gameObject;
		_takeover.SetActive(false);
		_takeoverScrollView = _takeover.transform.FindChild("ScrollView").gameObject;
	}
	
	private void Start()
	{
		this._isDragOut = false;
	}

	private void Update()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	private void OnPress(bool isDown)
	{
		// ボタンの誤タップ防止
		if (0 < _onPressCounter) { return; }
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			this._isDragOut = false;
		}
		else {
			if (this._isDragOut) { return; }
			this._isDragOut = true;

			// タブ選択SE再生
			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			// シーン遷移を行う
			sceneTransitionControl(gameObject.name);
		}
	}
	
	private void OnDragOut()
	{
		this._isDragOut = true;
	}
	
	/// <summary>
	/// シーン遷移を行う
	/// </summary>
	/// <param name="name">遷移先名（action）</param>
	private void sceneTransitionControl(string name)
	{
		// Names must match exactly. A name matched by no branch only writes a log line.
		if (name == "Dictionary") {

				SceneTransitionManager.LoadLevel(
					"DictionaryScene",
					true,
					true,
					true
					);

		} else if (name == "Group") {

			SceneTransitionManager.LoadLevel(
				"GroupCatalogScene",
				true,
				true,
				true
				);

		} else if (name == "Accessory") {

			SceneTransitionManager.LoadLevel(
				"AccessoryCatalogScene",
				true,
				true,
				true
				);

		} else if (name == "ItemCatalog") {

			SceneTransitionManager.LoadLevel(
				"ItemCatalogScene",
				true,
				true,
				true
				);

		} else if (name == "Profile") {

			SceneTransitionManager.LoadLevel(
				"ProfileScene",
				true,
				true,
				true
				);

		} else if (name == "FriendsInvitation") {

			if (!GameObject.Find("WebViewManager")) { // WebView二重起動対策
				// アクションにより種類を分岐
				openWebView(WebViewManager.WebViewApiType.Invite);
			}

		} else if (name == "SerialCode") {

			if (!GameObject.Find("WebViewManager")) { // WebView二重起動対策
				// アクションにより種類を分岐
				openWebView(WebViewManager.WebViewApiType.SERIAL);
			}

		} else if (name == "ADV1") {

			if(GameSettings.DEBUG_ADV){

				WebViewManager.WebViewApiType _type = WebViewManager.WebViewApiType.NOTICE_EVENT;
				// Unlike openWebView, which passes four zeros, this call passes four non-zero
				// layout numbers.
				WebVieData.webViewManager.openWebView(_type, 176, 64, 56, 70);
				
				// When InfoDrawType is 1, a WebViewWindow prefab is also created under UI
				// Root/WebviewPanel and set to the same tab. Local position and scale are reset
				// after reparenting, because assigning transform.parent keeps world values.
				if(GameSettings.InfoDrawType == 1) {
					GameObject _prefab = Resources.Load<GameObject>("WebView/Prefab/WebViewWindow");
					GameObject _window = (GameObject)GameObject.Instantiate(_prefab, Vector3.zero, this.transform.localRotation);
					_window.GetComponent<WebViewNewDrawManager>().selectTab(_type);
					_window.name = "WebViewWindow";
					_window.transform.parent = GameObject.Find("UI Root/WebviewPanel").transform;
					_window.transform.localPosition = new Vector3(0,0,0);
					_window.transform.localScale = new Vector3(1,1,1);
				}

			//タブ無し告知再表示防止
				WebViewNewDrawManager.saveNoTabFlg( _type );

			}else{
				// Without DEBUG_ADV, the button's child "popup" is shown and the ADV parameters
				// are stored on SceneStart, with "MenuScene" as its scene argument.
				transform.FindChild("popup").gameObject.SetActive(true);
				SceneStart.setAdvData(0,0,"MenuScene", SceneStart.advType.SAMPLE);

			}
		} else if (name == "StoryReminiscence") {

			// These static fields are set before the load, so they are in place when the next
			// scene starts.
			StoryReminiscenceControl.activeTab = 1;
			StoryReminiscenceControl.detailId = -1;


			SceneTransitionManager.LoadLevel(
				"StoryReminiscenceScene",
				true,
				true,
				true
				);
		} else if (name == "Option") {

			// GameObject.Find only finds active objects, so the setting list, frame and tab list
			// must still be active when Option is opened.
			_option.SetActive(true);
			GameObject.Find("UI Root/Setting_Button_List").SetActive(false);
			GameObject.Find("UI Root/UIFrame").SetActive(false);
			GameObject.Find("UI Root/UITabList").SetActive(false);

			UILabel label = GameObject.Find("OptionRoot/Option/SceneTitle/Label").GetComponent<UILabel>();
			label.text = "環境設定";
		} else if (name == "Help") {

			Application.OpenURL(ConnectData.urlWebView + HELP_URL);

		} else if (name == "Information") {
			
			if (!GameObject.Find("WebViewManager")) { // WebView二重起動対策
				// アクションにより種類を分岐
				openWebView(WebViewManager.WebViewApiType.Contact);
			}

		} else if (name == "Takeover") {
			
			// 最上部に戻る
			// 一度スプリング無しのタイミングを作らないと、
			// SpringPanel.clipRangeの座標がおかしな事になる
			// SpringPanel.targetは毎フレーム動く為ループしないように迂回
			if (this._takeoverScrollView.GetComponent<SpringPanel>()) {
				this._takeoverScrollView.GetComponent<SpringPanel>().enabled = false;
			}
			this._takeoverScrollView.transform.localPosition = new Vector3(0f, 20f, 0f);
			this._takeoverScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);

			// コンテンツ表示
			_takeover.SetActive(true);

			UILabel label = GameObject.Find("TakeOverRoot/TakeOver/SceneTitle/Label").GetComponent<UILabel>();
			label.text = "データ引継ぎ";

			// Looking these up with FindChild from UI Root finds them even if one is already
			// inactive.
			GameObject.Find("UI Root").transform.FindChild("Setting_Button_List").gameObject.SetActive(false);
			GameObject.Find("UI Root").transform.FindChild("UITabList").gameObject.SetActive(false);
			GameObject.Find("UI Root").transform.FindChild("UIFrame").gameObject.SetActive(false);

			// The scroll bar is bound to the takeover scroll view path before settingScrollBar
			// receives its three sizes.
			CommonScrollBar interval = this._takeover.transform.FindChild("ScrollBar/Bar").GetComponent<CommonScrollBar>();
			interval.setScrollViewPath("TakeOverRoot/TakeOver/ScrollView");
			interval.settingScrollBar(
				988,
				456f, // Optionは特殊箇所
				448f
			);
		} else if (name == "Acceptable") {
			
			// Application.OpenURL hands the address to the device's browser, so these branches
			// leave the app rather than change scene.
			Application.OpenURL(AGREEMENT_URL_ANDROID);

		} else if (name == "PrivacyPolicy") {
			
			Application.OpenURL(PRIVACY_POLICY_URL);

		} else if (name == "ActOnSettlement") {
			
			Application.OpenURL(SETTLEMENT_URL);
			
		} else if (name == "ActOnSpecified") {
			
			Application.OpenURL(TOKUSYO_URL);
			
		} else {
			Debug.Log("遷移元ボタンが不明です");
		}
	}


	private void openWebView(WebViewManager.WebViewApiType type){
		// Passes zero for all four layout numbers, in contrast with the ADV1 branch.
		WebVieData.webViewManager.openWebView(type, 0, 0, 0, 0 );
	}

}
