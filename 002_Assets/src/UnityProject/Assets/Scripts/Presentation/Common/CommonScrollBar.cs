/*
 * Keeps a draggable scroll thumb in step with an NGUI UIPanel that it looks up by path,
 * "ScrollView" by default. A settingScrollBar method must run first: it sizes the thumb from the
 * ratio of visible to total area and sets BAR_TOP, BAR_BOTTOM and SCROLL_BOTTOM. While the thumb
 * is not held, Update calls drawUpdate every frame to place the thumb from the panel's clipOffset.
 * While it is held, OnDrag works the other way and moves the panel from the thumb. _isDragOut, set
 * by OnPress and OnDragOut, picks the direction.
 */
using UnityEngine;
using System;

/**
 * スクロールバー用共通クラス
 * 重なり順確保のためにデフォルトで深度10に設定。
 * _scrollViewPathを設定しない場合は「ScrollView」。
 * baseYでPrefabから階層分移動したときの分をベースで上下してるようにしてる。
 * 
 * ■ドラッグ可能なオブジェクト(Moveが付かないもの)、ドラッグ可能な親オブジェクトがないと動かない。
 */
public class CommonScrollBar : MonoBehaviour {
		
		/// <summary>
		/// Added to clipOffset.y when reading the panel and subtracted when writing it; set through
		/// setBaseY.
		/// </summary>
		private float _baseY;
		private float _barSize;
		private float _basePositionY;
		
		//スクロールバーに取らさせるスクロールビュー
		private string _scrollViewPath;

		//動かせる位置の上限
		private float BAR_TOP;
		//動かせる位置の下限
		private float BAR_BOTTOM;
		// スクロール可能なところの最大位置
		private float SCROLL_BOTTOM;
		//Uiパネルの位置調整用
		private float _viewOffsetY;
		//タップ連打防止カウントダウン
		private int _onPressCounter;

		/// <summary>
		/// ドラッグしていない状態かどうか
		/// </summary>
		private bool _isDragOut;

		/// <summary>
		/// nguiのカメラ
		/// </summary>
		private Camera _nguiCamera;

		// 開始前処理
		void Awake () {
			_scrollViewPath = "ScrollView";
			// ドラッグしているかどうか
			_isDragOut = true;
			// The camera is found by the object name "Camera"; OnDrag uses it to turn the pointer
			// position into world space.
			_nguiCamera = GameObject.Find("Camera").camera;
			if(null == gameObject.GetComponent<UI2DSprite>()){
				gameObject.AddComponent<UI2DSprite>().depth = 10;
			}
		}
		
		// 開始処理
		void Start () {
			
		}
		
		// 更新処理
		void Update () {
			// タップ連打防止カウンタを構成
			if (0 < _onPressCounter)
			{
				_onPressCounter--;
			}
			// While the thumb is held, syncing from the panel is skipped so it does not pull the
			// thumb away from the pointer.
			if (!_isDragOut)
			{
				return;
			}

			//元のスクロールの位置に戻す
			drawUpdate();

		}

	/// <summary>
	/// 絵の更新
	/// </summary>
	void drawUpdate(){
			//スクロールビューが存在するかどうかの確認
			if(GameObject.Find(_scrollViewPath)){
				// If no panel is found, the thumb stays put. barY is then clamped to
				// SCROLL_BOTTOM..0, or to 0 when SCROLL_BOTTOM is not negative.
				float barY = GameObject.Find(_scrollViewPath).GetComponent<UIPanel>().clipOffset.y + _baseY;

				//動かせる位置を設定
				barY = Math.Min(0, Math.Max(barY,SCROLL_BOTTOM));
			
				//反映させる位置
				float scollY = 0;
				if(0 != SCROLL_BOTTOM){
					// For example, allAreaSize 1000, viewArea 400 and barArea 400 give BAR_TOP
					// 120, BAR_BOTTOM -120 and SCROLL_BOTTOM -600. barY -300 then gives 120 - 240
					// * 0.5 = 0, the track middle.
					scollY = BAR_TOP - (BAR_TOP - BAR_BOTTOM) * barY / SCROLL_BOTTOM;
				}
				//実際に動かす
				transform . localPosition = new Vector3( 0 , scollY, 0 );
			}
	}

