/*
 * Slider that picks how many levels to add. init works out how many levels the stock experience
 * can buy and splits the knob's 0–334 travel into that many equal steps. While the knob is held,
 * Update moves it with the pointer and, when it crosses a step boundary, calls
 * CharacterBuildupControl.updateAfterLevel with the new level. Clamp then limits the knob, stores
 * its x and resizes the bar. The +/- buttons move it by one step through moveSlideBar, which keeps
 * _levelUpCount in step with the preview.
 */
using UnityEngine;

// レベル上昇可能
public class LevelUpSlideBar : MonoBehaviour
{
	/*************************** 定数 ***************************/
	private const int BAR_SIZE = 220 + 156;				// フレームの最大の長さ

	private const int BTN_MAX_X = 334; 					// 動くスピードの最大地点
	private const int BTN_MIN_X = 0;					// 動くスピードの最低地点

	private const int BAR_POS_X = ( -12 );				// Bar画像が初期値の時の座標
	private const int BAR_POS_Y = ( -106 );				// Bar画像が初期値の時の座標

	/*************************** メンバ変数 ***************************/
	private GameObject _bar;							// Bar	

	private bool _isDragOut;							// どっこにドラッグしてるか（ドラッグが危ない場所なら変わる）
	private bool _isGrab;								// タッチしてるか
	private Vector3 _offset;							// Updateで使う

	private int _levelUpPossibleNum;					// レベルアップ可能な数

	private float _levelUpBaseX;						// 上昇する
	private float _slideBtnPosX;						// ボタンのPoxX

	/// <summary>
	/// Index of the next step boundary: the knob raises the level when it passes _levelUpBaseX
	/// times this value and lowers it when it falls below the previous boundary.
	/// </summary>
	private int _levelUpCount;							// レベルアップ回数(2追加されたら2回)

	private int _beforeLevel;							// レベルアップ前のレベル

	private bool _isLevelUp;            // レベルアップが押されたかどうか

	private int _onPressCounter = 0;  //! 連続タッチ禁止用のカウンター

	/// <summary>
	/// 開始
	/// </summary>
	void Awake()
	{
		// Found in Awake so that Start's first SetRect can already use the sibling bar.
		_bar = base.transform.parent.FindChild( "bar_center" ).gameObject;
	}

	void Start()
	{
		_isDragOut = false;
		_isLevelUp = false;

		// 初期化
		_levelUpCount = 1;
		_levelUpPossibleNum = 0;
		_slideBtnPosX = 0;


		this.transform.localPosition = new Vector3( _slideBtnPosX, this.transform.localPosition.y, 0.0f);
		_bar.GetComponent< UIWidget >().SetRect( BAR_POS_X, BAR_POS_Y, this.transform.localPosition.x, 20 );

		init();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void init()
	{
		// 選択されたキャラIDを取得
		int selectId = CharacterBuildupControl.SelectCharaId;

		// マスターidを取得
		int buildId = UserData.trnUserCharacter[ selectId ].mstId;

		// レアリティを取得
		int rarity = MasterData.mstCharacter[ buildId ].Rarity;

		// 強化前のレベルを取得
		_beforeLevel = UserData.trnUserCharacter[ selectId ].lv;

		// 所有経験値を求める
		int userExp = UserData.trnUserBasic.stockExp;

        //限界突破を適用した莫大なレベル
        int maxLv = 0;
        int limitBreak = UserData.trnUserCharacter[ selectId ].limitBreakCount;
        if ( limitBreak != 0 )
		{
			Debug.Log ("limitBreakCount:限界突破してます:"+limitBreak);
            maxLv = MasterData.mstCharacter[ buildId ].limitBreakStatus[ limitBreak - 1 ].LimitBreakMaxLevel;
		}
		else{
			Debug.Log ("limitBreakCount:限界突破してません:"+limitBreak);
			maxLv = MasterData.mstCharacter[ buildId ].MaxLevel;
			
		}


		// 最大レベルまで上げた時に必要な経験値を求める
		for( int i = _beforeLevel; i < maxLv; ++i )
		{
			// キャラクターの現在の経験値を求める
			int charaExp = UserData.trnUserCharacter[ selectId ].exp;

			// 次のレベルに必要な経験値
			int needExp = MasterData.mstLevelCharacter[ rarity ].characterLevelList[ _beforeLevel + _levelUpPossibleNum ].Exp;
			// Each table entry is compared with the character's current exp, not with the previous
			// entry, so the difference is the total cost of reaching that level. E.g. start level
			// 5, exp 1000, entries 1200, 1500 and 2100, and a stock of 600 give costs of 200, 500
			// and 1100, so 2 levels are affordable.
			int exp = needExp - charaExp;											// 次のレベルに行ける余地を残しておく

			// The count is raised before the check and taken back on the first level the stock
			// cannot cover, which ends the loop. If the loop runs to the end, every level up to
			// the cap is affordable.
			++_levelUpPossibleNum;

			// 持っている経験値と比較する
			if( userExp < exp )
			{
				// 一つ前の値が上昇できる最大の値
				_levelUpPossibleNum = _levelUpPossibleNum - 1;			
				
				// 終了
				break;
			}
		}

		// Pixels per level, e.g. 334 / 2 = 167. With zero affordable levels this float division
		// gives infinity, and Update returns before using it.
		_levelUpBaseX = (float)BTN_MAX_X / _levelUpPossibleNum;
	}

	private void OnPress( bool isDown )
	{
		if( 0 < _onPressCounter ) { return; }
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown)
		{
			// Offset between the knob's x and the pointer, so the knob keeps its distance from the
			// finger instead of jumping to it.
			_offset = transform.localPosition - Input.mousePosition;
			_isDragOut = false;
			_isGrab = true;
		}
		else
		{
			// 危ない場所に出たらドラックしない
			if( _isDragOut )
			{
				_isGrab = false;
				return;
			}

			_isDragOut = true;
			_isGrab = false;
		}
	}

