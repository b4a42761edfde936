/*
 * Back button of the equip scene. A press and release with no drag-out plays the cancel sound and
 * loads the scene named in PartyData.equipPreScene if it is CharacterStatusScene, or
 * EquipListScene otherwise. A counter set on each handled press blocks further presses for
 * GameSettings.TAP_COUNT frames.
 */
using System;
using UnityEngine;

/// <summary>
/// EquipScene戻るボタンクラス
/// </summary>
public class EquipBackBtn : MonoBehaviour {
    /* ==== フィールド ==== */
    private Boolean _isDragOut;
    private Int32 _onPressCounter;

    /* ==== メソッド ==== */
    private void Start() {
        _isDragOut = false;
    }

    private void Update() {
        // The counter belongs to this button and goes down one each frame until it reaches zero.
        if (0 < _onPressCounter) {
            _onPressCounter--;
        }
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    /// <param name="isDown">True (押下マウス進入), False (解放マウス進入)</param>
    private void OnPress(Boolean isDown) {
        // 連打防止
        if (0 < _onPressCounter) {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;

        // マウスダウンの場合
        if (isDown == true) {
            _isDragOut = false;
        }
        else {
            // マウス移動があった場合
            if (_isDragOut == true) {
                // 何もしない
                return;
            }
            // Set so a second release without a new press does not load the scene again.
            _isDragOut = true;
            
            // サウンド再生
            SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

            if ("CharacterStatusScene" == PartyData.equipPreScene) {
                SceneTransitionManager.LoadLevel("CharacterStatusScene", true, true, true);
            }
            else {
                SceneTransitionManager.LoadLevel("EquipListScene", true, true, true);
            }
        }
    }

    /// <summary>
    /// ドラッグアウト時処理
    /// </summary>
    private void OnDragOut() {
        _isDragOut = true;
    }
}