	// DLの終了した側で使うメゾット
	public void settingScrollBar(int allAreaSize ,float viewArea){
		// The two-argument form uses the visible area as the track length.
		settingScrollBar(allAreaSize, viewArea, viewArea);
	}
		/// <summary>
		/// スクロールバーの設定
		/// </summary>
		/// 
		/// 対象の配置させたい位置になるように_baseYも調整する。
	 	/// <param name="allAreaSize">スクロールできる範囲の大きさ</param>
		/// <param name="viewArea">スクロールが表示される範囲の大きさ</param>
		/// <param name="barArea">スクロールバーの大きさ</param>
		public void settingScrollBar(int allAreaSize ,float viewArea ,float barArea){
				//バーの大きさを取得する。
				var barParam=viewArea / allAreaSize;
				//バーの大きさが変わるのは、
				if (1.0f <= barParam)
				{
					// A ratio of 1 or more means the content fits, so the thumb fills the track.
					// An allAreaSize of 0 gives an infinite ratio for a positive viewArea and
					// lands here too.
					_barSize = barArea;
				}
				else
				{
					_barSize = barArea * barParam;
				}
				//トップを配置する座標の計算
				_basePositionY = -(_barSize/2 - barArea/2);
				// Half the unused track length, so the thumb's top meets the track's top: a 160
				// thumb in a 400 track gives 120. Travel is then symmetric about 0.
				transform.localPosition = new Vector3( 0 , _basePositionY, 0 );
				// Negative by the amount of hidden content, e.g. 400 - 1000 = -600.
				SCROLL_BOTTOM = viewArea - allAreaSize;
				BAR_TOP = _basePositionY;
				BAR_BOTTOM = -_basePositionY;

				// The thumb is drawn from a Center child stretched to _barSize, with Top and
				// Bottom caps moved to its ends. All three children must exist.
				GameObject center = this.gameObject.transform.FindChild("Center").gameObject;
				Vector2 sizeCheck = center.GetComponent<UI2DSprite>().localSize;
				//Centerの大きさをサイズ合わせて変更
				center.GetComponent<UI2DSprite>().SetDimensions((int)sizeCheck.x, (int)_barSize);	
				Vector3 topPosition = center.transform.FindChild("Top").GetComponent<UI2DSprite>().transform.position;
				center.transform.FindChild("Top").GetComponent<UI2DSprite>().transform.localPosition 
					= new Vector3(0, _barSize/2, topPosition.z);
				Vector3 bottomPosition = center.transform.FindChild("Bottom").GetComponent<UI2DSprite>().transform.position;
				center.transform.FindChild("Bottom").GetComponent<UI2DSprite>().transform.localPosition 
					= new Vector3(0, _barSize/2 * -1, bottomPosition.z);

				// スクロールバーに当たり判定をつける
				BoxCollider collider = gameObject.GetComponent<BoxCollider>();
				// なければ処理を加える
				if (null == collider)
				{
					collider = gameObject.AddComponent<BoxCollider>();
				}
				// The collider covers the stretched Center plus both caps, 4 units wider than the
				// sprite.
				collider.size = new Vector3(sizeCheck.x +4 , _barSize + center.transform.FindChild("Top").GetComponent<UI2DSprite>().localSize.y * 2 , 1);
			// スクロールビューが存在するかどうかの確認
			if(GameObject.Find(_scrollViewPath)){
			// OnDrag keeps clipOffset.y + localPosition.y equal to the sum recorded here, so the
			// clip window stays put on screen while the content moves.
			_viewOffsetY = -GameObject.Find(_scrollViewPath).GetComponent<UIPanel>().clipOffset.y - GameObject.Find(_scrollViewPath).transform.localPosition.y;
			}else{
			_viewOffsetY = 0;
			}
			
			//元のスクロールの位置に戻す
			drawUpdate();
		}

