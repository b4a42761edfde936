/*
 * Plays the stamp burst: it sounds once on start, then for half a second grows from scale 1 to 2
 * while fading from opaque to clear, and finally deactivates itself.
 */
using UnityEngine;

public class LoginBonusStumpEffect : MonoBehaviour {
    //アニメーションの拡大縮小値
    private const float SCALE_MAX = 2f;
    //アニメーションの時間
    private const float SCALE_UP_TIME = 0.5f;

    //アニメーションの開始から現在の時間
    private float _stumpTime;

    void Start() {
        _stumpTime = 0f;

        SoundSwitchManager.playSE( SoundManager.SE.STUMP );
    }

    void Update() {
        if( SCALE_UP_TIME < _stumpTime ) {
            gameObject.SetActive( false );
            return;
        }
        _stumpTime += Time.deltaTime;
        //拡大率
        float scaleRate = _stumpTime / SCALE_UP_TIME;

        //トランスフォームをいじる
        transform.localScale = new Vector3( 1f + scaleRate * SCALE_MAX * 0.5f, 1f + scaleRate * SCALE_MAX * 0.5f, 1f );
        //UIの透明度をいじる
        gameObject.GetComponent< UI2DSprite >().color = new Color( 1f, 1f, 1f, 1f - scaleRate );
    }
}
