/*
 * Sends one game API request and applies the JSON reply to the game's static stores. A caller
 * creates a WWWClient, adds fields with AddData, subscribes to its events and calls postConnect.
 * postConnect builds the URL from the ApiType, shows a shared loading mask and passes the client,
 * URL and parameter dictionary to a new WWWClientObject. Replies return through connectOnDone,
 * connectTimeOut, connectError and callOnSuccess; on success ExecuteCallBack picks a per-API
 * handler that rewrites MasterData, UserData, ConnectData and some scene classes. A session
 * timeout on QuestResult or MoneyUse runs a nested login and Home request, then replays the stored
 * send.
 */
using System;
using UnityEngine;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Globalization;

namespace WWWKit {
	/// <summary>
	/// One instance holds the state of one request: the form fields, the parameter dictionaries,
	/// the send closure and the retry counter. Because conect keeps a reference to this state, a
	/// retry through a dialog sends the same values again. The static members are shared by all
	/// instances, so a change to CONECT_CODE or RESPONSE_GZIP affects every client built after it.
	/// </summary>
	public class WWWClient {
		/// <summary>
		/// Read by AddData for each field. When true, each value goes through ConnectCode.encode
		/// and then Uri.EscapeUriString before it reaches mForm and param. retentionParam keeps the
		/// raw value either way.
		/// </summary>
		public static bool CONECT_CODE = true;	// 通信の暗号化
		/// <summary>
		/// Read only in the constructor. When true, each new client sends a response_zip header
		/// carrying ConnectData.zipFlg. That value is whatever InspectionCheckCallBack last stored
		/// before this client was built.
		/// </summary>
		public static bool RESPONSE_GZIP = true; // レスポンス圧縮
		/// <summary>
		/// Dialog text for recoverable failures. connectError, loginError and mypageError show it
		/// next to a retry button.
		/// </summary>
		public static string ERROR_TEMP_TEXT = "通信に失敗しました。\nWifi環境等の通信環境のよいところでお試しください";
		/// <summary>
		/// Dialog text shown when a request gives up. The dialogs that use it send the player back
		/// to TitleScene.
		/// </summary>
		public static string ERROR_BACK_TITLE_TEXT = "通信に失敗しました。\nタイトル画面に戻ります。";
		/// <summary>
		/// ゲームAPIエラーコード
		/// </summary>
		private const int ERROR_SESSIONOUT = 1111;
		/// <summary>
		/// Error codes that connectOnDone compares against the errorCode field of an "error"
		/// payload. The app-version code opens the store URL, the maintenance code shows a
		/// maintenance notice, and the session-out code leads to a re-login or a return to the
		/// title screen.
		/// </summary>
		private const int ERROR_APPVER = 1010;
		private const int ERROR_RESVER = 1011;
		/// <summary>
		/// Maintenance code. Outside TitleScene it shows a fixed notice that returns to the title
		/// screen; inside TitleScene it shows the server message in a web-view dialog.
		/// </summary>
		private const int ERROR_MAINTENANCE = 1020;
		/// <summary>
		/// 最大リトライ回数
		/// </summary>
		public const int MAX_RETRY_COUNT = 5;

		/// <summary>
		/// Passed to the WWWClient instances that login and mypage create, so the nested requests
		/// share the owner of this one.
		/// </summary>
		private UnityEngine.MonoBehaviour mMonoBehaviour;
		/// <summary>
		/// Rebuilt from GetApiUrl each time the conect closure runs and passed to
		/// WWWClientObject.connectSet.
		/// </summary>
		private string mUrl;
		private WWW mWww;
		/// <summary>
		/// Collects fields from AddData and AddBinaryData, plus the OS field added in conect.
		/// postConnect passes param to the component, not this form.
		/// </summary>
		private WWWForm mForm;
		/// <summary>
		/// Found or created by name in createLoadingMask. Several clients in the same scene
		/// therefore share one mask object, and any of them can destroy it.
		/// </summary>
		private GameObject mConnectingView;
		/// <summary>
		/// Set to false in the constructor and at the start of every send in conect.
		/// </summary>
		private bool mDisposed;

		/// <summary>
		/// 通信処理中かどうか
		/// </summary>
		public static bool CONECT_INSPECTION
		{
			// Private setter. postConnect rewrites this on every call, so it is true only when the
			// most recent postConnect on any instance was for InspectionCheck.
			private set;
			get;
		}
		/// <summary>
		/// Assigned inside conect from the postConnect argument. It selects the handler in
		/// ExecuteCallBack, the session-out behaviour in connectOnDone and the login-bonus branches
		/// in callOnSuccess.
		/// </summary>
		public GameSettings.ApiType connectType = new GameSettings.ApiType();
		/// <summary>
		/// The send step captured by postConnect. It is run once at once, then again by the retry
		/// buttons in connectTimeOut and connectError, and it is copied into nextConect before a
		/// re-login.
		/// </summary>
		private System.Action conect;
		/// <summary>
		/// Holds this client's own send closure while login and mypage run on separate clients.
		/// When the Home request succeeds, mypage invokes it to resend the original request.
		/// </summary>
		private System.Action nextConect;

		/// <summary>
		/// Invoked by callOnSuccess, if set, just before it switches to LoginBonusScene or
		/// BoxLoginBonusScene. In those branches OnSuccess is not raised.
		/// </summary>
		public System.Action loginBonusCallBack { get; set; }


		/// <summary>
		/// リトライカウント
		/// </summary>
		private int _retryCount;
		/// <summary>
		/// 通信に成功したかどうか
		/// </summary>
		public bool _success = false;
		/// <summary>
		/// ログイン終了処理
		/// ログインしてもゲームデータのダウンロードが終了していない場合があるので、
		/// サーバと通信してログイン通信ができているか確認
		/// </summary>
		public bool _loginEnd = false;

		/// <summary>
		/// ヘッダ情報
		/// </summary>
		public System.Collections.Hashtable Headers { get; set; }	// ヘッダ情報
		/// <summary>
		/// Each event starts with an empty delegate, so code in this class can raise it without a
		/// null check even when nobody has subscribed.
		/// </summary>
		public delegate void SuccessEventHandler();
		/// <summary>
		/// 通信成功コールバック
		/// </summary>
		public event SuccessEventHandler OnSuccess = delegate {};
		/// <summary>
		/// OnNormalError is raised from connectOnDone for a "normalError" payload. No dialog and no
		/// scene change follow it, so the subscriber decides what the player sees.
		/// </summary>
		public delegate void NormalErrorEventHandler(NormalError normalError);
		/// <summary>
		/// 通信失敗コールバック(ノーマルエラー)
		/// </summary>
		public event NormalErrorEventHandler OnNormalError = delegate{};
		/// <summary>
		/// OnError is raised for an "error" payload that reaches the generic branch, and OnFailure
		/// is raised from connectError. Both pass an Error whose CancelAutoExecution a handler can
		/// set to true to stop the default dialog that follows.
		/// </summary>
		public delegate void ErrorEventHandler(Error error);
		/// <summary>
		/// 通信失敗コールバック
		/// </summary>
		public event ErrorEventHandler OnError = delegate{};
		/// <summary>
		/// 通信失敗コールバック(フラグ名前が違うだけ)
		/// </summary>
		public event ErrorEventHandler OnFailure = delegate{};
		/// <summary>
		/// 通信の送信するパラメータ
		/// </summary>
		private Dictionary<string, string> retentionParam = new Dictionary<string, string>();
		/// <summary>
		/// param holds each value as sent, encoded when CONECT_CODE is on, and postConnect passes
		/// it on. retentionParam keeps the raw values, which limitBreakCallBack reads back as
		/// character_id. Both use Dictionary.Add, so adding a field name twice throws
		/// ArgumentException.
		/// </summary>
		private Dictionary<string, string> param = new Dictionary<string, string>();

		/// <summary>
		/// タイムアウトする時間を取得、設定します
		/// </summary>
		public float Timeout { get; set; }

		/// <summary>
		/// Builds the header table once per client. The headers reflect the versions, cookie and
		/// zip flag that exist at construction time, so values changed after construction are not
		/// picked up by this instance.
		/// </summary>
		public WWWClient(UnityEngine.MonoBehaviour monoBehaviour)
		{
			mMonoBehaviour = monoBehaviour;
			mUrl = string.Empty;
			mForm = new WWWForm();
			// バージョン情報
			LogHelper.Log("APP_VER：" + GameSettings.APP_VER);
			// Resource and master-data versions are logged and then added to the headers below,
			// from the same static calls.
			LogHelper.Log("resource_ver：" + ResourceVersionManager.getAllVersion());
			LogHelper.Log("MasterData_ver：" + MasterData.getLoadDataRevision());

			// Default timeout value. Callers can overwrite it through the property before posting.
			Timeout = 300.0f;
			mDisposed = false;

			// Hashtable.Add throws on a duplicate key. Each header below is added once, so a
			// caller that adds one of these keys again to Headers gets an exception.
			Headers = new Hashtable();
			// app_ver, resource_ver and data_rev carry the same values that were just logged.
			Headers.Add("app_ver",GameSettings.APP_VER);
			Headers.Add("resource_ver",ResourceVersionManager.getAllVersion());
			Headers.Add("data_rev",MasterData.getLoadDataRevision());

			LogHelper.Log("デバイス名："+SystemInfo.deviceName);
			LogHelper.Log("デバイスモデル："+SystemInfo.deviceModel);
			LogHelper.Log("デバイスタイプ："+SystemInfo.deviceType);
			LogHelper.Log("OSVersion："+SystemInfo.operatingSystem);
			// The User-Agent is the fixed string "Android" whatever SystemInfo reported above.
			Headers.Add ("User-Agent","Android");
			// The Cookie header is added only when GameSettings.Cookie is not empty. Its value is
			// the cookie, a semicolon, then GameSettings.ValidateUniqId.
			if (GameSettings.Cookie != string.Empty) {
				Headers.Add ("Cookie", GameSettings.Cookie + ";" + GameSettings.ValidateUniqId);
			}
			// The zip flag is sent as the decimal string of ConnectData.zipFlg.
			if (RESPONSE_GZIP) {
				Headers.Add ("response_zip", ConnectData.zipFlg.ToString ());
			}
		}

		/// <summary>
		/// Adds the data.
		/// </summary>
		/// <param name='fieldName'>Key</param>
		/// <param name='value'>Value.</param>
		public void AddData(string fieldName, string value)
		{
			// Only the field name is logged, not the value.
			LogHelper.Log (string.Format ("AddData: {0}", fieldName));
			// The raw value is stored first. If fieldName is already present, Add throws here,
			// before mForm or param are touched, so a duplicate leaves the form unchanged.
			retentionParam.Add (fieldName, value);


			// The encoded output is percent-escaped with EscapeUriString. That call escapes spaces
			// and non-ASCII characters but leaves reserved characters such as '&', '=', '+' and
			// '/' unchanged.
			if (CONECT_CODE) {
				value = ConnectCode.encode (value);
				value = System.Uri.EscapeUriString (value);
			}
			// mForm and param receive the same transformed value.
			mForm.AddField (fieldName, value);
			param.Add (fieldName,value);
		}
		
		/// <summary>
		/// Adds the bin data.
		/// </summary>
		/// <param name='fieldName'>フィールド名</param>
		/// <param name='contents'>コンテンツ</param>
		public void AddBinaryData(string fieldName, byte[] contents)
		{
			// Binary parts go only into mForm; param, which postConnect hands on, receives no
			// entry for them.
			mForm.AddBinaryData(fieldName, contents);
		}
		
		/// <summary>
		/// Adds the bin data.
		/// </summary>
		/// <param name='fieldName'>フィールド名</param>
		/// <param name='contents'>コンテンツ</param>
		/// <param name='fileName'>ファイル名</param>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			mForm.AddBinaryData(fieldName, contents, fileName);
		}
		