	/// <summary>
	/// スクロールバーの設定(親をいじれる場合)
	/// </summary>
	/// 
	/// 対象の配置させたい位置になるように_baseYも調整する。
	/// <param name="allAreaSize">スクロールできる範囲の大きさ</param>
	/// <param name="viewArea">スクロールが表示される範囲の大きさ</param>
	/// <param name="barArea">スクロールバーの大きさ</param>
	public void settingScrollBarAndBase(int allAreaSize ,float viewArea ,float barArea){

		//バーの大きさを取得する。
				float barParam=viewArea / allAreaSize;
				//バーの大きさが変わるのは、
			if (1.0f <= barParam)
			{
				_barSize = barArea;
			}
			else
			{
				_barSize = barArea * barParam;
			}
			//トップを配置する座標の計算
			_basePositionY = -(_barSize/2 - barArea/2);
			transform.localPosition = new Vector3( 0 , _basePositionY, 0 );
			SCROLL_BOTTOM = viewArea - allAreaSize;
			BAR_TOP = _basePositionY;
			BAR_BOTTOM = -_basePositionY;

				GameObject center = this.gameObject.transform.FindChild("Center").gameObject;
			Vector2 sizeCheck = center.GetComponent<UI2DSprite>().localSize;
				//Centerの大きさをサイズ合わせて変更
				center.GetComponent<UI2DSprite>().SetDimensions((int)sizeCheck.x, (int)_barSize);	
				Vector3 topPosition = center.transform.FindChild("Top").GetComponent<UI2DSprite>().transform.position;
				center.transform.FindChild("Top").GetComponent<UI2DSprite>().transform.localPosition 
			= new Vector3(0, _barSize/2, topPosition.z);
				Vector3 bottomPosition = center.transform.FindChild("Bottom").GetComponent<UI2DSprite>().transform.position;
				center.transform.FindChild("Bottom").GetComponent<UI2DSprite>().transform.localPosition 
			= new Vector3(0, _barSize/2 * -1, bottomPosition.z);

				// スクロールバーに当たり判定をつける
				BoxCollider collider = gameObject.GetComponent<BoxCollider>();
				// なければ処理を加える
				if (null == collider)
				{
					collider = gameObject.AddComponent<BoxCollider>();
				}
				collider.size = new Vector3(sizeCheck.x+4 , _barSize + center.transform.FindChild("Top").GetComponent<UI2DSprite>().localSize.y * 2 , 1);
		// スクロールビューが存在するかどうかの確認
		if(GameObject.Find(_scrollViewPath)){
		_viewOffsetY = -GameObject.Find(_scrollViewPath).GetComponent<UIPanel>().clipOffset.y - GameObject.Find(_scrollViewPath).transform.localPosition.y;
		}else{
		_viewOffsetY = 0;
		}
		
		//親の大きさ調整
		GameObject Base = transform.parent.FindChild("Base").gameObject;
		// This method also resizes the sibling Base track: its Center becomes barArea - 2 tall and
		// its caps move to ±barArea/2.
		GameObject barTop = Base.transform.FindChild("Top").gameObject;
		GameObject barCenter = Base.transform.FindChild("Center").gameObject;
		GameObject barBottom = Base.transform.FindChild("Bottom").gameObject;
		Vector2 sizeCheckBase = barCenter.GetComponent<UI2DSprite>().localSize;
		//Centerの大きさをサイズ合わせて変更
		barCenter.GetComponent<UI2DSprite>().SetDimensions((int)sizeCheck.x, (int)barArea - 2);	
		Vector3 topPositionBase = barTop.GetComponent<UI2DSprite>().transform.position;
		barTop.GetComponent<UI2DSprite>().transform.localPosition 
		= new Vector3(0, barArea/2, topPositionBase.z);
		Vector3 bottomPositionBase= barBottom.GetComponent<UI2DSprite>().transform.position;
		barBottom.GetComponent<UI2DSprite>().transform.localPosition 
		= new Vector3(0, barArea/2 * -1, bottomPositionBase.z);

		//元のスクロールの位置に戻す
		drawUpdate();
	}

