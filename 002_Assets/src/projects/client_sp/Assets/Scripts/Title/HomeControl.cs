/*
 * Runs the home screen. Awake reads the active deck's leader, starts the chain of special login
 * bonus dialogs and sets up the two-label news marquee. It also parses the love serif script to
 * style the message window and choose the leader's lines, and sets the purchase flag from a text
 * file. Update keeps the currency label in sync, scrolls the marquee, changes the line when the
 * leader area is tapped, and sets _uiOut after ten idle seconds. uiUpdate and uiRePosition then
 * ease the UI off screen or back by moving _uiOutCount toward that flag, which uiChange and uiIn
 * also set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.InteropServices;
//using ConstantParam;

public class HomeControl : MonoBehaviour
{
    /// <summary>
    /// Marquee scroll speed in units per second, gap between the current and next label, and the x
    /// that a label's right edge must pass before the labels swap.
    /// </summary>
    const float MARQUEE_SPEED = 90f;
    const float SPACE_MARQUEE_X = 500f;
    const float TARGET_MARQUEE_X = -568f;
    const float TARGET_MARQUEE_Y = 0f;

    /// <summary>
    /// Index into _marquees of the text on _marqueeObj; _messageNextObj shows the following entry,
    /// wrapping to 0.
    /// </summary>
    int _marqueeId = 0;
    float _marqueePos = 0f;
    string[] _marquees;
    GameObject _marqueeObj = null;
    /// <summary>
    /// Seconds before scrolling starts; set to 1 in Awake when there are marquee entries.
    /// </summary>
    float _marqueeWaitTime = 0f;
	/// <summary>
	/// Lines the leader can say, already personalized and wrapped; Awake adds a placeholder line
	/// when none match, so it is not empty afterwards.
	/// </summary>
	List<string> _serifList = null;
	const int LOVE_NONE = -1;

    /// <summary>
    /// Indices into _serifList not yet shown in the current cycle; updateGuide refills it with
    /// every index once it empties.
    /// </summary>
    List<int> _noLookSerifIdList;
    GameObject _messageNextObj = null;
	UILabel _kiraLabel = null; 

    /// <summary>
    /// Last displayed free plus paid currency, compared each frame so the label is rewritten only
    /// on a change.
    /// </summary>
    int _beforeKiraNum = 0;
    /// <summary>
    /// Idle seconds since the last tap or UI toggle; once past UI_OUT_WAIT_TIME it sets _uiOut.
    /// </summary>
    float _uiTimeCount = 0f;
	/// <summary>
	/// Target state, where true slides the UI out; _uiOutCount runs between 0 and UI_OUT_TIME
	/// toward this target and is the animation progress.
	/// </summary>
	private bool _uiOut = false;
	private float _uiOutCount = 0f;
	private const float UI_OUT_WAIT_TIME = 10f;

    private const float UI_OUT_MIN_X = 1000f; // UI を画面外に飛ばす場合可動域の最小値
    private const float UI_OUT_MIN_Y = 500f;  // UI を画面外に飛ばす場合可動域の最小値
    private const float UI_OUT_TIME = 0.5f;   // UI を画面外に飛ばしてくるまでにかかる時間(秒)

    /// <summary>
    /// Specificity of a friendship rule in getNeedFriendship: a higher value overrides a lower one,
    /// and NONE means no rule matched yet.
    /// </summary>
    private enum CHECK_RANK
    {
        NONE = -1,
        ALL = 0,
        RARITY = 1,
        ID = 2
    }

	[SerializeField]
	private GameObject[] _moveUi;
	[SerializeField]
	private GameObject _uiOpenButton;
    [SerializeField]
    private GameObject _uiChangeButton;

    /// <summary>
    /// Captured on the first uiRePosition call: world positions for _moveUi and the change button,
    /// and the local position for the open button.
    /// </summary>
    private Vector3[] _moveUiDefaultPosition;
	private Vector3 _moveUiOpenButtonDefaultPosition;
    private Vector3 _moveUiChangeButtonDefaultPosition;
    /// <summary>
    /// Position the change button slides to while the UI is out, computed once from its default
    /// position.
    /// </summary>
    private Vector3 _moveUiChangeButtonOpenPosition;

    [SerializeField]
    private UI2DSprite _messageWindow;
    [SerializeField]
    private UILabel _messageObj;

    /// <summary>
    /// Handed to SceneTransitionManager by checkSpecialLoginBonus on first login when there is a
    /// new notice. It does nothing without a Pro license, under one ConnectData flag value, or when
    /// a WebViewManager object already exists.
    /// </summary>
    System.Action showWebView = 
        () =>
        {
            if (Application.HasProLicense() && ConnectData.REVIEW != ConnectData.reviewFlg && !GameObject.Find("WebViewManager"))
            {
                // Stores the latest notice count in PlayerPrefs before the view opens.
                PlayerPrefs.SetInt("userLastNoticeNum", UserData.trnMypageNoticeInfo.newNoticeNum);
                
                // 新着有無の表示のため、データを保持させる
                WebViewManager.WebViewApiType apiType = WebViewManager.WebViewApiType.NOTICE_EVENT;
                WebVieData.webViewManager.openWebView(apiType, 176, 64, 56, 70);

                // 新しいお知らせ表示タイプの場合、ここでメンテナンスとお知らせを自動で出す。タブの保持はあきらめる
                if (GameSettings.InfoDrawType == 1)
                {
                    GameObject webViewPrefab = Resources.Load<GameObject>("WebView/Prefab/WebViewWindow");
                    GameObject webViewWindow = (GameObject)Instantiate(webViewPrefab, Vector3.zero, Quaternion.identity);
                    webViewWindow.GetComponent<WebViewNewDrawManager>().selectTab(apiType);
                    webViewWindow.name = "WebViewWindow";
                    webViewWindow.transform.parent = GameObject.Find("UI Root/WebviewPanel").transform;
                    webViewWindow.transform.localPosition = new Vector3(0, 0, 0);
                    webViewWindow.transform.localScale = new Vector3(1, 1, 1);
                }

                WebViewNewDrawManager.saveNoTabFlg(apiType);
            }
        };

	// Use this for initialization
	void Awake ()
    {
        // Seeded here so Update does not rewrite the label on the first frame.
        _beforeKiraNum = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;

		int activeDeck = UserData.trnUserBasic.activeDeckNo;
		// The leader is the first entry of the active deck's comma-separated list. It is a trn id,
		// mapped to the master id used for the sprite, the lines and the voice.
		string[] characterVec = UserData.trnUserDeck[activeDeck].characterIdList.Split(',');
		int trnCharaId = int.Parse(characterVec[0]);
		int mstCharaId = UserData.trnUserCharacter[trnCharaId].mstId;
        // HOME_CHARA_VOICE holds the master id whose greeting already played; a different leader
        // resets it to 0, so checkSpecialLoginBonus plays the voice again.
        if (PlayerPrefs.GetInt("HOME_CHARA_VOICE") != mstCharaId)
        {
            PlayerPrefs.SetInt("HOME_CHARA_VOICE", 0);
        }

        // Starts at dialog 0. Each dialog's Done callback shows the next one, and the end of the
        // chain handles notices and the voice.
        this.checkSpecialLoginBonus(0);
        SoundSwitchManager.playBGM("Audio/BGM/bgm02", this, true);

        _marqueeId = 0;
        // Entries come from one comma-separated string, so an entry cannot contain a comma.
        _marquees = UserData.trnMypageMarquee.text.Split(',');

        _marqueeObj = GameObject.Find("UI Root/home_news_bar/Infomation");
        _messageNextObj = GameObject.Find("UI Root/home_news_bar/InfomationNext");
       
        if (0 < _marquees.Length)
        {
            // Scrolling begins after one second from x = -478; the next label starts one label
            // width plus SPACE_MARQUEE_X to the right, and with a single entry both labels show
            // the same text.
            _marqueeWaitTime = 1.0f;
            _marqueePos = -478f;
            _marqueeObj.GetComponent<UILabel>().text = _marquees[0];
            _marqueeObj.transform.localPosition = new Vector3(_marqueePos, 0, 0);
            float nextPos = _marqueeObj.GetComponent<UIWidget>().width + SPACE_MARQUEE_X;
            if (1 < _marquees.Length)
            {
                _messageNextObj.GetComponent<UILabel>().text = _marquees[1];
            }
            else
            {
                _messageNextObj.GetComponent<UILabel>().text = _marquees[0];
            }
            _messageNextObj.transform.localPosition = new Vector3(nextPos, 0, 0);
        }
        else
        {
            _marqueeObj.GetComponent<UILabel>().text = string.Empty;
        }
        Sprite sprite = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, mstCharaId, true);
        GameObject.Find("Leader").GetComponent<UI2DSprite>().sprite2D = sprite;

        // セリフで少し色を出す
        string serifText = ResourceManager.loadSenarioScript("home/serif/LoveSerif.txt");
        int drawWindowType = LOVE_NONE;
        int friendship = UserData.trnUserCharacter[trnCharaId].friendshipDegree;

        string windowSpriteName = string.Empty;
        string windowTextColor = "ffffff";
        string winowTextColor = "000000";
        List<string> windowAddTexturesNames = new List<string>();

        // Each script line starts with a keyword, and every line is tested against every keyword.
        if (0 < serifText.Length)
        {
            string[] paramVec = serifText.Split('\n');
            
            for(int i = 0; paramVec.Length > i; i++)
            {
                string key = "TYPE ";

                // TYPE <n> <rules>: the rules go to getNeedFriendship, and each qualifying TYPE
                // line overwrites drawWindowType, so the last one whose requirement the leader's
                // friendship meets wins.
                if (paramVec[i].StartsWith(key))
                {
                    string[] vec = paramVec[i].Split(' ');
                    int windowType = int.Parse(vec[1]);
                    // The rule text is whatever follows the type number and its trailing space on
                    // the line.
                    int needFriendship = getNeedFriendship(mstCharaId, paramVec[i].Substring((key + vec[1] + " ").Length));

                    if (needFriendship <= friendship)
                    {
                        drawWindowType = windowType;
                    }
                }
                key = "WINDOW ";
                if (paramVec[i].StartsWith(key))
                {
                    windowSpriteName = paramVec[i].Substring(key.Length);
                }
                key = "WINDOW_COLOR ";
                // WINDOW_COLOR tints the window sprite and TEXT_COLOR the label; both go through
                // TextUtil.getColorFromText and default to white and black.
                if (paramVec[i].StartsWith(key))
                {
                    windowTextColor = paramVec[i].Substring(key.Length);
                }
                key = "TEXT_COLOR ";
                if (paramVec[i].StartsWith(key))
                {
                    winowTextColor = paramVec[i].Substring(key.Length);
                }
                key = "ADD ";
                if (paramVec[i].StartsWith(key))
                {
                    windowAddTexturesNames.Add(paramVec[i].Substring(key.Length));
                }

                // MAX and STATUS_UP set GameSettings values whatever window type is chosen.
                key = "MAX ";
                if (paramVec[i].StartsWith(key))
                {
                    GameSettings.setFriendShipMax(paramVec[i].Substring(key.Length));
                }

                key = "STATUS_UP ";
                if (paramVec[i].StartsWith(key))
                {
                    GameSettings.setFriendShipUpRate(paramVec[i].Substring(key.Length));
                }
            }
        }
        // Window styling applies only when some TYPE line qualified; otherwise the message window
        // is left as the scene set it.
        if (drawWindowType != LOVE_NONE)
        {
            if(string.Empty != windowSpriteName)
            {
                LayoutUtil.setupSprite(_messageWindow, windowSpriteName);
            }
            Color color = TextUtil.getColorFromText(windowTextColor);
            _messageWindow.color = color;

            Color textColor = TextUtil.getColorFromText(winowTextColor);
            _messageObj.color = textColor;

            // Each ADD entry becomes a child sprite of the message window.
            for (int i = 0; windowAddTexturesNames.Count > i; i++)
            {
                GameObject addObject = new GameObject("addObject");
                addObject.transform.SetParent(_messageWindow.transform);

                UI2DSprite sp = addObject.AddComponent<UI2DSprite>();
                LayoutUtil.setupSprite(sp, windowAddTexturesNames[i]);
            }
        }

		string keyLovePlayerName = "[プレイヤー名前]";
        _noLookSerifIdList = new List<int>();
        _serifList = new List<string>();
        foreach (KeyValuePair<int, MstSerif> s in MasterData.mstSerif)
        {
            MstSerif serif = s.Value;
			// Type 3 lines for the leader are always kept, plus lines whose type equals the chosen
			// window type; with no window type only type 3 lines remain.
			if ((LOVE_NONE == drawWindowType || drawWindowType != serif.Type) && serif.Type != 3)
			{
				continue;
			}

			if(serif.MstCharacterId != mstCharaId)
			{
			  continue;
			}
            // Every kept line starts out unseen, so its index goes into _noLookSerifIdList.
            _noLookSerifIdList.Add(_serifList.Count);
            // The placeholder tag is replaced with the player name, then TextUtil.enterText is
            // applied with 15.
            string s_serif = serif.Serif.Replace(keyLovePlayerName, UserData.trnUserBasic.name);
            _serifList.Add(TextUtil.enterText(s_serif, 15));
        }
        // The fallback line keeps _serifList non-empty for updateGuide.
        if (_serifList.Count == 0)
        {
            _noLookSerifIdList.Add(0);
            _serifList.Add("文言が設定されていません");
        }

        _kiraLabel = GameObject.Find("UserDataWindow/Kirakira").GetComponent<UILabel>();
        // Shows a first line right away.
        updateGuide();

        _uiTimeCount = 0f;

        // チュートリアルスキップ処理用の背景差し替え
        Sprite loadBackground = ResourceManager.loadSprite("home/home_bg/home_bg.png");
        // The background is replaced only when the resource provides a sprite; otherwise the
        // scene's own stays.
        if (null != loadBackground)
        {
            gameObject.GetComponent<UI2DSprite>().sprite2D = loadBackground;
        }

        // 課金負荷対策
        string saleParaam = ResourceManager.loadSenarioScript("common/productUI/saleParam.txt");
        // An empty file means purchase is enabled; otherwise the text must be true or false (any
        // case), or bool.Parse throws a FormatException.
        if (0 < saleParaam.Length)
        {
            GameSettings._isPurchase = bool.Parse(saleParaam);
        }
        else
        {
            GameSettings._isPurchase = true;
        }
	}
    
    void Start ()
    {
        // メインストーリー終わってるならサイドメニュー表示
        string mainStroyTxt = ResourceManager.loadSenarioScript("common/title/main_last_quest.txt");
        // The file holds chapter,stage,difficulty of the last main quest. If the user cleared that
        // difficulty, MainStoryCler is set to 1 and is never reset here.
        if (0 < mainStroyTxt.Length)
        {
            string[] mainStroyInt = mainStroyTxt.Split(',');
            int chapterId = int.Parse(mainStroyInt[0].ToString());
            int stageId = int.Parse(mainStroyInt[1].ToString());
            int questDifficulty = int.Parse(mainStroyInt[2].ToString());

            if (UserData.trnUserClearQuestDifficulty.ContainsKey(chapterId) &&
                UserData.trnUserClearQuestDifficulty[chapterId].ContainsKey(stageId) &&
                UserData.trnUserClearQuestDifficulty[chapterId][stageId].ContainsKey(questDifficulty))
            {
                PlayerPrefs.SetInt("MainStoryCler", 1);
            }
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Without the marquee label nothing else in Update runs, including the UI animation.
        if(null == _marqueeObj || null == _marqueeObj.GetComponent<UILabel>())
        {
            return;
        }
        if (_beforeKiraNum != UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney)
        {
            _kiraLabel.text = (UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney).ToString();
            _beforeKiraNum = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
        }
        if (0 < _marqueeWaitTime)
        {
            _marqueeWaitTime -= Time.deltaTime;
        }
        else if (0 < _marquees.Length)
        {
            _marqueePos -= Time.deltaTime * MARQUEE_SPEED;
            // Swap when the current label's right edge passes TARGET_MARQUEE_X. The shift reads
            // the width before the text changes, which moves the current label to where the next
            // one was. Example: width 400, pos drops to -970, then -970 + 400 + 500 = -70, the
            // next label's old x.
            if (_marqueePos < TARGET_MARQUEE_X - _marqueeObj.GetComponent<UIWidget>().width)
            {
                _marqueeId++;
                _marqueePos += _marqueeObj.GetComponent<UIWidget>().width + SPACE_MARQUEE_X;
                if (_marquees.Length <= _marqueeId)
                {
                    _marqueeId = 0;
                }
                _marqueeObj.GetComponent<UILabel>().text = _marquees[_marqueeId];
                if (_marqueeId + 1 < _marquees.Length)
                {
                    _messageNextObj.GetComponent<UILabel>().text = _marquees[_marqueeId + 1];
                }
                else
                    _messageNextObj.GetComponent<UILabel>().text = _marquees[0];
            }

            // The next label trails the current one by its width plus the gap.
            float nextPos = _marqueePos + _marqueeObj.GetComponent<UIWidget>().width + SPACE_MARQUEE_X;
            _messageNextObj.transform.localPosition = new Vector3(nextPos, 0, 0);

            _marqueeObj.transform.localPosition = new Vector3(_marqueePos, 0, 0);
        }

        // チュートリアルが進んでなければ何もしない
        if (TutorialData.TutorialEnd != UserData.trnUserBasic.tutorialProgress)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // Any tap resets the idle timer but does not bring the UI back.
            _uiTimeCount = 0f;
            // Maps the tap from pixels to a 480x320 reference layout fitted into the screen with
            // bars on the longer side. Example: 1136x640 gives aspect 0.563 < 0.667, so addX =
            // (1136 - 960) / 2 = 88 and axisScale = 640 / 320 = 2.
            float aspect = (float)Screen.height / (float)Screen.width;
            float aspectScale = (float)2 / (float)3;

            float axisScale;
            float addX = 0;
            float addY = 0;
            if (aspectScale > aspect)
            {
                addX = (Screen.width - Screen.height * 1.5f) / 2f;
                axisScale = (float)Screen.height / (float)320;
            }
            else
            {
                addY = (Screen.height - Screen.width * 2f / 3f) / 2f;
                axisScale = (float)Screen.width / (float)480;
            }

            float baseX = Input.mousePosition.x;
            float baseY = Input.mousePosition.y;
            // The leader area spans x 66..213 and y 22..266 in reference units from the bottom
            // left, where Input.mousePosition starts. In the 1136x640 example that is x 220..514
            // and y 44..532.
            if (addX + 66 * axisScale < baseX && baseX < addX + 213 * axisScale &&
                addY + 22 * axisScale < baseY && baseY < addY + 266 * axisScale)
            {
                updateGuide();
            }
        }
        else if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd && !GameSettings.FastInfo && !WebVieData.webViewManager.isWebView())
        {
            // お知らせを表示してる場合は抜ける
            _uiTimeCount += Time.deltaTime;
            // Idle time counts only while no notice web view is open and the first-login flow has
            // finished; after UI_OUT_WAIT_TIME the UI starts sliding out.
            if (UI_OUT_WAIT_TIME < _uiTimeCount)
            {
                _uiOut = true;
            }
        }

        // Advances the slide animation every frame once the tutorial is done.
        uiUpdate();
    }
    
    private void updateGuide()
    {
        if (_serifList.Count == 1)
        {                   
            _messageObj.text = _serifList[0];
        }
        if (0 < _serifList.Count)
        {
            // 全部読んだらリセットする
            if (_noLookSerifIdList.Count == 0)
            {
                // Once every line has been seen, all indices are put back for a new cycle.
                _noLookSerifIdList = new List<int>();
                for (int i = 0; _serifList.Count > i; i++)
                {
                    _noLookSerifIdList.Add(i);
                }
            }
            int dataIndex = UnityEngine.Random.Range(0, _noLookSerifIdList.Count);
            int id = _noLookSerifIdList[dataIndex];

            if (1 < _serifList.Count && _messageObj.text == _serifList[id])
            {
                if (id <= 0)
                {
                    id++;
                }
                else
                {
                    id--;
                }
            }

            _messageObj.text = _serifList[id];
            _noLookSerifIdList.RemoveAt(dataIndex);
        }
        else
        {
            _messageObj.text = string.Empty;
        }
    }

    /// <summary>
    /// 翻訳前：メインクエスト最後にクリアした(聞いた)ストーリー を更新する処理 TrnUserClearStage
    /// </summary>
    private void updateClearArea()
    {
        // chapter becomes the highest quest id seen, but it changes during the loop, so each
        // quest's areas are looked up under the highest id reached so far.
        int chapter = 0; //章
        int firstNewArea = 0;
        int secondNewArea = 0;
        AreaInfo selectArea = null;

        foreach(KeyValuePair<int, TrnUserQuest> quest in UserData.trnUserQuest)
        {
            if (chapter <= quest.Value.id)
            {
                chapter = quest.Value.id;
            }
            
            foreach (KeyValuePair<int, AreaInfo> area in quest.Value.areaInfo)
            {
                // firstNewArea tracks the highest area id with releaseIds whose first released
                // quest has type 2 in MasterData; the first area failing that test ends the scan
                // of that quest's areas.
                if (firstNewArea <= area.Value.id && area.Value.releaseIds != string.Empty)
                {
                    // 一応メインストーリーかを確認
                    string[] releaseIds = area.Value.releaseIds.Split(',');
                    if (MasterData.mstQuest[chapter][area.Value.id][int.Parse(releaseIds[0])].Type != 2)
                    {
                        Debug.Log("main scenario ではありません。" + MasterData.mstQuest[chapter][area.Value.id][int.Parse(releaseIds[0])].Type );
                        break;
                    }

                    selectArea = area.Value;
                    firstNewArea = area.Value.id;
                }
            }
        }

        if (selectArea  != null)
        {
            // 出来上がり
            string[] releaseIds = selectArea.releaseIds.Split(',');
            // secondNewArea is the first entry, scanning the chosen area's releaseIds from the
            // end, that is positive and has type 2.
            for (int i = releaseIds.Length - 1; 0 <= i; i--)
            {
                int idFromMaster = int.Parse(releaseIds[i]);
                if (secondNewArea < idFromMaster &&
                    MasterData.mstQuest[chapter][firstNewArea][idFromMaster].Type == 2)
                {
                    secondNewArea = idFromMaster;
                    break;
                }
            }
        }
        Debug.Log("[出来上がり] 最新の開放IDは:" + firstNewArea + "_" + secondNewArea);
    }

    void OnDestroy()
    {
        // Clears the first-login flag when the home screen is destroyed.
        if (GameSettings.FastInfo)
        {
            GameSettings.FastInfo = false;
            
        }
    }

    private void checkSpecialLoginBonus(int count)
    {
        Debug.Log("[checkSpecialLoginBonus] count :" + count);
        // Run by each dialog's Done button: hides the web view and shows the next bonus by calling
        // again with count + 1.
        System.Action loginBonusComplete =
               () =>
                   {
                       WebVieData.webViewManager.hideWebView();   
                       Debug.Log("[checkSpecialLoginBonus] loginBonusComplete :" + count);
                       this.checkSpecialLoginBonus(count + 1);
                   };
       
        // count is the index of the bonus to show; the chain ends once it reaches the list's
        // Count.
        if (count < UserData.specialLoginBonus.Count)
        {
            Debug.Log("[checkSpecialLoginBonus] スペシャルログインボーナスあります！ 後何個？:" + UserData.specialLoginBonus.Count);

            GameObject root = GameObject.Find("UI Root");
            GameObject prefab = Resources.Load<GameObject>("LoginBonusScene/SpecialLoginBonus");
            GameObject loginBonus = NGUITools.AddChild(root, prefab);
            loginBonus.transform.FindChild("Done").GetComponent<NGUIParentDestroy>().setCallBack(loginBonusComplete);

            loginBonus.GetComponent<SpecialLoginBonusDialog>().setDrawInfo(
                UserData.specialLoginBonus[count].title,
				UserData.specialLoginBonus[count].content, false);

            // One shared mask is added with the first dialog and removed when the chain ends.
            if (null == GameObject.Find("UI Root/LoginBonusSceneMask"))
            {
                GameObject mask = NGUITools.AddChild(root, Resources.Load<GameObject>("Common/Prefabs/ScreenMask"));
                mask.name = "LoginBonusSceneMask";
            }
        }
        else
        {
            if (null != GameObject.Find("UI Root/LoginBonusSceneMask"))
            {
                Destroy(GameObject.Find("UI Root/LoginBonusSceneMask"));
            }
            // Clearing the list means a later chain started from 0 goes straight to this branch.
            UserData.specialLoginBonus.Clear();
            Debug.Log("[checkSpecialLoginBonus] スペシャルログインボーナスはありません！ :" + count);
            
            // チュートリアルが終わっている状態でのみ、お知らせ表示とボイス再生を行う
            if (TutorialData.TutorialEnd == UserData.trnUserBasic.tutorialProgress)
            {
                Debug.Log("[checkSpecialLoginBonus] チュートリアル完了済み");
                // On first login updateClearArea runs, and a new notice opens after the scene
                // transition. With no notice, FastInfo is cleared and this method runs again with
                // the same count, which now takes the voice branch.
                if (GameSettings.FastInfo)
                {
                    Debug.Log("[checkSpecialLoginBonus] 初回ログイン");
                    this.updateClearArea();
                    if (WebViewNewDrawManager.isNewNotice())
                    {
                        SceneTransitionManager.setTransitionComplete(showWebView);
                    }
                    else
                    {
                        GameSettings.FastInfo = false;
                        this.checkSpecialLoginBonus(count);
                    }
                }
                else
                {
                    // The leader is resolved from the active deck the same way as in Awake.
                    int activeDeck = UserData.trnUserBasic.activeDeckNo;
                    string[] characterVec = UserData.trnUserDeck[activeDeck].characterIdList.Split(',');
                    int trnCharaId = int.Parse(characterVec[0]);
                    int mstCharaId = UserData.trnUserCharacter[trnCharaId].mstId;

                    System.Action<AudioClip> callback = (AudioClip _voice) =>
                    {
                        GameObject.Find("SoundManager").GetComponent<SoundManager>().playVoice(_voice);
                        PlayerPrefs.SetInt("HOME_CHARA_VOICE", mstCharaId);
                    };
                    // Plays the greeting only while HOME_CHARA_VOICE is 0, which Awake sets when
                    // the leader changed; the callback stores the leader's id so the greeting is
                    // not repeated.
                    if (PlayerPrefs.GetInt("HOME_CHARA_VOICE") == 0)
                    {
                        ResourceManager.loadVoice(this, ResourceManager.FileTypeVoice.CHARA_VOICE, mstCharaId, 10, callback);
                    }
                }
            }
        }
    }

	private void uiUpdate()
	{
		// _uiOutCount grows toward UI_OUT_TIME while _uiOut is set and falls to 0 when it is
		// cleared. uiRePosition runs only while the count moves, and the last step out can pass
		// UI_OUT_TIME slightly.
		if(_uiOut && UI_OUT_TIME > _uiOutCount)
		{
			// 引っ込んでいく途中
			_uiOutCount += Time.deltaTime;
			uiRePosition();
		}
		else if(!_uiOut && 0 < _uiOutCount)
		{
			// 戻ってくる途中
			_uiOutCount = Math.Max(0f, _uiOutCount - Time.deltaTime);
			uiRePosition();
		}
	}

	// UIの再計算
	private void uiRePosition()
	{
		// Defaults are captured on the first animation frame, so the UI must be at rest there when
		// it first slides.
		if(null == _moveUiDefaultPosition)
		{
			// 元の座標を記録しておく
			_moveUiDefaultPosition = new Vector3[_moveUi.Length];
			for(int i = 0; i < _moveUi.Length; i++)
			{
				_moveUiDefaultPosition[i] = _moveUi[i].transform.position;
			}
            if (null != _uiOpenButton)
            {
                _moveUiOpenButtonDefaultPosition = _uiOpenButton.transform.localPosition;
            }
            if (null != _uiChangeButton)
            {
                _moveUiChangeButtonDefaultPosition = _uiChangeButton.transform.position;
                // Open position of the change button: 18 units in from the edge of a 960x640
                // frame, on the side its default position points to; a centred button goes to the
                // bottom. Example: width 100 gives (960 - 100) / 2 - 18 = 412.
                float reverseLimitX = ((960 - _uiChangeButton.GetComponent<UI2DSprite>().width) / 2) - 18;
                float reverseLimitY = ((640 - _uiChangeButton.GetComponent<UI2DSprite>().height) / 2) - 18;

                float xPositon = _moveUiChangeButtonDefaultPosition.x;
                float yPosition = _moveUiChangeButtonDefaultPosition.y;

                if (xPositon == 0 && yPosition == 0)
                {
                    yPosition = -reverseLimitY;
                }
                else if (xPositon == 0)
                {
                    yPosition = 0 < yPosition ? reverseLimitY : -reverseLimitY;
                }
                else if (yPosition == 0)
                {
                    xPositon = 0 < xPositon ? reverseLimitX : -reverseLimitX;
                }
                else
                {
                    yPosition = 0 < yPosition ? reverseLimitY : -reverseLimitY;
                    xPositon = 0 < xPositon ? reverseLimitX : -reverseLimitX;
                }
                // Scales the reference offsets by the parent's lossyScale, since the default
                // position is in world space.
                xPositon *= this.transform.parent.lossyScale.x;
                yPosition *= this.transform.parent.lossyScale.y;

                _moveUiChangeButtonOpenPosition = new Vector3(xPositon, yPosition, 0);
            }
		}

		// time is progress from 0 to 1. It is squared for an ease-in on the sliding UI, while
		// inScale = 1 - (1 - t)^2 eases out for the open button. Example: t = 0.5 gives time 0.25
		// and inScale 0.75.
		float time = _uiOutCount / UI_OUT_TIME;

		// 押し出し量
		float inScale = Math.Max(0f, (1f - time));
		time *= time;
		inScale = 1f - (inScale * inScale);
		// Minimum off-screen distance converted to world units with the parent's scale.
		float limitX = UI_OUT_MIN_X * this.transform.parent.lossyScale.x;
		float limitY = UI_OUT_MIN_Y * this.transform.parent.lossyScale.y;

		for (int i = 0; i < _moveUi.Length; i++)
		{
			// The default position picks the axis: horizontal when |x| > 2|y|, else vertical. On
			// that axis the offset is the larger outward value of the element's own coordinate and
			// its distance to the limit, and the other axis moves by its own coordinate. Example:
			// scale 1, x = 300, y = 50 gives xLimit = max(300, 700), so at time 1 x reaches 1000
			// and y reaches 100.
			float xLimit = _moveUiDefaultPosition[i].x;
			float yLimit = _moveUiDefaultPosition[i].y;
			// UIFooter's x is zeroed so it always moves vertically.
			if("UIFooter" == _moveUi[i].name)
			{
				xLimit = 0;
			}

			// 座標が降っているかどうかを求める
			if (Mathf.Abs(xLimit) > Mathf.Abs(yLimit * 2))
			{
				// 左右
				if (0 > xLimit)
				{
					xLimit = Math.Min(xLimit, -limitX - _moveUiDefaultPosition[i].x);
				}
				else
				{
					xLimit = Math.Max(xLimit, limitX - _moveUiDefaultPosition[i].x);
				}
			}
			else
			{
				// 上下
				if (0 > yLimit)
				{
					yLimit = Math.Min(yLimit, -limitY - _moveUiDefaultPosition[i].y);
				}
				else
				{
					yLimit = Math.Max(yLimit, limitY - _moveUiDefaultPosition[i].y);
				}
			}
			// Each element sits at its default plus offset times eased progress, keeping z.
			_moveUi[i].transform.position = new Vector3(_moveUiDefaultPosition[i].x + (xLimit * time), _moveUiDefaultPosition[i].y + (yLimit * time), _moveUiDefaultPosition[i].z);
		}
		if(null != _uiOpenButton)
		{
			// The open button moves toward half its default local position, i.e. halfway to the
			// parent's origin.
			float openButtonMoveX = -_moveUiOpenButtonDefaultPosition.x / 2;
			float openButtonMoveY = -_moveUiOpenButtonDefaultPosition.y / 2;
			_uiOpenButton.transform.localPosition = new Vector3(_moveUiOpenButtonDefaultPosition.x + (openButtonMoveX * inScale),
			                                                    _moveUiOpenButtonDefaultPosition.y + (openButtonMoveY * inScale),
			                                                    _moveUiOpenButtonDefaultPosition.z);
            Debug.Log("openButtonMoveX = " + openButtonMoveX + "\nopenButtonMoveY = " + openButtonMoveY + "\ninScale = " + inScale);
		}
        if (null != _uiChangeButton)
        {
            // The change button moves from its default to _moveUiChangeButtonOpenPosition in eased
            // time.
            float moveX = _moveUiChangeButtonOpenPosition.x - _moveUiChangeButtonDefaultPosition.x;
            float moveY = _moveUiChangeButtonOpenPosition.y - _moveUiChangeButtonDefaultPosition.y;
            _uiChangeButton.transform.position = new Vector3(_moveUiChangeButtonDefaultPosition.x + (moveX * time),
                                                                _moveUiChangeButtonDefaultPosition.y + (moveY * time),
                                                                _moveUiChangeButtonDefaultPosition.z);
        }
	}

	// UIをクリックしたら実行
	public void uiChange()
	{
		// Toggles the target direction with a matching sound; either way the idle timer restarts.
		if(!_uiOut)
		{
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			_uiOut = true;
		}
		else
		{
			SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
			_uiOut = false;
		}
		_uiTimeCount = 0f;
	}

	// 画面外まで動いている場合に戻ってくる
	public void uiIn()
	{
		// Always targets the in position and restarts the idle timer.
		SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
		_uiTimeCount = 0f;
		_uiOut = false;
	}


    /// <summary>
    /// 救済処理
    /// </summary>
    /// <returns>The need friendship.</returns>
    private int getNeedFriendship(int mstCharaId, string paramText)
    {
        // paramText holds space-separated rules ALL,n, R,<rarity>=n and ID,<id>=n. The most
        // specific matching rule wins whatever its order, and within one kind the first match is
        // kept. Example: ALL,100 R,3=50 ID,12=10 gives 10 for character 12 and 50 for another
        // rarity-3 character.
        int rarity = MasterData.mstCharacter[mstCharaId].Rarity;
        CHECK_RANK rank = CHECK_RANK.NONE;
        // With no matching rule the requirement is 99999999, so the TYPE line qualifies only at
        // that friendship.
        int needFriendship = 99999999;

        string[] ranksText = paramText.Split(' ');
        for (int i = 0; ranksText.Length > i; i++)
        {
            string s_key = "ALL,";
            if (ranksText[i].StartsWith(s_key) && CHECK_RANK.ALL > rank)
            {
                needFriendship = int.Parse(ranksText[i].Substring(s_key.Length));
                rank = CHECK_RANK.ALL;
            }
            s_key = string.Format("R,{0:0}=", rarity);
            if (ranksText[i].StartsWith(s_key) && CHECK_RANK.RARITY > rank)
            {
                needFriendship = int.Parse(ranksText[i].Substring(s_key.Length));
                rank = CHECK_RANK.RARITY;
            }
            s_key = string.Format("ID,{0:0}=", mstCharaId);
            if (ranksText[i].StartsWith(s_key) && CHECK_RANK.ID > rank)
            {
                needFriendship = int.Parse(ranksText[i].Substring(s_key.Length));
                rank = CHECK_RANK.ID;
            }
        }

        return needFriendship;
    }
}
