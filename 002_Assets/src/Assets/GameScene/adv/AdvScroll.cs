/*
 * Lets the user drag a content object vertically with the mouse. It clamps the object to the
 * viewport's bounds, continues with a decaying slide after a quick flick, and keeps a ScrollBar in
 * sync. contentSize must be set and initScroll called before any of this runs. Until then, Update
 * and the mouse handlers return at once. Pressing shows the bar. Releasing schedules barOff, which
 * lets the bar fade out.
 */
using UnityEngine;

public class AdvScroll : MonoBehaviour {

	/// <summary>
	/// A press-to-release span above this many seconds counts as a slow drag, so no inertia
	/// follows.
	/// </summary>
	private const float STANDARD_TIME = 0.1f;
	
	private Vector3 cameraSize;

	//スクロールに必要な情報

	//スクロールが可能かどうか
	private bool _isScrollOn;
	//スクロールが慣性で動いているかどうか
	private bool _isInertiaScrollUp;
	//スクロールが慣性で動いているかどうか
	private bool _isInertiaScrollDown;
	//スクロールオブジェの高さ
	private float _height;
	public float height{
		get{ return _height;}
		set{ _height = value;}
	}
	//ビューポートの大きさ
	private Vector2 _contentSize;
	/// <summary>
	/// Viewport size. It is passed to the ScrollBar in initScroll, so it must be assigned before
	/// that call.
	/// </summary>
	public Vector2 contentSize{
		get{ return _contentSize;}
		set{ _contentSize = value;}
	}
	//スクロールバー
	private ScrollBar _bar;
	//スクロールにかかる時間
	private float _timeLimit;
	private float _startY;
	private float _endY;
	/// <summary>
	/// Per-frame inertia step. It is negative for an upward slide and positive for a downward one,
	/// and it decays toward zero.
	/// </summary>
	private float _distY;
	
	private bool _isDown;
	
	//バーの移動割合
	private float _dist;
	
	/// <summary>
	/// The content's y at Start, the reference from which the bar fraction is measured.
	/// </summary>
	private float _originalY;
	
	public Vector3 screenPoint;
	public Vector3 offset;
	
	Vector3 beforePoint;

	void Awake(){
		cameraSize = GUIUtils.getMainCameraViewSize();
		_height = 0;
		_isScrollOn = false;
		_isDown = false;
	}
	
	void Start () {
		_originalY = this.transform.position.y;
		_dist = (_originalY - this.transform.position.y) / (_height - _contentSize.y);
	}
	
	void Update () {
		// The bar fraction is (originalY - y) / (height - contentSize.y). For example, originalY
		// 4.8, height 20 and viewport 8 with y at 10.8 give -0.5, putting the thumb halfway.
		if (_isScrollOn) {
			//バーのドットを動かす
			_bar.scrollUpdate((_originalY - this.transform.position.y) / (_height - _contentSize.y));
			if(_isDown) {
				//クリックされているならばバーを表示させる
				_bar.updateAlpha(true);
			} else {
				//クリックされていないならばバーを透明にする。
				_bar.updateAlpha(false);
			}
			
			// Treats y as the content's top edge. Its bottom (y - height) may not rise above the
			// viewport bottom, and its top may not drop below the viewport top. Both limits are
			// offset by 0.8, and each clamp zeroes the inertia step.
			if (this.transform.position.y - _height > -contentSize.y / 2f + 0.8f) {
				//補正
				this.transform.position = new Vector3(this.transform.position.x,
				                                      -contentSize.y / 2f + 0.8f + _height,
				                                      this.transform.position.z);
				_distY = 0;
			} else if (this.transform.position.y < contentSize.y / 2f + 0.8f) {
				this.transform.position = new Vector3(this.transform.position.x,
				                                      contentSize.y / 2f + 0.8f,
				                                      this.transform.position.z);
				_distY = 0;
			} else {
				//通常処理
				if (_isInertiaScrollUp) {
					
					//スクロールさせる
					Vector3 tmpPos = new Vector3(this.transform.position.x,
					                             this.transform.position.y - _distY,
					                             this.transform.position.z);
					this.transform.position = tmpPos;
					// An upward slide moves by -_distY and shrinks by the frame time. Starting at
					// -0.2 at 60 fps, it stops after about 12 frames.
					_distY += Time.deltaTime;
					if (_distY >= 0) {
						_isInertiaScrollUp = false;
						_distY = 0;
					}
				}
				if (_isInertiaScrollDown) {
					
					//スクロールさせる
					Vector3 tmpPos = new Vector3(this.transform.position.x,
					                             this.transform.position.y - _distY,
					                             this.transform.position.z);
					this.transform.position = tmpPos;
					_distY += -Time.deltaTime;
					if (_distY <= 0) {
						_isInertiaScrollDown = false;
						_distY = 0;
					}
				}
			}
		}
	}
	