	/// <summary>
	/// スクロール可能なビューを設定する
	/// </summary>
	/// <param name="path">Path.</param>
		public void setScrollViewPath(string path){;
			Debug.Log("path:" + path);
			// The panel is looked up by this path on every use, so it may be set before the panel
			// exists.
			_scrollViewPath = path;
		}


	/// <summary>
	/// 基準の位置設定：Prefabで座標が変わっている場合
	/// </summary>
	/// <param name="baseY">基準にずらす高さ</param>
		public void setBaseY(int baseY){
			_baseY = baseY;
		}

	// drag開始
	void OnPress( bool isDown ){
		// 連打防止中は何もしない
		if (0 < _onPressCounter)
		{
			return;
		}
		// A release within TAP_COUNT frames of the press is swallowed as well, which leaves the
		// thumb held until a later accepted release.
		_onPressCounter = GameSettings.TAP_COUNT;

		if(isDown){
			_isDragOut = false;
		}else{
			
			_isDragOut = true;
			
		}
	
	}
	
	// スクロールバーを掴んでいる時の処理
	void OnDrag(Vector2 delta){
		// 連打防止中は何もしない
		if (0 < _onPressCounter)
		{
			return;
		}

		if(!_isDragOut){
			// Only the pointer's y is used, converted to world space at the thumb's own z; x is
			// kept.
			Vector3 point = _nguiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z));

			//InputMouosePositionのyをScreenSpace時点の座標に当てはめる
			gameObject.transform.position = new Vector3(transform.position.x, point.y, transform.position.z);

			//浮動小数点制御
			float nowPositionY = transform.localPosition.y;
			//できるだけ、位置を厳密に決められるように-や+に行き過ぎないようにしてみた。
			float moveBaseY = Math.Min(8, _barSize / 10);
			// The thumb may overshoot its travel by the smaller of 8 and a tenth of _barSize. A
			// 50-unit thumb gets 5.
			nowPositionY = Math.Min(BAR_TOP + moveBaseY, Math.Max(nowPositionY,BAR_BOTTOM - moveBaseY));
			//実際に動かす
			transform . localPosition = new Vector3( 0 , nowPositionY, 0 );

			// スクロールビューが存在するかどうかの確認
			if(GameObject.Find(_scrollViewPath)){

				// Spring～とやりあっているので、切る
				if(GameObject.Find(_scrollViewPath).GetComponent<SpringPanel>()){
					GameObject.Find(_scrollViewPath).GetComponent<SpringPanel>().enabled = false;
				}

				//スクロールビューを最大値以上に動けないように制御
				float scrollY = 0;
				// When SCROLL_BOTTOM is zero or positive, scrollY stays 0. Otherwise this is
				// drawUpdate's map inverted: with the numbers above, a thumb at 0 gives (0 - 120)
				// * -600 / -240 = -300.
				if( 0 > SCROLL_BOTTOM)
				{
					// (位置 - 基準点) * スクロールビューが動ける位置の上限 / バーが動ける位置の上限
					scrollY = (nowPositionY - BAR_TOP)*SCROLL_BOTTOM/-(BAR_TOP - BAR_BOTTOM);
				}

				//スクロールビューの位置を調整
				GameObject.Find(_scrollViewPath).GetComponent<UIPanel>().clipOffset = 
					new Vector2(GameObject.Find(_scrollViewPath).GetComponent<UIPanel>().clipOffset.x
					           //親の位置に関係なく落とすので、baseYはマイナスに記載
					           , scrollY - _baseY);
				//バーの縦軸で切っている部分がバーの大きさ分切れてしまい、表示に不具合が出るので、それに合わせる調整
				GameObject.Find(_scrollViewPath).transform.localPosition = new Vector3(
					GameObject.Find(_scrollViewPath).transform.localPosition.x
					//せまいのはcilipOffsetに入れているので、
					,-(scrollY - _baseY) - _viewOffsetY
					,GameObject.Find(_scrollViewPath).transform.localPosition.z
					);
			}

		}
	}

	void OnDragOut()
	{
		// Drag-out releases the thumb only in the "Organization" scene. Elsewhere it stays held
		// until the press is released.
		if (PartyData.Scene != "Organization")
		{
			return;
		}
		_isDragOut = true;
	}

}
