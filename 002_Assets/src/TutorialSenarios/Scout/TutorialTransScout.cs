/*
 * Tutorial button that loads ScoutScene asynchronously when released without a drag out, unless
 * that scene is already loaded. Update counts down the press debounce and polls the load. When the
 * load is done, it moves the guide image left, increments the scenario number and advances the
 * tutorial once.
 */
using UnityEngine;

/// <summary>
/// スカウト画面へ遷移するボタンが押されたときの挙動。
/// </summary>
public class TutorialTransScout : MonoBehaviour {

	// マウスが乗った判定
	private bool _isDragOut;

	// タブ
	private int _senarioNo;

	private TutorialManager _manager;

	private TutorialImageManager _imageManager;
	//AsyncOperation
	private AsyncOperation _ao;


	private bool _isLoad		= false;

	private int _onPressCounter = 0;

	// 関数

	void Start () {

		this._isDragOut	= false;

		this._manager	= GameObject.Find("TutorialPanel").GetComponent<TutorialManager>();

		this._imageManager = GameObject.Find("TutorialPanel").GetComponent<TutorialImageManager>();
	}

	/// <summary>
	/// 押した時
	/// </summary>
	void OnPress( bool isDown ) {

		if(0 < _onPressCounter){
			return;
		}
		// Presses and releases are ignored until Update has counted this down to zero.
		_onPressCounter = GameSettings.TAP_COUNT;

		if( isDown == true )
		{
			// 押した時
			this._isDragOut = false;
		}else{
		
			if( this._isDragOut == true )
			{
				// ドラッグアウトしてる時はクリックが無い事になってる
				return;
			}
			if(Application.loadedLevelName != "ScoutScene" ){
				_ao	= Application.LoadLevelAsync( "ScoutScene" );

				_ao.priority = 0;

				//ロードが終わったかどうか
				_isLoad		= false;

			}
		}
	}

	/// <summary>
	/// ドラッグアウト
	/// </summary>
	void OnDragOut() {

		this._isDragOut = true;
	}
	
	void Update(){

		if(0 < _onPressCounter){
			_onPressCounter--;
		}

		// _isLoad turns true after the first completed check, so one load advances the tutorial
		// only once.
		if(_ao != null && _ao.isDone && !_isLoad){

			this._isLoad	= true;

			this._imageManager.SetParkGuideImage(TutorialData.guideIconPath, TutorialData.GuidePos.Left);

			//チュートリアルを次に移行させる
			TutorialData.SenarioNo++;

			this._manager.nextTutorial();

		}

	}

}
