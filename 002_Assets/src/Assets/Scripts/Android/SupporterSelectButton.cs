/*
 * On release, stores the user id parsed from this object's name in
 * AreaMapPopupControl.selectSupporterId and then asks the AreaMapPopupControl on UI Root/Popup to
 * show party selection.
 */
using UnityEngine;

public class SupporterSelectButton : MonoBehaviour
{
    private int _userId;
    private bool _isDragOut = false;

    private int _onPressCounter = 0;

    void Start ()
	{
        _isDragOut = true;
        // The object's name must be a plain integer user id; int.Parse throws otherwise.
        _userId = int.Parse(gameObject.name); 
    }
	
	void Update ()
	{
        if (0 < _onPressCounter) { _onPressCounter--; }
    }

    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter) { return; }
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            _isDragOut = false;
        }
        else if (!_isDragOut)
        {
            _isDragOut = true;
            AreaMapPopupControl.selectSupporterId = _userId;
            SoundSwitchManager.playSE(SoundManager.SE.DONE);
            AreaMapPopupControl objectManager = GameObject.Find("UI Root/Popup").GetComponent<AreaMapPopupControl>();
            objectManager.showPartySelect();
        }
    }

    void OnDragOut()
    {
        _isDragOut = true;
    }
}
