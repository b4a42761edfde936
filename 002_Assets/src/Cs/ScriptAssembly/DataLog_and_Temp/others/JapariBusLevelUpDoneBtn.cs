/*
 * Runs the final build-up confirmation: a tap release starts loading two Spine assets (the bus and
 * a caption) and posts the build-up request to the server at the same time. Update waits until
 * both loads have reported and the request has succeeded, in any order. It then hides the popup
 * and panels, refreshes the bus data and plays the animations. When the bus animation completes,
 * animEnd removes the spawned objects and restores the hidden UI.
 */
using UnityEngine;
using System;

public class JapariBusLevelUpDoneBtn : MonoBehaviour
{

    /// <summary>
    /// バスを表示しているレイヤー番号
    /// </summary>
    int _spineLayer = 9;
    /// <summary>
    /// テロップを表示しているレイヤー番号
    /// </summary>
    int _effectLayer = 10;

    /// <summary>
    /// ドラッグアウトしているかの判定
    /// </summary>
    bool _isDragOut;
    /// <summary>
    /// 登録するバス
    /// </summary>
    GameObject buildUpBus;
    /// <summary>
    /// ロードできたバス
    /// </summary>
    GameObject callBackBus;
    /// <summary>
    /// バスをロードできたか
    /// </summary>
    bool _isLoadBus;

    /// <summary>
    /// 登録するテロップ
    /// </summary>
    GameObject buildUpTelop;
    /// <summary>
    /// ロードできたテロップ
    /// </summary>
    GameObject callBackTelop;
    /// <summary>
    /// テロップをロードできたか
    /// </summary>
    bool _isLoadTelop;

    int _nextLevel;

	bool _isStartBuildUpAnim;

    /// <summary>
    /// ボタンを押してから、ボタンが押せるようになるまでのカウンター変数
    /// </summary>
    int _onPressCounter;



    void Start()
    {
        _isDragOut = false;

        // The button starts untouchable; OnPress receives no touches until this collider is
        // enabled again.
        GetComponent<BoxCollider>().enabled = false;
        Sprite sp = (Sprite)Resources.Load("Common/Button/btn_large_1", typeof(Sprite));
        gameObject.GetComponent<UI2DSprite>().sprite2D = sp;

        _isLoadBus = false;
        _isLoadTelop = false;
		_isStartBuildUpAnim = false;
    }

    void Update()
    {
        //ボタンを押せないカウンター変数が0より大きい場合
        if (0 < _onPressCounter)
        {
            //ボタンを押せないカウンター変数を減らす。
            _onPressCounter--;
        }

		// All three flags are set from callbacks that may arrive in any order. Polling here starts
		// the sequence on the first frame all of them are true, and clearing _isStartBuildUpAnim
		// makes it run once per request.
		if( _isLoadBus && _isLoadTelop && _isStartBuildUpAnim)
		{
			_isStartBuildUpAnim = false;

			//リストのポップアップを非表示
			GameObject.Find ( "BuildUpPopUp").transform.FindChild( "PopUp").gameObject.SetActive( false);

			//バスデータの更新
			GameObject.Find ( "JapariBusControl").GetComponent<JapariBusControl>().setBusData();

			//ボタンを非表示
			GameObject.Find ( "UI Root/Panels").SetActive( false);

			//アニメ開始
			startBuildUpAnim();
		}
    }

