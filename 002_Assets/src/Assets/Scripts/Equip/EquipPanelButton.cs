/*
 * Turns a press followed by a release into one onClick call with a sound, unless the pointer
 * dragged out in between. A per-instance counter, set to TAP_COUNT on each accepted edge and
 * decremented every frame, drops any press or release that arrives in that window.
 */
using UnityEngine;

public class EquipPanelButton : MonoBehaviour
{
    public delegate void ClickedDelegate();
    public event ClickedDelegate onClick;

    private bool _isDragOut;
    private int _onPressCounter;

    void Start()
    {
        _isDragOut = false;
    }

    void Update()
    {
        if (0 < _onPressCounter)
        {
            --_onPressCounter;
        }
    }

    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            _isDragOut = false;
            return;
        }

        if (_isDragOut)
        {
            return;
        }
        // Marking the release as handled stops a second release from firing again before the next
        // press.
        _isDragOut = true;

        SoundSwitchManager.playSE(SoundManager.SE.DONE);
        onClick();
    }

    void OnDragOut()
    {
        _isDragOut = true;
    }

    public void setClickCallback(ClickedDelegate clickDelegate)
    {
        onClick = clickDelegate;
    }
}
