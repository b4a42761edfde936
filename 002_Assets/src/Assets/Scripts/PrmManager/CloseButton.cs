/*
 * Closes the popup that owns this button when a press is released without a drag-out, hides the
 * shared web view, then plays either a character voice or the close sound depending on
 * GameSettings.FastInfo, which it then clears. Update counts _onPressCounter down each frame, and
 * OnPress ignores every event while it is above zero.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour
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
			if(GameSettings.FastInfo){
				string choiceAudioId = string.Empty;
				int nowPage = UserData.trnUserBasic.activeDeckNo;
				// The voice belongs to the first id in the active deck's comma-separated list,
				// looked up as a user character id.
				string[] test = UserData.trnUserDeck[nowPage].characterIdList.Split( ',' );
				int CharaId = int.Parse(test[0]);
				int nowCharadMstId = UserData.trnUserCharacter[CharaId].mstId;
				// For example, mstId 12 gives "0012_0010", because {0:0000} pads the number to
				// four digits.
				choiceAudioId = string.Format("{0:0000}",nowCharadMstId) + "_0010";
				SoundSwitchManager.playVoicePut(choiceAudioId);
				PlayerPrefs.SetInt("HOME_CHARA_VOICE",nowCharadMstId);
			}else{
				SoundSwitchManager.playSE (SoundManager.SE.CLOSE);
			}
			GameSettings.FastInfo = false;
        }
    } 
    
    
    void OnDragOut ()
    {
        _isDragOut = true;
    }
}
