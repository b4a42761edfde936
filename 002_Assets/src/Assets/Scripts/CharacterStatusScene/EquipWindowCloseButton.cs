/*
 * Closes the equip window on tap-and-release: it plays the close sound, deactivates this button's
 * parent, which is the window, and turns the main camera back on after EquipOpenButton turned it
 * off.
 */
using UnityEngine;
//using gardadexlib;

/// <summary>
/// 装備ウィンドウを閉じるボタンコントロールクラス
/// </summary>
public class EquipWindowCloseButton : MonoBehaviour
{
    //★変数宣言処理
    private bool _onMouse = false;                               //初期判定
    private Camera _mainCamera;    //カメラオブジェクト

    /// <summary>
    /// Blocks further presses for GameSettings.TAP_COUNT frames after each accepted event; Update
    /// counts it down.
    /// </summary>
    private int _onPressCounter;

    private void Start()
    {
        _onMouse = false;
        _mainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
    }


    /// <summary>
    /// オブジェクトの描画時に常時呼ばれます。
    /// </summary>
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

        if (isDown)
        {
            _onMouse = true;    //マウスが押された
        }
        // マウスが離された場合かつisDown判定がtrueだった場合
        else if (_onMouse == true)
        {
            _onMouse = false;    //マウスが押された判定を初期化

            SoundSwitchManager.playSE(SoundManager.SE.CLOSE);

            // ウィンドウを閉じる
            transform.parent.gameObject.SetActive(false);

            // カメラ有効
            _mainCamera.enabled = true;
        }
    }

    //オブジェクトから離れたら全て初期化
    private void OnDragOut()
    {
        _onMouse = false;    //マウスが押された判定を初期化
    }
}
