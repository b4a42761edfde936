/*
 * Drives the friend screen: it fetches the friend list from the server, turns the cached user data
 * for the active tab (friends, sent requests, incoming requests or search results) into
 * FriendParams entries, sorts them and creates one panel per entry inside a scrolling view. Tab
 * changes go through changeSceneStatus and sort button presses through sortChange(int). Both end
 * in the private sortChange, which rebuilds the cached _tmpList only when the tab changed or a
 * reload is asked for, then orders it and hands it to initOrganization(List) for layout.
 * resetComponent must run before each rebuild, because charaPanelGenerate indexes _friendList from
 * zero. The friendship-degree ranking and its top-rank banner appear only on the friend tab, and
 * stay off for the rest of the scene once any friend reports a degree of -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WWWKit;

public class FriendSceneManager : MonoBehaviour
{
	/// <summary>
	/// The current value picks which user-data table feeds _tmpList, which buttons each panel shows
	/// and which layout is used. SEARCH shows only the input window and builds no list.
	/// </summary>
	public enum FriendSceneStatus {
		NONE = 0,
		LIST,
		REQUEST_LIST, //要求一覧
		NOTICE_LIST, //要求に対する応答待ち一覧
		SEARCH,
		SEARCH_LIST
	}
	public FriendSceneStatus _sceneStatus {get; private set;}
	/// <summary>
	/// The tab that _tmpList was last built for; sortChange rebuilds the list whenever this differs
	/// from _sceneStatus.
	/// </summary>
	private FriendSceneStatus _beforeSceneStatus;
	
	//親オブジェクト
	public GameObject _friendPanel;
	/// <summary>
	/// Panels created for the current list, in display order; each index matches the entry's
	/// position in the list given to charaPanelGenerate.
	/// </summary>
	private List<GameObject>_friendList = new List<GameObject>();

	//キャラクターのカードを配置するパネルの座標
	private const float NORMAL_CHARA_POS_X = 0;
	/// <summary>
	/// Plain values are used on the LIST tab while degrees are drawn, where the rank banner takes
	/// space at the top; the _OLD values are used in every other case. The view, centre and bar
	/// constants below follow the same split.
	/// </summary>
	private const float CHARA_POS_Y = 10;
	private const float CHARA_POS_Y_OLD = 110;

	private const int VIEW_SIZE = 320;
	private const int VIEW_SIZE_OLD = 424;

	private const int VIEW_CENTER = -72;
	private const int VIEW_CENTER_OLD = -20;
	
	/// <summary>
	/// Vertical step between panels and the per-entry height given to the scroll bar; panel i sits
	/// at the first Y minus i times this value.
	/// </summary>
	private const int SPRITE_SIZE = 164;
	
	// スクロールバー用
	private CommonScrollBar _scrollBar;
	//支援キャラ詳細リスト_ボーダー幅
	private const int BASE_BAR_SIZE = 312;
	private const int BASE_BAR_SIZE_OLD = 408;
	private const int BAR_POS_Y = -74;
	private const int BAR_POS_Y_OLD = -21;

	/// <summary>
	/// Unsorted entries for the current tab, kept so that re-sorting on the same tab reuses them
	/// without reading user data again.
	/// </summary>
	private List<FriendParams>_tmpList = new List<FriendParams>(); 

	//検索用
	private GameObject _searchInputWindow;

	/// <summary>
	/// True when the last sort was by degree; sortChange(int) compares each press against it to
	/// decide whether to flip a direction, and initOrganization passes it on as the sort kind.
	/// </summary>
	private bool _beforeDegreeSort;
	/// <summary>
	/// Direction kept for degree sorting, separate from _sortUp.
	/// </summary>
	private bool _degreeSortUp;

	// ソート
	private bool _sortUp;
	
	//フレンドスコア
	private bool _degreeDraw = true;

	/// <summary>
	/// keepFriend string read on the last non-reload build of the friend tab; a reload compares
	/// friends against it instead of against the newly saved string.
	/// </summary>
	private string _beforeKeepFriend;

	void Start ()
	{
		//日替わりBGM再生
		SoundSwitchManager.playBGM( "bgm02", this, true );

		//new画像読み込み
		GameObject.Find("UI Root/FriendTabList").transform.FindChild ("tab_1/New").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.FRIEND_NEW, 0, true);
		GameObject.Find("UI Root/FriendTabList").transform.FindChild ("tab_3/New").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.FRIEND_NEW, 0, true);

		//画面遷移の初期化
		_sceneStatus = FriendSceneStatus.LIST;
		// NONE differs from every real tab, so the first sortChange always builds _tmpList.
		_beforeSceneStatus = FriendSceneStatus.NONE;

		//変数の初期化
		_scrollBar = UnityEngine.GameObject.Find("UI Root/ScrollBar/Bar").GetComponent<CommonScrollBar>();

		//検索画面の初期化
		_searchInputWindow = UnityEngine.GameObject.Find("UI Root").transform.FindChild("SearchInputWindow").gameObject;
		string id = UserData.trnUserBasic.searchId;
		// Splits the search ID into three groups of three for display, e.g. "123456789" becomes
		// "123,456,789"; Substring throws if the ID has fewer than nine characters.
		id = id.Substring(0, 3)+","+id.Substring(3, 3)+","+id.Substring(6, 3);
		_searchInputWindow.transform.FindChild ("UserID/ID").GetComponent<UILabel>().text = id;

		//フレンド一覧取得 コールバック
		WWWClient client = new WWWClient(this);
		// On success the list is built from the refreshed user data and the tutorial is offered.
		// If building found a degree of -1, the degree button and banner are hidden and the friend
		// count is moved to x 388.
		client.OnSuccess += () => { 
			initOrganization();
			friendTutorial();

			if (!_degreeDraw) {
				//親密度用オブジェクトを削除
				GameObject sortButton  = GameObject.Find("UI Root").transform.FindChild("DegreeSortButton").gameObject;
				sortButton.SetActive(false);
				GameObject ranktop  = GameObject.Find("UI Root").transform.FindChild("Ranktop").gameObject;
				ranktop.SetActive(false);

				//親密度なくなったし、少し前に
				GameObject friendNum    = UnityEngine.GameObject.Find("UI Root/FriendNum").gameObject;
				Vector3    friendNumPos = friendNum.transform.localPosition;
				friendNumPos.x = 388;
				friendNum.transform.localPosition = friendNumPos;
			}

		};
		// The error text is forwarded, but it reaches a placeholder only through the
		// search-results rebuild; at start the tab is LIST, so an empty list gets the fixed
		// friend-list message.
		client.OnNormalError += (NormalError normalError) => { 
			initOrganization(normalError.ErrorMessage);
			friendTutorial();
		};
		// Clears any panels before the request so the callbacks start from an empty _friendList.
		resetComponent();
		client.postConnect(GameSettings.ApiType.FriendList, true);
		// initOrganization passes this flag as the sort kind, so a callback that runs after this
		// line sorts the friend list by degree.
		_beforeDegreeSort = true;
	}
	
	/// <summary>
	/// 設定説明チュートリアル
	/// </summary>
	private void friendTutorial() {
		// 初期値0のバージョン番号を割り当てる
		string tutorialKey = "first_friend";
		int tutorialVer = 1; // チュートリアルを更新するときはここを増やす。

		// GetInt returns 0 for a missing key, so the dialog shows until the stored version reaches
		// tutorialVer; the version is stored only when the dialog's action runs.
		if (tutorialVer > PlayerPrefs.GetInt (tutorialKey)){
			System.Action action = delegate (){
				PlayerPrefs.SetInt (tutorialKey, (int)tutorialVer);
			};
			CommonDialog.OpenFromTextLargeAlignment("〜フレンドについて〜\n\nあなたのフレンド一覧です。\nフレンド申請してくれたプレイヤーを[fccc00]承認[-]して、フレンドになりましょう。\n他のプレイヤーを検索することもできます。\n[fccc00]※フレンドは最大50人まで作ることができます。[-]","OK",NGUIText.Alignment.Left,action);
		}
	}

	void Update ()
	{
	}
	
	/// <summary>
	/// Switches tab: hides the friend-tab New badge when leaving LIST, sets the degree and sort
	/// buttons for the new tab, clears the panels and rebuilds the list. Choosing the current tab
	/// does nothing.
	/// </summary>
	public void changeSceneStatus(FriendSceneStatus sceneStatus) {
		if (_sceneStatus == sceneStatus) {
			return;
		}

		// new 消す
		if (FriendSceneStatus.LIST == _sceneStatus) {
			GameObject.Find("UI Root/FriendTabList").transform.FindChild ("tab_1/New").gameObject.SetActive (false);
		}
		
		_sceneStatus = sceneStatus;

		if (_sceneStatus == FriendSceneStatus.LIST)
		{
			GameObject sortButton  = GameObject.Find("UI Root").transform.FindChild("DegreeSortButton").gameObject;
			sortButton.SetActive(true);
		}
		else
		{
			//親密度用オブジェクトを削除
			GameObject sortButton  = GameObject.Find("UI Root").transform.FindChild("DegreeSortButton").gameObject;
			sortButton.SetActive(false);
			GameObject ranktop  = GameObject.Find("UI Root").transform.FindChild("Ranktop").gameObject;
			ranktop.SetActive(false);
		}

		// Once a -1 degree has been seen, the degree controls stay hidden on every tab, overriding
		// the LIST branch above.
		if (!_degreeDraw)
		{
			//親密度用オブジェクトを削除
			GameObject sortButton  = GameObject.Find("UI Root").transform.FindChild("DegreeSortButton").gameObject;
			sortButton.SetActive(false);
			GameObject ranktop  = GameObject.Find("UI Root").transform.FindChild("Ranktop").gameObject;
			ranktop.SetActive(false);

			//親密度なくなったし、少し前に
			GameObject friendNum    = UnityEngine.GameObject.Find("UI Root/FriendNum").gameObject;
			Vector3    friendNumPos = friendNum.transform.localPosition;
			friendNumPos.x = 388;
			friendNum.transform.localPosition = friendNumPos;
		}

		// Must come before initOrganization below, because charaPanelGenerate indexes _friendList
		// from zero.
		resetComponent();

		//検索画面がアクティブになるよう更新
		if (_sceneStatus == FriendSceneStatus.SEARCH) {
			_searchInputWindow.SetActive (true);

			GameObject sortButton  = GameObject.Find("UI Root").transform.FindChild("SortButton").gameObject;
			sortButton.SetActive(false);
		}
		else{
			_searchInputWindow.SetActive (false);
			if(FriendSceneStatus.SEARCH_LIST == _sceneStatus){
				// The list is built before the sort button and banner are hidden;
				// charaPanelGenerate already hides the banner on any tab except LIST.
				initOrganization();
				GameObject sortButton  = GameObject.Find("UI Root").transform.FindChild("SortButton").gameObject;
				sortButton.SetActive(false);

				GameObject ranktop  = GameObject.Find("UI Root").transform.FindChild("Ranktop").gameObject;
				ranktop.SetActive(false);
			}else{
				GameObject sortButton  = GameObject.Find("UI Root").transform.FindChild("SortButton").gameObject;
				sortButton.SetActive(true);
				initOrganization();
			}
		}
	}
	/// <summary>
	/// 初期化
	/// </summary>
	public void initOrganization(string errorMessage = null, bool reload=false) {
		// Re-sorts with the stored direction and sort kind; reload forces _tmpList to be rebuilt
		// from user data even when the tab is unchanged.
		sortChange (_sortUp, _beforeDegreeSort, errorMessage, reload);
	}
	
	/// <summary>
	/// Hides the scroll bar, destroys every panel and returns the scroll view to its origin with a
	/// zero clip offset, so the next list starts at the top.
	/// </summary>
	public void resetComponent() {
		_scrollBar.transform.parent.gameObject.SetActive (false);
		for (int i = 0; i < _friendList.Count; i++){
			UnityEngine.GameObject.Destroy(_friendList[i]);
		}
		_friendList.Clear();
		
		GameObject scrollView = UnityEngine.GameObject.Find("ScrollView");
		
		// Turning off an active SpringPanel stops it from moving the view after the position is
		// reset.
		if (scrollView.GetComponent<SpringPanel>())
		{
			scrollView.GetComponent<SpringPanel>().enabled = false;
		}
		scrollView.transform.position = Vector3.zero;
		scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
	}
	
	/// <summary>
	/// キャラクター生成.
	/// </summary>
	public void charaPanelGenerate(List<FriendParams> idList, GameObject parent) {
		//タイムスタンプ宣言
		long nowTimeStmp = getNowTime();

		// Layout defaults for the LIST tab with degrees; any other tab, or degrees being off,
		// switches to the _OLD values and hides the banner and each panel's degree.
		float charaPosY    = CHARA_POS_Y;
		int   viewSize     = VIEW_SIZE;
		int   barSize      = BASE_BAR_SIZE;
		int   _barPosY     = BAR_POS_Y;
		bool  _degreeShown = true;
		GameObject ranktop = GameObject.Find("UI Root").transform.FindChild("Ranktop").gameObject;

		Debug.Log("_sceneStatus:" + _sceneStatus);
		if (_sceneStatus != FriendSceneStatus.LIST || !_degreeDraw)
		{
			charaPosY      = CHARA_POS_Y_OLD;
			viewSize       = VIEW_SIZE_OLD;
			barSize        = BASE_BAR_SIZE_OLD;
			_barPosY       = BAR_POS_Y_OLD;
			_degreeShown   = false;
			ranktop.SetActive(false);
		}
		else
		{
			ranktop.SetActive(true);
		}

		for(int loopCount = 0; loopCount < idList.Count; loopCount++){
			int userId = idList[loopCount].userId;
			// characterMstId is a comma list read up to its first empty piece, e.g. "12,34," gives
			// [12, 34]; only the first ID is drawn.
			string[] characterIdList = idList[loopCount].characterMstId.Split(',');
			List<int>characterId = new List<int>();
			for( int charaCount = 0; characterIdList.Length > charaCount; charaCount++ ){
				if (string.Empty == characterIdList[charaCount]) {
					break;
				}
				characterId.Add(int.Parse(characterIdList[charaCount]));
			}
			
			//プレータパネルコピー
			_friendList.Add(NGUITools.AddChild(parent,_friendPanel));
			
			// Indexing by loopCount relies on _friendList being empty on entry; each panel is
			// named by its user ID.
			_friendList[loopCount].name = userId.ToString();
			_friendList[loopCount].transform.FindChild ("Name/Label").GetComponent<UILabel>().text = idList[loopCount].name;
			_friendList[loopCount].transform.FindChild ("Level/Num/Label").GetComponent<UILabel>().text = idList[loopCount].level.ToString();
			// HP and attack are shown as base plus correction; entries that are not friends carry
			// a correction of zero.
			_friendList[loopCount].transform.FindChild ("Hp/Num/Label").GetComponent<UILabel>().text = (idList[loopCount].hpAll + idList[loopCount].hpAllCorrection).ToString();
			_friendList[loopCount].transform.FindChild ("Atk/Num/Label").GetComponent<UILabel>().text = (idList[loopCount].attackAll + idList[loopCount].attackAllCorrection).ToString();
			long stmp = idList[loopCount].lastLoginTimestamp;

			// The request tab shows when the request was made; every other tab shows the last
			// login, both as elapsed time from nowTimeStmp.
			if (_sceneStatus == FriendSceneStatus.REQUEST_LIST) {
				_friendList[loopCount].transform.FindChild ("Login/Label").GetComponent<UILabel>().text = "申請日";
				stmp = idList[loopCount].timestamp;
			} else {
				_friendList[loopCount].transform.FindChild ("Login/Label").GetComponent<UILabel>().text = "最終ログイン";
				stmp = idList[loopCount].lastLoginTimestamp;
			}
			_friendList[loopCount].transform.FindChild ("Login/Num/Label").GetComponent<UILabel>().text = TextUtil.getElapsedTimeText(nowTimeStmp, stmp);
			
			if (idList [loopCount].isNew) {
				_friendList [loopCount].transform.FindChild ("New").gameObject.SetActive (true);
				_friendList [loopCount].transform.FindChild ("New").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.FRIEND_NEW, 0, true);
			}

			if (_degreeShown)
			{
				_friendList[loopCount].transform.FindChild ("Degree").gameObject.SetActive(true);
				_friendList[loopCount].transform.FindChild ("Degree/PointLabel").GetComponent<UILabel>().text = idList[loopCount].friendshipDegree.ToString(); 
				_friendList[loopCount].transform.FindChild ("Degree/RankLabel").GetComponent<UILabel>().text  = idList[loopCount].friendshipRank.ToString(); 
			}
			else
			{
				_friendList[loopCount].transform.FindChild ("Degree").gameObject.SetActive(false);
			}

			setCharacterImage(_friendList[loopCount], characterId[0]);
			sceneButtonSetting(_friendList[loopCount]);
			
			//座標を明示的に設定する
			Vector3 position_= new Vector3(NORMAL_CHARA_POS_X,charaPosY + loopCount * -SPRITE_SIZE,0);
			_friendList[loopCount].transform.localPosition = position_;


			// The banner takes the name, degree and icon of the entry ranked 1; when several share
			// rank 1, the last one in list order is shown.
			if (_degreeDraw && 1 == idList[loopCount].friendshipRank)
			{
				ranktop.transform.FindChild ("Name").GetComponent<UILabel>().text = idList[loopCount].name;
				ranktop.transform.FindChild ("Point").GetComponent<UILabel>().text = idList[loopCount].friendshipDegree.ToString(); 
				setCharacterImage(ranktop, characterId[0]);
			}

			if (!_degreeDraw)
			{
				ranktop.SetActive(false);
			}

		}
		
		//支援キャラスクロールバー初期化
		if (3 <= idList.Count) {
			for (int i = 0; i < _friendList.Count; i++) {
				_friendList [i].AddComponent<UIDragScrollView> ();
			}

			_scrollBar.transform.parent.gameObject.SetActive (true);
			_scrollBar.settingScrollBarAndBase (idList.Count * SPRITE_SIZE, viewSize, barSize);
			GameObject barParent = GameObject.Find("UI Root/ScrollBar/").gameObject;
			Vector3 barParentPosition = barParent.transform.localPosition;
			barParent.transform.localPosition = new Vector3 (barParentPosition.x, _barPosY, barParentPosition.z);
		}
	}

	/// <summary>
	/// Fills a panel's Icon subtree from the character's master record: the icon by ID, the
	/// background and frame by attribute and rarity, and the rarity decoration by the limit-break
	/// flag and rarity.
	/// </summary>
	private void setCharacterImage(GameObject parent, int mstId) {
		UI2DSprite icon = parent.transform.Find("Icon").GetComponent<UI2DSprite>();
		UI2DSprite bg = parent.transform.Find("Icon/Bg").GetComponent<UI2DSprite>();
		UI2DSprite circle = parent.transform.Find("Icon/Circle").GetComponent<UI2DSprite>();
		UI2DSprite circleRare = parent.transform.Find("Icon/Rare").GetComponent<UI2DSprite>();
		int attribute = MasterData.mstCharacter [mstId].Attribute;
		int rarity = MasterData.mstCharacter [mstId].Rarity;
		int limitbreakFlag = MasterData.mstCharacter [mstId].EventLimitBreakFlag;

		icon.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON,mstId,true);
		//アイコン背景
		bg.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE,attribute, rarity, true); 
		//円形フレームスプライト
		circle.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME,attribute, rarity, true); 
		//円形フレーム(レアリティ装飾)
		circleRare.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, limitbreakFlag, rarity, true); 
	}

	/// <summary>
	/// Shows the action buttons for the tab: cancel on sent requests, approve and reject on
	/// incoming ones, request on search results, and none on the friend list. NONE and SEARCH have
	/// no case, so panels keep the prefab's settings.
	/// </summary>
	public void sceneButtonSetting(GameObject parent) {
		switch(_sceneStatus) {
		case FriendSceneStatus.LIST:
			parent.transform.FindChild ("RequestButton").gameObject.SetActive (false);
			parent.transform.FindChild ("RequestCancelButton").gameObject.SetActive (false);
			parent.transform.FindChild ("NoticaApproveButton").gameObject.SetActive (false);
			parent.transform.FindChild ("NoticaRejectButton").gameObject.SetActive (false);
			break;
		case FriendSceneStatus.REQUEST_LIST:
			parent.transform.FindChild ("RequestButton").gameObject.SetActive (false);
			parent.transform.FindChild ("RequestCancelButton").gameObject.SetActive (true);
			parent.transform.FindChild ("NoticaApproveButton").gameObject.SetActive (false);
			parent.transform.FindChild ("NoticaRejectButton").gameObject.SetActive (false);
			break;
		case FriendSceneStatus.NOTICE_LIST:
			parent.transform.FindChild ("RequestButton").gameObject.SetActive (false);
			parent.transform.FindChild ("RequestCancelButton").gameObject.SetActive (false);
			parent.transform.FindChild ("NoticaApproveButton").gameObject.SetActive (true);
			parent.transform.FindChild ("NoticaRejectButton").gameObject.SetActive (true);
			break;
		case FriendSceneStatus.SEARCH_LIST:
			parent.transform.FindChild ("RequestButton").gameObject.SetActive (true);
			parent.transform.FindChild ("RequestCancelButton").gameObject.SetActive (false);
			parent.transform.FindChild ("NoticaApproveButton").gameObject.SetActive (false);
			parent.transform.FindChild ("NoticaRejectButton").gameObject.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Current time as whole seconds since the Unix epoch in UTC, the base given to
	/// TextUtil.getElapsedTimeText alongside entry timestamps.
	/// </summary>
	private static long getNowTime() {
		//日付取得
		System.DateTime date = System.DateTime.Now;
		//UTCに変換
		date = date.ToUniversalTime ();
		//起算
		System.DateTime baseDate=new System.DateTime(1970,1,1,0,0,0,0);
		//起算から秒単位で抽出
		long nowTimeStmp = (long)((date - baseDate).TotalSeconds);
		
		return nowTimeStmp;
	}
	

	/// <summary>
	/// Sort button handler: type 1 sorts by degree, any other value by last login. Pressing the
	/// same kind as last time flips that kind's stored direction, while switching kinds does not
	/// flip. The private overload then copies the chosen direction into _sortUp, so after a degree
	/// sort a login sort starts from the degree direction.
	/// </summary>
	public void sortChange(int type) {
		// The private overload does not clear panels, so that is done here first.
		resetComponent ();
		bool degreeSort = false;
		bool sortUp     = false;

		// 親密度ソート
		if (1 == type) {
			degreeSort = true;
			if (_beforeDegreeSort == degreeSort) {
				_degreeSortUp = !_degreeSortUp;
			}
			sortUp = _degreeSortUp;
		}
		else {
			if (_beforeDegreeSort == degreeSort) {
				_sortUp = !_sortUp;
			}
			sortUp = _sortUp;
		}
		sortChange(sortUp, degreeSort);

		// Recorded only after the private overload runs, because that overload compares the old
		// value with degreeSort to decide whether to swap the label sprite.
		_beforeDegreeSort = degreeSort;
	}
	
	/// <summary>
	/// Updates the sort button images and the tab New badges. When the tab changed or reload is
	/// set, it rebuilds _tmpList from user data; it then orders the entries and passes them to
	/// initOrganization(List). On a rebuild, search results skip ordering.
	/// </summary>
	private void sortChange(bool sortUp, bool degreeSort=false, string errorMessage = null, bool reload = false) {
		// Holds the direction used for ordering below, whichever sort kind it came from.
		_sortUp = sortUp;
		
		Sprite sortSprite;
		if (sortUp) {
			//BtnSortUp
			sortSprite = UnityEngine.Resources.Load<Sprite>("Common/Button/Text/btn2_txt2");
		} else {
			//BtnSortDown
			sortSprite = UnityEngine.Resources.Load<Sprite>("Common/Button/Text/btn2_txt1");
		}
		
		GameObject sortLabel = null;
		GameObject sortButton;
		if (degreeSort) {
			sortLabel  = GameObject.Find("UI Root").transform.FindChild("DegreeSortButton/SortLabel").gameObject;
			sortButton = GameObject.Find("UI Root").transform.FindChild("DegreeSortButton").gameObject;
		} else {
			sortLabel  = GameObject.Find("UI Root").transform.FindChild("SortButton/SortLabel").gameObject;
			sortButton = GameObject.Find("UI Root").transform.FindChild("SortButton").gameObject;

		}
		
		// The label sprite changes only when this sort is the same kind as the previous one; the
		// button's normal sprite below is set in every case.
		if (_beforeDegreeSort == degreeSort) {
			sortLabel.GetComponent<UI2DSprite>().sprite2D = sortSprite;
		}

		UIButton [] uibuttons = sortButton.GetComponents<UIButton>();
		foreach (UIButton ub in uibuttons) {
			if ("SortLabel" == ub.tweenTarget.name) {
				ub.normalSprite2D = sortSprite;
			}
		}

		if (reload && _sceneStatus == FriendSceneStatus.LIST)
		{
			GameObject.Find("UI Root/FriendTabList").transform.FindChild ("tab_1/New").gameObject.SetActive (false);
		}
		
		// The incoming-request tab badge shows whether any friend notices are cached.
		if (0 == UserData.trnFriendNotice.Count) {
			GameObject.Find("UI Root/FriendTabList").transform.FindChild ("tab_3/New").gameObject.SetActive (false);
		} else {
			GameObject.Find("UI Root/FriendTabList").transform.FindChild ("tab_3/New").gameObject.SetActive (true);
		}

		SortedList<string, int>sortList = new SortedList<string, int>();
		// Rebuilds only when the tab differs from the one _tmpList was built for, or when reload
		// is set; otherwise the cached entries, ranks included, are just re-sorted.
		if (_beforeSceneStatus != _sceneStatus || reload) {
			_tmpList.Clear();
			switch(_sceneStatus) {
			case FriendSceneStatus.LIST:
				// keepFriend holds the IDs seen on the previous build as "0,id,id,"; a missing key
				// gives an empty string.
				string keepFriend = PlayerPrefs.GetString("keepFriend", string.Empty);

				if(reload){
					keepFriend = _beforeKeepFriend;
				}
				_beforeKeepFriend = keepFriend;
				
				Dictionary<int, bool> friend = new Dictionary<int, bool>();
				string[] friendKeep = keepFriend.Split(',');
				// Length-1 skips the empty piece after the trailing comma, e.g. "0,12,34," splits
				// into four pieces and marks 0, 12 and 34 as known; an empty string yields one
				// empty piece and no IDs.
				for(int loopCount = 0; friendKeep.Length-1 > loopCount; loopCount++)
				{
					friend[int.Parse(friendKeep[loopCount])] = true;
				}

				keepFriend = "0,";
				foreach (KeyValuePair<int, TrnFriendList> rows in UserData.trnFriendList) {
					TrnFriendList row = rows.Value;
					FriendParams friends = new FriendParams();
					friends.userId = row.userId;
					friends.name = row.name;
					friends.comment = row.comment;
					friends.level = row.level;
					friends.characterMstId = row.characterMstId;
					friends.friendshipPoint = row.friendshipPoint;
					friends.lastLoginTimestamp = row.lastLoginTimestamp;
					friends.hpAll = row.hpAll;
					friends.attackAll = row.attackAll;
					friends.hpAllCorrection    = row.hpAllCorrection;
					friends.attackAllCorrection = row.attackAllCorrection;
					friends.friendshipDegree   = row.friendshipDegree;
					// A degree of -1 from any friend turns degree display off; nothing in this
					// class turns it back on.
					if (-1 == friends.friendshipDegree) {
						_degreeDraw = false;
					}

					// A friend absent from the saved set is new: its panel gets the New badge and
					// the friend tab shows one.
					if(!friend.ContainsKey(row.userId)){
                        friends.isNew = true;
						//new 追加
						GameObject.Find("UI Root/FriendTabList").transform.FindChild ("tab_1/New").gameObject.SetActive (true);
					}

					_tmpList.Add(friends);
					keepFriend = keepFriend + row.userId.ToString() + ",";

				}

				// Saves the current IDs, led by 0, so the next non-reload build treats them as
				// known.
				PlayerPrefs.SetString("keepFriend", keepFriend);

				// The count is taken before the player is appended, so it covers friends only.
				UnityEngine.GameObject.Find("UI Root/FriendNum/Num").GetComponent<UILabel>().text = _tmpList.Count.ToString();
				UnityEngine.GameObject.Find("UI Root/FriendNum/Max").GetComponent<UILabel>().text = ConnectData.commonData.maxFriendCount.ToString();
				//プレーヤーの情報を追加しておく
				FriendParams player   = new FriendParams();
				player.userId        = UserData.trnUserBasic.userId;
				player.name          = UserData.trnUserBasic.name;
				player.comment       = UserData.trnUserBasic.comment;
				player.level         = UserData.trnUserBasic.level;
				int activeDeckNo     = UserData.trnUserBasic.activeDeckNo;
				// The first ID in the active deck gives the player's icon; the totals add attack
				// and HP over the non-empty deck IDs.
				string[] deckList    = UserData.trnUserDeck[activeDeckNo].characterIdList.Split(',');
				int attack           = 0;
				int hp               = 0;
				int trnCharacterId   = int.Parse(deckList[0]);
				int mstCharacterId   = UserData.trnUserCharacter[trnCharacterId].mstId;
				player.characterMstId = mstCharacterId.ToString();
				for(int loopCount = 0; deckList.Length > loopCount; loopCount++){
					if (string.Empty == deckList[loopCount]) {
						continue;
					}
					trnCharacterId = int.Parse(deckList[loopCount]);
					attack += UserData.trnUserCharacter[trnCharacterId].attack;
					hp     += UserData.trnUserCharacter[trnCharacterId].hp;
				}
				player.friendshipPoint = 0;
				player.lastLoginTimestamp = (int)UtilData.getNowTimeStmp();
				player.hpAll              = hp;
				player.attackAll          = attack;
				player.hpAllCorrection    = 0;
				player.attackAllCorrection = 0;
				//自分の友好度をとってきてます。
				player.friendshipDegree    = TrnUserCharacter.getAllCharaDegree();
				_tmpList.Add(player);

				SortedList<string, int>ReKeyList = new SortedList<string, int>();
				for (int loopCount = 0; _tmpList.Count > loopCount; loopCount++) {
					// Six-digit degree followed by an eleven-digit user ID, so ascending key order
					// is ascending degree with ties ordered by ID, e.g. degree 42 and user 7 give
					// "00004200000000007".
					string key = string.Format("{0:000000}{1:00000000000}", _tmpList[loopCount].friendshipDegree, _tmpList[loopCount].userId);
					ReKeyList[key] = loopCount;
				}

				List<FriendParams> rankingSortedList = new List<FriendParams> ();
				foreach (KeyValuePair<string, int> pair in ReKeyList) {
					rankingSortedList.Add (_tmpList [pair.Value]);
				}

				// Walks from the highest degree down and gives equal degrees the rank of the first
				// in their group, e.g. degrees 50, 50, 30 get ranks 1, 1, 3. The entries are
				// changed through the list in place, so the ranks land on the same objects held in
				// _tmpList.
				int rank = 1;
				int ties = 0;
				int beforeDegree = -1;
				for (int count = rankingSortedList.Count - 1; count >= 0; count--) {
					if (beforeDegree == rankingSortedList [count].friendshipDegree) {
						//親密度が被ったら加味する
						rankingSortedList [count].friendshipRank = rank - ties;
						ties++;
					} else {
						rankingSortedList [count].friendshipRank = rank;
						beforeDegree = rankingSortedList [count].friendshipDegree;
						ties = 1;
					}
					rank++;
				}

				break;
			case FriendSceneStatus.REQUEST_LIST:
				foreach (KeyValuePair<int, TrnFriendRequest> rows in UserData.trnFriendRequest) {
					TrnFriendRequest row = rows.Value;
					FriendParams req = new FriendParams();
					req.userId = row.userId;
					req.name = row.name;
					req.comment = row.comment;
					req.level = row.level;
					req.characterMstId = row.characterMstId;
					req.timestamp = row.timestamp;
					req.lastLoginTimestamp = row.lastLoginTimestamp;
					req.hpAll = row.hpAll;
					req.attackAll = row.attackAll;
					req.hpAllCorrection = 0;
					req.attackAllCorrection = 0;
					_tmpList.Add(req);
				}
				break;
			case FriendSceneStatus.NOTICE_LIST:
				int requestCount = 0;
				foreach (KeyValuePair<int, TrnFriendNotice> rows in UserData.trnFriendNotice) {
					TrnFriendNotice row = rows.Value;
					FriendParams noti = new FriendParams();
					noti.userId = row.userId;
					noti.name = row.name;
					noti.comment = row.comment;
					noti.level = row.level;
					noti.characterMstId = row.characterMstId;
					noti.lastLoginTimestamp = row.lastLoginTimestamp;
					noti.hpAll = row.hpAll;
					noti.attackAll = row.attackAll;
					noti.hpAllCorrection = 0;
					noti.attackAllCorrection = 0;
					_tmpList.Add(noti);
					++requestCount;
				}
				// Stores how many incoming requests are cached, as a string.
				PlayerPrefs.SetString("friendRequestCount", requestCount.ToString());
				string scene = PlayerPrefs.GetString("newDrawFriendScene");
				// If the footer's friend badge flag is "1", viewing this tab clears it in
				// PlayerPrefs and user data and hides the footer badge.
				if("1" == scene){
					PlayerPrefs.SetString("newDrawFriendScene", "0");
					UserData.trnMypageFriendInfo.newDrawFriendScene = false;
					GameObject new_ = GameObject.Find("FooterRoot/UIFooter/FriendScene/New").gameObject;
					new_.SetActive(false);
				}
				break;
			case FriendSceneStatus.SEARCH_LIST:
				int findCount = 0;
				foreach (KeyValuePair<int, TrnSearchFriendList> rows in UserData.trnSearchFriendList) {
					TrnSearchFriendList row = rows.Value;
					FriendParams search = new FriendParams();
					search.userId = row.userId;
					search.name = row.name;
					search.comment = row.comment;
					search.level = row.level;
					search.characterMstId = row.characterMstId;
					search.lastLoginTimestamp = row.lastLoginTimestamp;
					search.hpAll = row.hpAll;
					search.attackAll = row.attackAll;
					search.hpAllCorrection = 0;
					search.attackAllCorrection = 0;
					_tmpList.Add(search);
					++findCount;
				}
				// Search results are laid out in the dictionary's enumeration order without
				// sorting, and this is the path that forwards errorMessage to the placeholder.
				_beforeSceneStatus = _sceneStatus;
				initOrganization(_tmpList, errorMessage);
				return;
			}
		}

		// Degree ordering applies only on the friend tab.
		if (FriendSceneStatus.LIST != _sceneStatus)
		{
			degreeSort=false;
		}


		_beforeSceneStatus = _sceneStatus;
		List<FriendParams> list = new List<FriendParams>();
		for (int loopCount = 0; _tmpList.Count > loopCount; loopCount++) {
			int userId = _tmpList [loopCount].userId;
			int lastLoginTimestamp = _tmpList [loopCount].lastLoginTimestamp;
			string key = "";
			// Packs the timestamp into the high 32 bits and the user ID into the low bits, e.g.
			// timestamp 1 and user 5 give 4294967301; SortedList compares the keys as strings.
			// When two entries share a key, only the later index is kept.
			key = (((long)lastLoginTimestamp << 32) + userId).ToString();
			if (degreeSort) {
				key = string.Format("{0:000000}{1:00000000000}", _tmpList [loopCount].friendshipDegree, userId);
			}
			sortList[key] = loopCount;
		}
		// _sortUp keeps the key order; otherwise inserting each entry at the front reverses it.
		if(_sortUp){
			foreach(KeyValuePair<string, int> pair in sortList){
				list.Add(_tmpList[pair.Value]);
			}
		}else{
			foreach(KeyValuePair<string, int> pair in sortList){
				list.Insert(0, _tmpList[pair.Value]);
			}
		}
		
		
		
		initOrganization(list);
	}

	
	/// <summary>
	/// Sets the scroll view's clip region, 820 wide with centre and height by layout. A non-empty
	/// list gets one panel per entry; an empty list gets a single placeholder panel named
	/// "unknown", showing a tab message with all data parts hidden.
	/// </summary>
	private void initOrganization(List<FriendParams> generateList, string errorMessage = null) {
		GameObject scrollView       = UnityEngine.GameObject.Find("ScrollView").gameObject;
		GameObject scrollViewObject =  GameObject.Find("UI Root").transform.FindChild("ScrollView").gameObject;

		int viewSize   = VIEW_SIZE;
		int baseRegion = VIEW_CENTER;
		
		if (_sceneStatus != FriendSceneStatus.LIST || !_degreeDraw)
		{
			viewSize      = VIEW_SIZE_OLD;
			baseRegion    = VIEW_CENTER_OLD;
		}
		UIPanel panel= scrollViewObject.GetComponent<UIPanel>();
		// e.g. LIST with degrees clips at centre -72 with height 320; other cases use -20 and 424.
		panel.baseClipRegion = new Vector4 (0, baseRegion, 820, viewSize);

		if( 0 < generateList.Count ){
			charaPanelGenerate(generateList, scrollView);
		}else{
			_friendList.Add(NGUITools.AddChild(scrollView,_friendPanel));
			_friendList[0].name = "unknown";
			if (_sceneStatus == FriendSceneStatus.LIST)
			{
				_friendList[0].transform.FindChild ("ErrorLevel").gameObject.GetComponent<UILabel>().text = "現在、フレンドはいません。";
			}
			else if (_sceneStatus == FriendSceneStatus.REQUEST_LIST)
			{
				_friendList[0].transform.FindChild ("ErrorLevel").gameObject.GetComponent<UILabel>().text = "現在、フレンド申請中のプレイヤーはいません。";
			}
			else if (_sceneStatus == FriendSceneStatus.NOTICE_LIST)
			{
				_friendList[0].transform.FindChild ("ErrorLevel").gameObject.GetComponent<UILabel>().text = "現在、フレンド承認待ちのプレイヤーはいません。";
			}
			else
			{
				// Search results, and any tab without a fixed message, show errorMessage instead.
				_friendList[0].transform.FindChild ("ErrorLevel").gameObject.GetComponent<UILabel>().text = errorMessage;
			}
			_friendList[0].transform.FindChild ("Name").gameObject.SetActive(false);
			_friendList[0].transform.FindChild ("Level").gameObject.SetActive(false);
			_friendList[0].transform.FindChild ("Hp").gameObject.SetActive(false);
			_friendList[0].transform.FindChild ("Atk").gameObject.SetActive(false);
			_friendList[0].transform.FindChild ("Login").gameObject.SetActive(false);
			_friendList[0].transform.FindChild ("Icon").gameObject.SetActive(false);
			_friendList[0].transform.FindChild ("Degree").gameObject.SetActive(false);
			// Disables the panel's own sprite so the placeholder shows only its message.
			UI2DSprite test = _friendList[0].GetComponent<UI2DSprite>();
			test.enabled = false;

			GameObject ranktop  = GameObject.Find("UI Root").transform.FindChild("Ranktop").gameObject;
			ranktop.SetActive(false);
		}
	}
}
