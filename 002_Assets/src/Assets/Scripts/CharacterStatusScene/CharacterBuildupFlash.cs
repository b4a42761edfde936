/*
 * Animates the alpha of the portrait overlay created by CharacterBuildupControl.kanChange on a
 * fixed timeline from its own start. The overlay is near-invisible until about 0.83 s, fades in to
 * full by 1.5 s, holds until about 1.83 s, then turns near-invisible again. From 1.83 s an
 * optional text object set through setTextObject is shown, and at 2.5 s a TouchArea prefab is
 * added once under "UI Message Root".
 */
using UnityEngine;

/// <summary>
/// キャラクター画像をフラッシュさせる
/// </summary>
public class CharacterBuildupFlash : MonoBehaviour {

	// フェードの終了・開始の管理
	private const float FADE_START = 0.5f*5.0f/3.0f;	// フェードの開始時間
	private const float FADE_END = 0.9f*5.0f/3.0f;	// フェードの終了時間
	
	//================================
	// メンバ変数
	//================================
	private UI2DSprite _sprite;
	private float _time;
	private GameObject _textObject;
	private bool _isAnimEnd;

	/// <summary>
	/// 開始
	/// </summary>
	void Start () {
		_isAnimEnd = false;
		_sprite = this.gameObject.GetComponent< UI2DSprite >();
		_time = 0.0f;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		_time += Time.deltaTime;
		
		if( _time <= FADE_START )
		{
			_sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.01f);
		}
		else if( _time <= FADE_END )
		{
			// 「0.01fか(_time - FADE_START) / (FADE_END - FADE_START)」のどちらか大きい方をalpha入れる
			float alpha = System.Math.Max( 0.01f, ( _time - FADE_START ) / ( FADE_END - FADE_START )) ;
			_sprite.color = new Color(1.0f, 1.0f, 1.0f, alpha );
		}
		else if( _time <= FADE_END + 0.2f*5.0f/3.0f )
		{
			_sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else
		{
			_sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.01f);
		}

		// テキストオブジェクトを表示する
		if( FADE_END + 0.2f*5.0f/3.0f <= _time && _textObject != null )
		{
			_textObject.SetActive( true );
		}

		// アニメーション終了時の処理
		if( FADE_END + 1.0f <= _time && !_isAnimEnd )
		{
			_isAnimEnd = true;
			
			// 会話等ができないようTouchAreaを貼る
			GameObject buildup = NGUITools.AddChild( GameObject.Find("UI Message Root"), (GameObject)Resources.Load( "CharacterStatusScene/buildup/TouchArea" ) );
			buildup.name = "TouchArea";
			buildup.transform.localPosition = new Vector3(0, 0, -5);
		}
	}

	/// <summary>
	/// テキストゲームオブジェクトを設定する
	/// </summary>
	/// <param name="textObject"></param>
	public void setTextObject( GameObject textObject ){
		_textObject = textObject;
	}
}
