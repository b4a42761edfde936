/*
 * Builds and drives a vertical scroll indicator out of sprite GameObjects near the right edge of
 * the main camera view. It has a track made of a stretched body and two end caps, plus a thumb
 * made of a stretched body and two caps parented to it. All six pieces start fully transparent.
 * The owner calls scrollUpdate with a fraction in the range -1 to 0 to move the thumb, and calls
 * updateAlpha each frame to fade the whole bar in or out.
 */
using UnityEngine;

/// <summary>
/// A plain class rather than a component, so it is created with new and owns the GameObjects it
/// spawns.
/// </summary>
public class ScrollBar{

	//消えていく速度
	private const float CREASE_SPEED = 0.1f;
	
	//各スクロール画像の格納
	private Sprite[] _scrollBarImg;

	//スクロールの最大
	private float _scrollMax;
	/// <summary>
	/// Thumb centre y limits: _scrollMin is the top position used at fraction 0, and _scrollMax is
	/// the bottom position used at fraction -1.
	/// </summary>
	private float _scrollMin;
	
	//処理をまとめるための親
	private GameObject _barParent;
	
	//背景フレーム
	private GameObject _backFrame;
	//スクロールバー
	private GameObject _frontBar;
		
	//高さ(上部、中央部分)
	private float _heightBody;
	/// <summary>
	/// Height of the track cap sprite. It is filled in by initScrollImgArray and read by
	/// initScrollBar to size the track body.
	/// </summary>
	private float _heightTop;
	
	private Transform _frontBarTransform;
	
	//バーの大きさ
	private float _barSize;
	//バー上部の大きさ
	private float _topSize;
	private float _contentH;
	/// <summary>
	/// Half the height of a thumb cap, used to place each cap just beyond the thumb body's ends.
	/// </summary>
	private float _barTopSize;

	//内訳のalpha値
	private float _alpha;
	
	//カメラのサイズ
	private Vector3 _cSize;
	
	//直下のレンダラー
	private SpriteRenderer _bodyRender;
	private SpriteRenderer _bodyTopRender;
	private SpriteRenderer _bodyBottomRender;
	private SpriteRenderer _frontBarRender;
	private SpriteRenderer _frontTopRender;
	private SpriteRenderer _frontBottomRender;
	
	private bool _isIncreaseAlpha;
	private bool _isDecreaseAlpha;
	
	private Vector2 _viewPortSize;
	
	//コンストラクター
	public ScrollBar(Vector2 viewPortSize, float contentHieght){
		// initScrollImgArray must run before initScrollBar, because the latter reads _scrollBarImg
		// and _heightTop.
		_viewPortSize = viewPortSize;
		_contentH = contentHieght;
		//スクロールバーの画像を用意
		initScrollImgArray();
		
		//スクロールバーの作成
		initScrollBar(viewPortSize, contentHieght);
		
		//透明に設定
		_alpha = 0;
	}