	void OnDragOut()
	{
		_isDragOut = true;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		if( 0 < _onPressCounter )
		{
			_onPressCounter--;
		}

		// Nothing to drag when no level can be afforded.
		if( _levelUpPossibleNum == 0 ){	return;	}

		// マウスソワソワ
		if( _isGrab || _isLevelUp )
		{

			this.transform.localPosition = new Vector3( Input.mousePosition.x + _offset.x, this.transform.localPosition.y, 0.0f );

			// 一番最初まで下げ終わったらステータスも「_beforeLevel」に戻す
			if( _slideBtnPosX == 0 )
			{
				CharacterBuildupControl script = GameObject.Find( "BuildUpControl" ).GetComponent< CharacterBuildupControl>();
				script.updateAfterLevel( _beforeLevel );

				_isLevelUp = false;
			}
			else if( _slideBtnPosX == 334 )
			{
				CharacterBuildupControl script = GameObject.Find( "BuildUpControl" ).GetComponent< CharacterBuildupControl>();
				script.updateAfterLevel( _beforeLevel + _levelUpPossibleNum );

				_isLevelUp = false;
			}
			else if( _levelUpBaseX * _levelUpCount < _slideBtnPosX )	//　レベルを上げる場合の動き
			{
				CharacterBuildupControl script = GameObject.Find( "BuildUpControl" ).GetComponent< CharacterBuildupControl>();
				script.updateAfterLevel( _beforeLevel + _levelUpCount );
			
				_levelUpCount++;

				_isLevelUp = true;
			}
			else if( _levelUpBaseX * ( _levelUpCount - 1 ) > _slideBtnPosX )		//　レベルを下げる場合の動き
			{
				CharacterBuildupControl script = GameObject.Find( "BuildUpControl" ).GetComponent< CharacterBuildupControl>();
				script.updateAfterLevel( _beforeLevel + ( _levelUpCount - 1) );

				_levelUpCount--;

				_isLevelUp = true;
			}
			else
			{
				_isLevelUp = false;
			}
		}

		Clamp();

	}

	/// <summary>
	/// 値を丸める
	/// </summary>
	private void Clamp()
	{
		Vector3 vector = this.transform.localPosition;

		// りみってっど
		vector.x= Mathf.Clamp( vector.x, BTN_MIN_X, BTN_MAX_X );
		// Stored for the next Update's boundary checks.
		_slideBtnPosX = vector.x;

		this.transform.localPosition = vector;

        _bar.GetComponent<UIWidget>().SetRect(BAR_POS_X, BAR_POS_Y, vector.x, 20);

        //!< ギリギリに寄ると消える
        if ( vector.x == 0 )
		{
			_bar.SetActive( false );
		}
		else if ( !_bar.activeSelf )
		{
			_bar.SetActive( true );
		}
	}

	/// <summary>
	/// ステータス移動時に動かす
	/// </summary>
	/// <param name="isLevelUp">true=レベルアップ</param>
	public void moveSlideBar( bool isLevelUp )
	{
		// Button path: the count changes by one and the knob moves one step, clamped to the track.
		// The new x is stored by the next Clamp.
		if( isLevelUp )
		{
			_levelUpCount++;

			float dest = Mathf.Clamp( this.transform.localPosition.x + _levelUpBaseX, BTN_MIN_X, BTN_MAX_X );

			this.transform.localPosition = new Vector3( dest, this.transform.localPosition.y, this.transform.localPosition.z);
		}
		else
		{
			_levelUpCount--;

			float dest = Mathf.Clamp( this.transform.localPosition.x - _levelUpBaseX, BTN_MIN_X, BTN_MAX_X );

			this.transform.localPosition = new Vector3( dest, this.transform.localPosition.y, this.transform.localPosition.z);
		}
	}
}
