/*
 * Switches the group popup between icon and detail views when a press is released without dragging
 * out. The button reads its own name, which GroupPopupControl changes on each switch: DetailButton
 * requests the icon view and any other name requests the detail view. The same per-frame lockout
 * from GameSettings.TAP_COUNT drops presses that come too soon.
 */
using UnityEngine;

/// <summary>
/// GroupViewChangeButtonクラス.
/// Iconmode⇔DetailModeを切り替えるボタン.
/// </summary>
public class GroupViewChangeButton : MonoBehaviour
{

     //　ドラッグアウト(押した状態で)を判定.
    private bool _isDragOut;

    //　0でなければタッチ入力を受け付けない.
    private int _onPressCounter;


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
            SoundSwitchManager.playSE(SoundManager.SE.DONE);

            if (this.name == "DetailButton")
            {
                GameObject.Find("GroupPopup").GetComponent<GroupPopupControl>().bridge(GroupPopupControl.ViewType.Icon);
            }
            else
            {
                GameObject.Find("GroupPopup").GetComponent<GroupPopupControl>().bridge(GroupPopupControl.ViewType.Detail);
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
