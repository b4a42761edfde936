/*
 * Drives a horizontal scroll bar for the NGUI panel named "ScrollView". settingScrollBar sizes the
 * bar from the number of standing pictures and the view width, then fixes the travel ranges of
 * both the bar and the clip offset. Update then places the bar each frame from the panel's clip
 * offset, and OnDrag runs the same mapping backwards, moving the panel's clip offset and position
 * to follow a dragged bar. The bounds are fields that only settingScrollBar writes, so it has to
 * run before Update and OnDrag give meaningful positions. OnPress, together with a per-frame
 * counter, decides whether a drag may move the bar.
 */
using UnityEngine;

public class PartyScrollBar : MonoBehaviour
{
	#region フィールド

	private const int PARTY_MAX_NUM      = 5;		// パーティ所持最大数
	private const int SPRITE_SIZE        = 151;		// 立ち絵の基本サイズ
	private const int BASE_BAR_SIZE      = 688;		// スクロールバー基本長
	private float     _barSize;						// スクロールバー長
	/// <summary>
	/// Bar x when its left end touches the left end of the full-length track; this is negative
	/// whenever the bar is shorter than BASE_BAR_SIZE.
	/// </summary>
	private float     _basePositionX;				// 左端から数えるとこ
	/// <summary>
	/// BAR_TOP and BAR_BOTTOM are the bar's leftmost and rightmost local x; settingScrollBar makes
	/// them mirror images around zero.
	/// </summary>
	private float     BAR_TOP;						// バー移動上限
	private float     BAR_BOTTOM;					// バー移動下限
	/// <summary>
	/// Clip-offset range that Update maps onto the bar range.
	/// </summary>
	private float     SCROLL_TOP;					// スクロール上限
	private float     SCROLL_BOTTOM;				// スクロール下限
	private bool      _isInitActive = false;		// 初回にActiveさせる用

	/// <summary>
	/// Frames left during which presses and drags are ignored; an accepted press sets it to
	/// GameSettings.TAP_COUNT, and Update counts it down.
	/// </summary>
	private int  _onPressCounter;
	/// <summary>
	/// While true, a drag must not move the bar; OnPress clears it on press-down and sets it on
	/// release.
	/// </summary>
	private bool _isDragOut;							// ドラッグアウト制御用

	private Camera _nguiCamera = null;
	/// <summary>
	/// Scroll view offset recorded by settingScrollBar and read in OnDrag.
	/// </summary>
	private float  _viewOffsetX = 0f;

	#endregion


	#region UnityMethod

	//================================================================================
	// 初回処理
	//================================================================================

	void Awake()
	{
		_isDragOut   = true;
		// Looks up the scene object named "Camera" once; OnDrag uses it to turn pointer
		// coordinates into world space.
		_nguiCamera  = GameObject.Find("Camera").GetComponent<Camera>();

		// A UI2DSprite at depth 10 is added only when the object has none, so an existing sprite
		// keeps its own depth.
		if( null == this.gameObject.GetComponent<UI2DSprite>() )
		{
			this.gameObject.AddComponent<UI2DSprite>().depth = 10;
		}
	}


	//================================================================================
	// 毎フレーム処理
	//================================================================================

	void Update()
	{
		if(0 < _onPressCounter) _onPressCounter--;


		//================================================
		//【スクロール値の制限】
		//================================================

		// スクロール値
		float scrollValue = GameObject.Find( "ScrollView" ).GetComponent<UIPanel>().clipOffset.x;
		// Clamps the value to [SCROLL_TOP, SCROLL_BOTTOM]; Min runs first, so when the content is
		// narrower than the view and SCROLL_BOTTOM falls below SCROLL_TOP, the result is
		// SCROLL_TOP.
		scrollValue = System.Math.Max(SCROLL_TOP, System.Math.Min(scrollValue, SCROLL_BOTTOM));
		
		
		//================================================
		//【バー位置】
		//================================================

		// BarLocalPosition
		float barLocalPositionX = BAR_TOP - ( ( BAR_TOP - BAR_BOTTOM ) * ( scrollValue - SCROLL_TOP ) / ( SCROLL_BOTTOM - SCROLL_TOP ) );
		// Linear map from the scroll range to the bar range. With BAR_TOP -172, BAR_BOTTOM 172,
		// SCROLL_TOP 12 and SCROLL_BOTTOM 604, an offset of 12 gives x -172, 604 gives 172, and
		// 308 gives 0.
		this.transform.localPosition = new Vector3( barLocalPositionX, 0, 0 );


		//================================================
		//【初回Active】
		//================================================

		if(!_isInitActive)
		{
			// Runs once after each settingScrollBar call, which clears _isInitActive, cycling the
			// object off and on so its components get OnDisable and OnEnable with the new layout.
			this.gameObject.SetActive ( false );
			this.gameObject.SetActive ( true );
			_isInitActive = true;
		}
	}

