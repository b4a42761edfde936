/*
 * Tap target that advances the tutorial: a release after a press, with no drag out, calls
 * nextTutorial on the TutorialManager of its parent. The layer is forced to UI both in Start and
 * on each OnEnable. Presses are debounced with a counter that Update counts down.
 */
using UnityEngine;

/// <summary>
/// タップされたときにチュートリアルを進める挙動。
/// </summary>
public class TutorialTapped : MonoBehaviour {

    private const int LAYER_UI = 5;

	// マウスが乗った判定
	private bool _isDragOut;

	// タブ
	private int _senarioNo;
	//マネージャー
	private TutorialManager _manager;

	private int _onPressCounter = 0;

	// 関数

	void Start () {

		this._isDragOut = false;

		// Requires the direct parent to carry a TutorialManager.
		this._manager = ((GameObject)transform.parent.gameObject).GetComponent<TutorialManager>();

		gameObject.layer = LAYER_UI;
	}

	void OnEnable() {
        // スクリプトが呼ばれたときにも、配置されているレイヤーによっては
        // OnPress を呼んでもらえない現象があるので、強制的にUIレイヤーにする
        Debug.Log("on enable レイヤー変更前:" + gameObject.layer);
        gameObject.layer = LAYER_UI;
        Debug.Log("on enable レイヤー変更後:" + gameObject.layer);
	}

    void Update ()
    {
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }


	/// <summary>
	/// 押した時
	/// </summary>
	void OnPress( bool isDown ) {

		if(0 < _onPressCounter){
			return;
		}
		// Presses and releases are ignored until Update counts this back to zero.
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
			
			Debug.Log("チュートリアル　nextTutorial!!");
			this._manager.nextTutorial();

		}
	}

	/// <summary>
	/// ドラッグアウト
	/// </summary>
	void OnDragOut() {

		this._isDragOut = true;
	}


}