    void OnPress(bool isDown)
    {
        //ボタンを押せないカウンター変数が0より大きい場合
        if (0 < _onPressCounter)
        {
            //この先の処理を通さずにここで処理を返します
            return;
        }

        //ボタンを押せないカウンター変数をセット
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            _isDragOut = false;
        }
        else	//指を離したとき
        {
            //ドラッグアウトしている場合
            if (_isDragOut)
            {
                return;
            }
            //ドラッグアウトしていない場合
            else
            {
                // This blocks a second release from sending another request before a new press.
                _isDragOut = true;

                SoundSwitchManager.playSE( SoundManager.SE.DONE);

                connectBusBuildUp();
            }
        }
    }

    /// <summary>
    /// ドラッグアウトしているか。
    /// </summary>
    void OnDragOut()
    {
        _isDragOut = true;
    }

	void connectBusBuildUp()
	{
		//バスロードを開始する
		getBusAnim();

		//サーバー接続
		WWWKit.WWWClient client = new WWWKit.WWWClient( this);
		//成功時のデリゲートを指定
		client.OnSuccess += delegate(){ _isStartBuildUpAnim = true;};

		client.AddData("parts_type", JapariBusBuildUpControl.SelectPartsID.ToString());
		// The level sent is whatever the popup's next-level label shows at release time.
		client.AddData("level", GameObject.Find ( "BuildUpPopUp/PopUp/NextLevel/Value/Label" ).GetComponent<UILabel>().text);
		client.postConnect( GameSettings.ApiType.BusBuildUp, true);
	}

	void startBuildUpAnim()
	{
		//読み込み完了フラグを下す
		_isLoadBus = false;
		// Both load flags are cleared so a later request must wait for fresh loads instead of
		// reusing these flags.
		_isLoadTelop = false;

		// Spine のインスタンスを生成
		if( callBackBus != null)
		{
			GameObject parentGO = GameObject.Find ( "BuildUpAnimRoot");
			// NGUITools.AddChild instantiates the loaded prefab under the root, which is why the
			// loaded original can be destroyed next.
			buildUpBus = NGUITools.AddChild(parentGO, callBackBus);
			//親のPrefabは削除してよい
			Destroy (callBackBus);
			//表示レイヤーを指定
			buildUpBus.layer = _spineLayer;
			//Z座標を設定し直し（1のままだと、レイヤーの設定が正しく行われない場合があるため）
			buildUpBus.transform.localPosition = new Vector3( 0, 0, -1);
			//大きさを設定する。
			buildUpBus.transform.localScale = new Vector3( 0.8f, 0.8f, 1f);
			// 処理対象となる SkeletonAnimation を取得
			SkeletonAnimation skeletonAnimation = buildUpBus.GetComponent<SkeletonAnimation> ();
			//	Spine のアニメーションを再生
			skeletonAnimation.AnimationName = "default";			
			//ループ設定
			skeletonAnimation.loop = false;
			//アニメーション終了を更新するように設定
			skeletonAnimation.state.Complete += animEnd;
		}
		else
		{
			Debug.LogError( "can't found the JapariBus unity3d file！！");
		}

		// Spine のインスタンスを生成
		if( callBackTelop != null)
		{
			// The caption gets no completion handler; it is removed when the bus animation ends.
			GameObject parentGO = GameObject.Find ( "TelopAnimRoot");
			buildUpTelop = NGUITools.AddChild(parentGO, callBackTelop);
			//親のPrefabは削除してよい
			Destroy (callBackTelop);
			//表示レイヤーを指定
			buildUpTelop.layer = _effectLayer;
			//Z座標を設定し直し（1のままだと、レイヤーの設定が正しく行われない場合があるため）
			buildUpTelop.transform.localPosition = new Vector3( 0, 0, -1);
			//大きさを設定する。
			buildUpTelop.transform.localScale = new Vector3( 0.8f, 0.8f, 1f);
			// 処理対象となる SkeletonAnimation を取得
			SkeletonAnimation skeletonAnimation = buildUpTelop.GetComponent<SkeletonAnimation> ();
			//	Spine のアニメーションを再生
			skeletonAnimation.AnimationName = "default";			
			//ループ設定
			skeletonAnimation.loop = false;
		}
		else
		{
			Debug.LogError( "can't found the JapariBus unity3d file！！");
		}

		//効果音の再生
		SoundSwitchManager.playSE( SoundManager.SE.BUS_LVUP);

		//3Dキャラのアニメーション開始
		GameObject.Find ( "CharacterAnimeControl").GetComponent<JapariBusCharaAnimeControl>().startAnimation();
	}
	
	//アニメーション終了時に呼ばれる
	void animEnd(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// アニメーション終了の通知を停止
		state.Complete -= animEnd;

		//バスデータを破棄
		NGUITools.Destroy ( buildUpBus);
		//テロップデータを破棄
		NGUITools.Destroy ( buildUpTelop);

		// FindChild from UI Root is used because GameObject.Find does not return inactive objects,
		// such as the Panels hidden in Update.
		GameObject.Find ( "UI Root").transform.FindChild ( "showBus").gameObject.SetActive( true);
		GameObject.Find ( "UI Root").transform.FindChild ( "Panels").gameObject.SetActive( true);

		GameObject.Find ( "CharacterAnimeControl").transform.FindChild ( "CharaAnime").gameObject.SetActive( false);
		GameObject.Find ( "CharacterAnimeControl").GetComponent<JapariBusCharaAnimeControl>().endAnimation();

		//戻るボタンを表示する。
		GameObject japariBusBackBtn = GameObject.Find ( "UI Root").transform.FindChild ( "BackBtn").gameObject;
		japariBusBackBtn.SetActive( true);
	}

	void getBusAnim()
	{
		// Each callback stores the loaded object and raises its flag; the two loads differ only in
		// the id passed, 1 for the bus and 2 for the caption.
		Action<GameObject> getBusAnimCallBack = 
			delegate(GameObject _bus) {
			callBackBus = _bus;
			_isLoadBus = true;
		};
		//バスロード
		ResourceManager.loadSpine( this, ResourceManager.FileTypeSpine.BUS, 1, getBusAnimCallBack);

		Action<GameObject> getTelopAnimCallBack = 
			delegate(GameObject _effect) {
			callBackTelop = _effect;
			_isLoadTelop = true;
		};
		//テロップロード
		ResourceManager.loadSpine( this, ResourceManager.FileTypeSpine.BUS,2, getTelopAnimCallBack);
	}
}