	void initScrollBar(Vector2 viewPortSize, float contentHieght){
		
		// The x of every piece is half the view width minus the track sprite width, which pins the
		// bar to the right edge.
		_cSize = GUIUtils.getMainCameraViewSize();
		
		//親フォルダの作成
		_barParent = new GameObject("barParent");
		
		Transform parent = _barParent.GetComponent<Transform>();
		parent.position = new Vector3(0, 0, 0);
			
		// 親下:バックフレーム格納
		//-----------------------------------
		_backFrame = new GameObject("backFrame");
		_bodyRender = _backFrame.AddComponent<SpriteRenderer>();
		_bodyRender.sprite = _scrollBarImg[0];
		_bodyRender.color = new Color(_bodyRender.color.r, 
		                              _bodyRender.color.g, 
		                              _bodyRender.color.b, 
		                              0);
		_backFrame.transform.parent = parent;
		
		Transform backTrans = _backFrame.GetComponent<Transform>();
		backTrans.transform.parent = parent;		
		
		//スケールを設定
		Vector3 backTransScale = _bodyRender.sprite.bounds.size;
		// Stretches the track body so that it plus two caps spans the viewport. For example,
		// viewport 8, cap 0.2 and sprite height 1 gives a y scale of 7.6.
		backTransScale.y = (viewPortSize.y - _heightTop * 2f)/_scrollBarImg[0].bounds.size.y;
		backTransScale.x = 1.0f;
		backTrans.localScale = backTransScale;
		
		
		//ポジション設定
		backTrans.position = new Vector3(_cSize.x/2f - _scrollBarImg[0].bounds.size.x, _heightTop + 0.8f, -6.0f);
		
		
		//BackTop生成
		//-----------------------------------
		
		GameObject backTop = new GameObject("backTop");
		_bodyTopRender = backTop.AddComponent<SpriteRenderer>();
		_bodyTopRender.sprite = _scrollBarImg[1];
		_bodyTopRender.color = new Color(_bodyTopRender.color.r, 
		                                 _bodyTopRender.color.g, 
		                                 _bodyTopRender.color.b, 
		                                 0);
		backTop.transform.parent = backTrans;
		
		Vector3 backTopScale = _bodyTopRender.sprite.bounds.size;
		// Half the cap height, so placing the cap's centre this far below the view's top puts its
		// top edge on the view edge.
		float topH =  backTopScale.y/2f;

		//中心から見たときの差分
		backTop.GetComponent<Transform>().position = new Vector3(_cSize.x/2f - _scrollBarImg[0].bounds.size.x, 
		                                                         _cSize.y/2f - topH,
		                                                         -6.0f);
		
		
		//BackBottom生成
		//-----------------------------------
		
		GameObject backBottom = new GameObject("backBottom");
		_bodyBottomRender = backBottom.AddComponent<SpriteRenderer>();
		_bodyBottomRender.sprite = _scrollBarImg[1];
		_bodyBottomRender.color = new Color(_bodyBottomRender.color.r, 
		                                    _bodyBottomRender.color.g, 
		                                    _bodyTopRender.color.b, 
		                                    0);
		backBottom.transform.parent = backTrans;
		
		Vector3 backBottomScale = backBottom.GetComponent<Transform>().localScale;
		// Negating the y scale mirrors the cap sprite so it can close the bottom of the track.
		backBottomScale.y = -backBottomScale.y;
		backBottom.GetComponent<Transform>().localScale = backBottomScale;

		// Placed half a viewport below the track body's centre, moved up by half a cap.
		backBottom.GetComponent<Transform>().position = new Vector3(_cSize.x/2f - _scrollBarImg[0].bounds.size.x, 
		                                                         backTrans.position.y - viewPortSize.y/2f + topH,
		                                                         -6.0f);
		
		//FrontBar生成
		//-----------------------------------
		_frontBar = new GameObject("frontBar");
		_frontBar.transform.parent = parent;
		_frontBarRender = _frontBar.AddComponent<SpriteRenderer>();
		_frontBarRender.sprite = _scrollBarImg[2];
		_frontBarRender.color = new Color(_frontBarRender.color.r, 
		                                  _frontBarRender.color.g, 
		                                  _frontBarRender.color.b, 
		                                  0);
		//ここは適切な表示になっているのを確認済み。
		topH =  _scrollBarImg[3].bounds.size.y;
		
		// topH now holds the full height of the thumb cap sprite. It is kept as _topSize for the
		// scroll limits.
		_topSize = topH;
		
		_frontBarTransform = _frontBar.GetComponent<Transform>();
		//scrollBarがほぼ固定のスケールとなるように、バーのサイズは大きくする
		float temp = (viewPortSize.y / contentHieght) * 100f;		
		_frontBarTransform.localScale = new Vector3(_frontBarTransform.localScale.x, temp, _frontBarTransform.localScale.z);
		
		float barH = _scrollBarImg[2].bounds.size.y;
		// Half of the thumb body's height in world units: its local y scale times the sprite
		// height, over two.
		_barSize = _frontBarTransform.localScale.y * barH /2f;

		//一番上から引いた差分で表示位置を設定
		//topH=>barTopの上にあるか、下にあるか
		//_barSize=>バーサイズの半分
		_frontBarTransform.position = new Vector3(_cSize.x/2f - _scrollBarImg[0].bounds.size.x, 
		                                          _cSize.y/2f - topH - _barSize,
		                                          backTrans.position.z-1);

		//BarTop生成
		//-----------------------------------
		GameObject barTop = new GameObject("barTop");
		// Parented to the thumb, so the cap moves with it whenever scrollUpdate sets the thumb's
		// position.
		barTop.transform.parent = _frontBarTransform;
		_frontTopRender = barTop.AddComponent<SpriteRenderer>();
		_frontTopRender.sprite = _scrollBarImg[3];
		_frontTopRender.color = new Color(_frontTopRender.color.r, 
		                                  _frontTopRender.color.g, 
		                                  _frontTopRender.color.b, 
		                                  0);
		
		_barTopSize = _frontTopRender.sprite.bounds.size.y/2f;
		
		Transform barTopTrans = barTop.GetComponent<Transform>();
		
		Vector3 barTopScale = barTopTrans.localScale;
		// The top cap is the mirrored copy of sprite 3; the bottom cap below keeps its normal
		// orientation.
		barTopScale.y = -barTopScale.y;
		barTopTrans.localScale = barTopScale;
		
		// Thumb caps sit at the thumb centre ± (_barSize + _barTopSize), one unit lower in z than
		// the track.
		barTopTrans.position = new Vector3(_cSize.x/2f - _scrollBarImg[0].bounds.size.x, 
		                                   _frontBarTransform.position.y + (_barSize + _barTopSize),
		                                   backTrans.position.z-1);

		//BarBottom生成
		//-----------------------------------
		GameObject barBottom = new GameObject("barBottom");
		barBottom.transform.parent = _frontBarTransform;
		_frontBottomRender = barBottom.AddComponent<SpriteRenderer>();
		_frontBottomRender.sprite = _scrollBarImg[3];
		_frontBottomRender.color = new Color(_frontBottomRender.color.r, 
		                                     _frontBottomRender.color.g, 
		                                     _frontBottomRender.color.b, 
		                                     0);
		
		Transform barBottomTrans = barBottom.GetComponent<Transform>();
		
		barBottomTrans.position = new Vector3(_cSize.x/2f - _scrollBarImg[0].bounds.size.x, 
		                                      _frontBarTransform.position.y - (_barSize + _barTopSize),
		                                      backTrans.position.z-1);
		
		
		//scrollMax min決定
		_scrollMin = _cSize.y/2f - (_barSize + _topSize) - 0.05f;
		// Example: view height 10, _barSize 1, _topSize 0.2 and viewport 8 give _scrollMin 3.75
		// and _scrollMax -1.75.
		_scrollMax = _cSize.y/2f - (viewPortSize.y - _barSize - _topSize - 0.05f);
		
	}
	//画像を取得して格納する。
	void initScrollImgArray(){
		int size = 4;
		// Array.Find returns null for a missing name, so all four named sprites must exist in this
		// resource for the bounds reads that follow.
		Sprite[] img = Resources.LoadAll<Sprite>("adv/ADV_UIall");
		_scrollBarImg = new Sprite[size];

		_scrollBarImg[0] = System.Array.Find(img, (Sprite Sprite) => {
			return Sprite.name.Equals("ADV_UIall_1");});

		_scrollBarImg[1] = System.Array.Find(img, (Sprite Sprite) => {
			return Sprite.name.Equals("ADV_UIall_3");});

		_scrollBarImg[2] = System.Array.Find(img, (Sprite Sprite) => {
			return Sprite.name.Equals("ADV_UIall_2");});

		_scrollBarImg[3] = System.Array.Find(img, (Sprite Sprite) => {
			return Sprite.name.Equals("ADV_UIall_5");});

		// Must be set here because initScrollBar reads it right away.
		_heightTop = _scrollBarImg[1].bounds.size.y;
	}
		
