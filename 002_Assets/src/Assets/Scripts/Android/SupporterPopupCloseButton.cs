/*
 * On release, closes the popup that holds this button, then turns the RaidInfo popup's scroll view
 * back on when that object is present.
 */
using UnityEngine;

public class SupporterPopupCloseButton : MonoBehaviour
{
    private bool _isDragOut = false;

    private int _onPressCounter = 0;

    void Start ()
	{
	}
	
	void Update ()
	{
        if (0 < _onPressCounter) { _onPressCounter--; }
    }

    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter) { return; }
        // Each accepted press event blocks further OnPress calls for GameSettings.TAP_COUNT frames
        // while Update counts down, so a release that comes that soon after the press is ignored.
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            _isDragOut = false;
        }
        else if (!_isDragOut)
        {
            _isDragOut = true;
            SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
            transform.parent.gameObject.SetActive(false);

			// 特設の探索中でポップアップを表示中はスクロールを殺しているのでここで復活
			if (null != GameObject.Find("UI Root/Popup/Main/RaidInfo")) {
				GameObject.Find("UI Root/Popup/Main/RaidInfo").gameObject.GetComponent<RaidInfoPopup>().setDrawScrollView(true);
			}
        }
    }
    
    void OnDragOut()
    {
        _isDragOut = true;
    }
}
