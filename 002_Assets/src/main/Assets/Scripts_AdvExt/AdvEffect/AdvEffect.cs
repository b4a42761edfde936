/*
 * Plays full-screen and per-object visual effects: colour flashes, curtain fades to and from black
 * or white, per-sprite fades, a two-group crossfade, camera and curtain slides, grayscale and
 * sepia material filters, and a looping shake. setEffect first calls effectStop to tear down
 * whatever the previous effect left behind, stores the type and targets, and effectStart
 * dispatches to one builder method. Builders either create a one-pixel sprite scaled to cover the
 * camera view, attach a generated AnimationClip, or swap materials, then arm a flag that Update
 * advances each frame. Most paths finish by calling effectEnd, which lowers the public
 * effectRunFlg that setEffect raised.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AdvEffect : MonoBehaviour {

	private const int EFFECT_ZORDER = -9;
	/// <summary>
	/// EFFECT_FRAME, FLASH_FRAME and FILTER_FRAME are read only by getRunFrame.
	/// </summary>
	private const int EFFECT_FRAME = 10;
	private const int FLASH_FRAME = 6;
	private const int FILTER_FRAME = 99999;

	//画面エフェクト再生タグ
	private const int EFFECT_TAG = 11111;

	//TAGs for setting animaiton end process
	private const string TAG_FADE = "TAG_FADE";
	private const string TAG_CROSS_IN = "TAG_CROSS_IN";
	private const string TAG_CROSS_OUT = "TAG_CROSS_OUT";

	//animation values
	private const int FADE_DIR_FOR_CROSS_OUT = -1;
	/// <summary>
	/// Direction constants multiply the per-second fade step and end constants are the alpha where
	/// a fade stops; the curtain fades and per-sprite fades use them through initFade, not only the
	/// crossfade.
	/// </summary>
	private const int FADE_DIR_FOR_CROSS_IN = 1;
	private const int FADE_END_FOR_CROSS_OUT = 0;
	private const int FADE_END_FOR_CROSS_IN = 1;

	//画面エフェクト用の値
	private const int PLAY_FLASH_NUM = 2;

	//いじらないほうがいいかも
	private const int LAYER_EFFECT = 9;

	/// <summary>
	/// Chosen by setEffect and read by effectStart's switch.
	/// </summary>
	private EFFECT_TYPE _effectId = EFFECT_TYPE.EFFECT_TYPE_NONE;
	private Color _curtainColor = new Color(0, 0, 0, 255);
	private Texture2D _curtainTexture = null;
	/// <summary>
	/// Alpha units per second: at 2.0 a full 0→1 fade takes 0.5 seconds, about 30 frames at 60 fps.
	/// </summary>
	private float _fadeSpeed = 2.0f;
	/// <summary>
	/// The incoming crossfade alpha starts at 0 and the outgoing one at 1; crossFade resets both
	/// before each run.
	/// </summary>
	private float _alphaForCrossIn = 0.0f;
	private float _alphaForCrossOut = 1.0f;
	//画像サイズ　裏から見たときのスクリーンの左下座標と右上座標
	private Vector3 _cameraCornerPoint = new Vector3();
	//の画像サイズ
	private Vector3 _cameraSize = new Vector3();
	/// <summary>
	/// _mainCamera and _cameraSize are refreshed by initCameraSize at the start of every builder
	/// that positions something against the view.
	/// </summary>
	private Camera _mainCamera = null;
	private GameObject _shakeTarget = null;
	/// <summary>
	/// _shakeTargets holds the sprites for the per-sprite fade, filled by the list overload of
	/// setEffect; _shakeTarget is the single object for the shake.
	/// </summary>
	private List<GameObject> _shakeTargets = null;
	private List<GameObject> _crossInTargets = null;
	private List<GameObject> _crossOutTargets = null;
	/// <summary>
	/// _renderContlFlg drives flash blinking in Update; _alphaFlg, _pluralFlg and _crossFade below
	/// drive the curtain fade, per-sprite fade and crossfade, and each branch clears its own flag
	/// when done.
	/// </summary>
	private bool _renderContlFlg = false;
	//エフェクトが終了するまでのフレーム
	private int _frame = 0;
	//点滅を管理する
	private int _count = 0;

	private bool _alphaFlg = false;
	private bool _pluralFlg = false;
	private bool _crossFade = false;

	/// <summary>
	/// Set by initFade and stepped by both the curtain fade and the per-sprite fade, so only one of
	/// those should run at a time.
	/// </summary>
	private float _alpha = 0.0f;
	private int _fadeDir = 0;
	private int _fadeEnd = 0;

	/// <summary>
	/// The curtain's colour is kept so the fade branch can rebuild it with a new alpha each frame.
	/// </summary>
	private Color _colorForInOut = new Color();

	/// <summary>
	/// The current flash or curtain object; the flash builders and effectStop destroy it.
	/// </summary>
	private GameObject _commonOBJ = null;

	//エフェクト終了時に破棄するターゲット
	private GameObject _destroyTarget = null;

	/// <summary>
	/// Raised by setEffect and lowered by effectEnd when the running effect completes.
	/// </summary>
	public bool effectRunFlg { get; set; }

	private AdvEffect() {
	}

	//コルーチンで呼び出す関数
	//エフェクトの再生フラグをFalseにする
	private void effectEnd(){
		// Called by Update when a flash, fade or crossfade finishes, immediately by the filters
		// and the shake, and by setAnimEndFlag after a slide animation stops.
		Debug.Log(" ---- エフェクト終了 ---- ");
		effectRunFlg = false;
	}

	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start () {

	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update () {
	
		//10フレームごとにフラッシュを表示する
		if( _renderContlFlg ){

			// If the flash object was destroyed mid-blink, for example by effectStop, blinking
			// stops; the return also skips the fade and crossfade branches for this frame.
			if(null == _commonOBJ){
				_renderContlFlg = false;
				return;
			}

			_frame++;
			// Shows the flash on one frame in ten, when _frame is 2, 12, 22 and so on; _count
			// counts the frames shown.
			if( _frame%10 == 2 ){
				_commonOBJ.renderer.enabled = true;
				_count++;
			}else{
				_commonOBJ.renderer.enabled = false;
			}
			// With PLAY_FLASH_NUM at 2 the count is reached on frame 12, where the renderer is
			// turned off and the effect ends.
			if( _count == PLAY_FLASH_NUM){
				_renderContlFlg = false;
				_commonOBJ.renderer.enabled = false;

				effectEnd();
			}
		}

		//汎用フェード(ビデオパーツで一つのtweenだけ呼ばせている
		if( _pluralFlg ){
			// Alpha moves by direction times speed times frame time and is clamped into 0..1, so
			// the comparison with the integer end value 0 or 1 is always reached; fading in at
			// speed 2 with deltaTime 0.016 adds 0.032 per frame. Each target needs a
			// SpriteRenderer.
			_alpha += _fadeDir * _fadeSpeed * Time.deltaTime;
			_alpha = Mathf.Clamp01(_alpha);

			//select tween target 
			for( int j = 0 ; j < _shakeTargets.Count ; j++ ){
				//select color and edit alpha
				Color _c = _shakeTargets[j].GetComponent<SpriteRenderer>().color;

				//change texture alpha
				_shakeTargets[j].GetComponent<SpriteRenderer>().color = new Color( _c.r, _c.g, _c.b, _alpha );
			}

			// A fade out stops once alpha reaches 0 and a fade in once it reaches 1; clearing
			// _pluralFlg stops the branch.
			if( _fadeDir == FADE_DIR_FOR_CROSS_OUT ){
				if( _alpha <= _fadeEnd ){
					effectEnd();
					_pluralFlg = false;
				}
			}else{
				if( _alpha >= _fadeEnd ){
					effectEnd();
					_pluralFlg = false;
				}
			
			}


		}

		//フェードの強弱切り替え
		if( _alphaFlg ){

			// Same guard as the flash branch: a destroyed curtain stops the fade.
			if(null == _commonOBJ){
				_alphaFlg = false;
				return;
			}


			//フェードの強弱切り替え
			_alpha += _fadeDir * _fadeSpeed * Time.deltaTime;
			_alpha = Mathf.Clamp01(_alpha);
			// Only alpha changes; the colour comes from _colorForInOut as set by the builder and
			// tints the sprite's own pixel.
			_commonOBJ.GetComponent<SpriteRenderer>().color = new Color( _colorForInOut.r, _colorForInOut.g, _colorForInOut.b, _alpha );

			if( _fadeDir == FADE_DIR_FOR_CROSS_OUT ){
				if( _alpha <= _fadeEnd ){
					effectEnd();
					_alphaFlg = false;
				}
			}else{
				if( _alpha >= _fadeEnd ){
					effectEnd();
					_alphaFlg = false;
				}
			
			}


		}

		//クロスフェードの処理
		//フェードの強弱切り替え
		if( _crossFade ){
			//フェードの強弱切り替え
			_alphaForCrossIn += 1 * _fadeSpeed * Time.deltaTime;
			// Incoming and outgoing alphas move at the same rate in opposite directions, so at
			// speed 2 both reach their ends after 0.5 seconds. Both lists are iterated without a
			// null check, so setCrossInTarget and setCrossOutTarget must have filled them before
			// the crossfade starts.
			_alphaForCrossIn = Mathf.Clamp01(_alphaForCrossIn);

			//select tween target 
			for( int i = 0 ; i < _crossInTargets.Count ; i++ ){
				//select color and edit alpha
				Color _cIn = _crossInTargets[i].GetComponent<UI2DSprite>().color;

				//change texture alpha
				_crossInTargets[i].GetComponent<UI2DSprite>().color = new Color( _cIn.r, _cIn.g, _cIn.b, _alphaForCrossIn );
			}

			_alphaForCrossOut += -1 * _fadeSpeed * Time.deltaTime;
			_alphaForCrossOut = Mathf.Clamp01(_alphaForCrossOut);
			for( int j = 0 ; j < _crossOutTargets.Count ; j++ ){
				//select color and edit alpha
				Color _cOut = _crossOutTargets[j].GetComponent<UI2DSprite>().color;

				//change texture alpha
				_crossOutTargets[j].GetComponent<UI2DSprite>().color = new Color( _cOut.r, _cOut.g, _cOut.b, _alphaForCrossOut );
			}




			// Because both alphas start at the opposite limits and move equally, they reach 1 and
			// 0 on the same frame.
			if( _alphaForCrossIn >= 1f  && _alphaForCrossOut <= 0f ){
				_crossFade = false;
				effectEnd();
			}

		}
	}

	//画像の原寸から画像のsクラスサイズを変更し、画面いっぱいに表示する
	private void setContentSize()
	{
	}

	//エフェクトを再生開始する
	private void effectStart(){

		Debug.Log("effect_start!!!!!");
		// A previous gray or sepia filter left materialChangeFlg set; before the next effect runs,
		// every SpriteRenderer under AdvPlayerOBJInScript gets the built-in default sprite
		// material back.
		if(materialChangeFlg){
			Debug.Log("material init!!!!!");
			materialChangeFlg = false;
			GameObject advplayer = GameObject.Find("AdvPlayerOBJInScript");
			SpriteRenderer[] renderers = advplayer.GetComponentsInChildren<SpriteRenderer>();
			//ビューの子供を取得し、マテリアルを変化
			foreach( SpriteRenderer r in  renderers ){
				r.material = Resources.GetBuiltinResource(typeof(Material),"Sprites-Default.mat") as Material;
			}
		}

		// The shake variants all share shakeObject and differ only in which object setEffect
		// received; spotlight and none do nothing, so effectRunFlg stays raised.
		switch(_effectId)
		{
		case EFFECT_TYPE.EFFECT_TYPE_SCREEN_FLASH_YELLOW:
			screenFlashYellow();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_SCREEN_FLASH_WHITE:
			screenFlashWhite();
			break;

		case EFFECT_TYPE.EFFECT_TYPE_SHAKE:
			shakeObject();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_CROSSFADE:
			crossFade();
			break;
		
		case EFFECT_TYPE.EFFECT_TYPE_SLIDEOUT:
			slideOut();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_BLACKOUT:
			blackOut();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_BLACKIN:
			blackIn();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_BLACKSLIDEIN:
			blackSlideOut();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_BLACKSLIDEOUT:
			blackSlideIn();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_WHITEOUT:
			whiteOut();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_WHITEIN:
			whiteIn();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_FADEIN:
			fadeIn();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_FADEOUT:
			fadeOut();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_SCREEN_FLASH_RED:
			screenFlashRed();
			break;		
		case EFFECT_TYPE.EFFECT_TYPE_GRAYFILTER:
			grayFilter();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_SEPIAFILTER:
			sepiaFilter();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_SLIDEIN:
			slideIn();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_SHAKE_BG:
			shakeObject();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_SHAKE_P0:
			shakeObject();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_SHAKE_P1:
			shakeObject();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_SHAKE_P2:
			shakeObject();
			break;
		case EFFECT_TYPE.EFFECT_TYPE_SPOTLIGHT:
			break;
		case EFFECT_TYPE.EFFECT_TYPE_NONE:
			break;
		default:
			break;
		}
	}


	private void spotLight(){

	}

	private void spotLightSet1(){
	}

    //白いフラッシュを作成
	private void screenFlashWhite(){

		// The three flash builders differ only in colour and object name: each resets the frame
		// and blink counters, builds a hidden full-view sprite and hands it to Update's blink
		// branch.
		initCameraSize();

		//前に残ってたら削除
		if(( null != _commonOBJ )){
			Destroy(_commonOBJ);
		}

		_frame = 0;
		_count = 0;

		//背景貼り付け作成
		_curtainTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		Color color = new Color(255 , 255 , 255 ,255);

		_curtainTexture.SetPixel(0, 0, color);
		_curtainTexture.Apply();
		
		// A pixels-per-unit of 1 makes the 1x1 sprite one world unit; the pivot (-0.5, 0.5)
		// centres it vertically and puts it 0.5 to 1.5 units right of its position, before
		// scaling.
		Sprite myImage = Sprite.Create(
			_curtainTexture,
			new Rect(0, 0, 1, 1),
			new Vector2(-0.5f, 0.5f),
			1);
		
		myImage.name = "flash";
		
		_commonOBJ = new GameObject("flash_white");
		SpriteRenderer render = _commonOBJ.AddComponent<SpriteRenderer>();
		render.sprite = myImage;
		_commonOBJ.renderer.enabled = false;
		
		// With camera x at 0 and view width 10, the scaled sprite spans -10+5 = -5 to -10+15 = 5,
		// exactly the view; z is -9 from LAYER_EFFECT.
		this._commonOBJ.transform.position = new Vector3(
			_mainCamera.transform.position.x - _cameraSize.x,
			_mainCamera.transform.position.y,
			LAYER_EFFECT * -1.0f);
		
		_commonOBJ.transform.localScale = new Vector3(_cameraSize.x, _cameraSize.y, 1);
		// Armed only after the object is fully built, since Update reads _commonOBJ.
		_renderContlFlg = true;
		
		this._commonOBJ.layer = LAYER_EFFECT;
		
	}	
	
    //黄色いフラッシュを作成
	private void screenFlashYellow(){

		initCameraSize();

		//前に残ってたら削除
		if(( null != _commonOBJ )){
			Destroy(_commonOBJ);
		}
		
		_frame = 0;
		_count = 0;

		//背景貼り付け作成
		_curtainTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		Color color = new Color(247 , 247 , 0 ,255);
		
		_curtainTexture.SetPixel(0, 0, color);
		_curtainTexture.Apply();
		
		Sprite myImage = Sprite.Create(
			_curtainTexture,
			new Rect(0, 0, 1, 1),
			new Vector2(-0.5f, 0.5f),
			1);
		
		myImage.name = "flash";
		
		_commonOBJ = new GameObject("flash_yellow");
		SpriteRenderer render = _commonOBJ.AddComponent<SpriteRenderer>();
		render.sprite = myImage;
		_commonOBJ.renderer.enabled = false;
		
		this._commonOBJ.transform.position = new Vector3(
			_mainCamera.transform.position.x - _cameraSize.x,
			_mainCamera.transform.position.y,
			LAYER_EFFECT * -1.0f);
		
		_commonOBJ.transform.localScale = new Vector3(_cameraSize.x, _cameraSize.y, 1);
		_renderContlFlg = true;
		

		this._commonOBJ.layer = LAYER_EFFECT;
		
	}	
	
	private void screenFlashRed(){

		initCameraSize();

		//前に残ってたら削除
		if(( null != _commonOBJ )){
			Destroy(_commonOBJ);
		}

		_frame = 0;
		_count = 0;

		//背景貼り付け作成
		_curtainTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		Color color = new Color(255 , 0 , 0 ,255);

		_curtainTexture.SetPixel(0, 0, color);
		_curtainTexture.Apply();
		
		Sprite myImage = Sprite.Create(
			_curtainTexture,
			new Rect(0, 0, 1, 1),
			new Vector2(-0.5f, 0.5f),
			1);
		
		myImage.name = "flash";
		
		_commonOBJ = new GameObject("flash_red");
		SpriteRenderer render = _commonOBJ.AddComponent<SpriteRenderer>();
		render.sprite = myImage;
		_commonOBJ.renderer.enabled = false;
		
		this._commonOBJ.transform.position = new Vector3(
			_mainCamera.transform.position.x - _cameraSize.x,
			_mainCamera.transform.position.y,
			LAYER_EFFECT * -1.0f);
		
		_commonOBJ.transform.localScale = new Vector3(_cameraSize.x, _cameraSize.y, 1);
		_renderContlFlg = true;
		

		this._commonOBJ.layer = LAYER_EFFECT;
		
	}	

	//その場でフェードアウトする
	private void fadeOut(){

		// Sprites in _shakeTargets fade from alpha 1 down to 0.
		initFade(false);
		_pluralFlg = true;
	}

	//その場でフェードインする
	private void fadeIn(){

		// Sprites in _shakeTargets fade from alpha 0 up to 1.
		initFade(true);
		_pluralFlg = true;
	}
		
	//クロスフェードの処理
	private void crossFade(){

		// Resetting both alphas makes each crossfade start with the outgoing group fully shown and
		// the incoming group hidden.
		_alphaForCrossIn = 0f;
		_alphaForCrossOut = 1f;
		_crossFade = true;
	}

	private void blackOut(){
		// An opaque black curtain that initFade(true) fades from transparent to black;
		// sortingOrder 10 draws it above sprites of lower order. An earlier _commonOBJ is removed
		// by setEffect's effectStop call, not here.
		initCameraSize();
		
		//背景貼り付け作成
		_curtainTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		
		//透過させる場合はalpha値を変更
		_colorForInOut = new Color(0, 0 , 0 , 1);
		
		_curtainTexture.SetPixel(0, 0, _colorForInOut);
		_curtainTexture.Apply();
		
		Sprite myImage = Sprite.Create(
			_curtainTexture,
			new Rect(0, 0, 1, 1),
			new Vector2(-0.5f, 0.5f),
			1);
		
		myImage.name = "blackOutSprite";
		
		_commonOBJ = new GameObject("blackOutOBJ");
		SpriteRenderer render = _commonOBJ.AddComponent<SpriteRenderer>();
		render.sprite = myImage;
		render.sortingOrder = 10;
		
		_commonOBJ.renderer.enabled = true;
		
		this._commonOBJ.transform.position = new Vector3(
			_mainCamera.transform.position.x - _cameraSize.x,
			_mainCamera.transform.position.y,
			LAYER_EFFECT*-1);

		_commonOBJ.transform.localScale = new Vector3(_cameraSize.x, _cameraSize.y, 1);

		this._commonOBJ.layer = LAYER_EFFECT;
		
		initFade(true);
		_alphaFlg = true;

	}

	private void blackIn(){


		// An opaque black curtain that initFade(false) fades from black to transparent.
		initCameraSize();
		
		//背景貼り付け作成
		_curtainTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		
		//透過させる場合はalpha値を変更
		_colorForInOut = new Color(0, 0 , 0 , 1);
		
		_curtainTexture.SetPixel(0, 0, _colorForInOut);
		_curtainTexture.Apply();
		
		Sprite myImage = Sprite.Create(
			_curtainTexture,
			new Rect(0, 0, 1, 1),
			new Vector2(-0.5f, 0.5f),
			1);
		
		myImage.name = "blackInSprite";
		
		_commonOBJ = new GameObject("blackInOBJ");
		SpriteRenderer render = _commonOBJ.AddComponent<SpriteRenderer>();
		render.sprite = myImage;
		render.sortingOrder = 10;
		_commonOBJ.renderer.enabled = true;
		
		this._commonOBJ.transform.position = new Vector3(
			_mainCamera.transform.position.x - _cameraSize.x,
			_mainCamera.transform.position.y,
			LAYER_EFFECT*-1);
		
		_commonOBJ.transform.localScale = new Vector3(_cameraSize.x, _cameraSize.y, 1);

		initFade(false);
		_alphaFlg = true;


		this._commonOBJ.layer = LAYER_EFFECT;
	}

	private void whiteOut(){
		
		// White curtain fading from transparent to opaque, built like blackOut but also clearing
		// any previous _commonOBJ.
		initCameraSize();
		//前に残ってたら削除
		if(( null != _commonOBJ )){
			Destroy(_commonOBJ);
		}
		
		_frame = 0;
		_count = 0;
		
		//背景貼り付け作成
		_curtainTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		
		//透過させる場合はalpha値を変更
		_colorForInOut = new Color(1 , 1 , 1 , 1);

		_curtainTexture.SetPixel(0, 0, _colorForInOut);
		_curtainTexture.Apply();
		
		Sprite myImage = Sprite.Create(
			_curtainTexture,
			new Rect(0, 0, 1, 1),
			new Vector2(-0.5f, 0.5f),
			1);
		
		myImage.name = "whiteOutSprite";
		
		_commonOBJ = new GameObject("whiteOutOBJ");
		SpriteRenderer render = _commonOBJ.AddComponent<SpriteRenderer>();
		render.sprite = myImage;
		render.sortingOrder = 10;
		_commonOBJ.renderer.enabled = true;
		
		this._commonOBJ.transform.position = new Vector3(
			_mainCamera.transform.position.x - _cameraSize.x,
			_mainCamera.transform.position.y,
			LAYER_EFFECT*-1);

		_commonOBJ.transform.localScale = new Vector3(_cameraSize.x, _cameraSize.y, 1);
		this._commonOBJ.layer = LAYER_EFFECT;
		
		initFade(true);
		_alphaFlg = true;
	}

	private void whiteIn(){


		// White curtain fading from opaque to transparent.
		initCameraSize();
		
		//前に残ってたら削除
		if(( null != _commonOBJ )){
			Destroy(_commonOBJ);
		}
		
		_frame = 0;
		_count = 0;
		
		//背景貼り付け作成
		_curtainTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		
		//透過させる場合はalpha値を変更
		_colorForInOut = new Color(1, 1 , 1 , 1);
		
		_curtainTexture.SetPixel(0, 0, _colorForInOut);
		_curtainTexture.Apply();
		
		Sprite myImage = Sprite.Create(
			_curtainTexture,
			new Rect(0, 0, 1, 1),
			new Vector2(-0.5f, 0.5f),
			1);
		
		myImage.name = "whiteInSprite";
		
		_commonOBJ = new GameObject("whiteInOBJ");
		SpriteRenderer render = _commonOBJ.AddComponent<SpriteRenderer>();
		render.sprite = myImage;
		render.sortingOrder = 10;
		_commonOBJ.renderer.enabled = true;
		
		this._commonOBJ.transform.position = new Vector3(
			_mainCamera.transform.position.x - _cameraSize.x,
			_mainCamera.transform.position.y,
			LAYER_EFFECT*-1);
		
		_commonOBJ.transform.localScale = new Vector3(_cameraSize.x, _cameraSize.y, 1);
		this._commonOBJ.layer = LAYER_EFFECT;
		
		initFade(false);
		_alphaFlg = true;
	}



	private void slideIn(){

		initCameraSize();

		// The camera's localPosition.x is animated from one view width left of its current x back
		// to it over 2 seconds, with z held at -10; camera at 0 with width 10 moves from -10 to 0.
		// The Animation added to the camera is destroyed by effectStop, which also resets the
		// camera to (0,0,-10).
		float startpoint = _mainCamera.transform.position.x  - _cameraSize.x;
		float endpoint = startpoint + _cameraSize.x;

		AnimationCurve curveX = AnimationCurve.Linear(0, startpoint, 2, endpoint);
		AnimationCurve curveZ = AnimationCurve.Linear(0, -10, 2, -10);
		
		AnimationClip clip = new AnimationClip();
		//(string.Empty,,,)　:  target is root object「のプロパティが対象です」という設定
		clip.SetCurve(string.Empty, typeof(Transform),"localPosition.x", curveX);
		clip.SetCurve(string.Empty, typeof(Transform),"localPosition.z", curveZ);
		
		clip.name = "SlideIn";
		
		GameObject cameraObj = GameObject.FindWithTag("MainCamera");
		Animation animation = cameraObj.AddComponent<Animation>();
		animation.AddClip(clip,"SlideIn");
		
		//スライドイン時はディスタンスでおかしくならないように　一度座標を全体的に拡大
		GameObject copyObjects = cameraObj.transform.FindChild("CopyParent").gameObject;
		copyObjects.SetActive(true);
		
		Debug.Log("copyObjects.transform.parent.name:"+copyObjects.transform.parent.name);
		
		copyObjects.transform.position = new Vector3(copyObjects.transform.position.x,copyObjects.transform.position.y,10f);
		
		// setAnimEndFlag then waits for the clip, so effectEnd runs after the 2-second slide.
		animation.Play("SlideIn");
		animation.IsPlaying("SlideIn");

		//アニメーション終了まで待つ
		StartCoroutine(setAnimEndFlag(animation));
	}

	private void slideOut(){

		Debug.Log("EF5 スライドアウト");

		initCameraSize();
						
		// The camera moves from its current x to one view width right over 2 seconds; camera at 0
		// with width 10 ends at 10.
		float startpoint = _mainCamera.transform.position.x  + _cameraSize.x;
		Debug.Log("EF5 startpoint:" + startpoint);
		float endpoint = startpoint - _cameraSize.x;

		AnimationCurve curveX = AnimationCurve.Linear(0, endpoint, 2, startpoint);
		AnimationCurve curveZ = AnimationCurve.Linear(0, -10, 2, -10);
		
		AnimationClip clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Transform),"localPosition.x", curveX);
		clip.SetCurve(string.Empty, typeof(Transform),"localPosition.z", curveZ);

		clip.name = "SlideOut";
		
		GameObject cameraObj = GameObject.FindWithTag("MainCamera");
		Animation animation = cameraObj.AddComponent<Animation>();
		animation.AddClip(clip,"SlideOut");

		animation.Play("SlideOut");

		//アニメーション終了まで待つ
		StartCoroutine(setAnimEndFlag(animation));
	}

	private void blackSlideIn(){
	
		// A black curtain whose clip drives x from camera x minus one width, where the pivot makes
		// it cover the view, to minus two widths, fully off to the left, over 1 second, while z
		// moves from -2 to -9 in 0.1 seconds.
		initCameraSize();
		
		//背景貼り付け作成
		_curtainTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);

		_curtainTexture.SetPixel(0, 0, _curtainColor);
		_curtainTexture.Apply();
		
		
		//背景リソースから作成
		Sprite myImage = Sprite.Create(
			_curtainTexture,
			new Rect(0, 0, 1, 1),
			new Vector2(-0.5f, 0.5f),
			1);

		float startpoint = _mainCamera.transform.position.x  - _cameraSize.x;
		float endpoint = startpoint - _cameraSize.x;
		
		// With camera at 0 and width 10, the curtain spans -5..5 at the start and -15..-5 at the
		// end.
		AnimationCurve curveX = AnimationCurve.Linear(0, startpoint, 1, endpoint);
		AnimationCurve curveZ = AnimationCurve.Linear(0, -2, 0.1f, -9);
		
		AnimationClip clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Transform),"localPosition.x", curveX);
		clip.SetCurve(string.Empty, typeof(Transform),"localPosition.z", curveZ);
		
		clip.name = "BlackCurtainSlideIn";
		myImage.name = "background";
		
		GameObject obj = new GameObject("BlackCurtain");
		obj.layer = LAYER_EFFECT;
		// The curtain is not removed when the slide ends; effectStop destroys it through
		// _destroyTarget.
		_destroyTarget = obj;
		
		
		SpriteRenderer spriteRender = obj.AddComponent<SpriteRenderer>();
		spriteRender.sprite = myImage;
		spriteRender.sortingOrder = 10;
		
		// The clip's first key replaces this x once it plays; y is not animated and stays at the
		// camera's y.
		obj.transform.position = new Vector3(
			_mainCamera.transform.position.x,
			_mainCamera.transform.position.y,
			LAYER_EFFECT*-1);
		
		obj.transform.localScale = new Vector3(_cameraSize.x, _cameraSize.y, 1);

		Animation animation = obj.AddComponent<Animation>();
		animation.AddClip(clip,"BlackCurtainSlideIn");
		animation.Play("BlackCurtainSlideIn");

		//アニメーション終了まで待つ
		StartCoroutine(setAnimEndFlag(animation));
	}

	private void blackSlideOut(){
		// A black curtain slides in from the right: x goes from camera x, spanning 5..15 for
		// camera 0 and width 10, to camera x minus one width, spanning -5..5, over 1 second, and
		// remains until effectStop.
		initCameraSize();
		
		//背景貼り付け作成
		_curtainTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		
		_curtainTexture.SetPixel(0, 0, _curtainColor);
		_curtainTexture.Apply();
		
		//背景リソースから作成
		Sprite myImage = Sprite.Create(
			_curtainTexture,
			new Rect(0, 0, 1, 1),
			new Vector2(-0.5f, 0.5f),
			1);
		
		float startpoint = _mainCamera.transform.position.x  - _cameraSize.x;
		float endpoint = startpoint + _cameraSize.x;
		
		AnimationCurve curveX = AnimationCurve.Linear(0, endpoint, 1, startpoint);
		AnimationCurve curveZ = AnimationCurve.Linear(0, -2, 0.1f, -9);
		
		AnimationClip clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Transform),"localPosition.x", curveX);
		clip.SetCurve(string.Empty, typeof(Transform),"localPosition.z", curveZ);
		
		clip.name = "BlackCurtainSlideOut";
		myImage.name = "background";
		
		GameObject obj = new GameObject("BlackCurtain");
		obj.layer = LAYER_EFFECT;
		_destroyTarget = obj;
		
		
		SpriteRenderer spriteRender = obj.AddComponent<SpriteRenderer>();
		spriteRender.sprite = myImage;
		spriteRender.sortingOrder = 10;
		
		obj.transform.position = new Vector3(
			_mainCamera.transform.position.x,
			_mainCamera.transform.position.y,
			LAYER_EFFECT*-1);
		
		obj.transform.localScale = new Vector3(_cameraSize.x, _cameraSize.y, 1);
		
		Animation animation = obj.AddComponent<Animation>();
		animation.AddClip(clip,"BlackCurtainSlideOut");
		animation.Play("BlackCurtainSlideOut");

		//アニメーション終了まで待つ
		StartCoroutine(setAnimEndFlag(animation));
	}

	/// <summary>
	/// Set by the filters and cleared by the next effectStart after it restores default materials.
	/// </summary>
	private bool materialChangeFlg = false;
	private void grayFilter(){

		//現在のマテリアルの再設定が必要になった場合はこのフラグをTrueに
		materialChangeFlg = true;
		// Every SpriteRenderer under AdvView except skip_button(Clone) and _messageBoxOBJ gets the
		// loaded material; the change is instant, so effectEnd runs at once, and it lasts until a
		// later effect starts.
		GameObject advview = GameObject.Find("AdvView");
		SpriteRenderer[] renderers = advview.GetComponentsInChildren<SpriteRenderer>();
		//ビューの子供を取得し、マテリアルを変化
		foreach( SpriteRenderer r in  renderers ){
			if(r.gameObject.name != "skip_button(Clone)" && r.gameObject.name != "_messageBoxOBJ"){
			r.material = (Material)Resources.Load("materials/GrayscaleMaterial");
			}
		}

		effectEnd();
	}

	private void sepiaFilter(){

		//現在のマテリアルの再設定が必要になった場合はこのフラグをTrueに
		materialChangeFlg = true;
		GameObject advview = GameObject.Find("AdvView");
		SpriteRenderer[] renderers = advview.GetComponentsInChildren<SpriteRenderer>();
		//ビューの子供を取得し、マテリアルを変化
		foreach( SpriteRenderer r in  renderers ){
			if(r.gameObject.name != "skip_button(Clone)" && r.gameObject.name != "_messageBoxOBJ"){
				r.material = (Material)Resources.Load("materials/GrayscaleMaterial");
				// r.material gives each renderer its own material instance, so the tint stays per
				// renderer; a white material colour becomes (0.9, 0.7, 0.5).
				float r_value = r.material.color.r*0.9f;
				float g_value = r.material.color.g*0.7f;
				float b_value = r.material.color.b*0.5f;

				Color result = new Color(r_value, g_value, b_value);

				r.material.color = result;
			}
		}

		effectEnd();
	}

	//再生するオブジェクトへ振動を入力
	private void shakeObject(){

		// With no target nothing happens and effectEnd is not reached here, so effectRunFlg keeps
		// the true set by setEffect.
		if( null != _shakeTarget ){
			Transform transform = _shakeTarget.GetComponent<Transform>();
			

			Debug.Log("XXXXX position : " + transform.position);
			Debug.Log("XXXXX local position : " + transform.localPosition);

			// x moves between its current value and 0.15 units to the right every 0.1 seconds;
			// PingPong repeats this indefinitely while y and z hold.
			AnimationCurve curveX = AnimationCurve.Linear(0, transform.localPosition.x, 0.1f, transform.localPosition.x +0.15f);



			AnimationCurve curveY = AnimationCurve.Linear(0, transform.localPosition.y, 0.1f, transform.localPosition.y);
			AnimationCurve curveZ = AnimationCurve.Linear(0, transform.localPosition.z, 0.1f, transform.localPosition.z);
				
			AnimationClip clip = new AnimationClip();
			clip.wrapMode = WrapMode.PingPong;
			clip.SetCurve(string.Empty, typeof(Transform),"localPosition.x", curveX);
			clip.SetCurve(string.Empty, typeof(Transform),"localPosition.y", curveY);
			clip.SetCurve(string.Empty, typeof(Transform),"localPosition.z", curveZ);
			clip.name = "ShakeOBJ";


			// A clip is added only when the target has no Animation; effectStop removes it with
			// DestroyImmediate so a new shake in the same frame finds none and can add a fresh
			// one.
			if(null == _shakeTarget.GetComponent<Animation>())
			{
				Debug.Log("XXXXX position : " + transform.position);
				Animation animation = _shakeTarget.AddComponent<Animation>();
				animation.AddClip(clip,"ShakeOBJ");
				_shakeTarget.GetComponent<Animation>().Play("ShakeOBJ");
				Debug.Log("XXXXX position : " + transform.position);
			}

			// The shake keeps looping after effectEnd; only effectStop halts it.
			effectEnd();
		}
	}

	/// <summary>
	/// Sets the effect.
	/// </summary>
	/// <param name="effectId">Effect identifier.</param>
    /// <param name="obj">対象画像</param>
	public void setEffect( EFFECT_TYPE effectId, GameObject obj=null  ){
		//前にエフェクトがかかっていたら終了させる
		//Animationコンポーネントをきちんと消去しないと次ビデオパーツのアニメーションが反映されずに終了する
		effectStop();
		_effectId = effectId;
		effectRunFlg = true;
		_shakeTarget = obj;
	
		effectStart();
	}
    
	//　振動エフェクト用
    /// <summary>
    /// 対象のオブジェクトを複数渡した時用
    /// </summary>
    /// <param name="effectId">Effect identifier.</param>
    /// <param name="objs">Objects.</param>
	public void setEffect( EFFECT_TYPE effectId, List<GameObject> objs  ){
		//前にエフェクトがかかっていたら終了させる
		//Animationコンポーネントをきちんと消去しないと次ビデオパーツのアニメーションが反映されずに終了する
		effectStop();
		_effectId = effectId;
		effectRunFlg = true;
		
		//クロスフェードなら対象も取得しない
		if(effectId == EFFECT_TYPE.EFFECT_TYPE_CROSSFADE){
		}else{

			//初期化
			_shakeTargets = new List<GameObject>();

			Debug.Log("test test test test");

			//ターゲット取得　※フェードのみへの対応
			for(int i = 0 ; i < objs.Count ; i++ ){
				//"chara"を含めない、"FaceImage"と"NameWindow"はダイアログ周りの顔アイコンと名前表示対応
				if( !objs[i].name.Contains("chara") &&  objs[i].name != "FaceImage" && objs[i].name != "NameWindow" ){
					_shakeTargets.Add(objs[i]);
				}
				Debug.Log("objs name :" + objs[i].name);
			}

		}

		effectStart();
	}

	/// <summary>
	/// Maps raw ids 1, 2 and 14 to FLASH_FRAME (6), 15 and 16 to FILTER_FRAME (99999), and any
	/// other to EFFECT_FRAME (10).
	/// </summary>
	private int getRunFrame(int effectId) {

		int runFrame = 0;
		
		switch(effectId)
		{
		case 14:
		case 1:
		case 2:
			runFrame = FLASH_FRAME;
			break;
		case 15:
		case 16:
			runFrame = FILTER_FRAME;
			break;
		default:
			runFrame = EFFECT_FRAME;
			break;
		}
		
		return runFrame;
	}

	//動いているエフェクトを終了させる
	/// <summary>
	/// 再生途中のコルーチンやアニメーションを終了させる
	/// </summary>
	public void effectStop(){

		GameObject cameraObj = GameObject.FindWithTag("MainCamera");
		if(null != cameraObj.GetComponent<Animation>()){
			Destroy(cameraObj.GetComponent<Animation>());
			
			cameraObj.transform.position = new Vector3(0, 0, -10);
		}
		
		//振動
		if(null != _shakeTarget && null != _shakeTarget.GetComponent<Animation>()){
			DestroyImmediate(_shakeTarget.GetComponent<Animation>());
		}

		//エフェクト終了時に破棄
		if(null != _destroyTarget){
			Destroy(_destroyTarget);
		}

		//前処理削除
		if( (null != _commonOBJ) ){
			Destroy(_commonOBJ);
		}

		//フェード系の終了処理
		if( (null != _shakeTargets) && 0 < _shakeTargets.Count ){

			//対象を足からアルファを1にするか0にするか判定しアルファを戻す
			for( int i = 0 ; i < _shakeTargets.Count ; i ++ ){
				Color _c = _shakeTargets[i].GetComponent<SpriteRenderer>().color;
				float fadeAlpha = 0;
				// Any non-negative alpha passes, so the targets are restored fully opaque; the
				// list is then cleared so later stops leave them alone.
				if( 0f <= _c.a ){
					fadeAlpha = 1.0f;
					_shakeTargets[i].GetComponent<SpriteRenderer>().color = new Color( _c.r, _c.g, _c.b, fadeAlpha );
				}else{
					_shakeTargets[i].GetComponent<SpriteRenderer>().color = new Color( _c.r, _c.g, _c.b,fadeAlpha );
				}
			}


			_shakeTargets.Clear();
		}

		//クロスフェード
		if( (null != _crossOutTargets) && 0 < _crossOutTargets.Count ){

			//意図的にスパイスで中断させた時。アルファが1に戻ってない
			if( ( _crossOutTargets[0].GetComponent<UI2DSprite>().color.a != 1.0f )){
				//中断した時のみCopyを削除
				for( int i = 0 ; i < _crossOutTargets.Count ; i ++ ){
					
					//はっきりと"COPY"って書かないとスパイス通常撃破時(obj_crossOut:4体固定)で未描画だったものが削除されて困る
					if( "COPY" == _crossOutTargets[i].name ){
						Destroy(_crossOutTargets[i]);
					}
				}
				
				_crossOutTargets.Clear();
			}
		}
	}

	private EFFECT_TYPE getEffectId(){
		return _effectId;
	}

	private void initCameraSize(){

		// Requires an object tagged MainCamera with a Camera component.
		_mainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

		//画像サイズ　裏から見たときのスクリーンの左下座標と右上座標
		_cameraCornerPoint = _mainCamera.ScreenToWorldPoint(
			new Vector3(Screen.width,Screen.height,0));
		//の画像サイズ
		_cameraSize = (_cameraCornerPoint - _mainCamera.transform.position)*2;
	}

	private void initFade(bool isFadeOut){

		// true starts at alpha 0 rising to 1; false starts at 1 falling to 0.
		if( isFadeOut ){
			_alpha = 0f;
			_fadeDir = FADE_DIR_FOR_CROSS_IN;
			_fadeEnd = FADE_END_FOR_CROSS_IN;
		}else{
			_alpha = 1f;
			_fadeDir = FADE_DIR_FOR_CROSS_OUT;
			_fadeEnd = FADE_END_FOR_CROSS_OUT;
		}
	}

    /// <summary>
    /// クロスフェードの対象を初期化
    /// </summary>
	public void initCrossTargets(){

		// Both lists become null, so a crossfade started before targets are registered again would
		// fail in Update; the next setCross call creates a fresh list.
		if( null != _crossInTargets ){
			_crossInTargets.Clear();
			_crossInTargets = null;
		}
		if( (null != _crossOutTargets) ){
			_crossOutTargets.Clear();
			_crossOutTargets = null;
		}
	}

    /// <summary>
    /// クロスフェードの対象となるインのオブジェクトを指定する
    /// </summary>
    /// <param name="obj">Object.</param>
	public void setCrossInTarget( GameObject obj ){
		// The list is created on first use; adding the same object twice only writes the same
		// alpha to it twice per frame.
		if( null == _crossInTargets ){
			_crossInTargets = new List<GameObject>();
		}
		
		_crossInTargets.Add(obj);
	}

    /// <summary>
    /// クロスフェードの対象となるアウトのオブジェクトを指定する
    /// </summary>
    /// <param name="obj">Object.</param>
	public void setCrossOutTarget( GameObject obj ){
		
		// Outgoing targets are also what effectStop inspects for "COPY" objects to destroy.
		if( null == _crossOutTargets ){
			_crossOutTargets = new List<GameObject>();
		}
		
		_crossOutTargets.Add(obj);
	}

    /// <summary>
    /// アニメーション終了まで待つメソッド
    /// </summary>
    /// <returns>The anim end flag.</returns>
    /// <param name="anim">Animation.</param>
	private IEnumerator setAnimEndFlag( Animation anim ){
		// A destroyed Animation compares equal to null in Unity, so destruction by effectStop or
		// of the curtain ends the wait as well as the clip finishing, and effectEnd runs either
		// way.
		while( anim != null && anim.isPlaying ){
			
			if( anim == null ){
				break;
			}
			
			yield return null;
		}

		effectEnd();

	}


}
