/*
 * Runs the tutorial flow across scenes. tutorialPanelGenerate creates one persistent panel from
 * Resources and remembers the first scene name; the panel's Start waits for that scene if one was
 * given, then adds a step manager component chosen from the saved progress. setSenarioData and
 * setEffectCallBack must supply the scenario table and callback before nextTutorial is called,
 * since each call reads _senarioData at TutorialData's SenarioNo and SerifNo, shows one guide line
 * and advances those counters. progressConnect stores and posts the progress, sends analytics on
 * success and, for the end value, also calls the Home API before its callback, which tutorialEnd
 * uses to restore the home button and destroy the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {

	/// <summary>
	/// チュートリアル進捗管理変数
	/// </summary>
	public static GameObject _tutorialPanel;

	/// <summary>
	/// Imageコントローラーのインスタンス
	/// </summary>
	private TutorialImageManager _imageManager;
	
	/// <summary>
	/// パートナーが持つ吹き出しのテキスト
	/// </summary>
	private UILabel _serif;

	/// <summary>
	/// Invoked by nextTutorial with an effect scenario's number or the number of a scenario whose
	/// lines have all been shown; it has to be set before either happens.
	/// </summary>
	private System.Action<int> _effectCallBack;

	/// <summary>
	/// Keyed by scenario number; setSenarioData replaces it with the caller's dictionary itself,
	/// not a copy.
	/// </summary>
	private Dictionary<int,SenarioControl> _senarioData = new Dictionary<int, SenarioControl>();

// Analyzerの参照
	private Analyzer _analyzer;

	// TutorialManagerの初期化で使うシーン名取得
	private static string _activeSceneName;

	private static bool _panelActive;

	/// <summary>
	/// TutorialManager初期化
	/// </summary>
	/// <param name="activeSceneName">最初から入っていたシーン</param>
	public static void tutorialPanelGenerate(string activeSceneName = ""){
		// ゲームプレイ履歴を参照し、全てのチュートリアルを終了しているなら処理しない
		if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd) {
			return;
		}

		// _tutorialPanelの参照が無いなら再生成
		if (!_tutorialPanel) {
			// The panel is created once, survives scene loads, and keeps the scene name only from
			// this first call; later calls just reactivate it, and Start does not run again on
			// reactivation.
			_tutorialPanel = Instantiate (Resources.Load ("Tutorial/TutorialPanel")) as GameObject;
			_tutorialPanel.name = "TutorialPanel";
			DontDestroyOnLoad (_tutorialPanel);
			_activeSceneName = activeSceneName;
		} else {
			// 参照があるならactiveにしてチュートリアルチェックへ ※ゲームから抜けた時にpanelをactive=falseしてある
			_tutorialPanel.GetComponent<TutorialManager>().setPanelActive(true);
		}
	}

	// Use this for initialization
	void Start () {
		// ボタン判定を無くすためMaskのactiveを最初にfalseにしておく
		GameObject imageView = GameObject.Find ("TutorialPanel/TutorialMask");

		// シーンインディレクター経由でもない場合は同期処理へ
		if( _activeSceneName != string.Empty ){
			// activeでパーク隠す
			System.Action loadComp = () => {
				imageView.SetActive (true);
				int progressNo = UserData.trnUserBasic.tutorialProgress;
				setTutorialScript (progressNo);

			};

			// With a scene name the mask stays hidden and setup waits in isLoadComplete until that
			// scene has loaded; with the default empty name setup runs at once.
			imageView.SetActive (false);
			StartCoroutine( isLoadComplete( _activeSceneName, loadComp ) );

		} else {
			int progressNo = UserData.trnUserBasic.tutorialProgress;
			setTutorialScript (progressNo);
			imageView.SetActive (true);
		}


		// _imageManager取得
		 _imageManager = _tutorialPanel.GetComponent<TutorialImageManager>();

		// パートナーが持つ吹き出しのtextを取得
		_serif = imageView.transform.FindChild("ParkGuide/Balloon/Label").GetComponent<UILabel>();


		//チュートリアルシーンが呼ばれたときに現在のシーンナンバーとシリフナンバーを初期化
		TutorialData.SenarioNo = 1;
		TutorialData.SerifNo = 0;


		// _analyzer stays null when no object named Analyzer exists, and setAnalyzer then sends
		// nothing.
		if(GameObject.Find("Analyzer")){
			_analyzer = GameObject.Find("Analyzer").GetComponent<Analyzer>();
		}

	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// 進捗状況によってセリフシナリオを切り替えるための関数
	/// </summary>
	/// <param name="progressNo">Progress no.</param>
	private void setTutorialScript(int progressNo){
		Debug.Log ("チュートリアル progress no:" + progressNo);
		// The stored int is cast to the enum; a value without a case adds no manager.
		switch ((TutorialData.TutorialProgress)progressNo) {
		//バトルチュートリアル
		case TutorialData.TutorialProgress.QuestTutorial:
			_tutorialPanel.AddComponent<TutorialBattleManager>();
			break;

		//誘拐チュートリアル
		case TutorialData.TutorialProgress.ScoutTutorial:
			_tutorialPanel.AddComponent<TutorialScoutManager>();
			break;

		//編成チュートリアル
		case TutorialData.TutorialProgress.PartyTutorial:
			_tutorialPanel.AddComponent<TutorialPartyManager>();
			break;

		//リーダー変更後のバトル
		case TutorialData.TutorialProgress.QuestTutorial_2:
			_tutorialPanel.AddComponent<TutorialQuestManager>();
			break;

		//強化チュートリアル
		case TutorialData.TutorialProgress.BuildupTutorial:
			_tutorialPanel.AddComponent<TutorialBuildupManager>();
			break;

		//プレゼントボックスチュートリアル
		//強化選択画面から進むチュートリアルに合わせて_senariNo=14を制限
		case TutorialData.TutorialProgress.PresentBoxTutorial:
			TutorialData.SenarioNo = 14;
			_tutorialPanel.AddComponent<TutorialBuildupManager>();
			break;
		}
	}

	/// <summary>
	/// Holds one callback; a later call replaces it.
	/// </summary>
	public void setEffectCallBack (System.Action<int> callBack){
		_effectCallBack = callBack;
	}
	
	/* チュートリアルシナリオ Setting ###############################################################*/
	public void setSenarioData(Dictionary<int,SenarioControl> data){
		Debug.Log ("--- set senario data!! ---");
		_senarioData.Clear ();
		// The dictionary is kept by reference, so later changes the caller makes to it are seen
		// here.
		_senarioData = data;
	}


	/* チュートリアル進行プロセス SenarioNo ###############################################################*/

	/// <summary>
	/// パーク画像と吹き出しメッセージの進行
	/// </summary>
	public void nextTutorial(){
		// Each call shows one line and advances SerifNo; after the last line SenarioNo advances,
		// SerifNo resets and the callback gets the old number. E.g. a scenario with 3 lines at
		// SerifNo 2 shows the third, SerifNo becomes 3, 3 <= 3, so SenarioNo moves on. A missing
		// key throws KeyNotFoundException.
		int senarioNo = TutorialData.SenarioNo;
		int serifNo = TutorialData.SerifNo;
		Debug.Log ("--- senarioNo ---" + senarioNo);
		Debug.Log ("--- serifNo ---" + serifNo);
		Debug.Log ("--- _senarioData ---" + _senarioData);

		//エフェクト系の場合はエフェクト呼び出しスルー
		if(_senarioData[senarioNo]._effect){
			// An effect scenario shows no line, and nothing here advances SenarioNo for it.
			TutorialData.SerifNo = 0;
			_effectCallBack (senarioNo);
		}

		//シリフの表示
		else{
 			_imageManager.ParkGuideState = true;
			_imageManager.TutorialMaskState = true;
			// A line without the [000000] tag is drawn black, one containing it white.
			if(-1 == _senarioData[senarioNo]._serif[serifNo].IndexOf("[000000]")){
				_serif.color = Color.black;
			}
			else{
				_serif.color = Color.white;
			}
			_serif.text = _senarioData[senarioNo]._serif[serifNo];
			//ボイスファイルが存在するならば
			if(0 < _senarioData[senarioNo]._voice.Length){
				Debug.Log ("sound play!!");
				SoundSwitchManager.playVoicePut( _senarioData[senarioNo]._voice[serifNo]);
			}


			TutorialData.SerifNo++;
			//指定のシナリオ内の長さを超えていた場合は、例外処理を避けるために、シナリオ内の最後まで戻す
			if(_senarioData[senarioNo]._serif.Length <= TutorialData.SerifNo){
				Debug.Log("台詞終了 SenarioNoをインクリメント");
 				TutorialData.SenarioNo ++;

				// 放置すると例外になるのでリセットしておく
				TutorialData.SerifNo = 0;

				_effectCallBack (senarioNo);
			}
		}
	}

	/// <summary>
	/// チュートリアル終了時の処理
	/// </summary>
	public void tutorialEnd(){
		// This cleanup runs only after the end progress has been posted and, because that value
		// makes isNextMypage true, the Home request has also succeeded.
		System.Action startAct = () => {
			/* ステータスボタンを元に戻す ###################################*/
			Debug.Log (" **** マイページ通信");
			GameObject homeButton = GameObject.Find ("HomeButton2");
			GameObject uiButtons = GameObject.Find ("UI Root/Buttons");
			_imageManager.returnParent (uiButtons, homeButton);
			//デプスが下がっていたのでもとに戻して上げる
			homeButton.GetComponent<UI2DSprite> ().depth = 0;
			
			//ボタンのサイズをuiのボタンの画像の大きさに合わせる
			Sprite sp = homeButton.GetComponent<UI2DSprite> ().sprite2D;
			Vector3 size = sp.bounds.size;
			homeButton.AddComponent<BoxCollider> ().size = size;
			
			//画像を有効化
			homeButton.GetComponent<UIButton> ().defaultColor = Color.white;
			// Once the button is restored, the object carrying this component, the tutorial panel,
			// is destroyed.
			homeButton.GetComponent<UI2DSprite> ().color = Color.white;
			
			/* guide表示の解除 ############################################*/
			Destroy(this.gameObject);
			return;
		};
		
		progressConnect(TutorialData.TutorialEnd, startAct);
	}

	public System.Collections.IEnumerator isLoadComplete(string nextSceneName, System.Action cb){
		while (true ){
			// Polls once per frame until both Unity's loaded level name and
			// SceneTransitionManager's record match; if they never do, the coroutine never ends
			// and cb never runs.
			if(Application.loadedLevelName == nextSceneName && SceneTransitionManager._loadedSceneName == nextSceneName){
				break;
			}
			yield return null;
		}

		cb.Invoke ();
	}

	/// <summary>
	/// ゲームオブジェクトをnameから未所持か判定 特定ゲームオブジェクトが生成されているかチェック時に使用
	/// </summary>
	/// <returns>The with name.</returns>
	/// <param name="goName">Go name.</param>
	public IEnumerator findObjectWithName(string goName, System.Action<GameObject>cb){
		// GameObject.Find matches only active objects, so an inactive object with that name keeps
		// this waiting.
		while (true) {
			if ( GameObject.Find ( goName)){
				break;
			}
			yield return null;
		}

		cb.Invoke ( GameObject.Find (goName));
	}

	/// <summary>
	/// ゲームオブジェクトをnameから未所持か判定 特定ゲームオブジェクトが生成されているかチェック時に使用
	/// </summary>
	/// <returns>The with name.</returns>
	/// <param name="goName">Go name.</param>
	public IEnumerator isNotFoundGameObject(string goName, System.Action cb){
		// cb runs on the first frame with no active object of that name, which can be the very
		// first check.
		while (true) {
			if ( !GameObject.Find ( goName)){
				break;
			}
			yield return null;
		}
		cb.Invoke ();
	}

	/// <summary>
	/// ゲームオブジェクトをTagから未所持か判定 特定ゲームオブジェクトが生成されているかチェック時に使用
	/// タグが指定されていない場合は例外を吐くらしいのでその時はisNotFoundGameObjectを使用
	/// </summary>
	/// <returns>The with name.</returns>
	/// <param name="goName">Go name.</param>
	public IEnumerator findObjectWithTag(string tagName, System.Action cb){
		// Same polling by tag; cb receives no object.
		while (true) {
			if ( GameObject.FindWithTag ( tagName)){
				break;
			}
			yield return null;
		}
		
		cb.Invoke ();
	}

	/// <summary>
	/// チュートリアル進捗をマイページから接続し更新する
	/// </summary>
	public void progressConnect( int progressNo, System.Action callback = null){

		// ゲームプレイ履歴内のtutorialProgressを更新。config/api.xmlのer_missで使用しているuserData.trnUserBasic.tutorialProgressを更新するタイミング
		UserData.trnUserBasic.tutorialProgress = progressNo;

		//全チュートリアル終了時以外遷移させない
		bool isNotStory = true;
		// The local progress is already set above, before the request and regardless of its
		// outcome; isNotStory is false only for the end value and is passed as postConnect's
		// second argument.
		if (isNextMypage (progressNo)) {
			isNotStory = false;
		}
		
		//URLフラグ
		WWWKit.WWWClient request = new WWWKit.WWWClient (this);
		//XMLフラグ
		request.OnSuccess += () => {

			//googleanalyticsへ送信
			setAnalyzer(progressNo);

			//次がmypageならば通信を行う
			if ( isNextMypage (progressNo)) {
				// For the end value the Home request must also succeed before callback runs; for
				// any other value it runs right after the analytics step.
				System.Action startAct = () => {
					if( callback != null ) {
						callback.Invoke();
					}
				};
				
				connectMypage ( startAct);

			} else {
				if( callback != null ) {
					callback.Invoke();
				}
			}
		};
		
		// チュートリアル進捗設定
		request.AddData( "tutorial_step", progressNo.ToString());
		request.postConnect( GameSettings.ApiType.ProgressUpdate, isNotStory);
	}

	private bool isNextMypage(int progressNo){
		// チュートリアル進捗終了の場合の処理
		if (progressNo == TutorialData.TutorialEnd) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// TutorialManagerから進行状態を送る
	/// </summary>
	/// <param name="progressNo">進行状態ナンバー</param>
	private void setAnalyzer(int progressNo){
		// Without an Analyzer nothing is sent. 100 only logs; 200 to 600 and 9999 send tutorial_3
		// to tutorial_8; other values do nothing.
		if (null == _analyzer) {
			return;
		}

		//進捗ナンバーから一致するものを参照
		switch (progressNo) {
			case 100:
				Debug.Log ("[setAnalyzer] QuestTutorial:" + progressNo);
			break;
			
			case 200:
				Debug.Log ("[setAnalyzer] ScoutTutorial:" + progressNo);
				_analyzer.sendEventForPartyTrack ("tutorial_3");
			break;
			
			case 300:
				Debug.Log ("[setAnalyzer] PartyTutorial:" + progressNo);
				_analyzer.sendEventForPartyTrack ("tutorial_4");
			break;
			
			case 400:
				Debug.Log ("[setAnalyzer] QuestTutorial_2:" + progressNo);
				_analyzer.sendEventForPartyTrack ("tutorial_5");
			break;
			
			case 500:
				Debug.Log ("[setAnalyzer] BuildupTutorial:" + progressNo);
				_analyzer.sendEventForPartyTrack ("tutorial_6");
			break;
			
			case 600:
				Debug.Log ("[setAnalyzer] PresentBoxTutorial:" + progressNo);
				_analyzer.sendEventForPartyTrack ("tutorial_7");
			break;
			
			case 9999:
				Debug.Log ("[setAnalyzer] TutorialEnd:" + progressNo);
				_analyzer.sendEventForPartyTrack ("tutorial_8");
			break;
		}
	}

	/// <summary>
	///	Homeに戻っている想定でHOMEx2回で通信更新する
	/// </summary>
	/// <param name="callback">callback.</param>
	private void connectMypage(System.Action callback = null){
		// 通信処理
		WWWKit.WWWClient request = new WWWKit.WWWClient (this);
		
		request.OnSuccess += () => {
			if( callback != null ) {
				callback.Invoke();
			}
		};
		
		// The callback is attached to both success and the login bonus hook, so either outcome
		// runs it.
		request.loginBonusCallBack = () => {
			if( callback != null ) {
				callback.Invoke();
			}
		};
		
		request.postConnect( GameSettings.ApiType.Home, true);
	}


	/// <summary>
	/// チュートリアルバトル開始テンプレート
	/// </summary>
	public void tutorialBattleStart(){
		// fromチュートリアルバトル1

		// バトル開始処理
		WWWKit.WWWClient request = new WWWKit.WWWClient (this);
		
		//通信準備完了時
		request.OnSuccess += () => {
			// On success the quest manager is swapped for the battle manager, whose init runs
			// right away before the scene change.
			Destroy (_tutorialPanel.GetComponent<TutorialQuestManager>());
			
			var battleMgr = _tutorialPanel.AddComponent<TutorialBattle1Manager>();
			battleMgr.init(); //　通信を行うので準備が間に合わない場合がある。AddComponentにinitして終わった後に通信する
			
			//出陣パーティの設定
			BattleManager.setTutorialParam(1, 1);

			// The panel is hidden before the story scene loads; tutorialPanelGenerate reactivates
			// it when called while the panel still exists.
			setPanelActive(false);
			SceneStart.setAdvData (3, 0, "LoadingScene", SceneStart.advType.SAMPLE_PROLOGUE);
			SceneTransitionManager.LoadLevel("StoryScene", true, true, true);
		};
		
		// 送信するパラメータの用意
		string guidStr = System.Guid.NewGuid().ToString("N");
		
		request.AddData( "pt_no","1");							// 出撃させているパーティナンバー
		request.AddData( "map_id","1");							// 現在のマップナンバー
		request.AddData( "area_id","1");						// マップエリアナンバー
		request.AddData( "raid_id","0");						// レイドID
		request.AddData( "quest_id","10001");					// クエストナンバー
		request.AddData( "character_id", "0");					// 選択ユーザーキャラクターID
		request.AddData( "supporter_id",AreaMapPopupControl.selectSupporterId.ToString());	// サポーターナンバー
		request.AddData( "difficulty","1");						// 【連携】クエスト難易度（クエストから始めた場合はなし）
		// A fresh GUID in N format, 32 hex digits without hyphens, is sent as app_token on each
		// call.
		request.AddData( "app_token", guidStr);					// アプリトークン
		
		// rankingは送ってない 使用不明なため
		
		//飛ばされるパラメータをセットしておく
		ConnectData.StartQuestRequest = new StartQuestRequest( 1, 1, 1, 10001, 0, AreaMapPopupControl.selectSupporterId.ToString(), 1 );
		
		//通信失敗時
		request.OnNormalError += ( normalError) => {
			// API異常
			CommonDialog.OpenFromText( normalError.ErrorMessage, "閉じる"); 
		};

		//通信失敗時
		request.OnError += ( error) => {

			// 共通で実行する処理
			error.CancelAutoExecution = true;
			CommonDialog.OpenFromText( WWWKit.WWWClient.ERROR_TEMP_TEXT, "閉じる"); 
		};
		
		request.postConnect( GameSettings.ApiType.QuestStart, true);
	}
	

	/// <summary>
	/// TutorialPanelを制御する場所
	/// </summary>
	/// <value><c>true</c> if panel active; otherwise, <c>false</c>.</value>
	public void setPanelActive(bool active){
		// Acts on this component's own object, while PanelActive acts on the static panel; they
		// are the same object when this runs on the panel.
		gameObject.SetActive (active);
	}

	/// <summary>
	/// TutorialPanelを制御する場所 プロパティ
	/// </summary>
	/// <value><c>true</c> if panel active; otherwise, <c>false</c>.</value>
	public static bool PanelActive{
		// Both accessors need _tutorialPanel to exist and throw before tutorialPanelGenerate has
		// created it or after it has been destroyed.
		set{ _tutorialPanel.SetActive (value); }
		get{ return _tutorialPanel.activeSelf; }
	}

	/// <summary>
	/// TutorialPanelを返す
	/// </summary>
	/// <returns>The tutorial panel.</returns>
	public static GameObject getTutorialPanel(){
		// Returns the static reference, which compares as null before creation and after
		// tutorialEnd destroys the panel.
		return _tutorialPanel;
	}

}