	#endregion


	//================================================================================
	// バー描画　表示するキャラ数	
	//================================================================================

	public void settingScrollBar(int spriteNum)
	{
		// 立ち絵全長
		// 151×Num
		float scrollMax = SPRITE_SIZE * spriteNum;

		// 表示部幅
		float viewSize = GameObject.Find("ScrollView").GetComponent<UIPanel>().GetViewSize().x;
		// 割合
		float bai = viewSize / scrollMax;
		// バー長
		_barSize = System.Math.Min( BASE_BAR_SIZE, BASE_BAR_SIZE * bai );


		//================================================
		//【スクロールバー】
		//================================================

		// スクロールバーを左端に配置する用
		_basePositionX       = _barSize / 2 - ( BASE_BAR_SIZE / 2 );
		// Bar length is the track length scaled by view width over content width, capped at 688.
		// For example, 8 pictures give 1208 of content, and a 604-wide view gives a ratio of 0.5
		// and a 344 bar; with zero pictures the ratio is infinite and the cap gives 688.
		// _basePositionX = 344/2 - 344 = -172 then puts the bar's left end on the track's left
		// end.
		this.transform.localPosition = new Vector3( _basePositionX, 0, 0);


		//================================================
		//【スクロール余白 上】※固定
		//================================================

		SCROLL_TOP           = 12;

		//================================================
		//【スクロール余白 下】
		//================================================

		// 人数×立ち絵サイズ-表示部幅
		SCROLL_BOTTOM = ( spriteNum * SPRITE_SIZE ) - viewSize;
		
		
		//================================================
		//【バー移動範囲】
		//================================================

		// 上限
		BAR_TOP              = _basePositionX;

		// 下限
		BAR_BOTTOM           = _basePositionX * -1f;	// Dragの際、barが動く幅
		

		//================================================
		//【子要素バー】※始まりと終わりの絵　元絵と見た目で長さが違うので調整
		//================================================
		
		// Center　ほんと中央
		GameObject center    = transform.FindChild("Center").gameObject;
		// In the example, SCROLL_BOTTOM becomes 1208 - 604 = 604 and the bar range runs from -172
		// to 172; the Center sprite is stretched to the bar length while keeping its own height.
		Vector2 localCenter = center.GetComponent<UI2DSprite>().localSize;
		center.GetComponent<UI2DSprite>().SetDimensions( (int)_barSize, (int)localCenter.y );
		
		// Center　上
		Vector3 localPosition = transform.FindChild("Center").FindChild("Top").GetComponent<UI2DSprite>().transform.position;
		// The Top and Bottom end caps sit at the two ends of Center, at -barSize/2 and +barSize/2
		// locally, with z copied from the world position read just before.
		transform.FindChild("Center").FindChild("Top").GetComponent<UI2DSprite>().transform.localPosition = new Vector3( _barSize / 2 * -1, 0, localPosition.z );

		// Center　下
		localPosition = transform.FindChild("Center").FindChild("Bottom").GetComponent<UI2DSprite>().transform.position;
		transform.FindChild("Center").FindChild("Bottom").GetComponent<UI2DSprite>().transform.localPosition = new Vector3(  _barSize / 2, 0, localPosition.z );
		
		
		//================================================
		//【当たり判定】
		//================================================

		// バー全体
		BoxCollider bc = this.gameObject.GetComponent<BoxCollider>();
		// An existing collider is reused.
		if(null == bc)
		{
			bc            = this.gameObject.AddComponent<BoxCollider>();
		}
		// Width covers the bar plus two end caps, using Top's width for both; height is Center's
		// height plus 4.
		bc.size              = new Vector3( ( _barSize + ( transform.FindChild("Center").FindChild("Top").GetComponent<UI2DSprite>().localSize.x * 2 ) ), ( localCenter.y + 4 ), 1 );

		// スクロールバー用計算項目
		GameObject scrollView = GameObject.Find( "ScrollView");
		if( (bool)scrollView )
		{
			// Records -(clipOffset.x + localPosition.x) so OnDrag can set the panel position to
			// match any new clip offset; it is 0 when there is no ScrollView.
			_viewOffsetX = -( scrollView.GetComponent<UIPanel>().clipOffset.x ) - ( scrollView.transform.localPosition.x );
		}
		else
		{
			_viewOffsetX = 0;
		}

		// Makes the next Update re-toggle the object.
		_isInitActive = false;
	}


