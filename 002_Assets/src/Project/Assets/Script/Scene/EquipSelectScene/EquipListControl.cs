/*
 * Builds the character list for the equip selection scene. Start reads a layout text resource line
 * by line and uses it to size a nine-piece frame, the scroll view, the scroll bar, the filter tabs
 * and the party-view settings, then calls Init. Init, and the public overloads that lead into it,
 * destroys the previous objects and builds one of two views: every owned character, filtered by
 * attribute and sorted, on a six-column grid, or on the PARTY tab one row per deck with separators
 * between rows. Each character icon gets an EquipListIcon and is named after its user character
 * id, which that script parses on tap. Two static fields keep the selected tab and a per-tab
 * scroll offset across instances until the static initScroll resets them, and Update writes the
 * offset every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EquipListControl : MonoBehaviour
{

    /// <summary>
    /// Line indexes into the split layout text. Start reads the frame, scroll and scroll bar lines
    /// with the literals 1, 2 and 3 rather than through these members, so reordering the file means
    /// changing both.
    /// </summary>
    private enum PARAM_TYPE
    {
        TITLE = 0,                  //タイトルパラメータ
        FRAME_MARGIN = 1,           //フレームマージンパラメータ
        SCROLL_MARGIN = 2,          //スクロールパラメータ
        SCROLL_BAR_PARAMS = 3,      //スクロールバーパラメータ
		TAB_MASK = 4,				//タブマスクパラメータ
		TAB_PARAMS = 5,				//タブパラメータ
		PARTY_PARAMS = 6,			//編成一覧用パラメータ
        PARTY_LINE = 7,             //編成一覧用ライン
        PARAM_PARTY_LABEL = 8,      //パーティ番号パラメータ
    }

    /// <summary>
    /// 絞り込みの状態
    /// </summary>
    public enum TabState
    {
        /// <summary>
        /// すべて
        /// </summary>
        ALL = 6,
        /// <summary>
        /// ピュア
        /// </summary>
        PURE = 1,
        /// <summary>
        /// クール
        /// </summary>
        COOL = 5,
        /// <summary>
        /// パッション
        /// </summary>
        PASSION = 4,
        /// <summary>
        /// パーティ
        /// </summary>
        PARTY = 7
    }

    /// <summary>
    /// Static, so the chosen tab outlives this component. Each TabState integer is compared with
    /// MstCharacter.Attribute when filtering and also forms the tab object name tab_&lt;n&gt;; for
    /// example COOL keeps attribute 5 and uses tab_5.
    /// </summary>
    private static TabState _currentTabState = TabState.ALL;
    /// <summary>
    /// Last vertical clip offset for each tab. Update records it every frame and the generators
    /// reapply it when a list is rebuilt; only the static initScroll() empties it.
    /// </summary>
    private static Dictionary<TabState,float> _scrollPositionList = new Dictionary<TabState,float>();
    /// <summary>
    /// 一覧の開始スペース (単位: px)
    /// </summary>
    private const int START_POS_X = -372;
    /// <summary>
    /// 横のスペース (単位: px)
    /// </summary>
    private const int SPACE_X = 148;
    /// <summary>
    /// 縦のスペース (単位: px)
    /// </summary>
    private const int SPACE_Y = 134;
    /// <summary>
    /// 横に並べる数
    /// </summary>
    private const int MAX_COLUMN = 6;
    /// <summary>
    /// スクロールバーの間隔 (上下)
    /// </summary>
    private const int SOFTNESS = 4;
    /// <summary>
    /// Thickness of the frame pieces. The layout treats the canvas as 960x640 centred on the
    /// origin, so each frame piece's centre sits FRAME_SIZE/2 inside its margin.
    /// </summary>
    private const int FRAME_SIZE = 32;
    /// <summary>
    /// The first row's icon centres sit ICON_SIZE/2 below _contentTop. Content heights add one
    /// ICON_SIZE for the last row instead of a full row spacing.
    /// </summary>
    private const int ICON_SIZE = 116;

    [SerializeField]
    private UILabel _Title; //タイトル
    [SerializeField]
    private Transform[] _Frames; //フレーム
    [SerializeField]
    private BoxCollider _sortButton; //ソートボタン
    [SerializeField]
    private GameObject _scrollView; //ScrollView
    /// <summary>
    /// Prefab cloned for every slot. It needs a UI2DSprite on its root and children named Icon,
    /// Surcle, Attribute, Rare, equip_icon_right and equip_icon_left.
    /// </summary>
    public GameObject _characterIcon; //キャラアイコン

    private Sprite _partyLineSprite;            //編成一覧用ライン
    private string _partyLabelParam;            //パーティ番号用ラベルパラメータ
    /// <summary>
    /// Y of the top edge of the usable list area. Start sets it once to half the view height minus
    /// SOFTNESS, and both generators place row 0 relative to it.
    /// </summary>
    private int _contentTop;
    private int _scrollViewWidth;               //一覧の幅
    private int _scrollViewHeight;              //一覧の高さ
    private int _scrollViewX;                   //スクロールビューのX座標
    private int _scrollViewY;                   //スクロールビューのY座標
    private int _partyLabelPosX;                //編成一覧用パーティ番号X座標
    private int _partyLabelPosY;                //編成一覧用パーティ番号Y座標
    private int _partyLeaderPosX;               //編成一覧用リーダーX座標
    private int _partyMarginPosX;               //編成一覧用キャラ間の間隔X
    private int _partyMarginPosY;               //編成一覧用キャラ間の間隔Y
    private Sprite _noneSprite;                 //編成一覧用キャラなし画像
    /// <summary>
    /// Instance field, so unlike the tab it starts at the enum's default value every time this
    /// component is created.
    /// </summary>
    private SortUtil.UserCharacterSort.SortType _currentSortType;
    /// <summary>
    /// Every object spawned into the scroll view: character icons, party labels and separators.
    /// ClearIcons destroys them, and the next generator empties and refills the list.
    /// </summary>
    private List<GameObject> _iconList = new List<GameObject>();
    private GameObject _container;
    private GameObject _scrollBar;

    
    // Use this for initialization
    private void Start()
    {
        // Reads the layout settings, sizes the frame and scroll region, then builds the first
        // list. If the layout text is empty, the defaults below stay in force and the frames, tabs
        // and party settings keep their scene state.
        string[] textData;

        //パラメータ初期化
        _scrollViewWidth = 898;
        _scrollViewHeight = 426;
        _scrollViewX = 0;
        _scrollViewY = -20;
        _partyLineSprite = null;

        //パラメータ取得
		string param = ResourceManager.loadSenarioScript("party/equip/CharacterListWindowData.txt");
		// Settings are taken by line position, so the file must keep at least nine lines in
		// PARAM_TYPE order. A missing line or field throws an index error, and a non-numeric field
		// makes int.Parse throw.
		if (0 < param.Length)
		{
			//１行ごとに格納
			textData = param.Split('\n');
			
			//タイトル取得
			string[] titles = textData[(int)PARAM_TYPE.TITLE].Split(',');
			// The first comma field is the accessory title and the second the costume title. For
			// any other SelectEquip value the label keeps its scene text.
			if (PartyData.SelectEquip == EquipButton.equipType.Accessory)
			{
				_Title.text = titles[0];
			}
			else if (PartyData.SelectEquip == EquipButton.equipType.Costume) {
				_Title.text = titles[1];
			}
			
			//パラメータ初期化
			int paramTop = 0;
			int paramLeft = 0;
			int paramRight = 0;
			int paramBottom = 0;

			//フレームの長さと位置を設定
			string[] masterPos = textData[1].Split(',');
			// Despite their names, these values act as the left, top, right and bottom frame
			// margins, as the formulas below show: paramTop shifts the left column and paramLeft
			// the top row.
			paramTop = int.Parse(masterPos[0]);
			paramLeft = int.Parse(masterPos[1]);
			paramRight = int.Parse(masterPos[2]);
			paramBottom = int.Parse(masterPos[3]);

			//パネルの大きさ
			int contentWidth	= 960 - paramTop - paramRight - FRAME_SIZE*2; //全体の幅
			int contentHeight	= 640 - paramLeft - paramBottom - FRAME_SIZE*2; //全体の高さ

			//パネルの位置
			int contentMidleX	= (paramTop - paramRight) / 2; //全体の中央のX座標
			int contentMidleY	= (paramBottom - paramLeft) / 2; //全体の中央のY座標

			//フレームの位置
			int frameLeft		= -960/2 + FRAME_SIZE/2 + paramTop; //左
			int frameBottom		= 640/2 - FRAME_SIZE/2 - paramLeft; //上
			int frameRight		= 960/2 - FRAME_SIZE/2 - paramRight; //右
			int frameTop		= -640/2 + FRAME_SIZE/2 + paramBottom; //下

			// _Frames must hold nine pieces in row order from top-left to bottom-right. Only the
			// edges and the centre are resized; the corners keep their size.
			_Frames[0].localPosition = new Vector3(frameLeft, frameBottom, 0);  //左上
			_Frames[1].localPosition = new Vector3(contentMidleX, frameBottom, 0);//上
			_Frames[2].localPosition = new Vector3(frameRight, frameBottom, 0);//右上
			_Frames[3].localPosition = new Vector3(frameLeft, contentMidleY, 0);  //左
			_Frames[4].localPosition = new Vector3(contentMidleX, contentMidleY, 0);  //真ん中
			_Frames[5].localPosition = new Vector3(frameRight, contentMidleY, 0);  //右
			_Frames[6].localPosition = new Vector3(frameLeft, frameTop, 0);  //左下
			_Frames[7].localPosition = new Vector3(contentMidleX, frameTop, 0);//下
			_Frames[8].localPosition = new Vector3(frameRight, frameTop, 0);//右下
            //パネル
            _Frames[1].GetComponent<UIWidget>().width = contentWidth;
			_Frames[3].GetComponent<UIWidget>().height = contentHeight;
            _Frames[4].GetComponent<UIWidget>().width = contentWidth;
            _Frames[4].GetComponent<UIWidget>().height = contentHeight;
			_Frames[5].GetComponent<UIWidget>().height = contentHeight;
			_Frames[7].GetComponent<UIWidget>().width = contentWidth;

			//スクロールビューのサイズと位置を設定
			string[] scrollMargin = textData[2].Split(',');
			// Scroll margins are added on top of the frame margins. Here too the first value is
			// the left side and the second the top.
			int scrollViewMarginY = int.Parse (scrollMargin[0]) + paramTop;
			int contentLeft	= int.Parse (scrollMargin[1]) + paramLeft;
			int contentRight = int.Parse (scrollMargin[2]) + paramRight;
			int contentBottom = int.Parse (scrollMargin[3]) + paramBottom;
			
			//ScrollViewの長さと幅
			_scrollViewWidth = 960 - scrollViewMarginY - contentRight;
			_scrollViewHeight = 640 - contentLeft - contentBottom;
			
			//ScrollViewの位置
			_scrollViewX = (scrollViewMarginY- contentRight)/2;
			_scrollViewY = (contentBottom - contentLeft)/2;

			//ScrollViewの幅と位置
			GameObject scrollView = GameObject.Find("UI Root/ScrollView");
			scrollView.GetComponent<UIPanel> ().baseClipRegion = new Vector4(0, 0, _scrollViewWidth, _scrollViewHeight);
			scrollView.transform.localPosition = new Vector3(_scrollViewX, _scrollViewY, 0);
			
			//スクロールバーの初期化と座標設定
			string[] scrollParam = textData[3].Split(',');
			int scrollBarMargin = int.Parse (scrollParam[1]);
			int scrollBarMarginY = int.Parse (scrollParam[2]);
			GameObject scrollBar = GameObject.Find("UI Root/ScrollBar");
			// The first field picks the side. L measures from the left canvas edge plus the left
			// frame margin, R from the right edge minus the right margin, and anything else hides
			// the bar. The other two fields add X and Y offsets, with Y relative to the scroll
			// view centre.
			switch (scrollParam[0])
			{
			case "L":
				scrollBar.SetActive(true);
				scrollBar.transform.localPosition = new Vector3(-480 + paramTop + scrollBarMargin, _scrollViewY + scrollBarMarginY, 0);
				break;
			case "R":
				scrollBar.SetActive(true);
				scrollBar.transform.localPosition = new Vector3(480 - paramRight + scrollBarMargin, _scrollViewY + scrollBarMarginY, 0);
				break;
			default:
				scrollBar.SetActive(false);
				break;
			}
			// The track is resized even when the bar is hidden. The caps sit SOFTNESS inside the
			// view's top and bottom, and the middle is 14 px shorter than the view, for example
			// 412 for a 426 view.
			scrollBar.transform.FindChild("Base/Top").localPosition = new Vector3(0, _scrollViewHeight/2 - SOFTNESS, 0);
			scrollBar.transform.FindChild("Base/Center").localPosition = new Vector3(0, 0, 0);
			scrollBar.transform.FindChild("Base/Bottom").localPosition = new Vector3(0, -_scrollViewHeight/2 + SOFTNESS, 0);
			scrollBar.transform.FindChild("Base/Center").GetComponent<UI2DSprite>().height = _scrollViewHeight - 14;

			//リスト番号のスプライトを取得
			Sprite maskKey = null;
			// The second space-separated token is the mask sprite path, shared by every tab.
			string[] maskParam = textData[(int)PARAM_TYPE.TAB_MASK].Split(' ');
			maskKey = ResourceManager.loadSprite(maskParam[1]);

			//タブをすべて消す
			if (0 < textData[(int)PARAM_TYPE.TAB_PARAMS].Length)
			{
				Transform tabList = GameObject.Find("UI Root/UITabList").transform;
				foreach (Transform tab in tabList)
				{
					tab.gameObject.SetActive(false);
				}

				//タブパラメータ
				string[] tabParam = textData[(int)PARAM_TYPE.TAB_PARAMS].Split(' ');
				// Each token is id,x,y,background file,label text. A token whose tab_<id> child
				// does not exist is skipped entirely.
				for (int i = 0; tabParam.Length > i; ++i)
				{
					string[] param_data = tabParam[i].Split(',');
					string tabName = "tab_" + param_data[0];
					Transform NewTab = tabList.FindChild(tabName);
					if (null != NewTab)
					{
						//最初のタブを見張る
						if (i == 0)
						{
							// Only the first token, and only when its tab exists, sets the
							// selected tab. Whenever that tab exists, Start selects it over the
							// remembered static value.
							_currentTabState = (TabState)int.Parse(param_data[0]);
						}
						//座標取得
						int tabPosX = int.Parse(param_data[1]);
						int tabPosY = int.Parse(param_data[2]);
						//背景画像取得
						NewTab.gameObject.SetActive(true);
						NewTab.localPosition = new Vector3(tabPosX, tabPosY, 0);
						Transform NameMask = NewTab.FindChild("mask");
						//リストを開いた時のスプライトパス
						string bgPath = param_data[3];
						NewTab.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite("party/equip/"+bgPath);
						NameMask.GetComponent<UI2DSprite>().sprite2D = maskKey;
						NewTab.GetComponent<UI2DSprite>().MakePixelPerfect();
						NameMask.GetComponent<UI2DSprite>().autoResizeBoxCollider = true;
						NameMask.GetComponent<UI2DSprite>().MakePixelPerfect();
						// MakePixelPerfect gives both sprites their natural size first, so this
						// aligns the mask's top edge with the tab's. A tab 80 high with a mask 40
						// high puts the mask at y = 20.
						NameMask.transform.localPosition = new Vector3(0,(NewTab.GetComponent<UI2DSprite>().height - NameMask.GetComponent<UI2DSprite>().height)/2);
						//ラベル名
						NewTab.GetComponent<UILabel>().text = param_data[4];
						//状態に応じて、非選択時にマスクを出すかどうか設定
						if (((int)_currentTabState) == int.Parse(param_data[0]))
						{
							// The selected tab shows without its mask, and every other listed tab
							// is covered.
							NameMask.gameObject.SetActive(false);
						} else {
							NameMask.gameObject.SetActive(true);
						}
					}
				}
			}

			//編成一覧のパラメータ
			string[] partyParam = textData[(int)PARAM_TYPE.PARTY_PARAMS].Split(' ');

			//パーティ番号表示
			string[] labelParam = partyParam[0].Split(',');
			// Party tokens are space-separated: label offset x,y; leader X; slot spacing x,y;
			// empty-slot sprite file.
			_partyLabelPosX = int.Parse(labelParam[0]);
			_partyLabelPosY = int.Parse(labelParam[1]);

			//リーダー
			_partyLeaderPosX = int.Parse(partyParam[1]);

			//キャラ間の余白取得
			string[] marginParam = partyParam[2].Split(',');
			_partyMarginPosX = int.Parse(marginParam[0]);
			_partyMarginPosY = int.Parse(marginParam[1]);

			//キャラなし画像設定
			_noneSprite = ResourceManager.loadSprite("party/equip/"+partyParam[3]);

			//ライン画像の格納
			if ("N" != textData[(int)PARAM_TYPE.PARTY_LINE])
			{
				//文字列を分割して
				string path = textData[(int)PARAM_TYPE.PARTY_LINE];
				//ロード
				_partyLineSprite = ResourceManager.loadSprite(path);
			}
			else
			{
				// With N the sprite stays null, but GeneratePartyIcons still creates separator
				// objects, just without a sprite.
				_partyLineSprite = null;
			}

			//パーティ番号ラベル用パラメータ
			_partyLabelParam = textData[(int)PARAM_TYPE.PARAM_PARTY_LABEL];
		}

		//パーツ位置確定
		_contentTop = _scrollViewHeight/2 - SOFTNESS;
		
		//ゲームオブジェクトのセット
		initGameObject();
        setPossession();
        // Must run after _contentTop is set and initGameObject has run, because the generators
        // place rows from _contentTop and initScroll toggles _container and _scrollBar.
        Init(_currentTabState,_currentSortType);
	}
	
    /// <summary>
    /// 所持キャラ数のUIを設定する
    /// </summary>
    private void setPossession(){
        // Shows the owned count against the storage capacity, e.g. 42 and 100. It runs only from
        // Start, so Init does not refresh it.
        int possessionValue = UserData.trnUserCharacter.Count;
        int possessionMax = UserData.trnUserBasic.characterStorage;
        GameObject characterNum = GameObject.Find("UI Root/CharacterNum");
        characterNum.transform.FindChild("Num").GetComponent<UILabel>().text = possessionValue.ToString();
        characterNum.transform.FindChild("Max").GetComponent<UILabel>().text = possessionMax.ToString();
    }

	/// <summary>
    /// 初期化
    /// </summary>
    /// <param name="state">タブの状態</param>
    public void Init(TabState state)
    {
        
        // Changes only the tab and rebuilds with the current sort. Both single-argument overloads
        // funnel into the two-argument Init.
        _currentTabState = state;
        Init(_currentTabState,_currentSortType);
    }
    
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="sortType">ソートの種類</param>
    public void Init(SortUtil.UserCharacterSort.SortType sortType)
    {
        // Changes only the sort and rebuilds the current tab.
        _currentSortType = sortType;
        Init(_currentTabState,_currentSortType);
    }
    
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="state">タブの状態</param>
    public void Init(TabState state, SortUtil.UserCharacterSort.SortType sortType)
    {
        
        // Always rebuilds the whole list. The old objects are destroyed first, then either the
        // party rows or the filtered and sorted grid is generated.
        _currentTabState = state;
        _currentSortType = sortType;
        
        //ソート名の変更
        UILabel _sortLabel = GameObject.Find("UI Root/SortBase/Label").GetComponent<UILabel>();
        _sortLabel.text = SortUtil.UserCharacterSort.getSortName(sortType);

        // Destroy takes effect at the end of the frame, so old and new objects briefly coexist.
        // The generators clear _iconList before refilling it.
        ClearIcons();

        // The party view disables the collider so taps do nothing. Turning the object off and on
        // makes its components run their disable and enable handlers again with the new collider
        // state.
        if (_currentTabState == TabState.PARTY)
        {
            //編成リストではソート不可
            _sortButton.enabled = false;
            //ソートボタンの表示更新
            _sortButton.gameObject.SetActive(false);
            _sortButton.gameObject.SetActive(true);
            //編成一覧を生成する
            GeneratePartyIcons();
        }
        else
        {
            //編成リストではソート不可、それ以外では可能
            if (!_sortButton.enabled)
            {
                _sortButton.enabled = true;
                //ソートボタンの表示更新
                _sortButton.gameObject.SetActive(false);
                _sortButton.gameObject.SetActive(true);
            }

            //編成ではないタブ
            //全ての所持キャラクターをソート
            Dictionary<int, TrnUserCharacter> filterCharacter = UserData.trnUserCharacter;

            //キャラクターのリストから絞り込んだキャラクター一覧を返却する
            filterCharacter = RefineUserCharacter(state, filterCharacter);

            //キャラクターのリストをソートして返却する
            filterCharacter = SortUtil.UserCharacterSort.sort(sortType, filterCharacter);

            // The dictionary order returned by the sort decides the grid order. For ALL the refine
            // step passes the UserData dictionary itself on to the sort.
            GenerateIcons(filterCharacter);
        }

    }
    
    /// <summary>
    /// ゲームオブジェクトの初期化
    /// </summary>
    private void initGameObject()
    {
        // Both objects are found by path under UI Root, so renaming them in the scene breaks
        // initScroll.
        _container = GameObject.Find ("UI Root").transform.FindChild ("Container").gameObject;
        _scrollBar = GameObject.Find ("UI Root").transform.FindChild ("ScrollBar").gameObject;
    }
    

    /// <summary>
    /// 絞り込み条件に基づいてユーザーが所持するキャラクター一覧を削る
    /// </summary>
    /// <param name="state">絞り込みの条件</param>
    /// <param name="userCharacter">絞り込む対象のユーザーが所持するキャラクター一覧</param>
    /// <returns>絞り込まれたユーザーが所持するキャラクター一覧</returns>
    private Dictionary<int, TrnUserCharacter> RefineUserCharacter(TabState state, Dictionary<int, TrnUserCharacter> userCharacter)
    {
        //すべてなのでそのまま
        if (state == TabState.ALL) return userCharacter;

        //アトリビュート以外の絞り込みがあった場合にここで処理する
        Dictionary<int, TrnUserCharacter> refined = new Dictionary<int, TrnUserCharacter>();

        // ALL returned the input instance above. Otherwise a character is kept when its master
        // Attribute equals the tab's integer, e.g. COOL keeps attribute 5, and the result is keyed
        // by user character id. Init never passes PARTY here.
        foreach (TrnUserCharacter original in userCharacter.Values)
        {
            //ユーザーの持つキャラクターのマスタデータを取得
            int mstid = original.mstId;
            MstCharacter character = MasterData.mstCharacter[mstid];

            //絞り込み条件と一致しない場合は除外
            if (character.Attribute != (int)state) continue;

            //除外されなかった場合にキャラクターのリストに追加する
            refined.Add(original.id, original);
        }

        return refined;
    }

    /// <summary>
    /// 生成済みのアイコンを破棄する
    /// </summary>
    private void ClearIcons()
    {
        // Only destroys the objects; the list itself is emptied by whichever generator runs next.
        foreach(GameObject icon in _iconList)
        {
            Destroy(icon);
        }
    }
    
    /// <summary>
    /// ユーザーが所持しているキャラクターのリストからアイコン画像を生成
    /// </summary>
    /// <param name="userCharacter">ユーザが所持しているキャラクターのリスト</param>
    private void GenerateIcons(Dictionary<int, TrnUserCharacter> userCharacter)
    {
        //横の枚数と縦の枚数
        int x = 0;
        // x is the column and y the row of the next icon.
        int y = 0;
        _iconList.Clear();
        
        //スプリングパネルが当たっていたら、一度止める
        if (_scrollView.GetComponent<SpringPanel>()) {
            // A running SpringPanel keeps pulling the panel toward its target and would override
            // the restored position, so it is stopped first.
            _scrollView.GetComponent<SpringPanel>().enabled = false;
        }
        
        //スクロール位置を設定する
        if (_scrollPositionList.ContainsKey(_currentTabState)) {
            // Lowering the panel by the saved offset while setting clipOffset to the same value
            // moves the content, not the visible window, which matches how a dragged panel moves.
            // A tab not yet visited starts at the top.
            _scrollView.transform.localPosition = new Vector3(_scrollViewX, _scrollViewY - _scrollPositionList[_currentTabState], 0);
            _scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, _scrollPositionList[_currentTabState]);
        } else {
            _scrollView.transform.localPosition = new Vector3(_scrollViewX, _scrollViewY, 0);
            _scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        }
        
        //背景、属性、星用の変数
        Dictionary<string, Sprite> circleFrameList = new Dictionary<string, Sprite>();
        // Per-call caches. Frame and base sprites are keyed by attribute_rarity and the rarity
        // badge by EvoStep_rarity, so every attribute 1, rarity 3 icon reuses one loaded "1_3"
        // frame.
        Dictionary<string, Sprite> attributeList = new Dictionary<string, Sprite>();
        Dictionary<string, Sprite> rareList = new Dictionary<string, Sprite>();
        
        //先にアイコン画像を読み込んでおき、生成時に非アクティブにしてレスポンスを向上 
        Sprite equipCostumeIcon = Resources.Load<Sprite>("EquipScene/equip_icon_costume");
        Sprite equipAccessoryIcon = Resources.Load<Sprite>("EquipScene/equip_icon_accessory");
        
        // Grid position for column x and row y is (-372 + 148x, _contentTop - 58 - 134y). With
        // _contentTop 209, the seventh character lands at column 0, row 1, i.e. (-372, 17).
        foreach (TrnUserCharacter userChera in userCharacter.Values)
        {
            //位置をグリッド状に
            Vector3 pos = new Vector3(START_POS_X + SPACE_X * x, _contentTop - ICON_SIZE/2 - SPACE_Y * y, 0);

            //アイコン生成
            GameObject gameObject = NGUITools.AddChild(_scrollView, _characterIcon);

            //座標設定
            gameObject.transform.localPosition = pos;

            //キャラクターのIDを取得
            int mstId = userChera.mstId;

            //アイコンスクリプトを付ける
            gameObject.AddComponent<EquipListIcon>();
            //アイコンスプライトを生成し、セット
            gameObject.transform.FindChild("Icon").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, mstId, true);

            //名前を文字列変換したIDに設定
            gameObject.name = userChera.id.ToString();

            //属性、レア度、E進化をいったん別変数に落とす
            int attribute = MasterData.mstCharacter[mstId].Attribute;
            int rarity = MasterData.mstCharacter[mstId].Rarity;
            int EvoStep = MasterData.mstCharacter[mstId].EventLimitBreakFlag;

            //バックスプライトの生成とセット
            //属性、レア度の組み合わせ用文字列を生成
            string bgAttributeRequestString = string.Format("{0}_{1}", attribute, rarity);
            //生成済みかどうか調べて、なければ生成して辞書に入れる
            if (!circleFrameList.ContainsKey(bgAttributeRequestString)) circleFrameList[bgAttributeRequestString] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true);
            if (!attributeList.ContainsKey(bgAttributeRequestString)) attributeList[bgAttributeRequestString] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true);
            //辞書からスプライトをロードして設定
            gameObject.transform.FindChild("Surcle").GetComponent<UI2DSprite>().sprite2D = circleFrameList[bgAttributeRequestString];
            gameObject.transform.FindChild("Attribute").GetComponent<UI2DSprite>().sprite2D = attributeList[bgAttributeRequestString];

            //レアスプライトの生成とセット
            //Eの進化を加味したレアを準備
            string rareRequestString = string.Format("{0}_{1}", EvoStep, rarity);
            //生成済みかどうか調べて、なければ生成して辞書に入れる
            if (!rareList.ContainsKey(rareRequestString)) rareList[rareRequestString] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, EvoStep, rarity, true);
            //辞書からスプライトをロードして設定
            gameObject.transform.FindChild("Rare").GetComponent<UI2DSprite>().sprite2D = rareList[rareRequestString];

            // 装備中か判定するキャラクター装備アイコンの作成フラグ更新
            // コスチュームのスプライト
            UI2DSprite equipCostumeSprite = gameObject.transform.FindChild("equip_icon_right").GetComponent<UI2DSprite>();
            // アクセサリーのスプライト
            UI2DSprite equipAccessorySprite = gameObject.transform.FindChild("equip_icon_left").GetComponent<UI2DSprite>();
            // コスチュームが装備されたいたら
            if (userChera.equipCostumeId > 0) {
                // 右のアイコンにコスチュームのアイコン
                equipCostumeSprite.sprite2D = equipCostumeIcon;
            }
            // アクセサリーが装備されていたら
            if (userChera.equipAccessoryId > 0) {
                // 右のアイコンにアクセサリーのアイコン
                if (equipCostumeSprite.sprite2D) {
                    // コスチュームが装備されていたら左のアイコンに
                    equipAccessorySprite.sprite2D = equipAccessoryIcon;
                } else {
                    // コスチュームが装備されていなければ右のアイコンに
                    equipCostumeSprite.sprite2D = equipAccessoryIcon;
                }
            }

            //リストに登録する
            _iconList.Add(gameObject);
            
            //横を増やす
            x++;

            //横最大数以上になったら、次の段へ
            if (x == MAX_COLUMN)
            {
                // Six icons per row: the seventh wraps to column 0 of the next row.
                x = 0;
                y++;
            }
        }
        
        //スクロールバーのセッティング
        initScroll((int)((double)SPACE_Y * Math.Ceiling((double)((float)userCharacter.Count/MAX_COLUMN))+ICON_SIZE-SPACE_Y));
    }

    /// <summary>
    /// スクロールバーの初期化
    /// </summary>
    private void initScroll(int spriteHeight)
    {
        // spriteHeight is the content height. For the grid it is 134·ceil(n/6)+116-134: 13
        // characters give 384, and none gives -18. The bar appears only when this exceeds the view
        // height minus 2·SOFTNESS, e.g. 426-8 = 418, so 384 shows no bar.
        int scrollAera = _scrollViewHeight - SOFTNESS*2;
        //スプライトが範囲より大きければスクロールバー表示とセッティング
        if (scrollAera < spriteHeight)
        {
            // Drag components are attached only when scrolling is possible, so a short list cannot
            // be dragged. The check stops a second copy on reuse.
            _container.gameObject.SetActive(true);
            _scrollBar.gameObject.SetActive(true);
            _scrollBar.transform.FindChild("Bar").GetComponent<CommonScrollBar>().setScrollViewPath("UI Root/ScrollView");
            _scrollBar.transform.FindChild("Bar").GetComponent<CommonScrollBar>().settingScrollBar(spriteHeight,scrollAera,_scrollViewHeight);
            //リストを触れるように
            foreach(GameObject go in _iconList)
            {
                //UIDragScrollViewスクリプトをアタッチ
                if(!go.GetComponent<UIDragScrollView>())
                {
                    go.AddComponent<UIDragScrollView>();
                }
            }
        }
        else
        {
            _container.gameObject.SetActive(false);
            _scrollBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 現在のタブの状態に合わせて、タブのマスクを切り替える
    /// </summary>
    private void initTabState()
    {
        // Masks tabs 1 to 7 except the current one and skips ids that have no tab object. Unlike
        // Start, it finds UITabList by its bare name.
        for (int i = 1; i <= 7; i++)
        {
            if ((int)_currentTabState != i)
            {
                string equipTab = "tab_" + i;
                if (GameObject.Find ("UITabList").transform.FindChild (equipTab)) {
                    GameObject.Find ("UITabList").transform.FindChild (equipTab).FindChild ("mask").gameObject.SetActive (true);
                }
            }
            else
            {
                string equipTab = "tab_" + i;
                if (GameObject.Find ("UITabList").transform.FindChild (equipTab)) {
                    GameObject.Find ("UITabList").transform.FindChild (equipTab).FindChild ("mask").gameObject.SetActive (false);
                }
            }
        }
    }

	/// <summary>
	/// ユーザーのデッキから、編成アイコンを生成
	/// </summary>
	private void GeneratePartyIcons()
	{
        // Decks are read by keys 1 through Count, so trnUserDeck must be keyed from 1 without
        // gaps. Slot s of deck d sits at (_partyLeaderPosX + _partyMarginPosX·s, _contentTop - 58
        // - _partyMarginPosY·(d-1)). The content height passed to initScroll is marginY·decks +
        // 116 - marginY. Scroll restore, sprite caches and badge placement follow GenerateIcons.
        _iconList.Clear();
        
        //スプリングパネルが当たっていたら、一度止める
        if (_scrollView.GetComponent<SpringPanel>())
        {
            _scrollView.GetComponent<SpringPanel>().enabled = false;
        }
        
        //スクロール位置を設定する
        if (_scrollPositionList.ContainsKey(_currentTabState))
        {
            _scrollView.transform.localPosition = new Vector3(_scrollViewX, _scrollViewY - _scrollPositionList[_currentTabState], 0);
            _scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, _scrollPositionList[_currentTabState]);
        }
        else
        {
            _scrollView.transform.localPosition = new Vector3(_scrollViewX, _scrollViewY, 0);
            _scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        }
        
        //背景、属性、星用の変数
        Dictionary<string, Sprite> circleFrameList = new Dictionary<string, Sprite>();
        Dictionary<string, Sprite> attributeList = new Dictionary<string, Sprite>();
        Dictionary<string, Sprite> rareList = new Dictionary<string, Sprite>();
        
        //先にアイコン画像を読み込んでおき、生成時に非アクティブにしてレスポンスを向上
        Sprite equipCostumeIcon = Resources.Load<Sprite>("EquipScene/equip_icon_costume");
        Sprite equipAccessoryIcon = Resources.Load<Sprite>("EquipScene/equip_icon_accessory");
        
        //全ての編成をみる
		for (int d = 1 ; d <= UserData.trnUserDeck.Count ; d++){
            
            //パーティ番号の表示
            Sprite partyLabel = ResourceManager.loadSprite("party/equip/equip_icon_partyno.png");
            // Each row starts with a number badge named Label_01, Label_02 and so on. Label and
            // background sprite share one object, and the text draws one depth above the sprite.
            GameObject PartyLabelObj = new GameObject(string.Format("Label_{0:00}", d));
            PartyLabelObj.transform.SetParent(_scrollView.transform);
            UILabel partyLabelLabel = PartyLabelObj.AddComponent<UILabel>();
            partyLabelLabel.text = d.ToString();
            LayoutUtil.setupLabel(partyLabelLabel, _partyLabelParam, 1, 1);
            UI2DSprite partyLabelSprite = PartyLabelObj.AddComponent<UI2DSprite>();
            partyLabelSprite.sprite2D = partyLabel;
            partyLabelSprite.MakePixelPerfect();
			partyLabelSprite.depth = 1;
            // The badge is offset from its row's icon centre by the configured label position.
            // With marginY 150, label Y 40 and d = 2: 209-58-150+40 = 41.
            PartyLabelObj.transform.localPosition = new Vector3(_partyLabelPosX, _contentTop - ICON_SIZE/2 - _partyMarginPosY*(d-1) + _partyLabelPosY, 0);
            partyLabelLabel.depth = partyLabelSprite.depth+1;
            _iconList.Add(PartyLabelObj);

            //2つ目以降はセパレータの追加
            if (1 < d)
            {
                // The separator sits halfway between row d-1 and row d. With marginY 150 and d = 2
                // it is at 151-225 = -74, midway between 151 and 1.
                GameObject lineObj = new GameObject("Line");
                lineObj.transform.SetParent(_scrollView.transform);
                UI2DSprite lineSprite = lineObj.AddComponent<UI2DSprite>();
                lineSprite.sprite2D = _partyLineSprite;
                lineSprite.MakePixelPerfect();
                lineObj.transform.localPosition = new Vector3(0, _contentTop - ICON_SIZE/2 - _partyMarginPosY*(d-1.5f), 0);
                _iconList.Add(lineObj);
            }

            //立ち絵キャラ取得
            string[] contain = UserData.trnUserDeck[d].characterIdList.Split(',');

            //編成キャラを生成
			for (int s = 0; s < contain.Length; ++s)
			{
                //編成に入っていなかったら-1
                int charaId = -1;
                // An empty entry yields -1 and is then handled like any id missing from the owned
                // characters.
                if(contain[s] != string.Empty) charaId = int.Parse(contain[s]);
                
                //位置をグリッド状に
                Vector3 pos = new Vector3(_partyLeaderPosX + _partyMarginPosX*s, _contentTop - ICON_SIZE/2 - _partyMarginPosY*(d-1), 0);
                
				//キャラアイコン生成
                GameObject gameObject = NGUITools.AddChild(_scrollView, _characterIcon);
                
                //座標設定
                gameObject.transform.localPosition = pos;
                
                //キャラクターのIDを取得
                if(!UserData.trnUserCharacter.ContainsKey(charaId))
                {
                    //所持キャラにいない場合は、キャラ無しアイコンを入れて次のキャラへ
                    gameObject.GetComponent<UI2DSprite>().sprite2D = _noneSprite;
                    // Empty slots get _noneSprite on the root and no EquipListIcon, so none of
                    // that script's background, collider or tap handling is added.
                    _iconList.Add(gameObject);
                    continue;
                }
                
                TrnUserCharacter userChar = UserData.trnUserCharacter[charaId];
                int mstId = userChar.mstId;
                //アイコンスクリプトを付ける
                gameObject.AddComponent<EquipListIcon>();
                //アイコンスプライトを生成し、セット
                gameObject.transform.FindChild("Icon").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, mstId, true);
                
                //名前を文字列変換したIDに設定
                gameObject.name = userChar.id.ToString();
                
                //属性、レア度、E進化をいったん別変数に落とす
                int attribute = MasterData.mstCharacter[mstId].Attribute;
                int rarity = MasterData.mstCharacter[mstId].Rarity;
                int EvoStep = MasterData.mstCharacter[mstId].EventLimitBreakFlag;
                
                //バックスプライトの生成とセット
                //属性、レア度の組み合わせ用文字列を生成
                string bgAttributeRequestString = string.Format("{0}_{1}", attribute, rarity);
                //生成済みかどうか調べて、なければ生成して辞書に入れる
                if(!circleFrameList.ContainsKey(bgAttributeRequestString)) circleFrameList[bgAttributeRequestString] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true);
                if(!attributeList.ContainsKey(bgAttributeRequestString)) attributeList[bgAttributeRequestString] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true);
                //辞書からスプライトをロードして設定
                gameObject.transform.FindChild("Surcle").GetComponent<UI2DSprite>().sprite2D = circleFrameList[bgAttributeRequestString];
                gameObject.transform.FindChild("Attribute").GetComponent<UI2DSprite>().sprite2D = attributeList[bgAttributeRequestString];
                
                //レアスプライトの生成とセット
                //Eの進化を加味したレアを準備
                string rareRequestString = string.Format("{0}_{1}", EvoStep, rarity);
                //生成済みかどうか調べて、なければ生成して辞書に入れる
                if(!rareList.ContainsKey(rareRequestString)) rareList[rareRequestString] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, EvoStep, rarity, true);
                //辞書からスプライトをロードして設定
                gameObject.transform.FindChild("Rare").GetComponent<UI2DSprite>().sprite2D = rareList[rareRequestString];
                
                // 装備中か判定するキャラクター装備アイコンの作成フラグ更新
                // コスチュームのスプライト
                UI2DSprite equipCostumeSprite = gameObject.transform.FindChild("equip_icon_right").GetComponent<UI2DSprite>();
                // アクセサリーのスプライト
                UI2DSprite equipAccessorySprite = gameObject.transform.FindChild("equip_icon_left").GetComponent<UI2DSprite>();
                // コスチュームが装備されたいたら
                if (userChar.equipCostumeId > 0) {
                    // 右のアイコンにコスチュームのアイコン
                    equipCostumeSprite.sprite2D = equipCostumeIcon;
                }
                // アクセサリーが装備されていたら
                if (userChar.equipAccessoryId > 0) {
                    // 右のアイコンにアクセサリーのアイコン
                    if (equipCostumeSprite.sprite2D) {
                        // コスチュームが装備されていたら左のアイコンに
                        equipAccessorySprite.sprite2D = equipAccessoryIcon;
                    } else {
                        // コスチュームが装備されていなければ右のアイコンに
                        equipCostumeSprite.sprite2D = equipAccessoryIcon;
                    }
                }
				//リストに登録する
				_iconList.Add(gameObject);
			}
		}

        //スクロールバーのセッティング
        initScroll(_partyMarginPosY*UserData.trnUserDeck.Count + ICON_SIZE - _partyMarginPosY);
	}

    // Update is called once per frame
    void Update()
    {
        // Records the current tab's clip offset every frame. Because the dictionary is static,
        // returning to a tab, even in a newly loaded instance, restores the scroll it was left at.
        _scrollPositionList [_currentTabState] = _scrollView.GetComponent<UIPanel> ().clipOffset.y;
    }

    /// <summary>
    /// スクロールポジションを初期化する
    /// </summary>
    public static void initScroll()
    {
        // Resets the remembered tab to ALL and forgets every scroll offset. It is a static
        // overload, separate from the instance initScroll(int).
        _currentTabState = TabState.ALL;
        _scrollPositionList.Clear();
    }
}
