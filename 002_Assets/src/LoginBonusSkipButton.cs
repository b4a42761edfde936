/*
 * Skips the login bonus screen when the button is pressed and then released while the pointer
 * stays on it, playing the confirm sound and loading the box login bonus scene or home. A
 * frame-counted cooldown ignores press events that follow too closely.
 */
using UnityEngine;

public class LoginBonusSkipButton : MonoBehaviour {

    private bool _onMouse;
    private int _onPressCounter;

    void Start() {
        _onMouse = false;
    }
    void Update() {
        if( 0 < _onPressCounter ) {
            _onPressCounter--;
        }

    }

    private void OnPress( bool isDown ) {
        if( 0 < _onPressCounter ) {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;
        if( isDown ) {
            // Dragging off the button clears this flag through OnDragOut, so the later release
            // does nothing.
            _onMouse = true;
        } else if( _onMouse ) {
            _onMouse = false;
            SoundSwitchManager.playSE( SoundManager.SE.DONE );

            //演出飛ばし
            //箱からログインボーナスシーンに行く場合
            if( null != UserData.boxLoginBonus ) {
                SceneTransitionManager.LoadLevel( "BoxLoginBonusScene", true, true, true );
                return;
            }
            //通常起動の場合ホーム
            SceneTransitionManager.LoadLevel( "HomeScene", true, true, true );
        }
    }

    private void OnDragOut() {
        _onMouse = false;
    }

}