	//================================================================================
	// 立ち絵移動
	//================================================================================

	// 見た目優先
	void OnPress( bool isDown )
	{
		// A press within TAP_COUNT frames of the last accepted one is dropped, and so is a release
		// arriving in that window, which leaves _isDragOut false.
		if(0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;

		//================================================
		//【フラグ判定】 ON：ドラッグアウト OFF：ドラッグアウトじゃねぇ
		//================================================

		if( isDown )
			_isDragOut = false;
		else
			_isDragOut = true;
	}


	void OnDrag(Vector2 delta)
	{
		// Drags are ignored while the press counter runs, so the bar stays put for TAP_COUNT
		// frames after a press-down.
		if(0 < _onPressCounter) return;


		//================================================
		//【フラグ判定】 ON：ドラッグアウト OFF：ドラッグアウトじゃねぇ
		//================================================

		if( !_isDragOut )
		{
			// The bar's world x follows the pointer; y and z are kept.
			Vector3 vec = _nguiCamera.GetComponent<Camera>().ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, this.transform.position.z ) );
			this.gameObject.transform.position = new Vector3(vec.x, this.transform.position.y, this.transform.position.z);

			float  _localPositionX = this.transform.localPosition.x;
			// Local x is clamped to the bar range widened by min(8, barSize/10) on each side: a
			// 344 bar gets 8, giving -180 to 180, and a 60 bar gets 6.
			float  _offset = System.Math.Min( 8.0f, _barSize / 10 );
			_localPositionX = System.Math.Max( BAR_TOP - _offset, System.Math.Min(_localPositionX, BAR_BOTTOM + _offset) );
			this.transform.localPosition = new Vector3( _localPositionX, 0, 0 );

			GameObject scrollView = GameObject.Find( "ScrollView");
			if( (bool)scrollView )
			{
				if( scrollView.GetComponent<SpringPanel>() )
				{
					// Disabling SpringPanel stops its motion from overriding the position set
					// below.
					scrollView.GetComponent<SpringPanel>().enabled = false;
				}

				float localPositionX = 0;
				// With content no wider than the view, SCROLL_BOTTOM is not positive and the
				// offset stays 0.
				if( 0 < SCROLL_BOTTOM )
				{
					// Maps bar x to a clip offset running from 0 at BAR_TOP to SCROLL_BOTTOM at
					// BAR_BOTTOM; in the example, x 0 gives (0 + 172) × 604 / 344 = 302, and the
					// clamp margin maps slightly beyond either end.
					localPositionX = (_localPositionX - BAR_TOP) * SCROLL_BOTTOM / -( BAR_TOP - BAR_BOTTOM );
				}

				scrollView.GetComponent<UIPanel>().clipOffset = new Vector2( localPositionX, scrollView.GetComponent<UIPanel>().clipOffset.y );
				// Panel x is set to -offset - _viewOffsetX, so clipOffset.x + localPosition.x
				// keeps its setup value while the content shifts.
				scrollView.transform.localPosition = new Vector3( -( localPositionX ) - _viewOffsetX, scrollView.transform.localPosition.y, scrollView.transform.localPosition.z );
			}
		}
	}


	void OnDragOut()
	{
		// Outside the "Organization" scene, a drag leaving the collider does not stop bar
		// dragging.
		if(PartyData.Scene != "Organization") return;

		_isDragOut = true;
	}
}
