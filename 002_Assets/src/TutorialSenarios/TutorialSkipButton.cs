/*
 * Debug-only button that ends the tutorial after confirmation. It sends TutorialData.TutorialEnd
 * through progressConnect, and on success destroys the shared tutorial panel and clears the static
 * reference to it.
 */
using System;
using UnityEngine;

/// <summary>
/// チュートリアルのスキップボタン
/// </summary>
public class TutorialSkipButton : MonoBehaviour
{
    /** ドラッグアウトしたかどうかのフラグ */
    private bool _isDragOut;

	/** 連打防止用カウンター */
	private int _onPressCounter = 0;
	
	void Start () {
        // デバッグビルドじゃない場合は削除
        if ( false == GameSettings.DEBUG_BUILD )
        {
            // Destroy takes effect at the end of the frame, so the rest of Start still runs in a
            // release build.
            UnityEngine.Object.Destroy( this.gameObject );
        }

        this._isDragOut = false;

        Sprite spr = Resources.Load< Sprite >( "Common/Button/btn_large_1" );

        gameObject.GetComponent< UI2DSprite >().sprite2D = spr;
	}
	
	void Update ()
	{
		if(0 < _onPressCounter){
			_onPressCounter--;
		}
	}
    
    void OnPress( Boolean isPressed )
    {
        if(0 < _onPressCounter){
			return;
		}
		// Presses and releases are ignored until Update counts this back to zero.
		_onPressCounter = GameSettings.TAP_COUNT;

        if ( true == isPressed )
        {
            this._isDragOut = false;
        }
        else
        {
			if( this._isDragOut == true )
			{
				return;
			}
			
            // はいを押した時
            Action yesAction = delegate()
            {
				connectTutorialEnd();

            };

            // The yes action is passed as the last argument, with null for the other button.
            CommonDialog.OpenFromText( "チュートリアルをスキップしますか？", "いいえ", "はい", null, yesAction );
       }
    }


	/// <summary>
	/// ドラッグアウト
	/// </summary>
	void OnDragOut() {

		this._isDragOut = true;
	}


	/// <summary>
	/// チュートリアル終了
	/// </summary>
	private void connectTutorialEnd(){

		Action onSucceedAction = ()=>{
			
			Destroy(TutorialManager._tutorialPanel);
			
			// Cleared after the destroy so later code sees no tutorial panel.
			TutorialManager._tutorialPanel = null;

		};
		
		GameObject tutorialObj		= GameObject.Find("TutorialPanel");
		
		tutorialObj.GetComponent<TutorialManager>().progressConnect(TutorialData.TutorialEnd ,onSucceedAction);

	}

}