	//ドラッグした際のスクロール更新
	public bool scrollUpdate(float dist){
		//-0から-1を取るので＋1される。
		_frontBarTransform.position
			= new Vector3(_frontBarTransform.position.x, 
			              _scrollMin + ((_scrollMin - _scrollMax) * dist), 
			              _frontBarTransform.position.z);
		// The thumb's y is min + (min - max) × dist. For example, 0 gives min, -1 gives max and
		// -0.5 gives the midpoint. Values outside the range are clamped to the nearest end. The
		// method returns true in every case.
		if(dist >= 0){
			//補正
			_frontBarTransform.position
				= new Vector3(_frontBarTransform.position.x, 
				              _scrollMin, 
				              _frontBarTransform.position.z);
		}

		if(dist <= -1){
			//補正
			_frontBarTransform.position
				= new Vector3(_frontBarTransform.position.x, 
				              _scrollMax, 
				              _frontBarTransform.position.z);
		}

		return true;
	}

	//慣性スクロール更新
	public bool inertiaScroll(float time){

		//この処理はAdvScroll側で実装。

		return false;
	}
	//表示・削除を行う
	public void updateAlpha(bool isIncrease){
		
		// Each call moves alpha by CREASE_SPEED, so going from 0 to 1 takes about ten calls, or
		// ten frames when called from Update.
		if(isIncrease){
			
			Color tempA = _bodyRender.color;
			Color tempB = _frontBarRender.color;
			
			// The limit is checked before stepping, so an alpha already at or past the end leaves
			// the renderers unchanged.
			if(1f <= _alpha){ return; }
			
			//増加
			_alpha += CREASE_SPEED;
			// All six renderers get the same alpha. The track pieces take RGB from the track body
			// and the thumb pieces take RGB from the thumb body.
			_bodyRender.color = new Color(tempA.r, tempA.g, tempA.b, _alpha);
			_bodyTopRender.color = new Color(tempA.r, tempA.g, tempA.b, _alpha);
			_bodyBottomRender.color = new Color(tempA.r, tempA.g, tempA.b, _alpha);
			
			_frontBarRender.color = new Color(tempB.r, tempB.g, tempB.b, _alpha);
			_frontTopRender.color = new Color(tempB.r, tempB.g, tempB.b, _alpha);
			_frontBottomRender.color = new Color(tempB.r, tempB.g, tempB.b, _alpha);
			
		}else{
			Color tempA = _bodyRender.color;
			Color tempB = _frontBarRender.color;
			if(0f >= _alpha){ return; }
			
			//減少
			_alpha -= CREASE_SPEED;

			_bodyRender.color = new Color(tempA.r, tempA.g, tempA.b, _alpha);
			_bodyTopRender.color = new Color(tempA.r, tempA.g, tempA.b, _alpha);
			_bodyBottomRender.color = new Color(tempA.r, tempA.g, tempA.b, _alpha);
			
			_frontBarRender.color = new Color(tempB.r, tempB.g, tempB.b, _alpha);
			_frontTopRender.color = new Color(tempB.r, tempB.g, tempB.b, _alpha);
			_frontBottomRender.color = new Color(tempB.r, tempB.g, tempB.b, _alpha);
		}

	}
	
}
