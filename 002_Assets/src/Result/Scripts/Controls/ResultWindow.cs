/*
 * Reports a tap on this window to the scene's BattleResultControl by its name, unless the press
 * was dragged off first.
 */
using UnityEngine;

public class ResultWindow : MonoBehaviour {
    private bool _isDragOut;
    private BattleResultControl _resultControl;
    private int _onPressCounter;

    void Awake ()
    {
    }

    // Use this for initialization
    void Start ()
    {
        _isDragOut = false;
        // A GameObject named BattleResultControl must exist in the scene when Start runs.
        _resultControl = GameObject.Find ("BattleResultControl").gameObject.GetComponent<BattleResultControl> ();
    }

    // Update is called once per frame
    void Update ()
    {
        if (0 < _onPressCounter) {
            _onPressCounter--;
        }
    }

    void OnPress(bool isDown)
    {
        // Any press or release within TAP_COUNT frames of the last accepted one is dropped, and
        // Update counts those frames down.
        if (0 < _onPressCounter) {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;
        if (isDown) _isDragOut = false;
        else if (!_isDragOut) {
            _isDragOut = true;
            _resultControl.touchCheck(this.name);
        }
    }

    void OnDragOut()
    {
        _isDragOut = true;
    }
}
