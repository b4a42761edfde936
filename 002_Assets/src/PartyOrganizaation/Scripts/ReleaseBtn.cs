/*
 * Disband-party button. An accepted release opens a no/yes dialog, and yes calls
 * PartySceneManager.partyRelease. Both answers destroy _mask first.
 */
using UnityEngine;

public class ReleaseBtn : MonoBehaviour {

    private bool _isDragOut;

    private PartySceneManager _characterManager;

    private GameObject _mask;

    private int _onPressCounter;

	void Start () {
        _characterManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
        _isDragOut = false;
	}


    void Update()
    {
        // 多連続対策
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }

    void OnPress(bool isDown)
    {
        // 多連続対策
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;
        
        if (isDown)
        {
            _isDragOut = false;
        }

        else
        {
            if (!_isDragOut)
            {
                // Set before the dialog opens, so further releases without a new press do not open
                // a second dialog.
                _isDragOut = true;

                SoundSwitchManager.playSE(SoundManager.SE.DONE);
                System.Action noAction = () =>
                {
                    GameObject.Destroy(_mask);
                    return;
                };

                System.Action yesAction = () =>
                {
                    GameObject.Destroy(_mask);
                    _characterManager.partyRelease();
                };

                // Nothing is changed until the player answers; only the yes callback disbands the
                // party.
                CommonDialog.OpenFromText("パーティを解散しても\nよろしいですか", CommonDialog.CommonButtonText.NO, CommonDialog.CommonButtonText.YES, noAction, yesAction);
            }
        }
    }

    void OnDragOut()
    {
        _isDragOut = true;
    }
}
