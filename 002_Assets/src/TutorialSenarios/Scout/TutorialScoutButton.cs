/*
 * Stands in for the normal scout button during the scout tutorial. A release after a press, with
 * no drag out, opens a confirmation dialog. Choosing yes stores the current progress, sends
 * progress 300 through TutorialManager.progressConnect and disables the collider. On success the
 * gacha request is posted. When the gacha succeeds, the kira scout animation starts and the
 * callback from setCallBack is invoked. When it fails, the error is shown and, once confirmed, the
 * stored progress is sent back and the collider is enabled again. setCallBack must be called
 * before a gacha can succeed, because m_callback is invoked without a null check.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using WWWKit;

/// <summary>
/// チュートリアル用のスカウトボタン
/// </summary>
public class TutorialScoutButton : MonoBehaviour{
    /** マウスが上に乗っているか */
    private bool                m_isMouseOver;
    /** コールバック */
    private System.Action m_callback;

	/// <summary>
	/// Progress value saved before the update, so rollbackProgress can restore it.
	/// </summary>
	private int preProgressNo	= 0;
	
	//通信
	private WWWClient _connect;

	/// <summary>
	/// Set to GameSettings.TAP_COUNT on each accepted press and counted down once per frame in
	/// Update; presses and releases are ignored while it is positive, including the release of the
	/// same tap if it comes too soon.
	/// </summary>
	private int _onPressCounter = 0;

    //--------------------------------------------------------------
    // 関数
    //--------------------------------------------------------------
	void Start () {
	
		preProgressNo = 0;

        this.m_isMouseOver  = false;
	}

	void Update () {
		if(0 < _onPressCounter){
			_onPressCounter--;
		}
	}

    /// <summary>
    /// 押した時
    /// </summary>
	void OnPress( bool isDown ){

		if(0 < _onPressCounter){
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if(isDown){

			this.m_isMouseOver = true;

		}else{

			// m_isMouseOver is set on press and cleared by OnDragOut, so a release after dragging
			// off opens no dialog.
			if(this.m_isMouseOver){

				System.Action yesAction = delegate () {

					progressUpdate(300);

				};

				CommonDialog.OpenFromText( "キラキラを5個消費して\nキラキラスカウトを行いますか？", "はい", yesAction );
			}

		}

	}

	/// <summary>
	/// ドラッグアウト
	/// </summary>
	void OnDragOut(){

		this.m_isMouseOver = false;

	}
	
	/// <summary>
	/// スカウトの処理が成功した時のコールバックを設定
	/// </summary>
	public void setCallBack( System.Action callback ) {
		this.m_callback = callback;
	}

	/**
	 * 進捗の通信
	 */
	private void progressUpdate(int progressNo){

		// Read before progressConnect runs, so the value kept is the one from before the update.
		this.preProgressNo = UserData.trnUserBasic.tutorialProgress;

		TutorialManager manager = GameObject.Find("TutorialPanel").GetComponent<TutorialManager>();
		
		Action onSucceedAction = ()=>{

			this.connectGacha();

		};
		
		manager.progressConnect(progressNo,onSucceedAction);

		// Disabled right after the request to block repeat presses; only rollbackProgress enables
		// it again.
		this.gameObject.GetComponent< BoxCollider >().enabled = false;

	}

	/**
	 * 進捗を元に戻す通信
	 */
	private void rollbackProgress(){

		TutorialManager manager = GameObject.Find("TutorialPanel").GetComponent<TutorialManager>();

		manager.progressConnect(this.preProgressNo, ()=>{

			this.gameObject.GetComponent< BoxCollider >().enabled = true;

		});

	}
	
	/**
	 * ガチャ画面に移行する際のガチャ実行通信
	 */
	private void connectGacha() {

		// 接続
		this._connect = new WWWClient( this );

		// On success the scout animation is set up first and only then is the stored callback run.
		this._connect.OnSuccess +=  delegate() {

			this.startKiraGacha();

			// コールバック
			this.m_callback();

		};

		this._connect.OnNormalError += delegate( NormalError normalError ) {

			Action onYesAction	= ()=>{

				this.rollbackProgress();

			};

			CommonDialog.OpenFromText( normalError.ErrorMessage, "はい", onYesAction);

		};

		this._connect.OnError += delegate( Error error ) {

			Action onYesAction	= ()=>{

				this.rollbackProgress();

			};

			CommonDialog.OpenFromText( error.ErrorMessage, "はい", onYesAction);
		};

		// Gacha id and type are fixed at "1", and each request gets a fresh GUID token formatted
		// as 32 hex digits without hyphens.
		string gachaIDStr	= "1";
		string typeStr		= "1";
		string app_token	= System.Guid.NewGuid().ToString("N");

		this._connect.AddData( "gacha_id",	gachaIDStr);
		this._connect.AddData( "type",		typeStr);
		this._connect.AddData( "app_token",		app_token);

		//キラキラスカウト送信
		this._connect.postConnect( GameSettings.ApiType.Gacha , false );

	}

	/**
	 * キラキラスカウトを行い、カードの取得チュートリアルを開始する。
	 */
	private void startKiraGacha()
	{
	
		// The file's first line is the Spine path and its second a comma-separated list of
		// animation names. Each later line holds space-separated "name,weight" cells, so "a,3 b,1"
		// gives two entries, a with weight 3 and b with weight 1.
		string scoutParam = ResourceManager.loadSenarioScript( "scout/scout/kira_scout_param.txt" );

		
		string scoutSpinePath				= "";

		List<string> scoutAnimNames			= new List<string>();

		List<List<ScoutParam>> ScoutParamList = new List<List<ScoutParam>>();
		

		if (0 < scoutParam.Length)
		{
			// 行ごとに分割
			string[] data = scoutParam.Split('\n');

			// スパインのパス
			scoutSpinePath		= data[ 0 ];

			// アニメーション毎の描画順
			if (1 < data.Length && 0 < data[1].Length)
			{
				
				string[] animNames = data[ 1 ].Split( ',' );

				for ( int i = 0; animNames.Length > i; ++i )
				{

					scoutAnimNames.Add( animNames[ i ] );

				}

			}


			// With fewer than three lines this is zero or negative and the loop does not run.
			int lineCount = data.Length - 2;
			for (int i = 0; lineCount > i; i++)
			{
				//Line
				ScoutParamList.Add( new List<ScoutParam>() );

				// An empty line still adds an empty list, so list index i always matches file line
				// i + 2.
				if (data[i+2] == "") continue;

				string[] cell = data[i + 2].Split(' ');

				for (int j = 0; cell.Length > j; j++)
				{
					
					string[] weightAndPiece = cell[j].Split(',');
          
	               ScoutParam param;

                   param = new ScoutParam();

                   param.animationName = weightAndPiece[ 0 ];
                   param.weight        = int.Parse(weightAndPiece[ 1 ]);
                   

                   ScoutParamList[i].Add( param );
				}
			}
      
      
		}

		//アニメーション完了時のコールバック
		System.Action startCallBack																 = ()=>{
          
			// Runs when the scout animation completes: removes the connection's loading mask and
			// opens the ScoutGet panel with the parsed lists.
			this._connect.destroyLoadingMask();

         	GameObject KiraKiraScoutGetPanel															 = UnityEngine.GameObject.Find("UI Root/scout").transform.FindChild("ScoutGet").gameObject;

			KiraKiraScoutGetPanel.SetActive(true);

			//GO!!ガチャ結果
			KiraKiraScoutGetPanel.GetComponent< KiraKiraScoutCtrl >().init(0,ScoutSceneManager.gachaExec.limitBreakList,"ScoutResultScene",ScoutParamList);

		};


		//キラキラスカウトをセット
		SetKiraScout setScout																		 = UnityEngine.GameObject.Find("UI Root/scout").GetComponent<SetKiraScout>();
		// The completion callback is registered before setSpine starts the animation.
		setScout.setCompleteCallBack( startCallBack );
		setScout.setSpine( scoutSpinePath, scoutAnimNames );

	}
}