	void OnMouseDown(){
		if(!_isScrollOn){ return; }
		_isDown = true;
		// Starts at one frame's time and grows by a frame each drag frame, so it approximates how
		// long the press lasted.
		_timeLimit = Time.deltaTime;
		screenPoint = Camera.main.WorldToScreenPoint(this.transform.position);


		//ドラックを始めた地点を記録
		beforePoint = GetComponent<Transform> ().position;
		_startY = beforePoint.y;

		// The gap between the object and the pointer's world point keeps the grabbed spot under
		// the pointer while dragging.
		offset = this.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
	}
	
	void OnMouseDrag(){
		if(!_isScrollOn){ return; }
		
		// マウスのスクリーン座標をWorld座標に変換
		Vector3 currentScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		Vector3 cursorPoint = Camera.main.ScreenToWorldPoint(currentScreenPoint) + offset;
		
		//X座標は固定する
		cursorPoint.x = beforePoint.x;
		
		// ポジションを更新
		this.transform.position = cursorPoint;
		_timeLimit += Time.deltaTime;
	}


	void OnMouseUp(){
		if(!_isScrollOn){ return; }
		// The bar stays shown for 0.4 s after release. barOff then clears _isDown, and Update
		// fades the bar out.
		Invoke("barOff", 0.4f);
		
		// Planeの現在位置をワールド座標からスクリーン座標に変換する
		screenPoint = Camera.main.WorldToScreenPoint(this.transform.position);
		
		_endY = GetComponent<Transform> ().position.y;
		
		// A tenth of the drag distance. For example, dragging up from 2 to 4 gives -0.2, which
		// starts an upward inertia slide.
		_distY = (_startY - _endY) / 10f;
		
		// On a slow drag the step is zeroed and the method returns before the fade call, leaving
		// the fade to the scheduled barOff.
		if(_timeLimit > STANDARD_TIME){
			_distY = 0.0f ;
			return;
		}else if(_distY > 0.0f){
			_isInertiaScrollDown = true;
		}else{
			_isInertiaScrollUp = true;
		}
				
		//クリックが解除されたのでバーを透明にする
		_bar.updateAlpha(false);
	}

	
	/// <summary>
	/// Treats y as the content's centre. If the top edge is below the camera top, it snaps that
	/// edge up, sets x to 0 and runs OnMouseUp. If the bottom edge is above the camera bottom, it
	/// snaps that edge down. It returns whether either snap happened.
	/// </summary>
	private bool isNeedAdjustment(){
		bool isNeed = false;
		if(this.transform.position.y + _height / 2f < cameraSize.y / 2f){
			// マウスのスクリーン座標をWorld座標に変換
			Vector3 currentScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
			Vector3 cursorPoint = Camera.main.ScreenToWorldPoint(currentScreenPoint) + offset;
			
			//y座標を加味する
			cursorPoint.y = cameraSize.y/2f - _height/2f;
			cursorPoint.x = 0f;
			
			// ポジションを更新
			this.transform.position = cursorPoint;
			OnMouseUp();
			
			return isNeed = true;
		}
		if(this.transform.position.y - _height / 2f > -cameraSize.y / 2f){
			// マウスのスクリーン座標をWorld座標に変換
			Vector3 currentScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
			Vector3 cursorPoint = Camera.main.ScreenToWorldPoint(currentScreenPoint) + offset;
			
			//y座標を加味する
			cursorPoint.y = -cameraSize.y/2f + _height/2f;
			cursorPoint.x = 0f;
			
			// ポジションを更新
			this.transform.position = cursorPoint;
			
			return isNeed = true;
		}
		return isNeed;
	}

	/// <summary>
	/// Bars the off.
	/// </summary>
	void barOff(){
		_isDown = false;
	}
	
	/// <summary>
	/// Inits the scroll.
	/// </summary>
	/// <param name="height">Height.</param>
	public void initScroll(float height){
		// The ScrollBar is built from contentSize and this height, and only then does _isScrollOn
		// enable the handlers.
		_height = height;
		_bar = new ScrollBar(contentSize, height);
		_isScrollOn = true;	
	}
}
