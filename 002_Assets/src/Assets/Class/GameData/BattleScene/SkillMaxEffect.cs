/*
 * Pulses the alpha of two child sprites, "image0" and "image1", up and down while _effectFlg is
 * set. init must run before startEffect, endEffect or an active Update, because it looks up the
 * sprites. startEffect restarts the pulse from transparent, and endEffect hides both sprites and
 * stops it.
 */
using UnityEngine;

public class SkillMaxEffect : MonoBehaviour
{
    private GameObject _Image0Object;
    private UI2DSprite _Image0;
    private GameObject _Image1Object;
    private UI2DSprite _Image1;
    public bool _effectFlg;
    public float EffectAlphaTime
    {
        get;
        private set;
    }
    private float _effectSpeed = 0.1f;

    void Start()
    {
        _effectFlg = false;
    }

    void Update()
    {
        if (!_effectFlg)
        {
            return;
        }
        // Advances per frame rather than per second. At 0.1 a step, the phase wraps every 20
        // frames, and alpha rises from 0 to 1 over 10 frames, then falls back. A phase of 1.3
        // gives alpha 0.7.
        EffectAlphaTime += _effectSpeed;
        if (2.0f < EffectAlphaTime)
        {
            EffectAlphaTime -= 2.0f;
        }
        float alpha = EffectAlphaTime;
        if (1.0f < EffectAlphaTime)
        {
            alpha = 2.0f - EffectAlphaTime;
        }
        _Image0.color = new Color(1, 1, 1, alpha);
        _Image1.color = new Color(1, 1, 1, alpha);
    }
    public void init()
    {
        EffectAlphaTime = 0;
        _effectFlg = false;

        this._Image0Object = base.gameObject.transform.FindChild("image0").gameObject;
        this._Image0 = this._Image0Object.GetComponent<UI2DSprite>();
        this._Image1Object = base.gameObject.transform.FindChild("image1").gameObject;
        this._Image1 = this._Image1Object.GetComponent<UI2DSprite>();
    }
    public void startEffect()
    {  
        EffectAlphaTime = 0;
        _Image0.color = new Color(1, 1, 1, 0);
        _Image1.color = new Color(1, 1, 1, 0);

        _effectFlg = true;
    }
    public void endEffect()
    {
        _Image0.color = new Color(1, 1, 1, 0);
        _Image1.color = new Color(1, 1, 1, 0);
        _effectFlg = false;
    }
    
}
