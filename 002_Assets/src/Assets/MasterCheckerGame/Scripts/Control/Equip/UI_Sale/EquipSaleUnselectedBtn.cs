/*
 * Runs the button that clears the sale selection. A completed tap, handled with the same press
 * counter and drag-out flag as the other buttons, plays the CANCEL sound and calls
 * UnselectAllPanel on the first EquipSaleControl found.
 */
using UnityEngine;

/// <summary>
/// 装備売却一覧：未選択ボタン
/// </summary>
public class EquipSaleUnselectedBtn : MonoBehaviour
{
    bool _isDragOut;

    /// <summary>
    /// Frames left during which presses are ignored. It is refilled from GameSettings.TAP_COUNT and
    /// counted down in Update.
    /// </summary>
    private int _onPressCounter;

    // Use this for initialization
    void Start()
    {
        _isDragOut = false;

        Sprite normal = Resources.Load<Sprite>("Common/Button/btn_large_5");
        (gameObject.GetComponent<UI2DSprite>()).sprite2D = normal;
    }

    // Update is called once per frame
    void Update()
    {
        if (0 < this._onPressCounter)
        {
            this._onPressCounter--;
        }
    }

    void OnPress(bool isDown)
    {

        if (0 < this._onPressCounter)
        {
            return;
        }

        this._onPressCounter = GameSettings.TAP_COUNT;

        // A press down only resets the drag flag. The action waits for the release.
        if (isDown)
        {
            _isDragOut = false;
            return;
        }
        // Ignores a release after a drag out or a release that was already handled.
        if (_isDragOut == true) return;


        _isDragOut = true;

        //キャンセル音設定
        SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

        //未選択処理を実施
        EquipSaleControl equipSaleControl = FindObjectOfType<EquipSaleControl>();
        equipSaleControl.UnselectAllPanel();
    }

    void OnDragOut()
    {
        _isDragOut = true;
    }

}
