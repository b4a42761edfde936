/*
 * Dims a sprite while it is pressed and restores it once the press ends or the pointer leaves.
 * Brightness steps by 0.05 per frame between 0.5 and 1.0, so a full dim or restore takes 10
 * frames.
 */
using UnityEngine;

/// <summary>
/// Add Componentしたら、SpriteRendered付きのGameObjectにつけてください
/// </summary>
public class ButtonMotion : MonoBehaviour {

    public float _alphaSpeed;

    /// <summary>
    /// SpriteRendererを保持しておく
    /// </summary>
    private bool _onMouse;
    private SpriteRenderer _sprite;
    private float _contrast;


	/// <summary>
	/// 軽量化を目的として、Componentをキャッシュ
	/// </summary>
	void Start () {
        _onMouse = false;
        _contrast = 1.0f;
        // Needs a SpriteRenderer on the same object, because Update writes to it every frame.
        _sprite = this.gameObject.GetComponent<SpriteRenderer>();

	}
	
	/// <summary>
    /// マウスホバーに合わせて色変更
	/// </summary>
	void Update () {
        if(_onMouse){
            _contrast = System.Math.Max(_contrast - 0.05f, 0.5f);
        }
        else{
            _contrast =  System.Math.Min(_contrast + 0.05f, 1.0f);
        }

        // 255/255 is integer division, so alpha is always 1.
        _sprite.color = new Color(_contrast, _contrast, _contrast, 255/255);
	}

	/// <summary>
	/// 当たり判定とかマウスダウンとか。
	/// </summary>
	void OnMouseDown(){
        _onMouse = true;
	}

    void OnMouseExit(){
        _onMouse = false;
    }

	void OnMouseUpAsButton(){
        _onMouse = false;

	}


}
