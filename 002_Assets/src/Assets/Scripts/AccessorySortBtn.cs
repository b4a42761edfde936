/*
 * Opens the sort window on release, unless the touch dragged off the button. Each accepted press
 * or release sets a frame counter to GameSettings.TAP_COUNT, and Update counts it down; events
 * that arrive before it reaches zero, including a quick release, are ignored.
 */
using UnityEngine;

public class AccessorySortBtn : MonoBehaviour {
    private bool _isDragOut = false;
    private int _onPressCounter = 0;

    void Start () {
        _isDragOut = false;
    }

    void Update()
    {
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }

    private void OnPress(bool isDown)
    {
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown == true)
        {
            _isDragOut = false;
        }
        else
        {
            if (true == _isDragOut)
            {
                return;
            }
            var targetObj = GameObject.Find("SortPanel").transform.FindChild("SortWindow").gameObject;
            targetObj.SetActive(true);
        }
    }

    private void OnDragOut()
    {
        _isDragOut = true;
    }
}
