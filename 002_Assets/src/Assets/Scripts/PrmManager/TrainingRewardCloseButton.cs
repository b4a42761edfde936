/*
 * Removes the parent popup, hides the shared web view and plays the close sound when a press ends
 * without a drag-out. Each accepted event starts a countdown from GameSettings.TAP_COUNT frames,
 * and OnPress ignores any event, including a release, while it runs.
 */
using UnityEngine;

public class TrainingRewardCloseButton : MonoBehaviour
{
    
    private bool _isDragOut;


    private int _onPressCounter;


    void Start ()
    {
        _isDragOut = false;
    }
    

    void Update ()
    {
        if (0 < _onPressCounter)
            _onPressCounter--;
    }


    void OnPress (bool isDown)
    {
        if (0 < _onPressCounter)
            return;

        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            _isDragOut = false;
        }
        else if (false == _isDragOut)
        {
            _isDragOut = true;

            Destroy(gameObject.transform.parent.gameObject);
			WebVieData.webViewManager.hideWebView ();
	        SoundSwitchManager.playSE (SoundManager.SE.CLOSE);
        }
    } 
    
    
    void OnDragOut ()
    {
        _isDragOut = true;
    }
}