		/// <summary>
		/// Adds the bin data.
		/// </summary>
		/// <param name='fieldName'>フィールド名</param>
		/// <param name='contents'>コンテンツ</param>
		/// <param name='fileName'>ファイル名</param>
		/// <param name='mimeType'>MIMEタイプ</param>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			mForm.AddBinaryData(fieldName, contents, fileName, mimeType);
		}

		/// <summary>
		/// Reuses an existing mask found by its fixed name. Otherwise it loads the Connecting
		/// prefab from Resources, places it at (0, -5, -5) and gives it that name so the next
		/// lookup finds it.
		/// </summary>
		private void createLoadingMask(){
			mConnectingView = GameObject.Find("ConnectingMaskInWWWClient");
			if (!mConnectingView) {
				GameObject ConnectingPrefab = (GameObject)Resources.Load("Common/Prefabs/Connecting");
				mConnectingView = GameObject.Instantiate(ConnectingPrefab,new Vector3(0f,-5f,-5f),Quaternion.Euler(0,0,0)) as GameObject;
				mConnectingView.name = "ConnectingMaskInWWWClient";
			}

		}
		/// <summary>
		/// Unity's bool conversion treats an already destroyed object as false, so calling this
		/// twice, as connectOnDone does on some paths, destroys the mask only once.
		/// </summary>
		public void destroyLoadingMask() {
			if(mConnectingView)
			{
				GameObject.Destroy(mConnectingView);
			}
		}

		//通信チェック
		public void postConnect( GameSettings.ApiType id, bool destroyFlg = true ) {
			// The flag is set before the send runs, so code that reads it during this request sees
			// the state of this call.
			if (id == GameSettings.ApiType.InspectionCheck) {
				CONECT_INSPECTION = true;
			} else {
				CONECT_INSPECTION = false;
			}

			// Every per-send step sits in this closure so a retry repeats all of them. Each run
			// creates a new "web" GameObject and adds another OS field to mForm.
			conect = () => {
				mDisposed = false;					//通信実行
				// The mask is shown before the request object exists, so the player sees it for
				// the whole exchange.
				createLoadingMask();
				
				// connectType is written here, so handlers that run after the reply see the type
				// of the latest send on this instance.
				connectType = id;
				mUrl = GetApiUrl(connectType);
				LogHelper.Log("URL = " + mUrl);

				// OS is added to mForm only; param does not get this field.
				mForm.AddField("OS","2");			//iphone：1、Android：2

				// destroyFlg is passed straight to connectSet. Its default is true; the nested
				// login and Home requests pass false.
				GameObject wwwClientObj = new GameObject("web");
				wwwClientObj.AddComponent<WWWClientObject>().connectSet(this,mUrl,param,destroyFlg);
			};
			// The first send happens synchronously inside postConnect. Later runs come only from
			// the retry dialogs and from nextConect.
			conect();	// 通信開始
		}

		/// <summary>
		/// 通信URLを取得
		/// </summary>
		/// <returns>APIUrl</returns>
		/// <param name="apiType">GameSettings.ApiTypeを指定</param>
		public string GetApiUrl(GameSettings.ApiType apiType)
		{
			// Maps each ApiType to a relative API path. An ApiType with no case leaves the path
			// empty, so the result is the host URL alone. For example, QuestStart gives the host
			// URL followed by "quest/start".
			var apiUri = string.Empty;
			switch (apiType) {
			case GameSettings.ApiType.QuestResult:
				apiUri = "quest/result";
				break;
			case GameSettings.ApiType.QuestStart:
				apiUri = "quest/start";
				break;
			case GameSettings.ApiType.CharacterBuildup:
				apiUri = "character/buildup";
				break;
			case GameSettings.ApiType.CharacterDetail:
				apiUri = "character/get_detail";
				break;
			case GameSettings.ApiType.CharacterEvolution:
				apiUri = "character/evolution";
				break;
			case GameSettings.ApiType.CharacterRegisterDeck:
				apiUri = "character/regist_deck";
				break;
			case GameSettings.ApiType.CharacterSale:
				apiUri = "character/sale";
				break;
			case GameSettings.ApiType.CharacterProtect:
				apiUri = "character/protect";
				break;
			case GameSettings.ApiType.FriendApply:
				apiUri = "friend/apply";
				break;
			case GameSettings.ApiType.FriendApprove:
				apiUri = "friend/approve";
				break;
			case GameSettings.ApiType.FriendCancel:
				apiUri = "friend/cancel";
				break;
			case GameSettings.ApiType.FriendList:
				apiUri = "friend/friend_list";
				break;
			case GameSettings.ApiType.FriendReject:
				apiUri = "friend/reject";
				break;
			case GameSettings.ApiType.FriendRemove:
				apiUri = "friend/remove";
				break;
			case GameSettings.ApiType.FriendSearch:
				apiUri = "friend/search_user";
				break;
			case GameSettings.ApiType.FriendSearchRandom:
				apiUri = "friend/search_random_user";
				break;
			case GameSettings.ApiType.Home:
				apiUri = "mypage/get";
				break;
			case GameSettings.ApiType.ItemUse:
				apiUri = "item/item_use";
				break;
			case GameSettings.ApiType.MoneyUse:
				apiUri = "item/money_use";
				break;
			case GameSettings.ApiType.Login:
				apiUri = "home/login";
				break;
			case GameSettings.ApiType.PostDeviceToken:
				apiUri = "other/post_devicetoken";
				break;
			case GameSettings.ApiType.RegisterAccount:
				apiUri = "regist/account";
				break;
			case GameSettings.ApiType.Present:
				apiUri = "character/present";
				break;
			case GameSettings.ApiType.GachaList:
				apiUri = "gacha/index";
				break;
			case GameSettings.ApiType.Gacha:
				apiUri = "gacha/run";
				break;
			case GameSettings.ApiType.CharacterAlbum:
				apiUri = "other/get_album";
				break;
			case GameSettings.ApiType.ShopLineupList:
				apiUri = "shop/lineup_list";
				break;
			case GameSettings.ApiType.ShopProductList:
				apiUri = "shop/product_list";
				break;
			case GameSettings.ApiType.ShopBuyItem:
				apiUri = "shop/buy_item";
				break;
			case GameSettings.ApiType.ShopBoxExtension:
				apiUri = "shop/box_extension";
				break;
			case GameSettings.ApiType.ShopBuyMoney:
				apiUri = "shop/buy_money";
				break;
			case GameSettings.ApiType.ShopBuyMoneyGP:
				apiUri = "shop/buy_money_gp";
				break;
			case GameSettings.ApiType.EquipAccessory:
				apiUri = "character/equip_accessory";
				break;
			case GameSettings.ApiType.EquipCostume:
				apiUri = "character/equip_costume";
				break;
			case GameSettings.ApiType.PresentList:
				apiUri = "presentbox/present_list";
				break;
			case GameSettings.ApiType.PresentGet:
				apiUri = "presentbox/get";
				break;
			case GameSettings.ApiType.AccessorySale:
				apiUri = "accessory/sale";
				break;
			case GameSettings.ApiType.SetProfile:
				apiUri = "mypage/set_profile";
				break;
			case GameSettings.ApiType.SetTutorial:
				apiUri = "regist/set_tutorial";
				break;
			case GameSettings.ApiType.GetSupporter:
				apiUri = "quest/select_friend_list";
				break;
			case GameSettings.ApiType.BusBuildUp:
				apiUri = "bus/buildup";
				break;
			case GameSettings.ApiType.MissionProgress:
				apiUri = "mission/show_event_progress";
				break;
			case GameSettings.ApiType.levelMissionProgress:
				apiUri = "mission/show_level_progress";
				break;
			case GameSettings.ApiType.ResourceCheck:
				apiUri = "resource/get_mst";
				break;
			case GameSettings.ApiType.MissionReward:
				apiUri = "mission/get";
				break;
			case GameSettings.ApiType.LimitBreak:
				apiUri = "character/limit_break";
				break;
			case GameSettings.ApiType.SetDevicePass:
				apiUri = "changedevice/regist";
				break;
			case GameSettings.ApiType.GetDeviceId:
				apiUri = "changedevice/get";
				break;
			case GameSettings.ApiType.ChangeDevice:
				apiUri = "changedevice/change";
				break;
			case GameSettings.ApiType.GroupList:
				apiUri = "group/group_list";
				break;
			case GameSettings.ApiType.ProgressUpdate:
				apiUri = "tutorial/update";
				break;
			case GameSettings.ApiType.CostumeSale:
				apiUri = "costume/sale";
				break;
			case GameSettings.ApiType.RaidInfo:
				apiUri = "quest/raid_info";
				break;
			case GameSettings.ApiType.RaidShare:
				apiUri = "quest/share";
				break;
			case GameSettings.ApiType.RaidReward:
				apiUri = "quest/get_raid_reward";
				break;
			case GameSettings.ApiType.InspectionCheck:
				apiUri = "inspection/check";
				break;
			case GameSettings.ApiType.BusExteriorChange:
				apiUri = "bus/exterior_change";
				break;
			case GameSettings.ApiType.SetOption:
				apiUri = "other/set_option";
				break;
			case GameSettings.ApiType.RaidUpdate:
				apiUri = "quest/raid_list";
				break;
			case GameSettings.ApiType.StoryProgress:
				apiUri = "story/show_progress";
				break;
			case GameSettings.ApiType.SelectBoxLogin:
				apiUri = "mypage/select_box_login";
				break;
			case GameSettings.ApiType.LevelupReset:
				apiUri = "quest/levelup_reset";
				break;
			default:
				break;
			}
			// The paths have no leading slash, so any separator between host and path must come
			// from GameSettings.GetHostUrl.
			return GameSettings.GetHostUrl () + apiUri;
		}
		


		/// <summary>
		/// 通信がエラーなく終了した場合
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		public void connectOnDone(JsonData jsonData)
		{
			// LitJson's JsonData implements IDictionary, and the cast gives access to Contains.
			// The checks run in order, error then normalError then success, so a reply that
			// carries both keys is handled only as an error.
			IDictionary tmpJsonData = jsonData;

			//エラーが含まれているか
			if (tmpJsonData.Contains("error")) 
			{
				// The mask is removed before any dialog opens, so dialogs are not covered by it.
				destroyLoadingMask();

				// The code and message are read from the nested error object. Both must be present
				// and the code must parse as an int.
				int errorCode = int.Parse(jsonData["error"]["errorCode"].ToString());		//エラーコード
				string errorMessage = jsonData["error"]["errorMessage"].ToString();			//エラーメッセージ
				//app_verが一致していない場合　→　ストアへ飛ばす
				LogHelper.Log("errorCode:" + errorCode);
				// App-version mismatch: the dialog's OK button leads to the store.
				if (errorCode == ERROR_APPVER) {
					// フェードアウト
					if(GameObject.Find ("TransitionWindow") && ! SceneTransitionManager.isFadeOut){
						SceneTransitionManager.startFadeOut();
					}
					
					// urlStore comes from ConnectData, which InspectionCheckCallBack fills. On
					// UpdateScene the callback also loads TitleScene after opening the store.
					System.Action retryCallBack = () => {
						string storeUrl = ConnectData.urlStore;
						Application.OpenURL(storeUrl);
						// バージョンアップ画面の場合タイトルに戻す
						if("UpdateScene".Equals(Application.loadedLevelName)) {
							Application.LoadLevel("TitleScene");
						}
					};

					// The dialog shows the server's own message rather than a fixed text.
					CommonDialog.OpenFromText(errorMessage,"OK",retryCallBack);

				} else if (errorCode == ERROR_MAINTENANCE) {
					// フェードアウト
					if(GameObject.Find ("TransitionWindow") && ! SceneTransitionManager.isFadeOut){
						SceneTransitionManager.startFadeOut();
					}
					// The scene decides how maintenance is shown: a fixed notice that sends the
					// player back to the title, or the server message in a web view when the
					// player is already on TitleScene.
					if (! "TitleScene".Equals(Application.loadedLevelName)) {
						string text = "メンテナンス中です。\nタイトル画面に戻ります。";
						System.Action backIosMaintenance = () => {
							Application.LoadLevel("TitleScene");
						};
						CommonDialog.OpenFromText(text,"OK",backIosMaintenance);
						
					} else {
						// メンテナンスダイアログ表示
						CommonDialog.OpenFromWebViewL(errorMessage, string.Empty);
					}
				}
				else {
					//その他のエラー
					string uuid = PlayerPrefs.GetString("uuid");
					// Session-out. For QuestResult and MoneyUse the player is logged back in and
					// the request is resent; every other type goes back to TitleScene after a
					// dialog.
					if(errorCode == ERROR_SESSIONOUT)
					{
						// フェードアウト
						if(GameObject.Find ("TransitionWindow") && ! SceneTransitionManager.isFadeOut){
							SceneTransitionManager.startFadeOut();
						}
						// Only these two types take the silent re-login path through reLogin.
						if((connectType == GameSettings.ApiType.QuestResult) || (connectType == GameSettings.ApiType.MoneyUse))//カジノのみ
						{
							reLogin();
						}
						else{
							
							// SceneTransitionManager.LoadLevel is called with three true flags, as
							// in the other title-screen returns in this class.
							System.Action sessionOutCallBack = () => {
								SceneTransitionManager.LoadLevel("TitleScene", true, true, true);
							};
							CommonDialog.OpenFromText("ログインしていません\nタイトル画面に戻ります。","OK",sessionOutCallBack);
							
						}
					}
					else if(connectType == GameSettings.ApiType.Login && uuid.Length == 0)
					{
						// A Login error while no uuid is stored in PlayerPrefs is treated as a new
						// player. The game loads RegisterScene with no dialog and no OnError.
						LogHelper.Log("NewUser");
						SceneTransitionManager.LoadLevel("RegisterScene",true,true,true);
					}else{
						// Generic error path. OnError runs first, so a subscriber can set
						// CancelAutoExecution and replace the title-screen dialog with its own
						// handling.
						LogHelper.Log("Error");
						destroyLoadingMask();
						var error = new Error(errorCode, errorMessage);
						OnError(error);

						// Without cancellation, the player gets ERROR_BACK_TITLE_TEXT and OK
						// returns to TitleScene.
						if(!error.CancelAutoExecution){
							System.Action connectErrorCallBack = () => {
								SceneTransitionManager.LoadLevel("TitleScene",true,true,true);
							};
							CommonDialog.OpenFromText(ERROR_BACK_TITLE_TEXT,"OK",connectErrorCallBack);
						}
					}
				}

			}
			else if (tmpJsonData.Contains("normalError"))	//ノーマルエラーが含まれているか
			{
				// Normal errors remove the mask and raise OnNormalError. _success stays false.
				LogHelper.Log("NormalError");
				destroyLoadingMask();
				int normalErrorCode = int.Parse(jsonData["normalError"]["normalErrorCode"].ToString());			//ノーマルエラーコード
				string normalErrorMessage = jsonData["normalError"]["normalErrorMessage"].ToString();			//ノーマルエラーメッセージ
				NormalError normalError = new NormalError(normalErrorCode,normalErrorMessage);
				OnNormalError (normalError);
			}
			else
			{
				// ExecuteCallBack runs before _success is set, so an exception in a handler leaves
				// _success false. OnSuccess is not raised here; only callOnSuccess raises it.
				LogHelper.Log("Succes!!");
				ExecuteCallBack(jsonData);
				_success = true;
			}
		}
		
		
		/// <summary>
		/// Starts a fresh retry budget for the nested login/Home sequence.
		/// </summary>
		private void reLogin(){
			_retryCount = 0;
			login();
		}

		/// <summary>
		/// Called by reLogin and again by the retry button in loginError. Each call builds a new
		/// login client.
		/// </summary>
		private void login(){
			string uuid = PlayerPrefs.GetString("uuid");
			// Without a stored uuid no login can be sent, so the player is sent back to the title
			// screen.
			if(connectType == GameSettings.ApiType.Login && uuid.Length == 0)
			{
				System.Action connectErrorCallBack = () => {
					SceneTransitionManager.LoadLevel("TitleScene",true,true,true);
				};
				CommonDialog.OpenFromText("ログインしていません\nタイトル画面に戻ります。","OK",connectErrorCallBack);
			}else{
				// Saves this client's send closure so mypage can replay the original request after
				// the Home call succeeds.
				nextConect = this.conect;
				WWWClient loginWww = new WWWClient(mMonoBehaviour);
				// A successful login resets the counter before the Home step, so login failures do
				// not use up the Home retries.
				loginWww.OnSuccess += () => {
					_retryCount = 0;
					mypage();
				};		
				// Normal errors and hard errors from the login client all go to loginError.
				loginWww.OnNormalError += (NormalError normalError) => {
					loginError();
				};
				// CancelAutoExecution suppresses the login client's own dialog, so only the retry
				// dialog from loginError is shown.
				loginWww.OnError += (Error error) => {
					error.CancelAutoExecution = true;
					loginError();
				};
				loginWww.OnFailure += (Error error) => {
					error.CancelAutoExecution = true;
					loginError();
				};
				string appUuid = PlayerPrefs.GetString("appUuid");

				// uuid and app_uuid are read from PlayerPrefs and go through AddData, so they are
				// encoded when CONECT_CODE is on.
				loginWww.AddData("uuid", uuid);
				loginWww.AddData("app_uuid", appUuid);
				// destroyFlg is false for the nested login request.
				loginWww.postConnect(GameSettings.ApiType.Login, false);
			}
		}
		/// <summary>
		/// Retries are offered while the count is at most MAX_RETRY_COUNT. Starting from 0 after
		/// reLogin, failures 1 to 5 show a retry button and the sixth shows the title-screen
		/// dialog.
		/// </summary>
		private void loginError(){
			_retryCount++;
			if(WWWClient.MAX_RETRY_COUNT >= _retryCount){
				CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT,"リトライ",login);
			}else{
				CommonDialog.OpenFromText(WWWClient.ERROR_BACK_TITLE_TEXT,"OK",backTitle);
			}
		}

		/// <summary>
		/// The counter is raised here and again in mypageError. Each failed Home attempt therefore
		/// adds 2: after a login success (0), attempts fail at 2, 4 and 6, so the third failure
		/// gives up.
		/// </summary>
		private void mypage(){
			_retryCount++;
			// 通信クライアント生成
			WWWClient api = new WWWClient(mMonoBehaviour);
			
			// On success the saved original send runs again, with the same URL, param and form.
			api.OnSuccess += (() => {
			   nextConect();
			});		
			// All error kinds from the Home client lead to mypageError, and the Home client's own
			// dialogs are suppressed.
			api.OnNormalError += (NormalError normalError) => {
				mypageError();
			};
			// その他のエラーの場合
			api.OnError += (Error error) => {
				error.CancelAutoExecution = true;
				mypageError();
			};			
			api.OnFailure += (Error error) => {
				error.CancelAutoExecution = true;
				mypageError();
			};
			// This is a Home request, so if callOnSuccess on that client takes one of its
			// login-bonus branches, OnSuccess is not raised and nextConect does not run.
			api.postConnect(GameSettings.ApiType.Home,false);
		}
		/// <summary>
		/// Same limit as loginError. The retry button calls mypage, which raises the counter again
		/// before sending.
		/// </summary>
		void mypageError () {
			_retryCount++;
			if(WWWClient.MAX_RETRY_COUNT >= _retryCount){
				CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT,"リトライ",mypage);
			}else{
				CommonDialog.OpenFromText(WWWClient.ERROR_BACK_TITLE_TEXT,"OK",backTitle);
			}
		}
		/// <summary>
		/// Shared give-up target for the login and Home retry dialogs.
		/// </summary>
		private void backTitle(){
			SceneTransitionManager.LoadLevel("TitleScene",true,true,true);
		}
		
		
		/// <summary>
		/// 通信タイムアウト時
		/// </summary>
		public  void connectTimeOut()
		{
			// Outside TitleScene the retry button reruns conect with the same fields. On
			// TitleScene the dialog has no callback and TipsLoading is ended first.
			destroyLoadingMask();
			if (! "TitleScene".Equals(Application.loadedLevelName)){
				CommonDialog.OpenFromText("通信がタイムアウトしました。","リトライ",conect);
			}else{
				TipsLoading.end();
				CommonDialog.OpenFromText("通信がタイムアウトしました。","OK",null);
			}
			
		}

		/// <summary>
		/// 通信失敗時
		/// </summary>
		public void connectError(Error error)
		{
			// OnFailure runs before the default dialog, so a handler that sets CancelAutoExecution
			// stops both the retry dialog and the OK dialog.
			destroyLoadingMask();
			OnFailure(error);
			
			if(!error.CancelAutoExecution){
				if (! "TitleScene".Equals(Application.loadedLevelName)){
					// Retry reruns the captured send. On TitleScene only an OK dialog with no
					// callback appears.
					CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT,"リトライ",conect);
				}else{
					CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT,"OK",null);
				}
			}
		}

		/// <summary>
		/// For Home replies, a pending login bonus, set by homeCallBack, is handled before a box
		/// login bonus. Either one replaces OnSuccess with a scene change, and loginBonusCallBack
		/// runs before that change.
		/// </summary>
		public void callOnSuccess(){
			// ログインボーナスがあった場合はログインボーナスへ遷移
			if (this.connectType == GameSettings.ApiType.Home && UserData.trnMypageLogin != null) {
				if(loginBonusCallBack != null){
					loginBonusCallBack();
				}
				SceneTransitionManager.LoadLevel ("LoginBonusScene", true, true, true);
			} else if (this.connectType == GameSettings.ApiType.Home && UserData.boxLoginBonus != null) {
				if(loginBonusCallBack != null){
					loginBonusCallBack();
				}
				SceneTransitionManager.LoadLevel ("BoxLoginBonusScene", true, true, true);
			} else {
				OnSuccess ();
			}
		}
		
		/// <summary>
		/// Dispatches the successful reply by connectType. FriendApply, a type with an empty
		/// handler, and any type without a case store nothing. FriendSearch and FriendSearchRandom
		/// share one handler, as do ShopBuyMoney and ShopBuyMoneyGP.
		/// </summary>
		private void ExecuteCallBack(JsonData jsonData){
			switch(this.connectType){
			case GameSettings.ApiType.RegisterAccount:
				registAccountCallBack(jsonData);
				break;
			case GameSettings.ApiType.Login:
				loginDataCallBack(jsonData);
				break;
			case GameSettings.ApiType.Home:
				homeCallBack(jsonData);
				break;
			case GameSettings.ApiType.QuestStart:
				battleStartCallBack(jsonData);
				break;
			case GameSettings.ApiType.QuestResult:
				battleResultCallBack(jsonData);
				break;
			case GameSettings.ApiType.CharacterRegisterDeck:
				deckRegistCallBack(jsonData);
				break;
			case GameSettings.ApiType.CharacterSale:
				characterSaleCallBack(jsonData);
				break;
			case GameSettings.ApiType.CharacterBuildup:
				characterBuilldUpCallBack(jsonData);
				break;
			case GameSettings.ApiType.CharacterProtect:
				characterProtectCallBack(jsonData);
				break;
			case GameSettings.ApiType.Present:
				characterPresentCallBack(jsonData);
				break;
			case GameSettings.ApiType.FriendList:
				friendListCallBack(jsonData);
				break;
			case GameSettings.ApiType.FriendApply:
				break;
			case GameSettings.ApiType.FriendCancel:
				friendCancelCallBack(jsonData);
				break;
			case GameSettings.ApiType.FriendApprove:
				friendApproveCallBack(jsonData);
				break;
			case GameSettings.ApiType.FriendReject:
				friendRejectCallBack(jsonData);
				break;
			case GameSettings.ApiType.FriendSearch:
			case GameSettings.ApiType.FriendSearchRandom:
				searchFriendCallBack(jsonData);
				break;
			case GameSettings.ApiType.GachaList:
				gachaListCallBack(jsonData);
				break;
			case GameSettings.ApiType.Gacha:
				gachaCallBack(jsonData);
				break;
			case GameSettings.ApiType.CharacterAlbum:
				charaAlbumCallBack(jsonData);
				break;
			case GameSettings.ApiType.ShopLineupList:
				shopLineupListCallBack(jsonData);
				break;
			case GameSettings.ApiType.ShopProductList:
				shopProductListCallBack(jsonData);
				break;
			case GameSettings.ApiType.ShopBuyItem:
				shopBuyItemCallBack(jsonData);
				break;
			case GameSettings.ApiType.ShopBoxExtension:
				shopBoxExtensionCallBack(jsonData);
				break;
			case GameSettings.ApiType.ShopBuyMoney:
			case GameSettings.ApiType.ShopBuyMoneyGP:
				shopBuyMoneyCallBack(jsonData);
				break;
			case GameSettings.ApiType.EquipAccessory:
				equipAccessoryCallBack(jsonData);
				break;
			case GameSettings.ApiType.EquipCostume:
				equipCostumeCallBack(jsonData);
				break;
			case GameSettings.ApiType.PresentList:
				presentListCallBack(jsonData);
				break;
			case GameSettings.ApiType.PresentGet:
				presentGetCallBack(jsonData);
				break;
			case GameSettings.ApiType.AccessorySale:
				accessorySaleCallBack(jsonData);
				break;
			case GameSettings.ApiType.ItemUse:
				itemUseCallBack(jsonData);
				break;
			case GameSettings.ApiType.MoneyUse:
				moneyUseCallBack(jsonData);
				break;
			case GameSettings.ApiType.GetSupporter:
				getSupporterCallBack(jsonData);
				break;
			case GameSettings.ApiType.BusBuildUp:
				busBuildUpCallBack(jsonData);
				break;
			case GameSettings.ApiType.MissionProgress:
				missionProgressCallBack(jsonData);
				break;
			case GameSettings.ApiType.levelMissionProgress:
				levelMissionProgressCallBack(jsonData);
				break;
			case GameSettings.ApiType.ResourceCheck:
				resourceCheckCallBack(jsonData);
				break;
			case GameSettings.ApiType.MissionReward:
				missionRewardCallBack(jsonData);
				break;
			case GameSettings.ApiType.LimitBreak:
				limitBreakCallBack(jsonData);
				break;
			case GameSettings.ApiType.SetDevicePass:
				setDevicePassCallBack(jsonData);
				break;
			case GameSettings.ApiType.GetDeviceId:
				getDeviceIdCallBack(jsonData);
				break;
			case GameSettings.ApiType.ChangeDevice:
				changeDeviceCallBack(jsonData);
				break;
			case GameSettings.ApiType.GroupList:
				groupListCallBack(jsonData);
				break;
			case GameSettings.ApiType.CostumeSale:
				costumeSaleCallBack(jsonData);
				break;
			case GameSettings.ApiType.RaidInfo:
				raidInfoCallBack(jsonData);
				break;
			case GameSettings.ApiType.RaidReward:
				raidRewardCallBack(jsonData);
				break;
			case GameSettings.ApiType.InspectionCheck:
				InspectionCheckCallBack(jsonData);
				break;
			case GameSettings.ApiType.BusExteriorChange:
				BusExteriorChangeCallBack(jsonData);
				break;
			case GameSettings.ApiType.RaidUpdate:
				this.RaidUpdate(jsonData);
				break;
			case GameSettings.ApiType.StoryProgress:
				StoryProgressCallBack(jsonData);
				break;
			case GameSettings.ApiType.ProgressUpdate:
				ProgressUpdateCallBack(jsonData);
				break;
			case GameSettings.ApiType.SelectBoxLogin:
				SelectBoxLoginCallBack(jsonData);
				break;
			case GameSettings.ApiType.LevelupReset:
				LevelupResetCallBack(jsonData);
				break;
			default:
				break;
			}	
		}

		/// <summary>
		/// 新規登録コールバック
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		private void registAccountCallBack(JsonData jsonData){
			// Replaces UserData.trnUserStatic with a new object that holds only the received uuid.
			// The log line leaves the value out.
			string uuid = jsonData["userRegister"]["uuid"].ToString();
			LogHelper.Log ("uuid received");
			UserData.trnUserStatic = new TrnUserStatic ();
			UserData.trnUserStatic.DeviceUuid = uuid;
		}
		
		/// <summary>
		/// ログインコールバック。
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		private void loginDataCallBack(JsonData jsonData)
		{
			// The "start" object and its commonData must exist. Each master table is cleared and
			// refilled only when its key is present; an absent key keeps the previous contents.
			// Keys are numeric strings, so {"mstItem":{"5":{...}}} fills MasterData.mstItem[5].
			IDictionary startData = jsonData["start"];
			ConnectData.commonData = new CommonData (jsonData ["start"] ["commonData"]);
			//レベル経験値マスタデータ
			if( startData.Contains("mstLevel") ) {
				// The Clear sits inside the presence check, so a reply without mstLevel keeps the
				// existing table.
				MasterData.mstLevel.Clear ();
				IDictionary tmpData = jsonData["start"]["mstLevel"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					// Each entry is fetched again through the string key. int.Parse throws
					// FormatException on a non-numeric key and stops the whole callback.
					MasterData.mstLevel [int.Parse(tmpId)] = new MstLevel(jsonData["start"]["mstLevel"][tmpId]);
				}
			}
			//アイテムマスタデータ
			if( startData.Contains("mstItem") ) {
				MasterData.mstItem.Clear ();
				IDictionary tmpData = jsonData["start"]["mstItem"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstItem [int.Parse(tmpId)] = new MstItem(jsonData["start"]["mstItem"][tmpId]);
				}
			}
			//キャラクターマスタデータ
			if( startData.Contains("mstCharacter") ) {
				MasterData.mstCharacter.Clear ();
				IDictionary tmpData = jsonData["start"]["mstCharacter"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstCharacter [int.Parse(tmpId)] = new MstCharacter(jsonData["start"]["mstCharacter"][tmpId]);
				}
			}
			//キャラLvレア度マスタデータLvレア度マスタ
			if( startData.Contains("mstCharacterRarity") ) {
				MasterData.mstCharacterRarity.Clear ();
				IDictionary tmpData = jsonData["start"]["mstCharacterRarity"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstCharacterRarity [int.Parse(tmpId)] = new MstCharacterRarity(jsonData["start"]["mstCharacterRarity"][tmpId]);
				}
			}
			//キャラLv成長率マスタ
			if( startData.Contains("mstLevelCharacter") ) {
				MasterData.mstLevelCharacter.Clear ();
				IDictionary tmpData = jsonData["start"]["mstLevelCharacter"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstLevelCharacter [int.Parse(tmpId)] = new MstLevelCharacter(jsonData["start"]["mstLevelCharacter"][tmpId]);
				}
			}
			//キャラ強化レート
			if( startData.Contains("mstUpGrade") ) {
				MasterData.mstUpGrade.Clear ();
				IDictionary tmpData = jsonData["start"]["mstUpGrade"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstUpGrade [int.Parse(tmpId)] = new MstUpGrade(jsonData["start"]["mstUpGrade"][tmpId]);
				}
			}
			//けものレベルアップ経験値
			if( startData.Contains("mstKemonoLevelUp") ) {
				MasterData.mstKemonoLevelUp.Clear ();
				IDictionary tmpData = jsonData["start"]["mstKemonoLevelUp"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstKemonoLevelUp [int.Parse(tmpId)] = new MstKemonoLevelUp(jsonData["start"]["mstKemonoLevelUp"][tmpId]);
				}
			}
			//キャラ所属マスタ
			try
			{
				// Any exception while filling mstGroup is swallowed. The table then keeps the
				// entries added before the failure, and the rest of the callback continues.
				if (startData.Contains ("mstGroup")) {
					MasterData.mstGroup.Clear ();
					IDictionary tmpData = jsonData["start"]["mstGroup"];
					foreach (DictionaryEntry entry in tmpData) {
						string tmpId = entry.Key.ToString ();
						MasterData.mstGroup [int.Parse (tmpId)] = new MstGroup (jsonData ["start"] ["mstGroup"] [tmpId]);
					}
				}
			} catch (Exception e) {
				// デフォルトのキャラデータの場合、mstGroupが空であるため
			}
			//スキルマスタ
			if( startData.Contains("mstSkill") ) {
				MasterData.mstSkill.Clear ();
				IDictionary tmpData = jsonData["start"]["mstSkill"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstSkill [int.Parse(tmpId)] = new MstSkill(jsonData["start"]["mstSkill"][tmpId]);
				}
			}
			//スキル効果マスタ
			if( startData.Contains("mstSkillEffect") ) {
				MasterData.mstSkillEffect.Clear ();
				IDictionary tmpData = jsonData["start"]["mstSkillEffect"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstSkillEffect [int.Parse(tmpId)] = new MstSkillEffect(jsonData["start"]["mstSkillEffect"][tmpId]);
				}
			}
			//装備マスタ
			if( startData.Contains("mstAccessory") ) {
				MasterData.mstAccessory.Clear ();
				IDictionary tmpData = jsonData["start"]["mstAccessory"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstAccessory [int.Parse(tmpId)] = new MstAccessory(jsonData["start"]["mstAccessory"][tmpId]);
				}
			}
			//バスレベルマスタ
			if( startData.Contains("mstBusLevel") ) {
				MasterData.mstBusLevel.Clear ();
				IDictionary tmpData = jsonData["start"]["mstBusLevel"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstBusLevel [int.Parse(tmpId)] = new MstBusLevel(jsonData["start"]["mstBusLevel"][tmpId]);
				}
			}
			//バスパーツマスタ
			if( startData.Contains("mstBusParts") ) {
				MasterData.mstBusParts.Clear ();
				IDictionary tmpData = jsonData["start"]["mstBusParts"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstBusParts [int.Parse(tmpId)] = new MstBusParts(jsonData["start"]["mstBusParts"][tmpId]);
				}
			}
			//ログインマスタ
			if( startData.Contains("mstLogin") ) {
				// The JSON key is mstLogin, and the table it fills is MasterData.mstLogIn.
				MasterData.mstLogIn.Clear ();
				IDictionary tmpData = jsonData["start"]["mstLogin"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstLogIn [int.Parse(tmpId)] = new MstLogin(jsonData["start"]["mstLogin"][tmpId]);
				}
			}
			//スキンマスタ
			if( startData.Contains("mstCostume") ) {
				MasterData.mstCostume.Clear ();
				IDictionary tmpData = jsonData["start"]["mstCostume"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstCostume[int.Parse(tmpId)] = new MstCostume(jsonData["start"]["mstCostume"][tmpId]);
				}
			}
			//キャラストーリークエストマスタ
			if( startData.Contains("mstCharacterStoryQuest") ) {
				// Two-level table: each outer key holds its own dictionary of entries. For
				// example, {"3":{"7":{...}}} becomes mstCharacterStoryQuest[3][7].
				MasterData.mstCharacterStoryQuest.Clear ();
				IDictionary tmpData = jsonData["start"]["mstCharacterStoryQuest"];
				foreach (DictionaryEntry entry in tmpData) {
					string base_id = entry.Key.ToString ();
					MasterData.mstCharacterStoryQuest[int.Parse(base_id)] = new Dictionary<int,MstCharacterStoryQuest>();
					IDictionary tmpData2 = jsonData["start"]["mstCharacterStoryQuest"][base_id];
					foreach (DictionaryEntry entry2 in tmpData2) {
						string id = entry2.Key.ToString ();
						MasterData.mstCharacterStoryQuest[int.Parse(base_id)][int.Parse(id)] = new MstCharacterStoryQuest(jsonData["start"]["mstCharacterStoryQuest"][base_id][id]);
					}
				}
			}
			//レベルミッションマスタ
			if( startData.Contains("mstLevelMission") ) {
				MasterData.mstLevelMission.Clear ();
				if( startData.Contains("mstLevelMission") ) {
					IDictionary tmpData = jsonData["start"]["mstLevelMission"];
					foreach (DictionaryEntry entry in tmpData) {
						string tmpId = entry.Key.ToString ();
						MasterData.mstLevelMission [int.Parse(tmpId)] = new MstLevelMission(jsonData["start"]["mstLevelMission"][tmpId]);
					}
				}
			}
			//マスタバス
			if( startData.Contains("mstBus") ) {
				MasterData.mstBus.Clear ();
				IDictionary tmpData = jsonData["start"]["mstBus"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstBus[int.Parse(tmpId)] = new MstBus(jsonData["start"]["mstBus"][tmpId]);
				}
			}
			//マスタ称号
			if( startData.Contains("mstSpecificVirtue") ) {
				MasterData.mstSpecificVirtue.Clear ();
				IDictionary tmpData = jsonData["start"]["mstSpecificVirtue"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstSpecificVirtue[int.Parse(tmpId)] = new MstSpecificVirtue(jsonData["start"]["mstSpecificVirtue"][tmpId]);
				}
			}
			
			// trnUserBasic is replaced as a whole from start.user, and its searchId is persisted
			// to PlayerPrefs. homeCallBack later updates this object field by field, so Login must
			// run before Home.
			UserData.trnUserBasic = new TrnUserBasic (jsonData ["start"] ["user"]);
			PlayerPrefs.SetString ("searchId", UserData.trnUserBasic.searchId);
			
			//プレイヤー所持アイテムデータ
			UserData.trnUserItem.Clear ();
			// The Clear above sits outside the try, so if parsing fails the item table is left
			// partly filled or empty, not holding the previous data.
			try {
				if( startData.Contains("userItem") ) {
					IDictionary tmpData = jsonData["start"]["userItem"];
					foreach (DictionaryEntry entry in tmpData) {
						int tmpId = int.Parse (entry.Key.ToString ());
						// The key is parsed to int and converted back to a string for the lookup,
						// so keys must be in plain integer form; for example "05" would be looked
						// up as "5".
						UserData.trnUserItem [tmpId] = new TrnUserItem (jsonData ["start"] ["userItem"] [tmpId.ToString ()]);
					}
				}
			} catch (Exception e) {
				// 初回で作成される時点では何もアイテムを所有していないので問題ない
			}
			
			//プレイヤー所持キャラクターデータ
			UserData.trnUserCharacter.Clear ();
			// userCharacter has no presence check; the reply must contain it.
			IDictionary tmpCharData = jsonData["start"]["userCharacter"];
			foreach (DictionaryEntry entry in tmpCharData) {
				string tmpId = entry.Key.ToString ();
				UserData.trnUserCharacter [int.Parse (tmpId)] = new TrnUserCharacter (jsonData ["start"] ["userCharacter"] [tmpId]);
			}
			
			//プレイヤー所持装備データ
			UserData.trnUserAccessory.Clear ();
			if( startData.Contains("userAccessory") ) {
				IDictionary tmpAccessoryData = jsonData ["start"] ["userAccessory"];
				foreach (DictionaryEntry entry in tmpAccessoryData) {
					string tmpId = entry.Key.ToString ();
					if( tmpAccessoryData.Contains(tmpId) ) {
						UserData.trnUserAccessory [int.Parse (tmpId)] = new TrnUserAccessory (jsonData ["start"] ["userAccessory"] [tmpId]);
					}
				}
			}
			
			// Owned accessories, costumes and buses are cleared even when their keys are absent.
			// Master tables, by contrast, are cleared only when present.
			UserData.trnUserCostume.Clear ();
			if( startData.Contains("userCostume") ) {
				IDictionary tmpCostumeData = jsonData ["start"] ["userCostume"];
				foreach (DictionaryEntry entry in tmpCostumeData) {
					string tmpId = entry.Key.ToString ();
					if( tmpCostumeData.Contains(tmpId) ) {
						UserData.trnUserCostume [int.Parse (tmpId)] = new TrnUserCostume (jsonData ["start"] ["userCostume"] [tmpId]);
					}
				}
			}
			//プレイヤー所持バスデータ
			UserData.trnUserBus.Clear ();
			if( startData.Contains("userBus") ) {
				IDictionary tmpBusData = jsonData ["start"] ["userBus"];
				foreach (DictionaryEntry entry in tmpBusData) {
					string tmpId = entry.Key.ToString ();
					if( tmpBusData.Contains (tmpId) ) {
						UserData.trnUserBus [int.Parse (tmpId)] = new TrnUserBus (jsonData ["start"] ["userBus"] [tmpId]);
					}
				}
			}
			// Bus levels keep only the nested level value for each bus id.
			if( startData.Contains("userBusLevel") ) {
				UserData.trnUserBusLevel.Clear ();
				IDictionary tmpBusData = jsonData["start"]["userBusLevel"];
				foreach (DictionaryEntry entry in tmpBusData) {
					string tmpId = entry.Key.ToString ();
					int tmpLv = int.Parse(jsonData ["start"] ["userBusLevel"] [tmpId]["level"].ToString());
					UserData.trnUserBusLevel [int.Parse (tmpId)] = new TrnUserBusLevel (tmpLv);
				}
			}

			// The revision, when sent, is handed to MasterData.setDataRevision.
			if( startData.Contains("dataRevision") ) {
				int dataRevision = int.Parse(jsonData["start"]["dataRevision"].ToString());
				LogHelper.Log("dataRevision:" + dataRevision);
				MasterData.setDataRevision(dataRevision);
			}

			LogHelper.Log("データ格納終了");
			// Set only when every step above finished without an exception, so it marks a fully
			// applied login reply.
			_loginEnd = true;
		}

		/// <summary>
		/// ホームコールバック。
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		private void homeCallBack(JsonData jsonData) {
			// marquee, noticeInfo, friendInfo, user, userDeck, userMap, userClearQuestDifficulty
			// and userClearCharacterStoryQuest must be present; the other keys are optional.
			IDictionary data = jsonData ["getMyPage"];
			UserData.trnMypageMarquee = new TrnMypageMarquee(jsonData ["getMyPage"] ["marquee"]);
			// login and boxLogin are set to null when absent, so callOnSuccess sees no stale bonus
			// from an earlier Home reply.
			if (data.Contains ("login")) {
				UserData.trnMypageLogin = new TrnMypageLogin (jsonData ["getMyPage"] ["login"]);
			} else {
				UserData.trnMypageLogin = null;
			}
			if (data.Contains ("boxLogin")) {
				UserData.boxLoginBonus = new BoxLoginBonus (jsonData ["getMyPage"] ["boxLogin"]);
			} else {
				UserData.boxLoginBonus = null;
			}
			// Special bonuses are appended without clearing the list, so each Home reply adds its
			// entries after those already there.
			if (data.Contains ("specialBonus")) {
				for(int i = 0; i < jsonData["getMyPage"]["specialBonus"].Count; i++){
					UserData.specialLoginBonus.Add(new SpecialLoginBonus (jsonData ["getMyPage"] ["specialBonus"] [i]));
				}
			}
			UserData.trnMypageNoticeInfo = new TrnMypageNoticeInfo (jsonData ["getMyPage"] ["noticeInfo"]);
			UserData.trnMypageFriendInfo = new TrnMypageFriendInfo (jsonData ["getMyPage"] ["friendInfo"]);

			if( data.Contains("mstBanner") ) {
				MasterData.mstBanner.Clear ();
				IDictionary tmpData = jsonData["getMyPage"]["mstBanner"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstBanner[int.Parse(tmpId)] = new MstBanner(jsonData["getMyPage"]["mstBanner"][tmpId]);
				}
			}
			
			// mstSerif is an array, and each element's own "id" field gives its key.
			if( data.Contains("mstSerif") ) {
				MasterData.mstSerif.Clear();
				for(int i = 0; i < jsonData ["getMyPage"]["mstSerif"].Count; i++){
					string tmpId = jsonData ["getMyPage"]["mstSerif"] [i]["id"].ToString();
					MasterData.mstSerif[int.Parse(tmpId)]= new MstSerif(jsonData["getMyPage"]["mstSerif"][i]);
				}
			}
			//エリアマスタ
			if( data.Contains("mstArea") ) {
				MasterData.mstArea.Clear ();
				IDictionary tmpAreaData = jsonData["getMyPage"]["mstArea"];
				foreach (DictionaryEntry entry in tmpAreaData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstArea[int.Parse(tmpId)] = new MstArea(jsonData["getMyPage"]["mstArea"][tmpId]);
				}
			}
			
			//クエストマスタ
			Dictionary<int, Dictionary<int, Dictionary<int, int>>> retentionRaidTriggerId = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
			// Three levels: map id, then area id, then quest id. While filling, every quest with a
			// non-empty raidTrigerId of the form "a-b-c" records its RaidDetailType under
			// [a][b][c] in retentionRaidTriggerId. A trigger string with fewer than three parts
			// fails at the index.
			if( data.Contains("mstQuest") ) {
				MasterData.mstQuest.Clear ();
				IDictionary tmpAreaData = jsonData["getMyPage"]["mstQuest"];

				foreach (DictionaryEntry entry in tmpAreaData) {
					
					string mapId = entry.Key.ToString ();
					
					MasterData.mstQuest[int.Parse(mapId)] = new Dictionary<int, Dictionary<int, MstQuest>>();
					
					// Walks entry.Value directly for the inner levels, but builds each MstQuest
					// through the full path from jsonData.
					foreach (DictionaryEntry entry2 in entry.Value as IDictionary) {
						
						string areaId = entry2.Key.ToString ();
						
						MasterData.mstQuest[int.Parse(mapId)][int.Parse(areaId)] = new Dictionary<int, MstQuest>();
						foreach (DictionaryEntry entry3 in entry2.Value as IDictionary) {
							
							string questId = entry3.Key.ToString ();
							
							MasterData.mstQuest[int.Parse(mapId)][int.Parse(areaId)][int.Parse(questId)] = new MstQuest(jsonData["getMyPage"]["mstQuest"][mapId][areaId][questId]);
							
							string bb = MasterData.mstQuest[int.Parse(mapId)][int.Parse(areaId)][int.Parse(questId)].raidTrigerId;
							if( string.Empty == bb ) {
								continue;
							}
							string[] cc = bb.Split(new Char[]{'-'});
							int dd = int.Parse(cc[0]);
							int ee = int.Parse(cc[1]);
							int ff = int.Parse(cc[2]);
							
							if( !retentionRaidTriggerId.ContainsKey(dd) ) {
								retentionRaidTriggerId[dd] = new Dictionary<int, Dictionary<int, int>>();
							}
							if( !retentionRaidTriggerId[dd].ContainsKey(ee) ) {
								retentionRaidTriggerId[dd][ee] = new Dictionary<int, int>();
							}
							int hh = MasterData.mstQuest[int.Parse(mapId)][int.Parse(areaId)][int.Parse(questId)].RaidDetailType;
							// If two quests name the same trigger, the one read later overwrites
							// the earlier value.
							retentionRaidTriggerId[dd][ee][ff] = hh;
						}
					}
				}
			}
			// Second pass: writes each recorded value into trigerContentId of the quest it points
			// to, if that quest exists. Example: a quest with raidTrigerId "2-5-301" and
			// RaidDetailType 4 sets mstQuest[2][5][301].trigerContentId to 4. When mstQuest was
			// not sent, the map is empty and nothing changes.
			foreach( KeyValuePair<int, Dictionary<int, Dictionary<int, int>>> wk1 in retentionRaidTriggerId ) {
				int iii = wk1.Key;
				foreach( KeyValuePair<int, Dictionary<int, int>> wk2 in wk1.Value ) {
					int jjj = wk2.Key;
					foreach( KeyValuePair<int, int> wk3 in wk2.Value ) {
						int wkW = wk3.Key;
						
						if( !MasterData.mstQuest.ContainsKey(iii) ) {
							continue;
						}
						if( !MasterData.mstQuest[iii].ContainsKey(jjj) ) {
							continue;
						}
						if( !MasterData.mstQuest[iii][jjj].ContainsKey(wkW) ) {
							continue;
						}
						// Triggers that point to a map, area or quest missing from mstQuest are
						// skipped by the three checks above.
						MasterData.mstQuest[iii][jjj][wkW].trigerContentId = wk3.Value;
					}
				}
			}
			
			//シンボルマスタ
			if( data.Contains("mstQuestSymbol") ) {
				// Same three-level shape as mstQuest, with no trigger pass.
				MasterData.mstQuestSymbol.Clear();
				IDictionary tmpAreaData = jsonData["getMyPage"]["mstQuestSymbol"];
				
				foreach (DictionaryEntry entry in tmpAreaData) {
					
					string mapId = entry.Key.ToString ();
					
					MasterData.mstQuestSymbol[int.Parse(mapId)] = new Dictionary<int, Dictionary<int, MstQuestSymbol>>();
					
					foreach (DictionaryEntry entry2 in entry.Value as IDictionary) {
						
						string areaId = entry2.Key.ToString ();
						
						MasterData.mstQuestSymbol[int.Parse(mapId)][int.Parse(areaId)] = new Dictionary<int, MstQuestSymbol>();
						foreach (DictionaryEntry entry3 in entry2.Value as IDictionary) {
							
							string questId = entry3.Key.ToString ();
							
							MasterData.mstQuestSymbol[int.Parse(mapId)][int.Parse(areaId)][int.Parse(questId)] = new MstQuestSymbol(jsonData["getMyPage"]["mstQuestSymbol"][mapId][areaId][questId]);
						}
					}
				}
			}

			if( data.Contains("mstEvent") ) {
				MasterData.mstEvent.Clear ();
				IDictionary tmpData = jsonData["getMyPage"]["mstEvent"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstEvent [int.Parse(tmpId)] = new MstEvent(jsonData["getMyPage"]["mstEvent"][tmpId]);
				}
			}

			// This table is not cleared first, so entries from earlier Home replies stay unless
			// the same id is sent again.
			if( data.Contains("mstCampaignQuestNotice") ) {
				IDictionary tmpData = jsonData["getMyPage"]["mstCampaignQuestNotice"];
				foreach (DictionaryEntry entry in tmpData) {
					string tmpId = entry.Key.ToString ();
					MasterData.mstCampaignQuestNotice [int.Parse(tmpId)] = new MstCampaignQuestNotice(jsonData["getMyPage"]["mstCampaignQuestNotice"][tmpId]);
				}
			}

			//ユーザー情報取得
			IDictionary userData = jsonData ["getMyPage"] ["user"];
			// Only trailing spaces are trimmed from the name. These fields are written into the
			// existing trnUserBasic, so it must not be null.
			UserData.trnUserBasic.name = userData ["name"].ToString().TrimEnd(' ');
			UserData.trnUserBasic.stamina = int.Parse (userData ["stamina"].ToString ());
			UserData.trnUserBasic.staminaUpdateTime = int.Parse (userData ["staminaUpdateTime"].ToString ());
			UserData.trnUserBasic.staminaRecoveryTime = int.Parse (userData ["staminaRecoveryTime"].ToString ());
			UserData.trnUserBasic.level = int.Parse (userData ["level"].ToString ());
			UserData.trnUserBasic.exp = int.Parse (userData ["exp"].ToString ());
			UserData.trnUserBasic.gold = int.Parse (userData ["gold"].ToString ());
			UserData.trnUserBasic.payMoney = int.Parse (userData ["payMoney"].ToString ());
			UserData.trnUserBasic.freeMoney = int.Parse (userData ["freeMoney"].ToString ());
			UserData.trnUserBasic.ticket = int.Parse (userData ["ticket"].ToString ());
			UserData.trnUserBasic.activeDeckNo = int.Parse (userData ["activeDeckNo"].ToString ());
			
			//ユーザーデッキ情報取得
			UserData.trnUserDeck.Clear ();
			// Decks, quest progress and cleared-quest tables are cleared and rebuilt from required
			// keys.
			IDictionary tmpData1 = jsonData["getMyPage"]["userDeck"];
			foreach (DictionaryEntry entry in tmpData1) {
				string tmpId = entry.Key.ToString ();
				UserData.trnUserDeck [int.Parse (tmpId)] = new TrnUserDeck (jsonData ["getMyPage"] ["userDeck"] [tmpId]);
			}
			
			
			//プレイヤークエストデータ
			UserData.trnUserQuest.Clear ();
			// Each map entry supplies its own id and an areaInfo object for TrnUserQuest.
			IDictionary tmpData2 = jsonData["getMyPage"]["userMap"];
			foreach (DictionaryEntry entry in tmpData2) {
				string base_id = entry.Key.ToString ();
				var id = int.Parse(jsonData["getMyPage"]["userMap"][base_id]["id"].ToString());
				UserData.trnUserQuest [int.Parse (base_id)] = new TrnUserQuest (jsonData ["getMyPage"] ["userMap"] [base_id]["areaInfo"],id);
			}
			//クリアしたクエストデータ
			UserData.trnUserClearQuestDifficulty.Clear();
			// Cleared difficulties use the same map, area and quest nesting as mstQuest, so
			// lookups later in this method can index both tables the same way.
			IDictionary tmpData3 = jsonData["getMyPage"]["userClearQuestDifficulty"];
			foreach (DictionaryEntry entry in tmpData3) {
				string mapId = entry.Key.ToString ();
				
				UserData.trnUserClearQuestDifficulty[int.Parse(mapId)] = new Dictionary<int, Dictionary<int, TrnUserClearQuestDifficulty>>();
				
				foreach (DictionaryEntry entry2 in entry.Value as IDictionary) {
					
					string areaId = entry2.Key.ToString ();
					
					UserData.trnUserClearQuestDifficulty[int.Parse(mapId)][int.Parse(areaId)] = new Dictionary<int, TrnUserClearQuestDifficulty>();
					foreach (DictionaryEntry entry3 in entry2.Value as IDictionary) {
						
						string questId = entry3.Key.ToString ();
						
						UserData.trnUserClearQuestDifficulty[int.Parse(mapId)][int.Parse(areaId)][int.Parse(questId)] = new TrnUserClearQuestDifficulty(jsonData["getMyPage"]["userClearQuestDifficulty"][mapId][areaId][questId]);
					}
				}
			}
			//クリアしたキャラクターストーリークエストデータ
			UserData.trnUserClearCharacterStoryQuest.Clear();
			// Cleared story quests are nested as character key, then quest key.
			IDictionary tmpData4 = jsonData["getMyPage"]["userClearCharacterStoryQuest"];
			foreach (DictionaryEntry entry in tmpData4) {
				string characterId = entry.Key.ToString ();
				UserData.trnUserClearCharacterStoryQuest[int.Parse(characterId)] = new Dictionary<int, TrnUserClearCharacterStoryQuest>();
				
				foreach (DictionaryEntry entry2 in entry.Value as IDictionary) {
					string questId = entry2.Key.ToString ();
					UserData.trnUserClearCharacterStoryQuest[int.Parse(characterId)][int.Parse(questId)] = new TrnUserClearCharacterStoryQuest(jsonData["getMyPage"]["userClearCharacterStoryQuest"][characterId][questId]);
				}
			}
			if( data.Contains("userBusLevel") ) {
				UserData.trnUserBusLevel.Clear ();
				IDictionary tmpBusData = jsonData["getMyPage"]["userBusLevel"];
				foreach (DictionaryEntry entry in tmpBusData) {
					string tmpId = entry.Key.ToString ();
					int tmpLv = int.Parse(jsonData ["getMyPage"] ["userBusLevel"] [tmpId]["level"].ToString());
					UserData.trnUserBusLevel [int.Parse (tmpId)] = new TrnUserBusLevel (tmpLv);
				}
			}
			
			//レイドリストデータ
			UserData.trnRaidList.Clear();
			// tmpdata6 is the same getMyPage object as data. The raid list was cleared above, so
			// it ends empty when userRaidList is absent.
			IDictionary tmpdata6 = jsonData["getMyPage"];
			if( tmpdata6.Contains("userRaidList") ) {
				for(int i = 0; i < jsonData["getMyPage"]["userRaidList"].Count; i++){
					UserData.trnRaidList.Add(new TrnRaidList(jsonData["getMyPage"]["userRaidList"][i]));
				}
			}

			// 未プレイクエストがあるか確認
			int noPlayQuestNum = 0;
			// showFlg is a comma-separated list of "map-area-quest-flag" entries. An empty
			// preference splits into one empty string, which the loop below skips.
			string wkShowFlg = PlayerPrefs.GetString ("showFlg");
			string[] wkShowFlgs = wkShowFlg.Split (new Char []{','});

			// nowWeek is compared with each quest's WeekType in the skip test below.
			int nowWeek = GameSettings.getNowWeek ();
			// Counts release ids that are not yet played and not yet marked as shown. A positive
			// count sets the map's NEW marker. The area pairs are copied into a list before the
			// loop.
			foreach (TrnUserQuest wkUserQuest in UserData.trnUserQuest.Values) {
				var wkAreaInfos = new List<KeyValuePair<int, AreaInfo>> (wkUserQuest.areaInfo);
				foreach (KeyValuePair<int, AreaInfo> wkAreaInfo in wkAreaInfos) {
					AreaInfo wkInfo = wkAreaInfo.Value;
					// Areas with nothing released are skipped.
					if (string.Empty == wkInfo.releaseIds) {
						continue;
					}

					// ストーリー「1-2 変な生き物」はここに戻りようがないので迷子防止処理
					if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd &&
					    wkUserQuest.id == 1 && wkInfo.id == 1) {
						// After the tutorial, ids "10000" and "10001" are removed from the release
						// list of map 1, area 1, and the rest are joined again. For example,
						// "10000,10001,10002" becomes "10002". This rewrites UserData, not a local
						// copy.
						var wkReleaseIds = UserData.trnUserQuest [1].areaInfo [1].releaseIds.Split (new Char []{ ',' });
						var wkExHereReleaseIds = string.Empty;
						for (int wkRelease = 0; wkReleaseIds.Length > wkRelease; wkRelease++) {
							if ("10000" != wkReleaseIds [wkRelease] && "10001" != wkReleaseIds [wkRelease]) {
								if (string.Empty != wkExHereReleaseIds) {
									wkExHereReleaseIds += ",";
								}
								wkExHereReleaseIds += wkReleaseIds [wkRelease];
							}
						}
						UserData.trnUserQuest [1].areaInfo [1].releaseIds = wkExHereReleaseIds;
					}

					// ストーリークエストのチェック用
					int wkStoryFlg = 0;
					// For each character set with cleared story quests, keeps the last quest whose
					// linked map and area equal this area. Each cleared quest must exist in
					// MasterData.mstCharacterStoryQuest, or the lookup throws.
					var wkStoryHITs = new Dictionary<int,int> ();
					foreach (int wkStoryCharaSetId in UserData.trnUserClearCharacterStoryQuest.Keys) {
						foreach (int wkStoryQuestId in UserData.trnUserClearCharacterStoryQuest[wkStoryCharaSetId].Keys) {
							if (wkUserQuest.id == MasterData.mstCharacterStoryQuest [wkStoryCharaSetId] [wkStoryQuestId].LinkMapId &&
								wkInfo.id == MasterData.mstCharacterStoryQuest [wkStoryCharaSetId] [wkStoryQuestId].LinkAreaId) {
								wkStoryHITs [wkStoryCharaSetId] = wkStoryQuestId;
							}
						}
					}

					// The release ids are parsed one by one, so a non-numeric id throws.
					var wkReleaseIdList = wkInfo.releaseIds.Split (new Char []{ ',' });
					int wkReleaseIdInt = 0;
					for (int wkRelease = 0; wkReleaseIdList.Length > wkRelease; wkRelease++) {
						wkReleaseIdInt = int.Parse (wkReleaseIdList [wkRelease]);

						// クエストが見つからない
						if (!MasterData.mstQuest [wkUserQuest.id] [wkInfo.id].ContainsKey (wkReleaseIdInt)) {
							continue;
						}

						// カジノ、Srクエストはチェック対象外
						if (6 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type) {
							continue;
						}

						// 曜日、レイド(Sr含む)、リセマラクエストはチェック対象外
						if ((3 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type ||
							4 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type ||
							5 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type ||
							7 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type ||
							8 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type ||
							9 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type) &&
							(4 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type &&	0 != MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].WeekType &&
							 nowWeek != MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].WeekType) ) {
							// This skip needs both groups to hold, and the second group requires
							// Type 4. So it skips only Type 4 quests whose WeekType is non-zero
							// and differs from nowWeek; Types 3, 5, 7, 8 and 9 go on to the checks
							// below. Example: Type 4, WeekType 2, nowWeek 3 is skipped; Type 4
							// with WeekType 0 continues.
							continue;
						}

						// プレイ済クエストの場合
						if (UserData.trnUserClearQuestDifficulty.ContainsKey (wkUserQuest.id) &&
						    UserData.trnUserClearQuestDifficulty [wkUserQuest.id].ContainsKey (wkInfo.id) &&
						    UserData.trnUserClearQuestDifficulty [wkUserQuest.id] [wkInfo.id].ContainsKey (wkReleaseIdInt)) {
							// Any recorded difficulty for the quest counts as played.
							continue;
						}

						//NEWページ演出済み判定
						bool flg = false;
						// An entry matches when its first three parts equal map, area and quest
						// and the fourth is 0. A non-empty entry with fewer than four
						// dash-separated parts throws.
						for(int j = 0;wkShowFlgs.Length > j;j++){
							if(string.Empty == wkShowFlgs[j]){
								continue;
							}
							var wkShowFlgIds = wkShowFlgs[j].Split(new Char[]{'-'});
							if(int.Parse(wkShowFlgIds[0]) == wkUserQuest.id &&int.Parse(wkShowFlgIds[1]) == wkInfo.id &&int.Parse(wkShowFlgIds[2]) == wkReleaseIdInt && int.Parse(wkShowFlgIds[3]) == 0 ){
								flg = true;
								break;
							}
						}
						// Counted only when no matching shown-entry was found.
						if(!flg){
							noPlayQuestNum ++;
						}
					}

					// ストーリークエストを一つでも出しているかチェック
					foreach (int wkStoryCharaSetId in wkStoryHITs.Keys) {
						int wkStoryQuestId = wkStoryHITs [wkStoryCharaSetId];
						for (int wkRelease2 = 0; wkReleaseIdList.Length > wkRelease2; wkRelease2++) {
							int wkReleaseIdInt2 = int.Parse (wkReleaseIdList [wkRelease2]);
							if (MasterData.mstQuest [wkUserQuest.id] [wkInfo.id].ContainsKey (wkReleaseIdInt2) &&
								MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt2].LinkSymbolId == MasterData.mstCharacterStoryQuest [wkStoryCharaSetId] [wkStoryQuestId].LinkSymbolId) {
								wkStoryFlg++;

								if (0 == UserData.trnUserClearCharacterStoryQuest [wkStoryCharaSetId] [wkStoryQuestId].ClearCount) {
									noPlayQuestNum++;
								}
								break;
							}
						}
					}
				}
			}
			LogHelper.Log ("homeCallBack noPlayQuestNum:" + noPlayQuestNum);
			//次回マップ描画はNEWを表示
			if(0 < noPlayQuestNum){
				// The NEW flag is only ever raised here; a count of 0 leaves an earlier true value
				// as it was.
				UserData.newDrawAreaMapScene = true;
			}
			//次回マップ描画はNEWを表示
			PlayerPrefs.SetString("noPlayQuestNum",noPlayQuestNum.ToString());
			// The flag is persisted as "1" or "0" next to the count, so a value that was already
			// true is saved as "1" even when this count is 0.
			if (UserData.newDrawAreaMapScene){
				PlayerPrefs.SetString("newDrawAreaMapScene", "1");
			}else{
				PlayerPrefs.SetString("newDrawAreaMapScene", "0");
			}
		}

		/// <summary>
		/// クエスト開始コールバック
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		private void battleStartCallBack(JsonData jsonData) 
		{
			// Replaces the stored quest-start data with this reply.
			ConnectData.StartQuest = new StartQuestData (jsonData ["startQuest"]);
		}
		/// <summary>
		/// クエスト終了コールバック。
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		private void battleResultCallBack(JsonData jsonData) 
		{
			// Updates only the parts of UserData that the reply contains. Unlike login, most
			// tables here are merged rather than cleared.
			IDictionary data = jsonData ["resultQuest"];
			//ユーザー情報取得
			if( data.Contains("userData")) {
				// When userData is present, all five fields must be in it.
				IDictionary userData = jsonData ["resultQuest"] ["userData"];
				UserData.trnUserBasic.level = int.Parse (userData ["level"].ToString ());
				UserData.trnUserBasic.exp = int.Parse (userData ["exp"].ToString ());
				UserData.trnUserBasic.gold = int.Parse (userData ["gold"].ToString ());
				UserData.trnUserBasic.parkCoin = int.Parse (userData ["parkCoin"].ToString ());
				UserData.trnUserBasic.stockExp = int.Parse (userData ["stockExp"].ToString ());
			}
			//スタミナ状態情報を取得
			if( data.Contains("userLevelUpInfo")) {
				// Stamina values come from userLevelUpInfo, not from userData.
				IDictionary staminaData = jsonData ["resultQuest"] ["userLevelUpInfo"];
				UserData.trnUserBasic.stamina = int.Parse (staminaData ["stamina"].ToString ());
				UserData.trnUserBasic.staminaUpdateTime = int.Parse (staminaData ["staminaUpdateTime"].ToString ());
				UserData.trnUserBasic.staminaRecoveryTime = int.Parse (staminaData ["staminaRecoveryTime"].ToString ());
			}
			
			//所持アイテムの更新
			if( data.Contains("userItem")) {
				// userItem is read as an array of objects that carry mstId and count. Items
				// unknown to mstItem are skipped, and known items are updated in place.
				for (int i = 0; i < jsonData["resultQuest"]["userItem"].Count; i++) {
					
					IDictionary userItemData = jsonData ["resultQuest"] ["userItem"] [i];
					int mstItemId = int.Parse (userItemData ["mstId"].ToString ());
					
					//マスタにidのアイテムがない場合
					if (!MasterData.mstItem.ContainsKey(mstItemId)){
						continue;
					}
					
					int count = int.Parse (userItemData ["count"].ToString ());
					
					if (UserData.trnUserItem.ContainsKey (mstItemId)) {
						UserData.trnUserItem [mstItemId].mstId = mstItemId;
						UserData.trnUserItem [mstItemId].count = count;
						
					} else {
						UserData.trnUserItem [mstItemId] = new TrnUserItem (jsonData ["resultQuest"] ["userItem"] [mstItemId.ToString ()]);
					}
				}
			}
			
			//所持装備の更新
			if( data.Contains("userAccessory")) {
				// Accessories and costumes from the reply are added or replaced by id; entries not
				// in the reply stay.
				IDictionary accessoryData = jsonData ["resultQuest"] ["userAccessory"];
			    foreach(DictionaryEntry entry in accessoryData) {
					int tmpId = int.Parse (entry.Key.ToString ());
					UserData.trnUserAccessory [tmpId] = new TrnUserAccessory (jsonData ["resultQuest"] ["userAccessory"] [tmpId.ToString()]);
				}
			}
			if( data.Contains("userCostume")) {
				IDictionary costumeData = jsonData ["resultQuest"] ["userCostume"];
				foreach(DictionaryEntry entry in costumeData) {
					int tmpId = int.Parse (entry.Key.ToString ());
					UserData.trnUserCostume [tmpId] = new TrnUserCostume (jsonData ["resultQuest"] ["userCostume"] [tmpId.ToString()]);
				}
			}

			// 一旦API叩く前の限界突破回数を退避させる
			foreach (TrnUserCharacter wk in UserData.trnUserCharacter.Values) {
				wk.beforelimitBreakCount = wk.limitBreakCount;
			}

			//変更したキャラクターデータ
			if( data.Contains("changeUserCharacter")) {
				// For an existing character, the old level is saved, then the new data is applied.
				// For example, level 10 rising to 12 stores beforeLv 10. A new character, or one
				// whose old level was 0, gets beforeLv equal to its new level.
				IDictionary charData = jsonData ["resultQuest"] ["changeUserCharacter"];
				foreach(DictionaryEntry entry in charData) {
					string Castid = entry.Key.ToString ();
					
					int beforeLv = 0;
					int beforeLimitBreakCount = -1;
					if (UserData.trnUserCharacter.ContainsKey(int.Parse (Castid))) {
						beforeLv = UserData.trnUserCharacter[int.Parse (Castid)].lv;
						UserData.trnUserCharacter [int.Parse (Castid)].setJsonData(jsonData ["resultQuest"] ["changeUserCharacter"] [Castid]);
					} else {
						UserData.trnUserCharacter [int.Parse (Castid)] = new TrnUserCharacter (jsonData ["resultQuest"] ["changeUserCharacter"] [Castid]);
					}
					
					if (beforeLv == 0) {
						UserData.trnUserCharacter [int.Parse (Castid)].beforeLv = UserData.trnUserCharacter [int.Parse (Castid)].lv;
					} else {
						UserData.trnUserCharacter [int.Parse (Castid)].beforeLv = beforeLv;
					}
				}
			}
			
			//追加するキャラクターデータ
			if( data.Contains("addUserCharacter")) {
				// Added characters overwrite any entry with the same id.
				IDictionary charData = jsonData ["resultQuest"] ["addUserCharacter"];
				foreach(DictionaryEntry entry in charData) {
					var tmpId = entry.Key.ToString ();
					UserData.trnUserCharacter [int.Parse (tmpId)] = new TrnUserCharacter (jsonData ["resultQuest"] ["addUserCharacter"] [tmpId]);
				}
			}
			
			// These track where UserData.mapId, areaId and questId should move after the merge.
			// They stay 0 when the cursor should only move within the current area.
			var nextMapId = 0;
			var nextAreaId = 0;
			
			//プレイヤークエストデータ
			if( data.Contains("userMap")) {
				IDictionary charData = jsonData ["resultQuest"] ["userMap"];
				
				// The release list of the current map and area is captured before the merge, for
				// the comparison further down. Both entries must exist.
				string beforeStr = UserData.trnUserQuest [UserData.mapId].areaInfo [UserData.areaId].releaseIds;
				foreach(DictionaryEntry entry in charData) {
					string base_id = entry.Key.ToString ();
					var id = int.Parse(jsonData["resultQuest"]["userMap"][base_id]["id"].ToString());
					
					//マップレベルがない場合は追加
					if (!UserData.trnUserQuest.ContainsKey (int.Parse (base_id))) {
						// When a map with a higher id than the current one appears for the first
						// time, nextMapId is set to the current UserData.mapId and nextAreaId to
						// 0.
						UserData.trnUserQuest [int.Parse (base_id)] = new TrnUserQuest (jsonData ["resultQuest"] ["userMap"] [base_id]["areaInfo"],id);
						if(UserData.mapId < int.Parse(base_id) && nextMapId < int.Parse(base_id))
						{
							nextMapId =  UserData.mapId;
							nextAreaId = 0;
						}
					}else{
						// For known maps, the id is updated and each area is updated in place or
						// added.
						UserData.trnUserQuest [int.Parse (base_id)].id = id;
						
						IDictionary tmp3 = jsonData ["resultQuest"] ["userMap"] [base_id]["areaInfo"];
						foreach(DictionaryEntry entry2 in tmp3) {
							var area_id = entry2.Key.ToString ();
							
							//エリアレベルがない場合は追加
							if (UserData.trnUserQuest [int.Parse (base_id)].areaInfo.ContainsKey (int.Parse (area_id))) {
								UserData.trnUserQuest [int.Parse (base_id)].areaInfo [int.Parse (area_id)].setJsonData(jsonData ["resultQuest"] ["userMap"] [base_id]["areaInfo"] [area_id]);
							} else {
								UserData.trnUserQuest [int.Parse (base_id)].areaInfo [int.Parse (area_id)] = new AreaInfo (jsonData ["resultQuest"] ["userMap"] [base_id]["areaInfo"] [area_id]);
							}
						
							// ストーリー「1-2 変な生き物」はここに戻りようがないので迷子防止処理
							if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd &&
							    int.Parse(base_id) == 1 && int.Parse(area_id) == 1) {
								var wkReleaseIds = UserData.trnUserQuest [1].areaInfo [1].releaseIds.Split (new Char []{ ',' });
								var wkExHereReleaseIds = string.Empty;
								for (int wkRelease = 0; wkReleaseIds.Length > wkRelease; wkRelease++) {
									if ("10000" != wkReleaseIds [wkRelease] && "10001" != wkReleaseIds [wkRelease]) {
										if (string.Empty != wkExHereReleaseIds) {
											wkExHereReleaseIds += ",";
										}
										wkExHereReleaseIds += wkReleaseIds [wkRelease];
									}
								}
								UserData.trnUserQuest [1].areaInfo [1].releaseIds = wkExHereReleaseIds;
							}
							
							// Areas with id 1000 or more do not move the cursor unless the current
							// area is also 1000 or more. For example, with the current area 5,
							// area 1002 is ignored; with the current area 1001, it is considered.
							if (1000 <= int.Parse(area_id) && 1000 > UserData.areaId) {
								continue;
							}
							//プレイしたクエストが所属するページのエリアと同じならページとエリアの最大値調整(今やっているはずのクエストがまだページに反映されていないクエストの対応)
							if (nextMapId == int.Parse(base_id) && nextAreaId < int.Parse(area_id)) {
								nextAreaId = int.Parse(area_id);
							} else if (UserData.mapId == int.Parse(base_id) && nextAreaId < int.Parse(area_id)) {
								nextMapId =  UserData.mapId;
								nextAreaId = int.Parse(area_id);
							}
						}
					}
				}
				
				//総当たり方式でページを探すのが一番容易なので...
				if (0 < nextMapId) {
					var more = 0;
					var tmpReleaseIds = UserData.trnUserQuest [nextMapId].areaInfo [nextAreaId].releaseIds.Split (new Char[]{','});
					for (int i = 0; tmpReleaseIds.Length > i; i++) {
						var tmpQuestId = int.Parse (tmpReleaseIds [i]);
						if (!MasterData.mstQuest.ContainsKey (nextMapId) || !MasterData.mstQuest [nextMapId].ContainsKey (nextAreaId) ||
							!MasterData.mstQuest [nextMapId] [nextAreaId].ContainsKey(tmpQuestId) ||
							3 == MasterData.mstQuest [nextMapId] [nextAreaId] [tmpQuestId].Type ||
							4 == MasterData.mstQuest [nextMapId] [nextAreaId] [tmpQuestId].Type ||
							5 == MasterData.mstQuest [nextMapId] [nextAreaId] [tmpQuestId].Type ||
							6 == MasterData.mstQuest [nextMapId] [nextAreaId] [tmpQuestId].Type ||
							7 == MasterData.mstQuest [nextMapId] [nextAreaId] [tmpQuestId].Type ||
							8 == MasterData.mstQuest [nextMapId] [nextAreaId] [tmpQuestId].Type ||
							9 == MasterData.mstQuest [nextMapId] [nextAreaId] [tmpQuestId].Type) {
							continue;
						}
						
						//同ページ・エリアでクエストIDが大きいものを探索
						if (more > tmpQuestId) {
							continue;
						}
						
						more = tmpQuestId;
					}
					
					if (0 < more && 9 != MasterData.mstQuest [UserData.mapId] [UserData.areaId] [UserData.questId].Type) {
						UserData.mapId = nextMapId;
						UserData.areaId = nextAreaId;
						UserData.questId = more;
					}
				} else {
					// No target area was found, so the current area's release list is compared
					// before and after. If it grew, questId becomes the first new id, or the last
					// id when the first before.Length ids were all there already.
					var afterStr = UserData.trnUserQuest [UserData.mapId].areaInfo [UserData.areaId].releaseIds;
					LogHelper.Log("beforeStr:" + beforeStr);
					LogHelper.Log("afterStr:" + afterStr);
					var before = beforeStr.Split (new Char[]{','});
					var after = afterStr.Split (new Char[]{','});
					
					LogHelper.Log("before.Length:"+before.Length);
					LogHelper.Log("after.Length:"+after.Length);
					
					// Example: before "101,102" and after "101,102,103": indexes 0 and 1 match,
					// index 2 is past the old length, so questId is 103. With before "101,103" and
					// after "101,102,103", index 1 gives 102.
					if (before.Length < after.Length) {
						for (int i = 0; i < after.Length; i++) {
							LogHelper.Log("before after[i]:" + after[i]);
							
							if (before.Length <= i) {
								UserData.questId = int.Parse(after [after.Length - 1]);
								break;
							}
							
							bool check = true;
							for (int j = 0; j < before.Length; j++) {
								if (after [i] == before [j]) {
									LogHelper.Log("after[i]:" + after[i]);
									LogHelper.Log("before[j]:" + before[j]);
									
									check = false;
									break;
								}
							}
							
							if (check) {
								LogHelper.Log("before questId:" + UserData.questId);
								UserData.questId = int.Parse (after [i]);
								
								LogHelper.Log("after questId:" + UserData.questId);
								break;
							}
						}
					}
				}
			}
			
			//カジノレベルデータ
			if( data.Contains("userClearQuestDifficulty")) {
				// Merged, not replaced: missing map, area and quest levels are created empty, then
				// addDifficulty adds the received record to the existing object.
				IDictionary charData = jsonData ["resultQuest"] ["userClearQuestDifficulty"];
				
				foreach(DictionaryEntry entry in charData) {
					string base_id = entry.Key.ToString ();
					
					if (!UserData.trnUserClearQuestDifficulty.ContainsKey (int.Parse (base_id))) {
						UserData.trnUserClearQuestDifficulty [int.Parse (base_id)] = new Dictionary<int, Dictionary<int, TrnUserClearQuestDifficulty>> ();
					}
					
					IDictionary tmp3 = jsonData ["resultQuest"] ["userClearQuestDifficulty"] [base_id];
					foreach(DictionaryEntry entry2 in tmp3) {
						string area_id = entry2.Key.ToString ();
						
						if (!UserData.trnUserClearQuestDifficulty [int.Parse (base_id)].ContainsKey (int.Parse (area_id))) {
							UserData.trnUserClearQuestDifficulty [int.Parse (base_id)] [int.Parse (area_id)] = new Dictionary<int, TrnUserClearQuestDifficulty> ();
						}
						
						IDictionary tmp4 = jsonData ["resultQuest"] ["userClearQuestDifficulty"] [base_id] [area_id];
						foreach(DictionaryEntry entry3 in tmp4) {
							var quest_id = entry3.Key.ToString ();
							
							if (!UserData.trnUserClearQuestDifficulty [int.Parse (base_id)] [int.Parse (area_id)].ContainsKey (int.Parse (quest_id))) {
								UserData.trnUserClearQuestDifficulty [int.Parse (base_id)] [int.Parse (area_id)] [int.Parse (quest_id)] = new TrnUserClearQuestDifficulty ();
							}
							
							UserData.trnUserClearQuestDifficulty [int.Parse (base_id)] [int.Parse (area_id)] [int.Parse (quest_id)].addDifficulty (jsonData ["resultQuest"] ["userClearQuestDifficulty"] [base_id] [area_id] [quest_id]);
						}
					}
				}
			}
			
			//クリアしたキャラクターストーリークエストリストのキャラクターとページを取得
			if( data.Contains ("userClearCharacterStoryQuest")) {
				// New cleared story quests are created from the reply; existing ones only take the
				// new clearCount.
				IDictionary charData = jsonData ["resultQuest"] ["userClearCharacterStoryQuest"];
				
				foreach (DictionaryEntry entry in charData) {
					string base_id = entry.Key.ToString ();
					
					if (!UserData.trnUserClearCharacterStoryQuest.ContainsKey (int.Parse (base_id))) {
						UserData.trnUserClearCharacterStoryQuest [int.Parse (base_id)] = new Dictionary<int, TrnUserClearCharacterStoryQuest>();
					}
					
					IDictionary tmp3 = jsonData ["resultQuest"] ["userClearCharacterStoryQuest"] [base_id];
					foreach(DictionaryEntry entry2 in tmp3) {
						var quest_id = entry2.Key.ToString ();
						
						if (!UserData.trnUserClearCharacterStoryQuest [int.Parse (base_id)].ContainsKey (int.Parse (quest_id))) {
							UserData.trnUserClearCharacterStoryQuest [int.Parse (base_id)] [int.Parse (quest_id)] = new TrnUserClearCharacterStoryQuest (jsonData ["resultQuest"] ["userClearCharacterStoryQuest"] [base_id] [quest_id]);
						}else{
							var tmpValue = jsonData ["resultQuest"] ["userClearCharacterStoryQuest"] [base_id] [quest_id]["clearCount"].ToString();
							LogHelper.Log ("Value:"+tmpValue);
							UserData.trnUserClearCharacterStoryQuest [int.Parse (base_id)] [int.Parse (quest_id)].setClearCount (int.Parse (tmpValue));
						}
					}
				}
			}

			// The limit-break data is replaced as a whole when present.
			if (data.Contains ("limitBreak")) {
				UserData.trnLimitBreak = new TrnLimitBreak (jsonData ["resultQuest"] ["limitBreak"]);
			}

			// Before rebuilding, beforeRaidId is the highest raid id held, or -1 if none, and
			// clearRaidId is the id of the last cleared entry in list order. After rebuilding,
			// that raid's clear flag is carried over, and the first raid found by this user with
			// an id above beforeRaidId is marked for the effect. Example: old 10 and 12 with 12
			// cleared, new 12 and 15 found by the user: 12 is flagged cleared and 15 gets the
			// effect.
			if (data.Contains ("userRaidList")) {
				// これまでの遺物と、クリアした遺物を退避する
				int beforeRaidId = -1;	// これまでの遺物
				int clearRaidId = -1;	// クリアした遺物
				for (int i = 0; i < UserData.trnRaidList.Count; i++) {
					beforeRaidId = Math.Max (beforeRaidId, UserData.trnRaidList [i].raidId);
					if (UserData.trnRaidList[i].clearFlag) {
						clearRaidId = UserData.trnRaidList [i].raidId;
					}
				}

				// 遺物リストを作り直す
				UserData.trnRaidList.Clear ();
				int newIndex = -1;
				int newRaidId = -1;
				for (int i = 0; i < jsonData ["resultQuest"] ["userRaidList"].Count; i++) {
					UserData.trnRaidList.Add (new TrnRaidList (jsonData ["resultQuest"] ["userRaidList"] [i]));
					// 新規の遺物か
					if (UserData.trnUserBasic.userId == UserData.trnRaidList [i].discoveryUserId && beforeRaidId < UserData.trnRaidList [i].raidId && -1 == newIndex) {
						// 演出を出すための情報を記録する
						newIndex = i;
						newRaidId = UserData.trnRaidList [i].raidId;
					}
					// クリアした遺物ならクリアフラグを立てる
					if (clearRaidId == UserData.trnRaidList [i].raidId) {
						UserData.trnRaidList [i].clearFlag = true;
					}
				}
				LogHelper.Log ("newIndex:" + newIndex + "  raidId:" + newRaidId);

				if (-1 < newIndex) {
					// 新規受信分に演出フラグを立てる
					UserData.trnRaidList [newIndex].drawRaidEffect = true;
				}
			}

			// 未プレイクエストがあるか確認
			int noPlayQuestNum = 0;
			// Repeats the unplayed-quest count of homeCallBack against the merged data and stores
			// it the same way.
			string wkShowFlg = PlayerPrefs.GetString ("showFlg");
			string[] wkShowFlgs = wkShowFlg.Split (new Char []{','});
			int nowWeek = GameSettings.getNowWeek ();
			foreach (TrnUserQuest wkUserQuest in UserData.trnUserQuest.Values) {
				var wkAreaInfos = new List<KeyValuePair<int, AreaInfo>> (wkUserQuest.areaInfo);
				foreach (KeyValuePair<int, AreaInfo> wkAreaInfo in wkAreaInfos) {
					AreaInfo wkInfo = wkAreaInfo.Value;
					if (string.Empty == wkInfo.releaseIds) {
						continue;
					}

					// ストーリー「1-2 変な生き物」はここに戻りようがないので迷子防止処理
					if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd &&
					    wkUserQuest.id == 1 && wkInfo.id == 1) {
						var wkReleaseIds = UserData.trnUserQuest [1].areaInfo [1].releaseIds.Split (new Char []{ ',' });
						var wkExHereReleaseIds = string.Empty;
						for (int wkRelease = 0; wkReleaseIds.Length > wkRelease; wkRelease++) {
							if ("10000" != wkReleaseIds [wkRelease] && "10001" != wkReleaseIds [wkRelease]) {
								if (string.Empty != wkExHereReleaseIds) {
									wkExHereReleaseIds += ",";
								}
								wkExHereReleaseIds += wkReleaseIds [wkRelease];
							}
						}
						UserData.trnUserQuest [1].areaInfo [1].releaseIds = wkExHereReleaseIds;
					}

					// ストーリークエストのチェック用
					int wkStoryFlg = 0;
					var wkStoryHITs = new Dictionary<int,int> ();
					foreach (int wkStoryCharaSetId in UserData.trnUserClearCharacterStoryQuest.Keys) {
						foreach (int wkStoryQuestId in UserData.trnUserClearCharacterStoryQuest[wkStoryCharaSetId].Keys) {
							if (wkUserQuest.id == MasterData.mstCharacterStoryQuest [wkStoryCharaSetId] [wkStoryQuestId].LinkMapId &&
								wkInfo.id == MasterData.mstCharacterStoryQuest [wkStoryCharaSetId] [wkStoryQuestId].LinkAreaId) {
								wkStoryHITs [wkStoryCharaSetId] = wkStoryQuestId;
							}
						}
					}

					var wkReleaseIdList = wkInfo.releaseIds.Split (new Char []{ ',' });
					int wkReleaseIdInt = 0;
					for (int wkRelease = 0; wkReleaseIdList.Length > wkRelease; wkRelease++) {
						wkReleaseIdInt = int.Parse (wkReleaseIdList [wkRelease]);

						// クエストが見つからない
						if (!MasterData.mstQuest [wkUserQuest.id] [wkInfo.id].ContainsKey (wkReleaseIdInt)) {
							continue;
						}

						// カジノ、Srクエストはチェック対象外
						if (6 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type) {
							continue;
						}

						// 曜日、レイド(Sr含む)、リセマラクエストはチェック対象外
						if ((3 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type ||
							4 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type ||
							5 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type ||
							7 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type ||
							8 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type ||
							9 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type) &&
							(4 == MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].Type &&	0 != MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].WeekType &&
							 nowWeek != MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt].WeekType) ) {
							continue;
						}
						
						// プレイ済クエストの場合
						if (UserData.trnUserClearQuestDifficulty.ContainsKey (wkUserQuest.id) &&
						    UserData.trnUserClearQuestDifficulty [wkUserQuest.id].ContainsKey (wkInfo.id) &&
						    UserData.trnUserClearQuestDifficulty [wkUserQuest.id] [wkInfo.id].ContainsKey (wkReleaseIdInt)) {
							continue;
						}

						//NEWページ演出済み判定
						var flg = false;
						for(int j = 0;wkShowFlgs.Length > j;j++){
							if(string.Empty == wkShowFlgs[j]){
								continue;
							}
							var wkShowFlgIds = wkShowFlgs[j].Split(new Char[]{'-'});
							if(int.Parse(wkShowFlgIds[0]) == wkUserQuest.id &&int.Parse(wkShowFlgIds[1]) == wkInfo.id &&int.Parse(wkShowFlgIds[2]) == wkReleaseIdInt && int.Parse(wkShowFlgIds[3]) == 0 ){
								flg = true;
								break;
							}
						}
						if(!flg){
							noPlayQuestNum ++;
						}
					}

					// ストーリークエストを一つでも出しているかチェック
					foreach (int wkStoryCharaSetId in wkStoryHITs.Keys) {
						int wkStoryQuestId = wkStoryHITs [wkStoryCharaSetId];
						for (int wkRelease2 = 0; wkReleaseIdList.Length > wkRelease2; wkRelease2++) {
							int wkReleaseIdInt2 = int.Parse (wkReleaseIdList [wkRelease2]);
							if (MasterData.mstQuest [wkUserQuest.id] [wkInfo.id] [wkReleaseIdInt2].LinkSymbolId == MasterData.mstCharacterStoryQuest [wkStoryCharaSetId] [wkStoryQuestId].LinkSymbolId) {
								wkStoryFlg++;
								if (0 == UserData.trnUserClearCharacterStoryQuest [wkStoryCharaSetId] [wkStoryQuestId].ClearCount) {
									noPlayQuestNum++;
								}
								break;
							}
						}
					}
				}
			}
			LogHelper.Log ("battleResultCallBack noPlayQuestNum:" + noPlayQuestNum);

			//次回エリアマップ描画はNEWを表示
			if(0 < noPlayQuestNum){
				UserData.newDrawAreaMapScene = true;
			}

			//次回エリアマップ描画はNEWを表示
			PlayerPrefs.SetString("noPlayQuestNum",noPlayQuestNum.ToString());
			if (UserData.newDrawAreaMapScene){
				PlayerPrefs.SetString("newDrawAreaMapScene", "1");
			}else{
				PlayerPrefs.SetString("newDrawAreaMapScene", "0");
			}

			// DropItemList is created on first use. Each drop is stored under a key built from its
			// index and fields; when that key already exists, the new Amount and AddAmount are
			// added to the stored ones, and every stored entry uses 100.0f as its first argument.
			if( data.Contains("drop") ) {
				for (int i = 0; i < jsonData["resultQuest"]["drop"].Count; i++) {
					if (null == BattleResultControl.DropItemList) {
						BattleResultControl.DropItemList = new Dictionary<string, StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData>();
					}
					
					StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData  addDropData = new StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData(jsonData["resultQuest"]["drop"][i]);
					int type = addDropData.Type;
					int typeValue = addDropData.TypeValue;
					int amount = addDropData.Amount;
					int addAmount = addDropData.AddAmount;
					int size = addDropData.size;
					int color = addDropData.color;
					
					string key = string.Format ("{0}_{1}_{1}", i, type, typeValue);
					if (BattleResultControl.DropItemList.ContainsKey (key)) {
						StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData addToDropData = new StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData(100.0f, type, typeValue, BattleResultControl.DropItemList[key].Amount + amount, BattleResultControl.DropItemList[key].AddAmount + addAmount, size, color, 0);
						BattleResultControl.DropItemList [key] = addToDropData;
					} else {
						StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData addToNewDropData = new StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData(100.0f, type, typeValue, amount, addAmount, size, color, 0);
						BattleResultControl.DropItemList.Add (key, addToNewDropData);
					}
					
					// For Type 1 drops, the TypeValue is appended to _dropCharacterID only when
					// the scan finds no equal id, so the list holds each id once.
					if (1 == type) {
						bool isOverlap = true;
						for (int j = 0; j < BattleResultControl._dropCharacterID.Count; j++) {
							if (typeValue == BattleResultControl._dropCharacterID [j]) {
								isOverlap = false;
								break;
							}
						}
						if (isOverlap) {
							BattleResultControl._dropCharacterID.Add (typeValue);
						} 
					}
				}
			}
			// Mission-clear data is checked on the resultQuest object after all state updates.
			checkMissionClearData(jsonData["resultQuest"]);

			// The stamina alarms are cancelled and set again. Any exception is swallowed, so alarm
			// trouble cannot undo the result handling above.
			try{
				GameSettings.cancelAlarm();
				GameSettings.setAlarmApRecovery();
			}catch(System.Exception e){
				
			}
			
		}
		
		//デッキレジストコールバック
		private void deckRegistCallBack(JsonData jsonData){
			
		}
		
		//キャラクター売却コールバック
		private void characterSaleCallBack(JsonData jsonData){
			// stockExp is required. For each sold character listed, every accessory and costume
			// equipped on it is set back to equipCharacterId 0; for example, an accessory on
			// character 42 becomes unequipped. Only field values change during the loops, not the
			// dictionaries.
			UserData.trnUserBasic.stockExp = int.Parse (jsonData ["characterSale"] ["userData"] ["stockExp"].ToString ());
			IDictionary startData = jsonData["characterSale"];
			var accessoryDataList = UserData.trnUserAccessory;
			if( startData.Contains("releaseAccessoryList") ) {
				for(int i = 0;i < jsonData ["characterSale"]["releaseAccessoryList"].Count;i++) {
					var characterId = int.Parse(jsonData ["characterSale"]["releaseAccessoryList"][i]["characterId"].ToString());
					foreach ( KeyValuePair<int,TrnUserAccessory> accessoryData in accessoryDataList) {
						if( accessoryData.Value.equipCharacterId == characterId) {
							accessoryData.Value.equipCharacterId = 0;
						}
					}
				}
			}
			
			var costumeDataList = UserData.trnUserCostume;
			if( startData.Contains("releaseCostumeList") ) {
				for(int i = 0;i < jsonData ["characterSale"]["releaseCostumeList"].Count;i++) {
					var characterId = int.Parse(jsonData ["characterSale"]["releaseCostumeList"][i]["characterId"].ToString());
					foreach (KeyValuePair<int,TrnUserCostume> costumeData in costumeDataList) {
						if( costumeData.Value.equipCharacterId == characterId) {
							costumeData.Value.equipCharacterId = 0;
						}
					}
				}
			}
			
		}
		
		//キャラクター強化コールバック
		private void characterBuilldUpCallBack(JsonData jsonData){
			// The character must already be in trnUserCharacter, and its level, exp, hp and attack
			// are overwritten. stockExp comes from the user object of the reply.
			IDictionary wkList = jsonData ["characterBuildup"]["buildupUserCharacter"];
			int id = int.Parse (wkList ["id"].ToString ());
			UserData.trnUserCharacter [id].id = id;
			UserData.trnUserCharacter [id].lv = int.Parse (wkList ["lv"].ToString ());
			UserData.trnUserCharacter [id].exp = int.Parse (wkList ["exp"].ToString ());
			UserData.trnUserCharacter [id].hp = int.Parse (wkList ["hp"].ToString ());
			UserData.trnUserCharacter [id].attack = int.Parse (wkList ["attack"].ToString ());
			
			IDictionary wkLists = jsonData ["characterBuildup"]["user"];
			UserData.trnUserBasic.stockExp = int.Parse (wkLists ["stockExp"].ToString ());
		}
		
		//キャラクター保護コールバック
		private void characterProtectCallBack(JsonData jsonData){
			
		}
		
		//キャラクタープレゼントコールバック
		private void characterPresentCallBack(JsonData jsonData)
		{
			
			// The character must exist locally. The item count is written only when mstItem knows
			// the item, and then trnUserItem must already hold that id.
			IDictionary wkCharacter = jsonData ["characterPresent"] ["userCharacter"];
			//アイテムデータ更新
			int id = int.Parse (wkCharacter ["id"].ToString ());
			UserData.trnUserCharacter [id].friendshipDegree = int.Parse (wkCharacter ["friendshipDegree"].ToString ());
			
			IDictionary wkItem = jsonData ["characterPresent"] ["userItem"];
			int itemId = int.Parse (wkItem["mstId"].ToString());
			if( MasterData.mstItem.ContainsKey(itemId)) {
				UserData.trnUserItem[itemId].count = int.Parse (wkItem["count"].ToString ());
			}
		}
		
		//フレンドリスト取得コールバック
		private void friendListCallBack(JsonData jsonData) 
		{
			
			//フレンドリストデータ
			UserData.trnFriendList.Clear();
			// All three friend lists are cleared even when their keys are absent, so an absent key
			// leaves that list empty.
			IDictionary data = jsonData ["getFriendList"];
			if( data.Contains("friendList") ) {
				IDictionary tmpList = jsonData["getFriendList"]["friendList"];
				foreach (DictionaryEntry entry in tmpList) {
					var tmpId = int.Parse (entry.Key.ToString ());
					UserData.trnFriendList[tmpId] =new TrnFriendList(jsonData["getFriendList"]["friendList"][tmpId.ToString ()]);
				}
			}
			
			//申請中リストデータ
			UserData.trnFriendRequest.Clear();
			if( data.Contains("friendRequest") ) {
				IDictionary tmpList = jsonData["getFriendList"]["friendRequest"];
				foreach (DictionaryEntry entry in tmpList) {
					var tmpId = int.Parse (entry.Key.ToString ());
					UserData.trnFriendRequest[tmpId] = new TrnFriendRequest(jsonData["getFriendList"]["friendRequest"][tmpId.ToString ()]);
				}
			}
			
			//フレンド申請リストデータ
			UserData.trnFriendNotice.Clear();
			if( data.Contains("friendNotice") ) {
				IDictionary tmpList = jsonData["getFriendList"]["friendNotice"];
				foreach (DictionaryEntry entry in tmpList) {
					var tmpId = int.Parse (entry.Key.ToString ());
					UserData.trnFriendNotice[tmpId] = new TrnFriendNotice(jsonData["getFriendList"]["friendNotice"][tmpId.ToString ()]);
				}
			}
		}
		
		//申請中リスト申請キャンセルコールバック
		private void friendCancelCallBack(JsonData jsonData){
			
			//申請中リストデータ
			IDictionary data = jsonData ["deleteRequestFriend"]["friendRequest"];
			// Entries are removed by the userId field inside each object, not by the JSON key.
			foreach (DictionaryEntry entry in data) {
				string dataCount = entry.Key.ToString ();
				var tmpId = int.Parse (jsonData ["deleteRequestFriend"] ["friendRequest"] [dataCount]["userId"].ToString ());
				if( UserData.trnFriendRequest.ContainsKey(tmpId) ) {
					UserData.trnFriendRequest.Remove (tmpId);
				}
			}
		}
		
		//フレンド申請中リスト申請許可コールバック
		private void friendApproveCallBack(JsonData jsonData){
			
			//フレンド申請リストデータ
			IDictionary data = jsonData ["okNoticeFriend"]["friendList"];
			//フレンド申請リストデータ
			foreach (DictionaryEntry entry in data) {
				// Approved users are removed from the notice list by key.
				int tmpId = int.Parse (entry.Key.ToString ());
				if( UserData.trnFriendNotice.ContainsKey(tmpId) ) {
					UserData.trnFriendNotice.Remove (tmpId);
				}
				if( !UserData.trnFriendList.ContainsKey(tmpId) ) {
				}
			}
		}
		
		//フレンド申請中リスト申請拒否コールバック
		private void friendRejectCallBack(JsonData jsonData){
			
			//フレンド申請リストデータ
			IDictionary data = jsonData ["ngNoticeFriend"]["friendNotice"];
			//フレンド申請リストデータ
			foreach (DictionaryEntry entry in data) {
				// Rejected users are removed from the notice list by key.
				int tmpId = int.Parse (entry.Key.ToString ());
				if( UserData.trnFriendNotice.ContainsKey(tmpId) ) {
					UserData.trnFriendNotice.Remove (tmpId);
				}
				if( !UserData.trnFriendList.ContainsKey(tmpId) ) {
				}
			}
		}
		
		//フレンド検索コールバック
		private void searchFriendCallBack(JsonData jsonData){
			
			//フレンド検索データ
			UserData.trnSearchFriendList.Clear();
			// The search results replace the previous list; searchFriendList must be present.
			IDictionary data = jsonData ["searchFriend"]["searchFriendList"];
			foreach (DictionaryEntry entry in data) {
				var tmpId = int.Parse (entry.Key.ToString ());
				UserData.trnSearchFriendList[tmpId] =new TrnSearchFriendList(jsonData["searchFriend"]["searchFriendList"][tmpId.ToString ()]);
			}
			
		}
		
		//スカウトリストコールバック
		private void gachaListCallBack(JsonData jsonData){
			// mstGacha is cleared before the presence check, so a reply without mstGacha leaves it
			// empty.
			MasterData.mstGacha.Clear ();
			
			IDictionary data = jsonData ["gachaInfo"];
			if( data.Contains("mstGacha") ) {
				IDictionary tmpList = jsonData["gachaInfo"]["mstGacha"];
				foreach (DictionaryEntry entry in tmpList) {
					var tmpId = int.Parse (entry.Key.ToString ());
					MasterData.mstGacha [tmpId] =  new MstGacha(jsonData["gachaInfo"]["mstGacha"][tmpId.ToString ()]);
				}
			}
		}
		
		//スカウトコールバック
		private void gachaCallBack(JsonData jsonData){
			ScoutSceneManager.gachaExec =  new GachaExec(jsonData["gachaExec"]);
		}
		
		//キャラアルバムコールバック
		private void charaAlbumCallBack(JsonData jsonData){
			// Only the keys of userCharacterBook are kept, parsed to ints and appended in reply
			// order.
			DictionaryControl.charaAlbumList.Clear ();
			
			IDictionary data = jsonData ["getBook"]["userCharacterBook"];
			foreach (DictionaryEntry entry in data) {
				DictionaryControl.charaAlbumList.Add (int.Parse (entry.Key.ToString ()));
			}
		}
		
		//ショップ商品並び順取得コールバック
		private void shopLineupListCallBack(JsonData jsonData){
			// Replaces the stored lineup with this reply.
			ConnectData.shopLineupList = new ShopLineupList (jsonData ["getLineupList"]);
		}
		
		//ショップ商品一覧取得コールバック
		private void shopProductListCallBack(JsonData jsonData){
			// shopProductList is set to null when the key is absent or empty, so readers must
			// handle null.
			if(((IDictionary)jsonData).Contains("getProductList") && 0 < jsonData["getProductList"].Count)
			{
				ConnectData.shopProductList = new ShopProductList (jsonData["getProductList"]);
			}else{
				ConnectData.shopProductList = null;
			}
		}
		
		//ショップアイテム購入コールバック
		private void shopBuyItemCallBack(JsonData jsonData){
			
			// Each currency and counter in user is optional and updated only when sent.
			IDictionary data = jsonData ["buyItem"];
			//ユーザー情報取得
			if( data.Contains("user") ) {
				IDictionary userData = jsonData ["buyItem"] ["user"];
				
				if (userData.Contains("gold")) {
					UserData.trnUserBasic.gold = int.Parse (userData ["gold"].ToString ());
				}
				
				if (userData.Contains("freeMoney")) {
					UserData.trnUserBasic.freeMoney = int.Parse (userData ["freeMoney"].ToString ());
				}
				
				if (userData.Contains("payMoney")) {
					UserData.trnUserBasic.payMoney = int.Parse (userData ["payMoney"].ToString ());
				}
				
				if (userData.Contains("parkCoin")) {
					UserData.trnUserBasic.parkCoin = int.Parse (userData ["parkCoin"].ToString ());
				}
				
				if (userData.Contains("ticket")) {
					UserData.trnUserBasic.ticket = int.Parse (userData ["ticket"].ToString ());
				}
				//バスキャラ育成ゲージの更新
				if (userData.Contains("stockExp")) {
					UserData.trnUserBasic.stockExp = int.Parse (userData ["stockExp"].ToString ());
				}
			}
			
			//アイテムデータ更新
			if( data.Contains("userItem") ) {
				// Items unknown to mstItem are skipped. Known items get a new count, or a new
				// entry when not yet owned.
				IDictionary userItemData = jsonData["buyItem"]["userItem"];
				foreach (DictionaryEntry entry in userItemData) {
					int tmpId = int.Parse(entry.Key.ToString());
					
					//データにない場合は次へ
					if (!MasterData.mstItem.ContainsKey(tmpId)) {
						continue;
					}
					
					if (UserData.trnUserItem.ContainsKey (tmpId)) {
						UserData.trnUserItem [tmpId].mstId = tmpId;
						UserData.trnUserItem [tmpId].count = int.Parse (jsonData ["buyItem"] ["userItem"] [tmpId.ToString ()]["count"].ToString ());
						
					} else {
						UserData.trnUserItem [tmpId] = new TrnUserItem (jsonData ["buyItem"] ["userItem"] [tmpId.ToString ()]);
					}
				}
			}
			
			//アクセサリー更新
			if( data.Contains("userAccessory") ) {
				// Accessories, costumes and buses in the reply replace the local entries with the
				// same id.
				IDictionary userAccessoryData = jsonData["buyItem"]["userAccessory"];
				foreach (DictionaryEntry entry in userAccessoryData) {
					var accessoryId = int.Parse (entry.Key.ToString ());
					UserData.trnUserAccessory [accessoryId] = new TrnUserAccessory (jsonData ["buyItem"] ["userAccessory"] [accessoryId.ToString ()]);
				}
			}
			
			//コスチューム更新
			if( data.Contains("userCostume") ) {
				IDictionary userCostumeData = jsonData["buyItem"]["userCostume"];
				foreach (DictionaryEntry entry in userCostumeData) {
					var costumeId = int.Parse (entry.Key.ToString ());
					UserData.trnUserCostume [costumeId] = new TrnUserCostume (jsonData ["buyItem"] ["userCostume"] [costumeId.ToString ()]);
				}
			}
			
			//更新バス
			if( data.Contains("userBus") ) {
				IDictionary userBusData = jsonData["buyItem"]["userBus"];
				foreach (DictionaryEntry entry in userBusData) {
					string busId = entry.Key.ToString ();
					if( userBusData.Contains (busId) ) {
						UserData.trnUserBus [int.Parse (busId)] = new TrnUserBus (jsonData ["buyItem"] ["userBus"] [busId]);
					}
				}
			}
		}
		
		//はこのおかわりコールバック
		private void shopBoxExtensionCallBack(JsonData jsonData){
			
			//ユーザー情報取得
			IDictionary userData = jsonData ["buyExtension"] ["user"];
			// The user object is required. characterLimit, accessoryLimit and costumeLimit are
			// stored in the storage fields of trnUserBasic.
			if (userData.Contains("freeMoney")) {
				UserData.trnUserBasic.freeMoney = int.Parse (userData ["freeMoney"].ToString ());
			}
			
			if (userData.Contains("payMoney")) {
				UserData.trnUserBasic.payMoney = int.Parse (userData ["payMoney"].ToString ());
			}
			
			if (userData.Contains("characterLimit")) {
				UserData.trnUserBasic.characterStorage = int.Parse (userData ["characterLimit"].ToString ());
			}
			
			if (userData.Contains("accessoryLimit")) {
				UserData.trnUserBasic.accessoryStorage = int.Parse (userData ["accessoryLimit"].ToString ());
			}
			
			if (userData.Contains("costumeLimit")) {
				UserData.trnUserBasic.costumeStorage = int.Parse (userData ["costumeLimit"].ToString ());
			}
		}
		
		//ポイント・アイテム交換コールバック
		private void shopBuyMoneyCallBack(JsonData jsonData){
			
			// Currency and item counts are updated when present.
			IDictionary data = jsonData ["buyMoney"];
			//ユーザー情報取得
			if( data.Contains("user") ) {
				IDictionary userData = jsonData ["buyMoney"] ["user"];
				if (userData.Contains("freeMoney")) {
					UserData.trnUserBasic.freeMoney = int.Parse (jsonData ["buyMoney"] ["user"] ["freeMoney"].ToString ());
				}
				
				if (userData.Contains("payMoney")) {
					UserData.trnUserBasic.payMoney = int.Parse (jsonData ["buyMoney"] ["user"] ["payMoney"].ToString ());
				}
			}
			
			if( data.Contains("userItem") ) {
				IDictionary userItemData = jsonData["buyMoney"]["userItem"];
				foreach (DictionaryEntry entry in userItemData) {
					int tmpId = int.Parse (entry.Key.ToString ());
					
					//データにない場合は次へ
					if (!MasterData.mstItem.ContainsKey(tmpId)) {
						continue;
					}
					
					if (UserData.trnUserItem.ContainsKey (tmpId)) {
						int count = int.Parse (jsonData ["buyMoney"] ["userItem"] [tmpId.ToString ()]["count"].ToString ());
						UserData.trnUserItem [tmpId].count = count;
					} else {
						UserData.trnUserItem [tmpId] = new TrnUserItem (jsonData ["buyMoney"] ["userItem"] [tmpId.ToString ()]);
					}
				}
			}
			
			// Runs after the item counts above, so it reads the updated counts.
			UserData.synchroItemToUserBasic ();
		}
		
		//キャラクター装備コールバック
		private void equipAccessoryCallBack(JsonData jsonData){
			
			// The id used for lookup comes from each object's own id field, not from its key, and
			// that character must exist locally.
			IDictionary data = jsonData ["characterAccessory"];
			if( data.Contains("userCharacter")) {
				IDictionary characterData = jsonData ["characterAccessory"] ["userCharacter"];
				foreach (DictionaryEntry entry in characterData) {
					string base_id = entry.Key.ToString ();
					
					var characterId = int.Parse (jsonData ["characterAccessory"] ["userCharacter"] [base_id]["id"].ToString ());
					
					UserData.trnUserCharacter [characterId].equipAccessoryId = int.Parse (jsonData ["characterAccessory"] ["userCharacter"] [base_id]["equipAccessoryId"].ToString ());
				}
			}
			
			//装備更新
			if( data.Contains("userAccessory")) {
				IDictionary accessoryData = jsonData ["characterAccessory"] ["userAccessory"];
				foreach (DictionaryEntry entry in accessoryData) {
					string base_id = entry.Key.ToString ();
					
					// The accessory must already be owned; only its equipCharacterId changes.
					UserData.trnUserAccessory [int.Parse (base_id)].equipCharacterId = int.Parse (jsonData ["characterAccessory"] ["userAccessory"] [base_id]["equipCharacterId"].ToString ());
				}
			}
		}
		
		//キャラクターコスチューム装備コールバック
		private void equipCostumeCallBack(JsonData jsonData){
			
			// Same pattern as accessories: the character id comes from the object, and the costume
			// must already be owned.
			IDictionary data = jsonData ["characterCostume"];
			if( data.Contains("userCharacter")) {
				IDictionary characterData = jsonData ["characterCostume"] ["userCharacter"];
				foreach (DictionaryEntry entry in characterData) {						
					string base_id = entry.Key.ToString ();
					
					int characterId = int.Parse (jsonData ["characterCostume"] ["userCharacter"] [base_id]["id"].ToString ());
					UserData.trnUserCharacter [characterId].equipCostumeId = int.Parse (jsonData ["characterCostume"] ["userCharacter"] [base_id]["equipCostumeId"].ToString ());
				}
			}
			
			if( data.Contains("userCostume") ) {
				IDictionary costumeData = jsonData ["characterCostume"] ["userCostume"];
				foreach (DictionaryEntry entry in costumeData) {
					string base_id = entry.Key.ToString ();
					
					UserData.trnUserCostume [int.Parse (base_id)].equipCharacterId = int.Parse (jsonData ["characterCostume"] ["userCostume"] [base_id]["equipCharacterId"].ToString ());
				}
			}
		}
		
		//プレゼントリストコールバック
		private void presentListCallBack(JsonData jsonData){
			//プレゼントリストデータ
			UserData.trnPresentList.Clear();
			// The present list is rebuilt from scratch. overflow is required and stored on
			// PresentBoxManager.
			IDictionary data = jsonData ["getPresentList"];
			if( data.Contains("presentList")) {
				IDictionary tmpList = jsonData["getPresentList"]["presentList"];
				foreach (DictionaryEntry entry in tmpList) {
					string base_id = entry.Key.ToString ();
					UserData.trnPresentList [int.Parse (base_id)] = new TrnPresent (jsonData ["getPresentList"] ["presentList"] [base_id]);
				}
			}
			//オーバーフロー数
			PresentBoxManager.overflow = int.Parse (jsonData ["getPresentList"] ["overflow"].ToString ());
		}
		
		//プレゼント受取コールバック
		private void presentGetCallBack(JsonData jsonData){
			// Currencies, items, characters, accessories and costumes are merged where present.
			IDictionary data = jsonData ["getPresent"];
			if( data.Contains("user") ) {
				IDictionary userData = jsonData ["getPresent"] ["user"];
				if (userData.Contains("level")) {
					UserData.trnUserBasic.level = int.Parse (userData ["level"].ToString ());
				}
				if (userData.Contains("exp")) {
					UserData.trnUserBasic.exp = int.Parse (userData ["exp"].ToString ());
				}
				if (userData.Contains("gold")) {
					UserData.trnUserBasic.gold = int.Parse (userData ["gold"].ToString ());
				}
				if (userData.Contains("freeMoney")) {
					UserData.trnUserBasic.freeMoney = int.Parse (userData ["freeMoney"].ToString ());
				}
				if (userData.Contains("payMoney")) {
					UserData.trnUserBasic.payMoney = int.Parse (userData ["payMoney"].ToString ());
				}
				if (userData.Contains("parkCoin")) {
					UserData.trnUserBasic.parkCoin = int.Parse (userData ["parkCoin"].ToString ());
				}
				if (userData.Contains("ticket")) {
					UserData.trnUserBasic.ticket = int.Parse (userData ["ticket"].ToString ());
				}
				//バスキャラ育成ゲージの更新
				if (userData.Contains("stockExp")) {
					UserData.trnUserBasic.stockExp = int.Parse (userData ["stockExp"].ToString ());
				}
			}
			
			if( data.Contains("userItem") ) {
				IDictionary itemData = jsonData ["getPresent"] ["userItem"];
				foreach (DictionaryEntry entry in itemData) {
					int tmpId = int.Parse (entry.Key.ToString ());
					// Items unknown to mstItem are ignored, known ones are updated or added.
					if (MasterData.mstItem.ContainsKey (tmpId)) {
						if (UserData.trnUserItem.ContainsKey (tmpId)) {
							int count = int.Parse (jsonData ["getPresent"] ["userItem"] [tmpId.ToString ()]["count"].ToString ());
							UserData.trnUserItem [tmpId].count = count;
						} else {
							UserData.trnUserItem [tmpId] = new TrnUserItem (jsonData ["getPresent"] ["userItem"] [tmpId.ToString ()] );
						}
					}
				}
			}
			//変更したキャラクターデータ
			if( data.Contains("changeUserCharacter") ) {
				IDictionary charData = jsonData["getPresent"]["changeUserCharacter"];
				foreach (DictionaryEntry entry in charData) {
					string base_id = entry.Key.ToString ();
					if (UserData.trnUserCharacter.ContainsKey (int.Parse (base_id))) {
						UserData.trnUserCharacter [int.Parse (base_id)].setJsonData (jsonData ["getPresent"] ["changeUserCharacter"] [base_id]);
					} else {
						UserData.trnUserCharacter [int.Parse (base_id)] = new TrnUserCharacter (jsonData ["getPresent"] ["changeUserCharacter"] [base_id]);
					}
				}
			}
			
			//追加するキャラクターデータ
			if( data.Contains("addUserCharacter") ) {
				IDictionary charData = jsonData["getPresent"]["addUserCharacter"];
				foreach (DictionaryEntry entry in charData) {
					var base_id = entry.Key.ToString ();
					UserData.trnUserCharacter [int.Parse (base_id)] = new TrnUserCharacter (jsonData ["getPresent"] ["addUserCharacter"] [base_id]);
				}
			}
			
			//限界突破マスタ更新
			if (data.Contains ("limitBreak")) {
				UserData.trnLimitBreak = new TrnLimitBreak (jsonData ["getPresent"] ["limitBreak"]);
			}
			
			//装備データ
			if( data.Contains("userAccessory") ) {
				IDictionary accessoryData = jsonData ["getPresent"] ["userAccessory"];
				foreach (DictionaryEntry entry in accessoryData) {
					var base_id = entry.Key.ToString ();
					UserData.trnUserAccessory [int.Parse (base_id)] = new TrnUserAccessory (jsonData ["getPresent"] ["userAccessory"] [base_id]);
				}
			}
			
			//コスチュームデータ
			if( data.Contains("userCostume") ) {
				IDictionary costumeData = jsonData ["getPresent"] ["userCostume"];
				foreach (DictionaryEntry entry in costumeData) {
					var tmpId = int.Parse (entry.Key.ToString ());
					UserData.trnUserCostume [tmpId] = new TrnUserCostume (jsonData ["getPresent"] ["userCostume"] [tmpId.ToString ()]);
				}
			}

			// getIdList is refilled with the ids of received presents, and those ids are removed
			// from trnPresentList. deletePresentList must be present.
			PresentBoxManager.getIdList.Clear();
			for (int i = 0; i < jsonData ["getPresent"] ["deletePresentList"].Count; i++) {
				int deleteId = int.Parse (jsonData ["getPresent"] ["deletePresentList"] [i] ["id"].ToString ());
				PresentBoxManager.getIdList.Add (deleteId);
				UserData.trnPresentList.Remove (deleteId);
			}
			
			// Cleared to an empty string when there is no overflow message, so no earlier message
			// stays.
			if( data.Contains("overflowMessage") ) {
				PresentBoxManager.overflowMessage  = jsonData ["getPresent"] ["overflowMessage"].ToString ();
			}else{
				PresentBoxManager.overflowMessage = string.Empty;
			}
		}
		
		//装備売却コールバック
		private void accessorySaleCallBack(JsonData jsonData){
			// Only the gold total is taken from the reply.
			UserData.trnUserBasic.gold = int.Parse (jsonData ["accessorySale"] ["userData"] ["gold"].ToString ());
		}
		
		//アイテム使用コールバック
		private void itemUseCallBack(JsonData jsonData){
			// A reply without itemUse changes nothing. When present, user.stamina and
			// staminaUpdateTime are required.
			IDictionary data = jsonData;
			if( data.Contains("itemUse") ) {
				IDictionary userData = jsonData ["itemUse"] ["user"];
				UserData.trnUserBasic.stamina = int.Parse (userData ["stamina"].ToString ());
				UserData.trnUserBasic.staminaUpdateTime = int.Parse (userData ["staminaUpdateTime"].ToString ());
				
				if (userData.Contains("freeMoney")) {
					UserData.trnUserBasic.freeMoney = int.Parse (userData ["freeMoney"].ToString ());
				}
				
				if (userData.Contains("payMoney")) {
					UserData.trnUserBasic.payMoney = int.Parse (userData ["payMoney"].ToString ());
				}
				
				IDictionary data2 = jsonData ["itemUse"];
				if( data2.Contains("userItem") ) {
					IDictionary itemData = jsonData ["itemUse"] ["userItem"];
					int itemId = int.Parse (itemData ["mstId"].ToString ());
					// The used item must already be owned when mstItem knows it.
					if( MasterData.mstItem.ContainsKey (itemId) ) {
						UserData.trnUserItem [itemId].count = int.Parse (itemData ["count"].ToString ());
					}
				}
			}
		}
		
		//課金通貨使用コールバック
		private void moneyUseCallBack(JsonData jsonData){
			// freeCount and payCount are stored as freeMoney and payMoney.
			IDictionary data = jsonData ["moneyUse"];
			if (data.Contains("freeCount")) {
				UserData.trnUserBasic.freeMoney = int.Parse (data ["freeCount"].ToString ());
			}
			
			if (data.Contains("payCount")) {
				UserData.trnUserBasic.payMoney = int.Parse (data ["payCount"].ToString ());
			}
		}
		
		//助っ人リスト取得コールバック
		private void getSupporterCallBack(JsonData jsonData){
			// Both supporter tables are cleared, then keyed by array position 0, 1, 2 and so on.
			UserData.SupporterList.Clear();
			UserData.SupporterNoraList.Clear();
			IDictionary data = jsonData ["getSelectFriendList"];
			if( data.Contains("SelectFriendList") ) {
				for (int i = 0; i < jsonData["getSelectFriendList"]["SelectFriendList"].Count; i++) {
					UserData.SupporterList[i] = new TrnFriendList(jsonData["getSelectFriendList"]["SelectFriendList"][i]);

				}
			}
			if( data.Contains("SelectFriendListNora") ) {
				for (int i = 0; i < jsonData["getSelectFriendList"]["SelectFriendListNora"].Count; i++) {
					UserData.SupporterNoraList[i] = new TrnFriendNotice(jsonData["getSelectFriendList"]["SelectFriendListNora"][i]);
				}
			}
		}
		
		//バス育成コールバック
		private void busBuildUpCallBack(JsonData jsonData){
			// Each bus in the reply must already have a trnUserBusLevel entry; only its level
			// changes. user.gold is required.
			IDictionary busData = jsonData ["busBuildup"] ["userBus"];
			
			foreach (DictionaryEntry entry in busData) {
				var base_id = entry.Key.ToString ();
				int level = int.Parse (jsonData ["busBuildup"] ["userBus"] [base_id]["level"].ToString ());
				UserData.trnUserBusLevel [int.Parse (base_id)].level = level;			
			}
			
			UserData.trnUserBasic.gold = int.Parse (jsonData ["busBuildup"] ["user"]["gold"].ToString ());
		}
		//ミッション進捗状況コールバック
		private void missionProgressCallBack(JsonData jsonData) {
			// A reply without an id field sets missionData to null, so readers must handle null.
			IDictionary data = jsonData ["showProgress"];

			if( !data.Contains("id") ) {
				UserData.missionData = null;
				return;
			}
			UserData.missionData = new MissionData(jsonData["showProgress"]);
		}
		
		//レベルミッション進捗取得コールバック
		private void levelMissionProgressCallBack(JsonData jsonData){
			IDictionary data = jsonData ["showProgress"];
			
			//レベルミッション取得
			if( data.Contains("missionList") ) {
				// The list is cleared and rebuilt only when missionList is present.
				UserData.levelMissionList.Clear ();
				for (int i = 0; i < jsonData["showProgress"]["missionList"].Count; i++) {
					UserData.levelMissionList.Add (new LevelMissionData (jsonData ["showProgress"] ["missionList"] [i]));
				}
			}
			
			//レベルミッション達成率
			if( data.Contains("completionRate") ) {
				// InvariantCulture makes "0.75" parse the same on devices whose locale uses a
				// decimal comma.
				UserData.levelMissionAchievement = float.Parse (jsonData ["showProgress"] ["completionRate"].ToString (), CultureInfo.InvariantCulture);
			}
		}
		
		//リソースチェック通信コールバック
		private void resourceCheckCallBack(JsonData jsonData){
			// The whole reply object is passed to MstResource.
			MasterData.mstResource = new MstResource (jsonData);
		}
		
		//ミッション報酬ゲットコールバック
		private void missionRewardCallBack(JsonData jsonData){
			// rewardItemName is required. A next mission, when sent, is appended to the level
			// mission list.
			UserData.missionRewardItem =  jsonData ["getMissionReward"]["rewardItemName"].ToString ();
			
			IDictionary data = jsonData ["getMissionReward"];
			if( data.Contains("nextMission") ) {
				UserData.levelMissionList.Add (new LevelMissionData (jsonData ["getMissionReward"] ["nextMission"]));
			}
		}
		//キャラクター限界突破
		private void limitBreakCallBack( JsonData jsonData){
			//キャラクターid取得
			int characterId = int.Parse (retentionParam ["character_id"]);
			//限界突破回数
			UserData.trnUserCharacter [characterId].limitBreakCount = int.Parse (jsonData ["characterLimitbreak"] ["limitBreakCount"].ToString ());
			//ゴールド
			UserData.trnUserBasic.gold = int.Parse (	jsonData ["characterLimitbreak"]["user"]["gold"].ToString ());
			//クリスタルアイテム数
			int id = int.Parse (jsonData ["characterLimitbreak"]["userItem"]["mstId"].ToString ());
			// The character id comes from retentionParam, so the request must have been built with
			// AddData("character_id", ...). The crystal count is written only when mstItem knows
			// the item.
			if (MasterData.mstItem.ContainsKey(id)) {
				UserData.trnUserItem [id].count = int.Parse (	jsonData ["characterLimitbreak"]["userItem"]["count"].ToString ());
			}
		}

		private void setDevicePassCallBack( JsonData jsonData) {
			// Stores the expiry string from the reply as received.
			TakeoverDoneButton._expireDate = jsonData["setMigration"]["expireDate"].ToString();
		}

		private void getDeviceIdCallBack( JsonData jsonData) {
			// Stores the migration id for TakeoverControl.
			TakeoverControl.MigrationId = jsonData["getMigration"]["migrationId"].ToString();
		}

		private void changeDeviceCallBack( JsonData jsonData) {
			//新しいUUIDを記録
			TransferDoneButton.NewUUID = jsonData["userMigration"]["uuid"].ToString();
		}

		//キャラ所属リストコールバック
		private void groupListCallBack( JsonData jsonData) {
			// Each album key maps to the characterIds value kept as a string.
			UserData.haveMembers.Clear ();
			IDictionary data = jsonData ["getGroupList"]["albumList"];
			foreach (DictionaryEntry entry in data) {
				string tmpKey = entry.Key.ToString ();
				UserData.haveMembers [int.Parse(tmpKey)] =  jsonData ["getGroupList"] ["albumList"] [tmpKey]["characterIds"].ToString ();
			}
		}

		//コスチューム売却コールバック
		private void costumeSaleCallBack( JsonData jsonData) {
			// The costume table is rebuilt with only the ids listed in the reply, compared as
			// strings. For example, owned 1, 2, 3 and a list of "1" and "3" keeps 1 and 3. An
			// exception during the copy is swallowed, and the partial table still replaces the old
			// one.
			IDictionary data = jsonData ["costumeSale"];
			if( data.Contains("userCostumeIdList")) {
				var newUserCostume = new Dictionary<int, TrnUserCostume> ();
				IDictionary retCostumeIdList = jsonData ["costumeSale"]["userCostumeIdList"];
				try
				{
					foreach(KeyValuePair<int, TrnUserCostume> costumeData in UserData.trnUserCostume) {
						if (retCostumeIdList.Contains (costumeData.Key.ToString ())) {
							newUserCostume.Add (costumeData.Key, costumeData.Value);
						}
					}
				} catch (System.Exception e) {
				}
				UserData.trnUserCostume = newUserCostume;
			}
			// Gold is read outside the presence check and is required.
			UserData.trnUserBasic.gold = int.Parse (jsonData ["costumeSale"]["userData"]["gold"].ToString ());
		}
		//レイド情報取得(戦闘終了時に更新)コールバック
		private void raidInfoCallBack( JsonData jsonData) {
			// The whole update runs inside a try that swallows every exception. The HP update
			// applies only when AreaMapPopupControl.selectRaidId is non-zero, and an HP of 0 sets
			// finishedFlg to 1.
			try{
				IDictionary raiddata1 = jsonData ["raidInfo"];
				if( raiddata1.Contains( "raidBossCurrentHp" ) ) {
					int selectRaidId = AreaMapPopupControl.selectRaidId;
					if( 0 != selectRaidId ) {
						for(int i = 0; UserData.trnRaidList.Count > i; i++) {
							if( UserData.trnRaidList[i].raidId == selectRaidId ) {
								UserData.trnRaidList[i].currentHp = (int)jsonData["raidInfo"]["raidBossCurrentHp"];
								if( UserData.trnRaidList[i].currentHp == 0) {
									UserData.trnRaidList[i].finishedFlg = 1;
								}
							}
						}
					}
				}
				if( raiddata1.Contains( "raidUserList" ) ) {
					// raidInfo is rebuilt and keyed by each user's userId.
					ConnectData.raidInfo.Clear();
					for(int i = 0; jsonData["raidInfo"]["raidUserList"].Count > i; i++){
						//ドロップデータ
						int wkUserID = int.Parse(jsonData["raidInfo"]["raidUserList"][i]["userId"].ToString());
						ConnectData.raidInfo[wkUserID] = new RaidInfo (jsonData["raidInfo"]["raidUserList"][i]);
					}
				}
					
			}catch(System.Exception e){
			}
		}

		/// <summary>
		/// Currencies, the reward list, received raids and items are updated in turn. The outer try
		/// swallows every exception, and the inner one around items keeps earlier updates when the
		/// item part fails.
		/// </summary>
		private void raidRewardCallBack( JsonData jsonData ) {
			try{
				IDictionary userData = jsonData ["raidRewardGet"];
				//ユーザー情報取得
				if( userData.Contains("user") ) {
					IDictionary userdata1 = jsonData ["raidRewardGet"] ["user"];
					if (userdata1.Contains("gold")) {
						UserData.trnUserBasic.gold = int.Parse (userdata1 ["gold"].ToString ());
					}
					
					if (userdata1.Contains("freeMoney")) {
						UserData.trnUserBasic.freeMoney = int.Parse (userdata1 ["freeMoney"].ToString ());
					}
					
					if (userdata1.Contains("payMoney")) {
						UserData.trnUserBasic.payMoney = int.Parse (userdata1 ["payMoney"].ToString ());
					}
					
					if (userdata1.Contains("parkCoin")) {
						UserData.trnUserBasic.parkCoin = int.Parse (userdata1 ["parkCoin"].ToString ());
					}
					
					if (userdata1.Contains("ticket")) {
						UserData.trnUserBasic.ticket = int.Parse (userdata1 ["ticket"].ToString ());
					}
					//バスキャラ育成ゲージの更新
					if (userdata1.Contains("stockExp")) {
						UserData.trnUserBasic.stockExp = int.Parse (userdata1 ["stockExp"].ToString ());
					}
				}

				//リクエストした報酬リストが更新されて帰ってくるので、データを更新
				if (userData.Contains("rewardList")) {
					//ドロップデータ
					for (int i = 0; i < jsonData ["raidRewardGet"] ["rewardList"].Count; i++) {
						// Rewards are written by index without clearing, so entries beyond the new
						// count stay from earlier replies.
						ConnectData.raidRewardList [i] = new RaidRewardList (jsonData ["raidRewardGet"] ["rewardList"] [i]);
					}
				}
				//リクエストした遺物であるRaidリストが更新されて帰ってくるので(報酬受け取り可能状態として)、データを更新
				if (userData.Contains("receivedRaidList")) {
					//ドロップデータ
					List<int> wkReceivedRaidList = new List<int>();
					for (int i = 0; i < jsonData ["raidRewardGet"] ["receivedRaidList"].Count; i++) {
						int wkReceivedRaidID = int.Parse(jsonData ["raidRewardGet"] ["receivedRaidList"] [i] ["id"].ToString ());
						wkReceivedRaidList.Add(wkReceivedRaidID);
					}
					//一つの報酬受け取りボタンで一つの遺物にしか報酬がつかないので、以下でOK
					for (int i = 0; i < wkReceivedRaidList.Count; i++) {
						for (int j = 0; j < UserData.trnRaidList.Count; j++) {
							if( wkReceivedRaidList[i] == UserData.trnRaidList[j].raidId ) {
								// Each raid id in the reply sets rewardStatus to 2 on the first
								// matching raid in trnRaidList.
								UserData.trnRaidList[j].rewardStatus = 2;
								break;
							}
						}
					}
				}
				//ユーザーアイテム取得(ドロップ品を格納)
				try {
					if( userData.Contains("userItem") ) {
						IDictionary itemData = jsonData ["raidRewardGet"] ["userItem"];
						foreach (DictionaryEntry entry in itemData) {
							int tmpId = int.Parse (entry.Key.ToString ());
							if (MasterData.mstItem.ContainsKey (tmpId)) {
								if (UserData.trnUserItem.ContainsKey (tmpId)) {
									int count = int.Parse (jsonData ["raidRewardGet"] ["userItem"] [tmpId.ToString ()]["count"].ToString ());
									UserData.trnUserItem [tmpId].count = count;
								} else {
									UserData.trnUserItem [tmpId] = new TrnUserItem (jsonData ["raidRewardGet"] ["userItem"] [tmpId.ToString ()] );
								}
							}
						}
					}
				} catch (System.Exception e) {
				}
			}catch(System.Exception e){
			}
		}

		//検査中取得コールバック
		private void InspectionCheckCallBack( JsonData jsonData ) {
			// Each field is optional and overwrites ConnectData only when sent. zipFlg affects the
			// response_zip header of clients created afterwards.
			IDictionary dataUrl = jsonData ["getUrl"];
			if( dataUrl.Contains("urlApp") ) {
				ConnectData.urlApp = jsonData ["getUrl"]["urlApp"].ToString();
			}
			if( dataUrl.Contains("urlWebView") ) {
				ConnectData.urlWebView = jsonData ["getUrl"]["urlWebView"].ToString();
			}
			if( dataUrl.Contains("urlResource") ) {
				ConnectData.urlResource = jsonData ["getUrl"]["urlResource"].ToString();
			}
			if( dataUrl.Contains("urlStore") ) {
				ConnectData.urlStore = jsonData ["getUrl"]["urlStore"].ToString();
			}
			if( dataUrl.Contains("reviewFlg") ) {
				ConnectData.reviewFlg = int.Parse(jsonData ["getUrl"]["reviewFlg"].ToString());
			}
			if( dataUrl.Contains("friendInviteActive") ) {
				ConnectData.friendInvitesDrawFlg = int.Parse(jsonData ["getUrl"]["friendInviteActive"].ToString());
			}
			if( dataUrl.Contains("serialInputActive") ) {
				ConnectData.serialCodeDrawFlg = int.Parse(jsonData ["getUrl"]["serialInputActive"].ToString());
			}
			if( dataUrl.Contains("zipFlg") ) {
				ConnectData.zipFlg = int.Parse(jsonData ["getUrl"]["zipFlg"].ToString());
			}
			//レビュー時はチュートリアルしない
			if (ConnectData.REVIEW == ConnectData.reviewFlg) {
				// When the received flag equals the constant in ConnectData, the debug tutorial
				// flag is turned off.
				DebugTutorial.TutorialFlag = false;
			}

		}

		//バス外装変更コールバック
		private void BusExteriorChangeCallBack( JsonData jsonData ) {
			//外装(バス絵柄)変更のみ実行
			IDictionary data = jsonData ["busExteriorChange"];
			// trnUserBus is viewed as a non-generic IDictionary so its entries can be walked as
			// DictionaryEntry. For each bus in the reply, every owned bus whose id field matches
			// gets the new exteriorFlg.
			IDictionary userBusData = UserData.trnUserBus;
			if( data.Contains("userBus") ) {
				for(int i = 0; i < jsonData["busExteriorChange"]["userBus"].Count; i++) {
					foreach (DictionaryEntry wk in userBusData) {		//UserData.trnUserBus:TrnUserBus
						var wkStrId = wk.Key.ToString ();		//UserData.trnUserBus:keyのid
						int wkIntId = int.Parse(wkStrId);		//UserData.trnUserBus:keyのidをint化
						
						if (UserData.trnUserBus[wkIntId].id == int.Parse (jsonData["busExteriorChange"]["userBus"][i]["id"].ToString ())) {
							UserData.trnUserBus[wkIntId].ExteriorFlg = int.Parse (jsonData ["busExteriorChange"] ["userBus"] [i]["exteriorFlg"].ToString ());
						}
					}
				}
			}
		}
		
		//レイドリスト更新
		private void RaidUpdate(JsonData jsonData) 
		{
			// The raid list is cleared first, so a reply without userRaidList leaves it empty.
			UserData.trnRaidList.Clear ();
			IDictionary data = jsonData ["raidList"];
			if( data.Contains("userRaidList") ) {
				for(int i = 0; i < jsonData["raidList"]["userRaidList"].Count; i++){
					UserData.trnRaidList.Add(new TrnRaidList(jsonData["raidList"]["userRaidList"][i]));
				}
			}
		}

		/// <summary>
		/// ストーリー開放状況チェック
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		private void StoryProgressCallBack(JsonData jsonData) 
		{
			// Replaces the stored story progress with this reply.
			UserData.storyShowProgress = new StoryShowProgress(jsonData["storyShowProgress"]);
		}
		
		/// <summary>
		/// チュートリアル更新コールバック
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		private void ProgressUpdateCallBack(JsonData jsonData) 
		{
			// Owned characters are replaced as a whole when userCharacter is present, and left as
			// they were when it is absent.
			IDictionary data = jsonData ["tutorial"];
			
			//プレイヤーキャラクターデータ
			if( data.Contains("userCharacter") ) {
				UserData.trnUserCharacter.Clear ();
				IDictionary tmpCharData = jsonData["tutorial"]["userCharacter"];
				foreach (DictionaryEntry entry in tmpCharData) {
					string tmpId = entry.Key.ToString ();
					UserData.trnUserCharacter [int.Parse (tmpId)] = new TrnUserCharacter (jsonData ["tutorial"] ["userCharacter"] [tmpId]);
				}
			}
		}

		/// <summary>
		/// 通信後にミッションクリアデータが無いかを確認
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		private void checkMissionClearData(JsonData jsonData){
			
			//雛形のオブジェクト
			IDictionary data = jsonData;
			//ミッションクリアデータ
			if( data.Contains("clearMission") ) {
				// Creates the MissionClearDraw object from its prefab, with no parent, and calls
				// init only when none exists. Both paths then look it up by name again and pass it
				// the clearMission data.
				GameObject tmpMissionClearDraw;
				
				if( !GameObject.Find("MissionClearDraw") ) {
					GameObject prefab = Resources.Load<GameObject>("Common/MissionClearDraw/MissionClearDraw");
					tmpMissionClearDraw = NGUITools.AddChild(null, prefab);
					tmpMissionClearDraw.name = "MissionClearDraw";
					tmpMissionClearDraw.GetComponent<MissionClearDraw>().init();
				}
				
				tmpMissionClearDraw = GameObject.Find ("MissionClearDraw").gameObject;
				tmpMissionClearDraw.GetComponent<MissionClearDraw>().setJsonData(jsonData ["clearMission"]);
			}
		}

		/// <summary>
		/// ゲーム開始ボーナス引き先鞄を選択するコールバックメソッド
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		private void SelectBoxLoginCallBack(JsonData jsonData){
			// Replaces the stored selection with the loginBonus object of the reply.
			UserData.selectBoxLoginBonus = new SelectBoxLoginBonus(jsonData ["loginBonus"]);
		}

		//レベルリセットコールバック
		private void LevelupResetCallBack(JsonData jsonData){
			
			// When present, quest progress and cleared difficulties are replaced as a whole rather
			// than merged, unlike battleResultCallBack.
			IDictionary data = jsonData ["levelupReset"];
			//プレイヤークエストデータ
			if( data.Contains("userMap")) {
				UserData.trnUserQuest.Clear ();
				IDictionary charData = jsonData ["levelupReset"] ["userMap"];
				foreach (DictionaryEntry entry in charData) {
					string base_id = entry.Key.ToString ();
					var id = int.Parse(jsonData["levelupReset"]["userMap"][base_id]["id"].ToString());
					UserData.trnUserQuest [int.Parse (base_id)] = new TrnUserQuest (jsonData ["levelupReset"] ["userMap"] [base_id]["areaInfo"],id);
				}
			}

			//クリアしたクエストデータ
			if( data.Contains("userClearQuestDifficulty") ) {
				UserData.trnUserClearQuestDifficulty.Clear();
				IDictionary charData = jsonData["levelupReset"]["userClearQuestDifficulty"];
				foreach (DictionaryEntry entry in charData) {
					string mapId = entry.Key.ToString ();
					
					UserData.trnUserClearQuestDifficulty[int.Parse(mapId)] = new Dictionary<int, Dictionary<int, TrnUserClearQuestDifficulty>>();
					
					foreach (DictionaryEntry entry2 in entry.Value as IDictionary) {
						
						string areaId = entry2.Key.ToString ();
						
						UserData.trnUserClearQuestDifficulty[int.Parse(mapId)][int.Parse(areaId)] = new Dictionary<int, TrnUserClearQuestDifficulty>();
						foreach (DictionaryEntry entry3 in entry2.Value as IDictionary) {
							
							string questId = entry3.Key.ToString ();
							
							UserData.trnUserClearQuestDifficulty[int.Parse(mapId)][int.Parse(areaId)][int.Parse(questId)] = new TrnUserClearQuestDifficulty(jsonData["levelupReset"]["userClearQuestDifficulty"][mapId][areaId][questId]);
						}
					}
				}
			}
		}
	}
}
