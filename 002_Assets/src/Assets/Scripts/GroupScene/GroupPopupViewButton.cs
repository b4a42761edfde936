/*
 * Opens the group popup for this button's group when a press is released without dragging out. It
 * plays a sound, copies SelectGroupId into GroupPopupControl's static field and then activates the
 * popup, whose OnEnable draws from that id. An id of -1, set in Awake, means unassigned and the
 * release does nothing.
 */
using UnityEngine;

/// <summary>
/// GroupPopupViewButtonクラス.
/// GroupPopupのViewModeを切り替える.
/// </summary>
public class GroupPopupViewButton : MonoBehaviour
{

    //　選択中のGroupId
    public int SelectGroupId { get; set; }

    private bool _isDragOut;

    //　0でなければタッチ入力を受け付けない.
    private int _onPressCounter;


    void Awake()
    {
        SelectGroupId = -1;
    }

    void Start()
    {
        _isDragOut = false;
    }

    void Update()
    {
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }

    /// <summary>
    /// ボタン押下
    /// </summary>
    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter)
        {
            return;
        }

        // Every accepted press or release restarts the lockout, so a release within TAP_COUNT
        // frames of the press is dropped.
        _onPressCounter = GameSettings.TAP_COUNT;
        if (isDown)
        {
            _isDragOut = false;
        }
        else
        {
            if (_isDragOut)
            {
                return;
            }
            Debug.Log("Press!!" + SelectGroupId);

            if (SelectGroupId != -1)
            {
                SoundSwitchManager.playSE(SoundManager.SE.DONE);

                GroupPopupControl.SelectGroupId = SelectGroupId;

                GameObject.Find("GroupPopupRoot").transform.FindChild("GroupPopup").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// ドラッグ
    /// </summary>
    void OnDragOut()
    {
        _isDragOut = true;
    }
}
