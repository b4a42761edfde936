/*
 * Runs the battle result sequence. It shows a win animation and a result window, then a
 * mission-clear window whose numbers count up digit by digit, then optional player level-up,
 * clear-time, dropped-character and treasure dialogs, and finally a scene change. Two fields drive
 * the flow: _draw_type picks the active window and _drawState picks the step inside the
 * mission-clear window. Update advances the counting animation each frame, while touchCheck,
 * called with the touched object's name, either jumps the current count to its final value or
 * moves to the next window. Static fields such as _acquiredExp, _acquiredGold, playerLevel,
 * DropItemList and _dropCharacterID are read as inputs and must be filled before this component
 * starts.
 */
using UnityEngine;
using Spine;
using System.Collections;
using System.Collections.Generic;
public class BattleResultControl : MonoBehaviour
{
    /// <summary>
    /// Windows that touchCheck and Update serve. NONE is used only inside touchCheck, to mean that
    /// no window change was requested.
    /// </summary>
    public enum WINDOW_TYPE
    {
        NONE = -1,
        RESULT_WINDOW = 0,
        MISSION_CLEAR,
        LEVEL_UP,
        CHARA_GET,
        ITEM_GET_EFFECT,
        ITEM_GET
    }
    /// <summary>
    /// Active window. An enum field defaults to 0, so it starts at RESULT_WINDOW until initWindow
    /// or a click handler changes it.
    /// </summary>
    private WINDOW_TYPE _draw_type;
    private GameObject ResultWindow;
    private GameObject MissionClearWindow;
    private GameObject PlayerLevelUpDialog;

    private GameObject TreasureBoxDialog;

    private GameObject NewCharacterDialog;
    private GameObject TransitionWindow;

    private GameObject Player_levelup;
    private GameObject Player_levelupBg;

    /// <summary>
    /// The chest spine effect and its dialog. Both are created in the win-animation callback, and
    /// only when DropItemList has entries. ItemGetEffectClicked later destroys both and puts a
    /// second dialog prefab into _itemGetDialog.
    /// </summary>
    private GameObject _itemGetEffect;
    private GameObject _itemGetDialog;
    /// <summary>
    /// Totals shown in the stock EXP and gold rows. MissionClearWindowInit also divides
    /// _acquiredExp among the deck members to get CharacterExp.
    /// </summary>
    public static int _acquiredExp = 0;
    public static int _acquiredGold = 0;

    /// <summary>
    /// Digits of each target value, least significant first. Index 0 holds the ones and index 1 the
    /// tens, so 1250 is stored as {0,5,2,1,0,0,0,0}. Each array has eight slots, so a value must
    /// fit in eight digits.
    /// </summary>
    private int[] QuestPlayerExp = new int[8];
    private int[] QuestStockExp = new int[8];
    private int[] QuestGold = new int[8];
    private int[] QuestCharacterExp = new int[8];

    /// <summary>
    /// Set once a counting step has started its sound effect. Every change of step clears it again.
    /// </summary>
    private bool praySound;

    /// <summary>
    /// EXP shown on each deck member's EXPNumber label. It equals _acquiredExp divided by the
    /// number of filled deck slots, rounded down.
    /// </summary>
    private int CharacterExp;

    /// <summary>
    /// One row per deck slot 0 to 4. Column 0 is that slot's balloon object and column 1 its
    /// LVUPtext label. Both are hidden in MissionClearWindowInit and shown by drawCharaLvUp.
    /// </summary>
    private GameObject[,] MissionClearWindowLVUP = new GameObject[5, 2];

    /// <summary>
    /// Steps of the mission-clear window. Update moves through playerExp, playerLVUP, stockExp,
    /// gold, charaExp and LVUP, then goes to ClearTime or TreasureBox. DRAW_STATE_none parks the
    /// sequence while another window is open.
    /// </summary>
    public const int DRAW_STATE_none = -1;
    public const int DRAW_STATE_playerExp = 0;
    public const int DRAW_STATE_playerLVUP = 1;
    public const int DRAW_STATE_stockExp = 2;
    public const int DRAW_STATE_gold = 3;
    public const int DRAW_STATE_charaExp = 4;
    public const int DRAW_STATE_LVUP = 5;
    public const int DRAW_STATE_ClearTime = 6;
	public const int DRAW_STATE_ClearTime_Wait = 7;
    public const int DRAW_STATE_TreasureBox = 8;
    public const int DRAW_STATE_WEIT = 9;
	public const int DRAW_STATE_NextScene = 20;
    /// <summary>
    /// This value, 10, also serves as the divisor that turns milliseconds into hundredths when
    /// clear times are formatted.
    /// </summary>
    public const int DRAW_STATE_chageDrawTreasure = 10;

	private int _drawState;
    /// <summary>
    /// Level that the EXP bar is measured from. A level-up is shown when UserData.trnUserBasic.exp
    /// reaches the mstLevel threshold for playerLevel + 1.
    /// </summary>
    public static int playerLevel;
    public static int beforExp;
    /// <summary>
    /// While true, the next Update calls initResult, which clears it again. Start and the
    /// win-animation callback both set it.
    /// </summary>
    public static bool _battleManagerEnd = false;

    /// <summary>
    /// Digits counted so far, in the same least-significant-first layout as the Quest arrays.
    /// counterPlace is the index of the digit now being raised.
    /// </summary>
    private int[] currentFigure = new int[8];

    private int counterPlace;
    private int counterFigure;

    /// <summary>
    /// 0 while the BattleCharaGet animation is on screen, 1 once its follow-up dialogs are being
    /// stepped through with charaGetLimitBreak.
    /// </summary>
    private int _drawCharaGetState;
    /// <summary>
    /// Index of the next entry of _dropCharacterID that charaGetLimitBreak will read.
    /// </summary>
    private int _dropCharacterDrawCnt;
    /// <summary>
    /// Master character ID whose limit-break message CheckItemGet shows; -1 means there is none. It
    /// is set in charaGetLimitBreak and reset to -1 after CheckItemGet opens its dialog.
    /// </summary>
    public int _limitBreakChara;
    private StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData _limitBreakCharaDrap;
    //新規キャラクター獲得ドロップ
    public static List<int> _dropCharacterID = new List<int>();

    /// <summary>
    /// Cursor into DropItemList used by CheckItemGet. Entries before it have already been shown or
    /// skipped. It is reset to 0 after the first call, the one that only starts the chest effect.
    /// </summary>
    private int dropItemIndex = 0;

    //リザルト表示フラグ
    public static bool _resultWindowFlg = false;
    //獲得したキャラクター
    private GameObject BattleCharaGet;

    /// <summary>
    /// False until the chest effect has been started. It decides whether CheckItemGet opens the
    /// ITEM_GET_EFFECT window or refreshes the dialog that is already open.
    /// </summary>
    public bool _itemGetEffectDraw;
    /// <summary>
    /// 0 means the coin total has not been checked in the current pass. CheckItemGet raises it to 1
    /// the first time it runs and sets it back to 0 after the first call, the one that only starts
    /// the effect.
    /// </summary>
    public int _acquiredTreasureChestCount;

    private string[] attributeString = { string.Empty, "G", "Y", "P", "R", "B" };
    /// <summary>
    /// Indexed by a deck member's Attribute in drawCharaLvUp to colour that member's level-up text;
    /// index 0 is white.
    /// </summary>
    private Color[] attributeColor = { Color.white, Color.green, Color.yellow, Color.magenta, Color.red, Color.cyan };

    /// <summary>
    /// Once any counting step sets this, no step plays SE_78 again, so that sound plays at most
    /// once per instance.
    /// </summary>
    private bool soundSE_78 = false;
    /// <summary>
    /// Drops from the quest, looked up by key. Type 2 entries are coins summed by
    /// getJapaliCoinCount. Types 3, 4 and 6 are items, accessories and costumes that CheckItemGet
    /// shows one at a time.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData> DropItemList
    {
        get;
        set;
    }

    /// <summary>
    /// Set at the end of the win-animation callback. Until then touchCheck returns at once and the
    /// result window never enables _resultWindowFlg.
    /// </summary>
    private bool awakeCompletedFlg;
    /// <summary>
    /// Clear times in milliseconds; the formatting divides by 60000 for minutes. A recodeTime equal
    /// to BattleTimeSaveManager.DEFAULT_TIME means no stored record.
    /// </summary>
    public static int recodeTime;
    public static int newTime;

	/// <summary>
	/// Exposes the current step so callers can compare it with the DRAW_STATE_ constants.
	/// </summary>
	public int getResultState()
	{
		return _drawState;
	}

    /// <summary>
    /// Loading of the win spine finishes in the afterAnimation callback, so the fields it sets,
    /// awakeCompletedFlg and the chest objects, do not exist until the callback has run.
    /// </summary>
    void Awake()
    {
        Debug.Log("BattleResultControl Awake");
        this._limitBreakChara = -1;
        // Places the loaded win animation, loops its "SR" animation and sets _battleManagerEnd so
        // that the next Update rebuilds the result window.
        System.Action<GameObject> afterAnimation = (go) =>
        {
            go.name = "Battle_win_anime";
            go.SetActive(true);
            go.transform.parent = GameObject.Find("FrontSpine Root").gameObject.transform;
            go.transform.localScale = new Vector3(0.004f, 0.004f, 0.003125f);
            go.transform.localPosition = new Vector3(0, -0.3f, -0.1f);
            // Layer 15 matches the layer set on the BattleCharaGet object, so both render with the
            // same camera setup.
            go.layer = 15;
            go.GetComponent<SkeletonAnimation>().loop = true;
            go.GetComponent<SkeletonAnimation>().AnimationName = "SR";
            _battleManagerEnd = true;

            //戦利品表示
            if (0 < DropItemList.Count)
            {
                GameObject TreasureBoxEffect = Resources.Load("Battle/Prefabs/Result/TreasureBoxEffect") as GameObject;
                _itemGetEffect = NGUITools.AddChild(GameObject.Find("FrontSpine Root"), TreasureBoxEffect) as GameObject;
                _itemGetEffect.SetActive(false);
                _itemGetEffect.transform.localScale = new Vector3(0.003125f, 0.003125f, 0.003125f);

                GameObject TreasureBoxEffectBg = Resources.Load("Battle/Prefabs/Result/TreasureBoxEffectBg") as GameObject;
                _itemGetDialog = NGUITools.AddChild(GameObject.Find("Window Root"), TreasureBoxEffectBg) as GameObject;
                _itemGetDialog.SetActive(false);
                _itemGetDialog.name = "TreasureBoxEffectBg";
            }
            this.awakeCompletedFlg = true;
        };
        // The callback receives the instantiated spine object; the argument 1 is passed through
        // unchanged.
        ResourceManager.loadSpine(
            this,ResourceManager.FileTypeSpine.BATTLE_WIN, 1, afterAnimation);

        //初回はジャパリコイン獲得表示時にSE_078を鳴らす
        soundSE_78 = false;
        // The chest effect has not played yet, so CheckItemGet's first successful call opens
        // ITEM_GET_EFFECT.
        this._itemGetEffectDraw = false;
    }

    void Start()
    {
        Debug.Log("BattleResultControl Start");
        // Causes the first initResult in the next Update, before the win animation may have
        // loaded. The callback sets the flag again, and the result window is then refreshed rather
        // than rebuilt.
        _battleManagerEnd = true;
        NewCharacterDialog = GameObject.Find("Window Root/NewCharacterDialog");
        NGUITools.SetActive(NewCharacterDialog, false);
        TransitionWindow = GameObject.Find("TransitionWindow");

        // Removes every BoxCollider under the battle icon and UI roots. NGUI touches depend on
        // colliders, so the battle controls stop reacting while the result screen is up.
        var pieces = GameObject.Find("Icon Root").GetComponentsInChildren<BoxCollider>();
        foreach (var piece in pieces)
        {
            Destroy(piece);
        }
        pieces = GameObject.Find("UI Root").GetComponentsInChildren<BoxCollider>();
        foreach (var piece in pieces)
        {
            Destroy(piece);
        }

    }

    void Update()
    {
        // initResult clears the flag, so this branch runs once each time the flag is set.
        if (_battleManagerEnd)
        {
            initResult();
        }
        else
        {
            switch (_draw_type)
            {
                case WINDOW_TYPE.RESULT_WINDOW:
                    // The result window accepts the touch that moves on to MISSION_CLEAR only
                    // after the win animation has loaded.
                    if (this.awakeCompletedFlg)
                    {
                        _resultWindowFlg = true;
                    }
                    break;
                case WINDOW_TYPE.MISSION_CLEAR:
                    // Each frame advances the count-up or the state of the mission-clear window.
                    updateMissionClearWindow();
                    break;
            }
        }
    }

    public void initResult()
    {
        Debug.Log("initResult");
        // Clears the flag so that Update goes back to serving the current window.
        _battleManagerEnd = false;
        initWindow(WINDOW_TYPE.RESULT_WINDOW);
    }
    public void touchCheck(string objectName)
    {
        // Ignores touches until the win animation has loaded, because the chest objects and the
        // placed win spine are created in that callback.
        if (!this.awakeCompletedFlg)
        {
            return;
        }
        Debug.Log("touchCheck _draw_type:" + _draw_type);
		// Collected here and applied after the switch. For now only the move from the result
		// window to the mission-clear window uses it.
		WINDOW_TYPE nextDrawWindow = WINDOW_TYPE.NONE;
        switch (_draw_type)
        {
            case WINDOW_TYPE.RESULT_WINDOW:
                if (_resultWindowFlg)
                {
                    SoundSwitchManager.playSE(SoundManager.SE.DONE);
                    nextDrawWindow = WINDOW_TYPE.MISSION_CLEAR;
                }
                break;
            case WINDOW_TYPE.MISSION_CLEAR:
                SoundSwitchManager.playSE(SoundManager.SE.DONE);
                //ネクスト表示の場合、１つ処理が進んだらブレーク
                while(true){
                    // DRAW_STATE_none on this window means the sequence was parked and then
                    // returned. The touch then ends the screen through DRAW_STATE_NextScene, which
                    // Update turns into nextScene.
                    if(_drawState == DRAW_STATE_none){
                        _drawState = DRAW_STATE_NextScene;
                        break;
                    }
                    bool breakFlg = false;
                    switch(_drawState){
                        //プレイヤーの獲得経験値
                        case DRAW_STATE_playerExp:
                        case DRAW_STATE_playerLVUP:

                            // Clears the digit counters so that the next count-up step starts from
                            // zero instead of continuing the player EXP digits.
                            currentFigure = new int[8];
                            counterPlace = 0;
                            praySound = false;

                            //プログレスバー反映
                            if(MasterData.mstLevel.ContainsKey(playerLevel + 1)){
                                float currentExp = UserData.trnUserBasic.exp - MasterData.mstLevel[playerLevel].Exp;
                                float expRange = MasterData.mstLevel[playerLevel + 1].Exp - MasterData.mstLevel[playerLevel].Exp;
                                MissionClearWindow.transform.FindChild("playerExpProgressBar").GetComponent<UISlider>().value = currentExp / expRange;
                            }else{
                                MissionClearWindow.transform.FindChild("playerExpProgressBar").GetComponent<UISlider>().value = 1;
                            }

                            MissionClearWindow.transform.FindChild("playerExp").GetComponent<UILabel>().text =
                                string.Format("{0:#,0}", ConnectData.StartQuest.MstQuest.PlayerExp);

                            // Only one step is checked: the dialog that follows shows playerLevel
                            // changing to playerLevel + 1. initWindow for LEVEL_UP reads
                            // mstLevel[playerLevel + 1], so this ContainsKey test protects that
                            // lookup.
                            if (MasterData.mstLevel.ContainsKey(playerLevel + 1) && UserData.trnUserBasic.exp >= MasterData.mstLevel[playerLevel + 1].Exp)
                            {
                                //ここにレベルアップの効果音
                                SoundSwitchManager.playSE(SoundManager.SE.BATTLE_USER_LVUP);
                                _drawState = DRAW_STATE_none;
                                // The mission-clear window is hidden while the level-up dialog is
                                // open. PlayerLevelUpClicked shows it again and resumes at
                                // DRAW_STATE_stockExp.
                                NGUITools.SetActive(MissionClearWindow, false);
                                initWindow(WINDOW_TYPE.LEVEL_UP);
                                breakFlg = true;
                            }
                            else
                            {
                                // No breakFlg is set here, so the same touch goes on to fill in
                                // the stock EXP, gold and character EXP values.
                                praySound = false;
                                _drawState = DRAW_STATE_stockExp;
                            }
                            break;
                        //獲得ストックEXP・ジャパリコイン・キャラクター経験値
                        case DRAW_STATE_stockExp:
                        case DRAW_STATE_gold:
                        case DRAW_STATE_charaExp:
                        case DRAW_STATE_LVUP:
                            // Writes the final totals directly, which skips whatever count-up
                            // Update was doing for these rows.
                            MissionClearWindow.transform.FindChild("stockExp").GetComponent<UILabel>().text =
                                string.Format("{0:#,0}", _acquiredExp);
                            MissionClearWindow.transform.FindChild("gold").GetComponent<UILabel>().text =
                                string.Format("{0:#,0}", _acquiredGold);
                            // Also fills each member's EXP label. It shows level-up balloons only
                            // for members whose level rose since the last call, because
                            // drawCharaLvUp records the level it has shown.
                            drawCharaLvUp();
                            int limitTime = AreaMapPopupControl.limitTime;
                            // A positive time limit outside a raid (selectRaidId 0) means the
                            // quest records a clear time, which is shown before any dropped
                            // characters or chests.
                            if (0 < limitTime &&
                                AreaMapPopupControl.selectRaidId == 0)
                            {
                                _drawState = DRAW_STATE_ClearTime;
                            }
                            else if (0 < _dropCharacterID.Count)
                            {
                                _drawState = DRAW_STATE_none;
                                // Opens the character-get animation and sets _draw_type to
                                // CHARA_GET, so later touches go to that case until
                                // CharacterGetClicked comes back here.
                                getCharacterAnim();
                            }
                            else
                            {
                                _drawState = DRAW_STATE_TreasureBox;
                                NGUITools.SetActive(this.BattleCharaGet,false);
                            }
                            breakFlg = true;
                            break;
                            //クリア時間
                        case DRAW_STATE_ClearTime:
                            // Turns the centre panel into the clear-time panel: the sprites are
                            // swapped and the EXP and gold readouts are hidden so the time labels
                            // show alone.
                            MissionClearWindow.transform.FindChild("centerBackground").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite("battle/battle_result/result_time_grp.png");
                            MissionClearWindow.transform.FindChild("time_off").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite("battle/battle_result/result_time_off.png");
                            MissionClearWindow.transform.FindChild("playerExpProgressBar").gameObject.SetActive(false);
                            MissionClearWindow.transform.FindChild("playerExp").gameObject.SetActive(false);
                            MissionClearWindow.transform.FindChild("stockExp").gameObject.SetActive(false);
                            MissionClearWindow.transform.FindChild("gold").gameObject.SetActive(false);
                            // Example: newTime 83450 ms gives 83450/60000 = 1 minute,
                            // (83450/1000)%60 = 23 seconds and (83450/10)%100 = 45 hundredths,
                            // shown as 1:23.45.
                            MissionClearWindow.transform.FindChild("newTime").GetComponent<UILabel>().text =
                                string.Format("{0:0}:{1:00}.{2:00}", newTime / 60000, (newTime / 1000) % 60, (newTime / DRAW_STATE_chageDrawTreasure) % 100);
                            // With no stored record, a placeholder is shown instead of formatting
                            // the default value.
                            if (BattleTimeSaveManager.DEFAULT_TIME == recodeTime)
                            {
                                MissionClearWindow.transform.FindChild("recodeTime").GetComponent<UILabel>().text = "-:--.--";
                            }
                            else
                            {
                                MissionClearWindow.transform.FindChild("recodeTime").GetComponent<UILabel>().text =
                                    string.Format("{0:0}:{1:00}.{2:00}", recodeTime / 60000, (recodeTime / 1000) % 60, (recodeTime / DRAW_STATE_chageDrawTreasure) % 100);
                            }
                            // Beating the record, or having no record at all, lights the time_on
                            // sprite and tints the new time orange; otherwise the time_off overlay
                            // is hidden.
                            if (newTime < recodeTime || BattleTimeSaveManager.DEFAULT_TIME == recodeTime)
                            {
                                MissionClearWindow.transform.FindChild("time_on").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite("battle/battle_result/result_time_on.png");
                                MissionClearWindow.transform.FindChild("newTime").GetComponent<UILabel>().color = new Color(1f, 0.45f, 0.035f);
                            }
                            else
                            {
                                MissionClearWindow.transform.FindChild("time_off").gameObject.SetActive(false);
                            }
                            // The clear time stays on screen until another touch, which then moves
                            // on to dropped characters or the chest.
                            _drawState = DRAW_STATE_ClearTime_Wait;
                            breakFlg = true;
                            break;
                        //クリア時間・ウエイト
						case DRAW_STATE_ClearTime_Wait:
                            // Same branch as at the end of the totals step, used after the clear
                            // time has been shown.
                            if (0 < _dropCharacterID.Count)
                            {
                                _drawState = DRAW_STATE_none;
                                getCharacterAnim();
                            }
                            else
                            {
                                _drawState = DRAW_STATE_TreasureBox;
                                NGUITools.SetActive(this.BattleCharaGet, false);
                            }
							breakFlg = true;
							break;
                        //戦利品獲得表示
						case DRAW_STATE_TreasureBox:
                            // The drop list may have been emptied elsewhere, so it is checked
                            // again before CheckItemGet is called.
                            Debug.Log("獲得アイテム表示初回touchCheck():" + DropItemList.Count);
							//ドロップが０個
							if(0 >= DropItemList.Count){
								_drawState = DRAW_STATE_WEIT;
								breakFlg = true;
                            }
                            else if(CheckItemGet()){
								breakFlg = true;
							}
                            else{
                                _drawState = DRAW_STATE_WEIT;
                                breakFlg = true;
                            }
							break;
							//ウエイトは任意タッチでネクスト
						case DRAW_STATE_WEIT:
							// One more touch is needed after the last dialog before the scene
							// changes.
							_drawState = DRAW_STATE_NextScene;
							breakFlg = true;
							break;
							//シーン遷移待ち
						case DRAW_STATE_NextScene:
							// The scene change runs from Update. Further touches do nothing.
							breakFlg = true;
							break;
                    }
                    if(breakFlg)
                    {
						break;
					}
				}
                break;
            case WINDOW_TYPE.LEVEL_UP:
                SoundSwitchManager.playSE(SoundManager.SE.DONE);
                // Hides the level-up objects and resumes the mission-clear window at the stock EXP
                // step.
                PlayerLevelUpClicked();
                break;
            case WINDOW_TYPE.CHARA_GET:
                // In state 0 a touch goes to BattleCharaGet.nextCheck, which returns true when its
                // own display has finished. Only then does the screen move to the follow-up
                // dialogs.
                if (0 == _drawCharaGetState)
                {
                    SoundSwitchManager.playSE(SoundManager.SE.DONE);
                    if (this.BattleCharaGet.GetComponent<BattleCharaGet>().nextCheck())
                    {
                        NGUITools.SetActive(this.BattleCharaGet,false);
                        _drawCharaGetState++;
                        _dropCharacterDrawCnt = 0;
                        // During the tutorial the limit-break messages are skipped and the
                        // mission-clear window returns at once.
                        if (TutorialData.TutorialEnd != UserData.trnUserBasic.tutorialProgress)
                        {
                            CharacterGetClicked();
                        }
                        else if (charaGetLimitBreak())
                        {
                            CharacterGetClicked();
                        }
                    }
                }
                else if (1 == _drawCharaGetState)
                {
                    if (charaGetLimitBreak())
                    {
                        CharacterGetClicked();
                    }
                }
                break;
            case WINDOW_TYPE.ITEM_GET_EFFECT:
                SoundSwitchManager.playSE(SoundManager.SE.DONE);
                // Any touch during the chest effect replaces it with the item dialog and shows the
                // first drop.
                ItemGetEffectClicked();
                break;

            case WINDOW_TYPE.ITEM_GET:
                // Only the dialog's button moves through the drops. Touches elsewhere are ignored
                // in this window.
                if ("Button" == objectName)
                {
                    SoundSwitchManager.playSE(SoundManager.SE.DONE);
                    // Shows the next drop. When none remain, the dialog is hidden and the
                    // mission-clear window waits for one last touch before the scene change.
                    if (!CheckItemGet())
                    {
                        _drawState = DRAW_STATE_WEIT;
                        _draw_type = WINDOW_TYPE.MISSION_CLEAR;
                        _itemGetDialog.SetActive(false);
                    }
                }
                break;
        }
		if (nextDrawWindow != WINDOW_TYPE.NONE)
		{
			initWindow(nextDrawWindow);
		}
    }
    public void initWindow(WINDOW_TYPE type)
    {
        // Each call resets _drawState to DRAW_STATE_playerExp, whatever the window type. Callers
        // that need another step set it again after the call, as PlayerLevelUpClicked and
        // ItemGetEffectClicked do.
        praySound = false;
        _draw_type = type;
        _drawState = DRAW_STATE_playerExp;
        switch (type)
        {
            case WINDOW_TYPE.RESULT_WINDOW:
                // The result window is created once and reused, so a second initResult only
                // refreshes the portrait and replays the title trigger.
                if (null == this.ResultWindow)
                {
                    GameObject ResultPrefab = Resources.Load("Battle/Prefabs/Result/ResultWindow") as GameObject;
                    this.ResultWindow = NGUITools.AddChild(GameObject.Find("Window Root"), ResultPrefab) as GameObject;
                }
                // The portrait is taken from the first deck slot.
                StartQuestData.DeckInfoData myChara = ConnectData.StartQuest.DeckInfo[0];
                this.ResultWindow.transform.FindChild("character").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, myChara.MstId, true);
                this.ResultWindow.transform.FindChild("TitleText").GetComponent<Animator>().SetTrigger("trigger");
                break;

            case WINDOW_TYPE.MISSION_CLEAR:
                // Builds the mission-clear window only if it does not exist yet, so returning to
                // this type keeps the values already shown.
                MissionClearWindowInit();

                break;

            case WINDOW_TYPE.LEVEL_UP:
                // A level-up creates new dialog, spine and background objects each time.
                // PlayerLevelUpClicked only deactivates them.
                GameObject LevelupPrefab = Resources.Load("Battle/Prefabs/Result/PlayerLevelUpDialog") as GameObject;
                PlayerLevelUpDialog = NGUITools.AddChild(GameObject.Find("Window Root"), LevelupPrefab) as GameObject;

                GameObject PlayerLvUpPrefab = Resources.Load("Battle/Prefabs/Result/Player_levelup") as GameObject;
                Player_levelup = NGUITools.AddChild(GameObject.Find("Window Root"), PlayerLvUpPrefab) as GameObject;

                GameObject PlayerLvUpBgPrefab = Resources.Load("Battle/Prefabs/Result/Player_levelupBg") as GameObject;
                Player_levelupBg = NGUITools.AddChild(GameObject.Find("WindowSpine Root"), PlayerLvUpBgPrefab) as GameObject;
                Player_levelup.GetComponent<SkeletonAnimation>().loop = true;
                // Assigning an empty name first makes the "default" assignment a change from the
                // current name, even when the prefab already names that animation.
                Player_levelup.GetComponent<SkeletonAnimation>().AnimationName = "";
                Player_levelup.GetComponent<SkeletonAnimation>().AnimationName = "default";
                Player_levelup.transform.localPosition = new Vector2(0, -1.1f);

                // Expects mstLevel to have an entry for playerLevel + 1. The callers check this
                // with ContainsKey before choosing LEVEL_UP.
                int beforeAp = MasterData.mstLevel[playerLevel].MaxStamina;
                int afterAp = MasterData.mstLevel[playerLevel + 1].MaxStamina;

                PlayerLevelUpDialog.transform.FindChild("background/Lv/BeforeParam").GetComponent<UILabel>().text =
                    playerLevel.ToString();
                PlayerLevelUpDialog.transform.FindChild("background/Lv/AfterParam").GetComponent<UILabel>().text =
                    (playerLevel + 1).ToString();
                PlayerLevelUpDialog.transform.FindChild("background/Ap/BeforeParam").GetComponent<UILabel>().text =
                    beforeAp.ToString();
                PlayerLevelUpDialog.transform.FindChild("background/Ap/AfterParam").GetComponent<UILabel>().text =
                    afterAp.ToString();
                break;
            case WINDOW_TYPE.ITEM_GET_EFFECT:
                Debug.Log("init ITEM_GET_EFFECT");
                _itemGetDialog.SetActive(true);
                // The dialog starts at zero scale and iTween grows it to full size over 0.4
                // seconds.
                _itemGetDialog.transform.localScale = new Vector3(0, 0, 0);

                Hashtable table = new Hashtable();
                table.Add("x", 1);
                table.Add("y", 1);
                table.Add("time", 0.4f);
                table.Add("isLocal", true);
                // When the tween ends, iTween sends onCompleteItemGet("Complete") to this
                // component's game object, which starts the chest-opening spine.
                table.Add("oncomplete", "onCompleteItemGet");
                table.Add("oncompleteparams", "Complete");
                table.Add("oncompletetarget", base.gameObject);
                iTween.ScaleTo(_itemGetDialog, table);
                break;

        }
    }

    public void MissionClearWindowInit()
    {
        // Counts deck slots with a positive MstId. This is the divisor for CharacterExp.
        int playerCount = 0;
        // Returns early once the window exists, so the digit targets and CharacterExp are computed
        // only once per instance.
        if (null != MissionClearWindow)
        {
            return;
        }
        NGUITools.SetActive(this.ResultWindow, false);

        GameObject MissionClearPrefab = Resources.Load("Battle/Prefabs/Result/MissionClearWindow") as GameObject;
        MissionClearWindow = NGUITools.AddChild(GameObject.Find("Window Root"), MissionClearPrefab) as GameObject;

        StartQuestData.DeckInfoData myChara = ConnectData.StartQuest.DeckInfo[0];

        // Hides the looping win animation, which was placed under FrontSpine Root in the Awake
        // callback under this name.
        GameObject go = GameObject.Find("FrontSpine Root").transform.FindChild("Battle_win_anime").gameObject;
        go.SetActive(false);

        // Slots 0 to 4 are expected to exist in the prefab. Every balloon starts hidden.
        for (int i = 0; i < 5; i++)
        {
            MissionClearWindowLVUP[i,0] = MissionClearWindow.transform.FindChild("character" + (i).ToString() + "/character/baloon").gameObject;
            MissionClearWindowLVUP[i,1] = MissionClearWindow.transform.FindChild("character" + (i).ToString() + "/character/baloon/LVUPtext").gameObject;
            NGUITools.SetActive(MissionClearWindowLVUP[i,0], false);
            NGUITools.SetActive(MissionClearWindowLVUP[i,1], false);
        }

        // Filled slots get the member's result sprite; empty slots (MstId 0 or less) are hidden as
        // a whole.
        for (int i = 0; i < ConnectData.StartQuest.DeckInfo.Count; i++)
        {
            if (0 < ConnectData.StartQuest.DeckInfo[i].MstId)
            {
                playerCount++;
                MissionClearWindow.transform.FindChild("character" + i.ToString() + "/character").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_RESULT, ConnectData.StartQuest.DeckInfo[i].MstId, true);
            }
            else
            {
                NGUITools.SetActive(MissionClearWindow.transform.FindChild("character" + i.ToString()).gameObject, false);
            }
        }

        // The count-ups start from zero; Update raises these labels one digit step per frame.
        MissionClearWindow.transform.FindChild("playerExp").GetComponent<UILabel>().text = "0";
        MissionClearWindow.transform.FindChild("stockExp").GetComponent<UILabel>().text = "0";
        MissionClearWindow.transform.FindChild("gold").GetComponent<UILabel>().text = "0";

        string quantifyPlayerExp = ConnectData.StartQuest.MstQuest.PlayerExp.ToString();
        string quantifyAcquiredExp = _acquiredExp.ToString();
        string quantifyAcquiredGold = _acquiredGold.ToString();
        // Integer division rounds down. For example, 1000 EXP shared by 3 members gives 333 each.
        CharacterExp = (int)Mathf.FloorToInt(_acquiredExp / playerCount);
        string quantifyCharacterExp = CharacterExp.ToString();

        // Splits the value into digits from the right. For example, "1250" gives place 0 = '0',
        // place 1 = '5', place 2 = '2', place 3 = '1'.
        for (int place = 0; place < quantifyPlayerExp.Length; place++)
        {
            QuestPlayerExp[place] = int.Parse(quantifyPlayerExp.Substring((quantifyPlayerExp.Length - 1) - place, 1));
        }

        for (int place = 0; place < quantifyAcquiredExp.Length; place++)
        {
            QuestStockExp[place] = int.Parse(quantifyAcquiredExp.Substring((quantifyAcquiredExp.Length - 1) - place, 1));
        }

        for (int place = 0; place < quantifyAcquiredGold.Length; place++)
        {
            QuestGold[place] = int.Parse(quantifyAcquiredGold.Substring((quantifyAcquiredGold.Length - 1) - place, 1));
        }

        for (int place = 0; place < quantifyCharacterExp.Length; place++)
        {
            QuestCharacterExp[place] = int.Parse(quantifyCharacterExp.Substring((quantifyCharacterExp.Length - 1) - place, 1));
        }
        
        //プログレスバー反映

        if (MasterData.mstLevel.ContainsKey(playerLevel + 1)) {
            // The quest's PlayerExp is subtracted so that the bar starts at the value before the
            // reward. Update adds back the amount counted so far.
            float currentExp = UserData.trnUserBasic.exp - ConnectData.StartQuest.MstQuest.PlayerExp - MasterData.mstLevel[playerLevel].Exp;
            float expRange = MasterData.mstLevel[playerLevel + 1].Exp - MasterData.mstLevel[playerLevel].Exp;
            MissionClearWindow.transform.FindChild("playerExpProgressBar").GetComponent<UISlider>().value = currentExp / expRange;
        } else {
            MissionClearWindow.transform.FindChild("playerExpProgressBar").GetComponent<UISlider>().value = 1;
        }
        

    }
    public void updateMissionClearWindow()
    {
        // Rebuilt from currentFigure on every frame, so its value only lives for this call.
        int toBeNumber = 0;

        switch (_drawState)
        {
            //プレイヤーの獲得経験値
            case DRAW_STATE_playerExp:
                // The sound effect starts at most once per step, and only if SE_78 has never
                // played in this instance.
                if (!praySound && !soundSE_78)
                {
                    praySound = true;
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_78");
                    soundSE_78 = true;
                }

                // Raises one digit per frame, starting with the ones. For a target of 1250, the
                // first frame finds place 0 already at 0 and moves to place 1. Then five frames
                // raise the tens to 5, one frame moves on, two frames raise the hundreds, and so
                // on until the sum equals 1250.
                if (currentFigure[counterPlace] < QuestPlayerExp[counterPlace])
                {
                    currentFigure[counterPlace] += 1;
                }
                else
                {
                    counterPlace++;
                }

                // Rebuilds the shown number from its digits: currentFigure[j] × 10^j, summed over
                // all eight places.
                for (int j = 0; j < 8; j++)
                {
                    toBeNumber += currentFigure[j] * (int)Mathf.Pow(10, j);
                }

                //プログレスバー反映
                if (MasterData.mstLevel.ContainsKey(playerLevel + 1)) {
                    // Shows the bar at the pre-reward exp plus the amount counted so far, so it
                    // fills in step with the counting number.
                    float currentExp = UserData.trnUserBasic.exp - ConnectData.StartQuest.MstQuest.PlayerExp + toBeNumber - MasterData.mstLevel[playerLevel].Exp;
                    float expRange = MasterData.mstLevel[playerLevel + 1].Exp - MasterData.mstLevel[playerLevel].Exp;
                    MissionClearWindow.transform.FindChild("playerExpProgressBar").GetComponent<UISlider>().value = currentExp / expRange;
                } else {
                    MissionClearWindow.transform.FindChild("playerExpProgressBar").GetComponent<UISlider>().value = 1;
                }

                MissionClearWindow.transform.FindChild("playerExp").GetComponent<UILabel>().text = string.Format("{0:#,0}", toBeNumber);

                // Completion is checked against the whole value. When it matches, the digit
                // counters are cleared for the next row.
                if (toBeNumber == ConnectData.StartQuest.MstQuest.PlayerExp)
                {
                    toBeNumber = 0;
                    currentFigure = new int[8];
                    counterPlace = 0;
                    _drawState = DRAW_STATE_playerLVUP;
                    praySound = false;
                }
                break;
            //プレイヤーのレベルアップ表示
            case DRAW_STATE_playerLVUP:
                // Same one-level check as in touchCheck. The sound plays once before the level-up
                // dialog takes over and the sequence is parked at DRAW_STATE_none.
                if (MasterData.mstLevel.ContainsKey(playerLevel + 1) && UserData.trnUserBasic.exp >= MasterData.mstLevel[playerLevel + 1].Exp)
                {
                    if(!praySound){
                        praySound = true;
                        SoundSwitchManager.playSE(SoundManager.SE.BATTLE_USER_LVUP);
                    }
                    _drawState = DRAW_STATE_none;
                    NGUITools.SetActive(MissionClearWindow, false);
                    initWindow(WINDOW_TYPE.LEVEL_UP);
                }
                else
                {
                    praySound = false;
                    _drawState = DRAW_STATE_stockExp;
                }
                break;
            //ストックEXP
            case DRAW_STATE_stockExp:
                if (!praySound && !soundSE_78)
                {
                    praySound = true;
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_78");
                    soundSE_78 = true;
                }
                if (currentFigure[counterPlace] < QuestStockExp[counterPlace])
                {
                    currentFigure[counterPlace] += 1;
                }
                else
                {
                    counterPlace++;
                }

                for (int j = 0; j < 8; j++)
                {
                    toBeNumber += currentFigure[j] * (int)Mathf.Pow(10, j);
                }
                Debug.Log(toBeNumber);

                MissionClearWindow.transform.FindChild("stockExp").GetComponent<UILabel>().text = string.Format("{0:#,0}", toBeNumber);
                // Moves to the gold count only once the shown number equals _acquiredExp.
                if (toBeNumber == _acquiredExp)
                {
                    toBeNumber = 0;
                    currentFigure = new int[8];
                    counterPlace = 0;
                    praySound = false;
                    _drawState = DRAW_STATE_gold;

                }
                break;
            //ジャパリコイン
            case DRAW_STATE_gold:
                if (!praySound && !soundSE_78)
                {
                    praySound = true;
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_78");
                    soundSE_78 = true;
                }
                if (currentFigure[counterPlace] < QuestGold[counterPlace])
                {
                    currentFigure[counterPlace] += 1;
                }
                else
                {
                    counterPlace++;
                }

                for (int j = 0; j < 8; j++)
                {
                    toBeNumber += currentFigure[j] * (int)Mathf.Pow(10, j);
                }
                Debug.Log(toBeNumber);

                MissionClearWindow.transform.FindChild("gold").GetComponent<UILabel>().text = string.Format("{0:#,0}", toBeNumber);
                if (toBeNumber == _acquiredGold)
                {
                    toBeNumber = 0;
                    currentFigure = new int[8];
                    counterPlace = 0;
                    praySound = false;
                    _drawState = DRAW_STATE_charaExp;
                   
                }
                break;
            //パーティメンバーの経験値
            case DRAW_STATE_charaExp:
                if (!praySound && !soundSE_78)
                {
                    praySound = true;
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_78");
                    soundSE_78 = true;
                }
                if (currentFigure[counterPlace] < QuestCharacterExp[counterPlace])
                {
                    currentFigure[counterPlace] += 1;
                }
                else
                {
                    counterPlace++;
                }
                
                for (int j = 0; j < 8; j++)
                {
                    toBeNumber += currentFigure[j] * (int)Mathf.Pow(10, j);
                }
                Debug.Log(toBeNumber);
                
                // Every filled slot among the first five shows the same rising value, since each
                // member receives the same CharacterExp.
                for (int i = 0; i < 5; i++)
                {
                    if (0 < ConnectData.StartQuest.DeckInfo[i].MstId)
                    {
                        MissionClearWindow.transform.FindChild("character" + i.ToString() + "/EXPNumber").GetComponent<UILabel>().text = "EXP+" + string.Format("{0:#,0}", toBeNumber);

                    }
                }

                if (toBeNumber == CharacterExp)
                {

                    toBeNumber = 0;
                    currentFigure = new int[8];
                    counterPlace = 0;
                    praySound = false;
                    _drawState = DRAW_STATE_LVUP;

                }
                break;
            //パーティメンバーのレベルアップ表示
            case DRAW_STATE_LVUP:
                if (!praySound && !soundSE_78)
                {
                    praySound = true;
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_78");
                    soundSE_78 = true;
                }
                // Shows level-up balloons for members whose level rose, then goes to the clear
                // time, the dropped characters or the chest, in the same order touchCheck uses.
                drawCharaLvUp();

                StartQuestRequest sqr = ConnectData.StartQuestRequest;

                //クリアタイム表示
                int limitTime = AreaMapPopupControl.limitTime;
				// Without a positive time limit, or inside a raid, the clear-time step is skipped.
				if (0 >= limitTime ||
					AreaMapPopupControl.selectRaidId != 0)
                {
					if (0 < _dropCharacterID.Count)
					{
						_drawState = DRAW_STATE_none;
						getCharacterAnim();
                    }
                    else
                    {
                        _drawState = DRAW_STATE_TreasureBox;
                        NGUITools.SetActive(this.BattleCharaGet,false);
                    }
				}
				else
				{
					_drawState = DRAW_STATE_ClearTime;
				}

                break;
                //戦利品獲得表示
            case DRAW_STATE_TreasureBox:
                // Chest display starts without a touch. If CheckItemGet shows nothing, the window
                // waits for a touch to finish.
                if (!CheckItemGet())
				{
					_drawState = DRAW_STATE_WEIT;
                }
                break;
				//ウエイトは任意タッチでネクスト
            case DRAW_STATE_WEIT:
                break;
            case DRAW_STATE_NextScene:
                // During the tutorial this step stays idle, and the scene change is left to the
                // tutorial flow.
                if (UserData.trnUserBasic.tutorialProgress == TutorialData.TutorialEnd)
                {
                    nextScene();
                }
                break;
        }
        // Runs every frame that the mission-clear window serves, to play random idle animations on
        // the members.
        MissionClearWindowTrigger();
    }

    /// <summary>
    /// Can be called more than once, from Update and from touchCheck. Storing the current level as
    /// beforeLv means a repeat call finds no rise and does not replay the balloon sound.
    /// </summary>
    private void drawCharaLvUp()
    {
        for (int i = 0; i < 5; i++)
        {
            int chaMstId = ConnectData.StartQuest.DeckInfo[i].MstId;

            if (0 < chaMstId)
            {
                MissionClearWindow.transform.FindChild("character" + i.ToString() + "/EXPNumber").GetComponent<UILabel>().text = "EXP+" + string.Format("{0:#,0}", CharacterExp);
                int id = ConnectData.StartQuest.DeckInfo[i].Id;
                int currentlv = UserData.trnUserCharacter[id].lv;
                int oldlv = UserData.trnUserCharacter[id].beforeLv;

                // Written before the level-1 skip, so members at level 1 are also marked as shown.
                UserData.trnUserCharacter[id].beforeLv = currentlv;

                if (1 >= currentlv)
                {
                    continue;
                }
                // A rise is shown by the balloon and its text, tinted with attributeColor at the
                // member's Attribute index, plus the SE_45 sound.
                if (currentlv > oldlv)
                {
                    int attIndex = ConnectData.StartQuest.DeckInfo[i].Attribute;

                    NGUITools.SetActive(MissionClearWindowLVUP[i, 0], true);
                    NGUITools.SetActive(MissionClearWindowLVUP[i, 1], true);
                    MissionClearWindow.transform.FindChild("character" + i.ToString() + "/character/baloon/LVUPtext").GetComponent<UILabel>().color = attributeColor[attIndex];
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_45");
                }
            }
        }
    }

    /// <summary>
    /// Creates a new BattleCharaGet each time, passing this component and the shared ID list, and
    /// routes touches to the CHARA_GET case.
    /// </summary>
    private void getCharacterAnim()
    {
        GameObject battleCharaPrefab = Resources.Load("Battle/Prefabs/Result/BattleCharaGet") as GameObject;
        this.BattleCharaGet = NGUITools.AddChild(GameObject.Find("FrontSpine Root"), battleCharaPrefab) as GameObject;
        this.BattleCharaGet.layer = 15;
        this.BattleCharaGet.transform.localScale = battleCharaPrefab.transform.localScale;
        this.BattleCharaGet.GetComponent<BattleCharaGet>().init(this, _dropCharacterID);
        _draw_type = WINDOW_TYPE.CHARA_GET;
    }

    /// <summary>
    /// Returns from the character-get flow to the mission-clear window, waiting for the final
    /// touch.
    /// </summary>
    public void CharacterGetClicked()
    {
        NGUITools.SetActive(MissionClearWindow, true);
        _drawState = DRAW_STATE_WEIT;
        _draw_type = WINDOW_TYPE.MISSION_CLEAR;
        NGUITools.SetActive(this.ResultWindow, false);

        // Clearing the static list means later checks of _dropCharacterID.Count no longer send the
        // flow back to the character-get animation.
        _dropCharacterID.Clear();

        //チュートリアルのバトル中のみのチュートリアル終了処理的なもの
        if (TutorialData.TutorialEnd != UserData.trnUserBasic.tutorialProgress)
        {
            // Sets a static flag on TutorialBattle1Wave1 that the tutorial battle reads.
            TutorialBattle1Wave1._characterGet = true;
        }
    }

    /// <summary>
    /// Swaps the chest effect for the item dialog prefab and calls CheckItemGet. _itemGetEffectDraw
    /// is already true, so that call fills in and pops up the first drop.
    /// </summary>
    public void ItemGetEffectClicked()
    {
        NGUITools.Destroy(_itemGetEffect);
        NGUITools.Destroy(_itemGetDialog);
        _drawState = DRAW_STATE_none;
        _draw_type = WINDOW_TYPE.ITEM_GET;
        GameObject itemGetPrefab = Resources.Load("Battle/Prefabs/Result/TreasureBoxDialog2") as GameObject;
        _itemGetDialog = NGUITools.AddChild(GameObject.Find("Window Root"), itemGetPrefab) as GameObject;
        _itemGetDialog.name = "TreasureBoxDialog";
        CheckItemGet();
    }

    public bool CheckItemGet()
    {
        // Returns false on an empty list. Callers treat false as "nothing more to show".
        if (0 >= DropItemList.Count)
        {
            return false;
        }

        bool b = false;
        bool jc = false;
        // Defaults to item sprite 5, which is also the sprite used for the coin line.
        Sprite dropItemSpr = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, 5, true);
        string getItemText = string.Empty;
        //目玉ドロップ
        //宝箱獲得ごとにジャパリコイン所得
        if (_acquiredTreasureChestCount == 0)
        {
            _acquiredTreasureChestCount++;
            int coinCount = this.getJapaliCoinCount();
            Debug.Log("japaliCoin:" + coinCount);
            if (0 < coinCount)
            {
                b = true;
                getItemText = "ジャバリコインを[ffff00]";
                getItemText += coinCount + "枚[-]獲得しました！";
                dropItemSpr = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, 5, true);
                jc = true;
            }
        }

        //ドロップ画像
        if (this._limitBreakChara != -1)
        {
            Debug.Log("_limitBreakChara:" + this._limitBreakChara);
            string limitString = string.Empty;
            string name = MasterData.mstCharacter[this._limitBreakChara].Name;
            int stockExp = UserData.trnUserBasic.stockExp;
            int parkCoin = UserData.trnUserBasic.parkCoin;
            int over = 0;
            foreach (KeyValuePair<int, TrnUserCharacter> pair in UserData.trnUserCharacter)
            {
                TrnUserCharacter chData = pair.Value;

                if (this._limitBreakChara != chData.mstId)
                {
                    continue;
                }
                Debug.Log("limitBreakCount:" + chData.limitBreakCount);
                Debug.Log("beforelimitBreakCount:" + chData.beforelimitBreakCount);
                // A raised limitBreakCount means the drop raised the character's limit-break
                // level, and the message shows the level before and after.
                if (chData.limitBreakCount > chData.beforelimitBreakCount)
                {
                    limitString = limitString + name + "はすでに仲間にいるため、野生解放しました。\n";
                    limitString += "野生解放レベル" + chData.beforelimitBreakCount + " → " + chData.limitBreakCount;
                    if (MasterData.mstCharacter[this._limitBreakChara].limitBreakStatus.Count < chData.limitBreakCount)
                    {
                        over = MasterData.mstCharacter[this._limitBreakChara].limitBreakStatus.Count - chData.limitBreakCount;
                    }
                }
                else
                {
                    over = this._limitBreakCharaDrap.Amount;
                }
                if (0 < over)
                {
                    int rare = MasterData.mstCharacter[this._limitBreakChara].Rarity;
                    float percentage = MasterData.mstCharacter[this._limitBreakChara].MaxLimitBreakReducePercent;
                    int expCount = MasterData.mstCharacterRarity[rare].StockExp;
                    int coinCount = MasterData.mstCharacterRarity[rare].MaxLimitBreakReduceCoin;
                    // && binds tighter than ||, so the conversion text is built when the rarity
                    // gives stock EXP, or when it gives coins and the percentage is positive.
                    if (0 < expCount || 0 < coinCount && 0 < percentage)
                    {
                        int expMax = MasterData.mstItem[4].possessionLimitCount;
                        int coinMax = MasterData.mstItem[5].possessionLimitCount;
                        string returnText = string.Empty;
                        string returnText2 = string.Empty;
                        limitString = limitString + "\n";
                        Debug.Log("over:" + over);
                        Debug.Log("preStockExp:" + stockExp);
                        Debug.Log("expCount:" + expCount);
                        Debug.Log("preParkCoin:" + parkCoin);
                        Debug.Log("coinCount:" + coinCount);
                        if (0 < expCount)
                        {

                            returnText += "ストックEXP";
                            returnText2 += "ストックEXP\n";
                            returnText2 += (stockExp - expCount * over) + " → [FFFF00]";
                            stockExp = System.Math.Min(stockExp, expMax);
                            returnText2 = returnText2 + stockExp + "[-]";
                        }
                        if (0 < coinCount && 0 < percentage)
                        {
                            // The coin amount is rounded up. For example, a percentage of 50 with
                            // 15 coins gives 7.5, shown as 8.
                            float coin = percentage * coinCount / 100.0f;
                            int addParkCoin = (int)System.Math.Ceiling(coin);
                            if (string.Empty != returnText)
                            {
                                returnText += "と";
                            }
                            if (string.Empty != returnText2)
                            {
                                returnText2 += "\n";
                            }
                            returnText += "ジャパリコイン";
                            returnText2 += "ジャパリコイン\n";
                            returnText2 += (parkCoin - addParkCoin * over) + " → [FFFF00]";
                            parkCoin = System.Math.Min(parkCoin, coinMax);
                            returnText2 = returnText2 + parkCoin + "[-]";
                        }
                        string plus = name + "の野生解放段階が限界に達していたため、\n" + returnText + "に還元しました。\n" + returnText2;
                        //+そのときのストック・EXP量表示
                        limitString += plus;
                    }

                    break;
                }
                //１人のみなのでbrekaで良い
            }

            System.Action okAction = () =>
            {
                // After OK, the frame, base and rarity decorations of the item slot are hidden and
                // the dialog is shown again. touchCheck("Button") then moves on to the next drop.
                Transform transform = this._itemGetDialog.transform.FindChild("ItemBg/Item");
                GameObject frame = transform.FindChild("Frame").gameObject;
                GameObject baseImage = transform.FindChild("Base").gameObject;
                GameObject rare = transform.FindChild("Rare").gameObject;
                frame.SetActive(false);
                baseImage.SetActive(false);
                rare.SetActive(false);
                this._itemGetDialog.SetActive(true);
                this.touchCheck("Button");
            };

            _itemGetDialog.SetActive(false);

            CommonDialog.OpenFromTextLarge(limitString, "OK", okAction);
            this._limitBreakChara = -1;
            this._limitBreakCharaDrap = null;
            b = true;
            return b;
        }

        // The item loop is skipped in the pass that showed the coin line.
        if (null != DropItemList && 0 < DropItemList.Count && !jc)
        {
            int count = 0;
            bool plusFlag = false;
            foreach (KeyValuePair<string, StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData> pair in DropItemList)
            {
                StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData dropData = pair.Value;

                    // Only types above 2 with a positive amount, at or after the cursor, can be
                    // shown. Type 3 uses the item tables, 4 the accessory tables and 6 the costume
                    // tables.
                    if (2 < dropData.Type && 0 < dropData.Amount && count >= dropItemIndex)
                    {
                        string name = string.Empty;
                        string unitString = string.Empty;
                        if (3 == dropData.Type)
                        {
                            name = MasterData.mstItem[dropData.TypeValue].Name;
                            dropItemSpr = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, dropData.TypeValue, true);
                            unitString = MasterData.mstItem[dropData.TypeValue].unit;
                        }
                        else if (4 == dropData.Type)
                        {
                            name = MasterData.mstAccessory[dropData.TypeValue].Name;
                            dropItemSpr = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, dropData.TypeValue, true);
                            unitString = "個";
                        }
                        else if (6 == dropData.Type)
                        {
                            name = MasterData.mstCostume[dropData.TypeValue].Name;
                            // Sizes 0, 1 and 2 get S, M and L suffixes. Sizes outside that range
                            // get a suffix only in debug builds.
                            if (0 == dropData.size)
                            {
                                name += "（S）";
                            }
                            else if (1 == dropData.size)
                            {
                                name += "（M）";
                            }
                            else if (2 == dropData.size)
                            {
                                name += "（L）";
                            }
                            else if (GameSettings.DEBUG_BUILD && 2 < dropData.size)
                            {
                                name += "（XL）";
                            }
                            else if (GameSettings.DEBUG_BUILD && 0 > dropData.size)
                            {
                                name += "（SS）";
                            }
                            dropItemSpr = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_COSTUME, dropData.TypeValue, dropData.size, dropData.color, true);
                            unitString = "着";
                        }
                        // Types with no name branch, such as 5, leave name empty and are passed
                        // over with the cursor advanced.
                        if(string.Empty == name)
                        {
                            ++count;
                            ++dropItemIndex;
                            continue;
                        }
                        else
                        {
                            b = true;
                            getItemText = "[ffff00]" + name + "[-]を";
                            getItemText += dropData.Amount + unitString + "獲得しました！";
                            //添付効果適用分表示
                            if (0 < dropData.AddAmount)
                            {
                                plusFlag = true;
                                getItemText += "\n";
                                getItemText += "[ffff00]特効効果により+" + dropData.AddAmount + unitString + "獲得！[-]";
                            }
                            // Moves the cursor past the entry just shown, so the next call starts
                            // after it.
                            ++dropItemIndex;
                            break;
                        }
                    }
                    // Keeps the cursor just past the last entry examined. For example, with
                    // dropItemIndex 1, entry 0 only raises count to 1. If entry 1 is a type-2 coin
                    // entry, both values become 2, so the next call starts at entry 2.
                    if (count >= dropItemIndex)
                    {
                        ++count;
                        ++dropItemIndex;
                    }
                    else
                    {
                        ++count;
                    }
            }

            GameObject textWindow = this._itemGetDialog.transform.FindChild("TextWindow").gameObject;
            // A bonus-amount line needs a taller text window, 56 instead of 46.
            if (plusFlag)
            {
                textWindow.GetComponent<UI2DSprite>().height = 56;
            }
            else
            {
                textWindow.GetComponent<UI2DSprite>().height = 46;
            }
        }
        if(b)
        {

            // With the dialog already open, the text and sprite are replaced and the dialog pops
            // up again from zero scale.
            if (this._itemGetEffectDraw)
            {
                UILabel text = this._itemGetDialog.transform.FindChild("TextWindow/Label").GetComponent<UILabel>();
                GameObject dropItem = this._itemGetDialog.transform.FindChild("ItemBg/Item").gameObject;
                text.text = getItemText;
                dropItem.GetComponent<UI2DSprite>().sprite2D = dropItemSpr;
                this._itemGetDialog.transform.localScale = new Vector3(0, 0, 0);
                
                Hashtable table = new Hashtable();
                table.Add("x", 1);
                table.Add("y", 1);
                table.Add("time", 0.4f);
                table.Add("isLocal", true);
                iTween.ScaleTo(this._itemGetDialog, table);
            }
            else
            {
                // The first successful call is only a probe. Its text is not shown; it opens the
                // chest effect and resets the cursor and coin counter, so that
                // ItemGetEffectClicked's call starts the display again from the first drop.
                _drawState = BattleResultControl.DRAW_STATE_none;
                this.initWindow(WINDOW_TYPE.ITEM_GET_EFFECT);
                this._itemGetEffectDraw = true;
                dropItemIndex = 0;
                this._acquiredTreasureChestCount = 0;
            }
        }
        return b;
    }
    /// <summary>
    /// 戦利品のジャパリコインドロップ量を取得（ウインドウ表示用
    /// </summary>
    /// <returns></returns>
    private int getJapaliCoinCount()
    {
        // Sums positive type-2 amounts. For example, coin entries of 30 and 20 give 50.
        int count = 0;
        if (null == DropItemList ||
            0 == DropItemList.Count)
        {
            return 0;
        }
        foreach (KeyValuePair<string, StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData> pair in DropItemList)
        {
            StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData dropData = pair.Value;
            if (2 == dropData.Type &&
                0 < dropData.Amount)
            {
                count += dropData.Amount;

            }
        }
        return count;
    }

    private void nextScene()
    {
		//ネクスト追加ストーリー終了フラグが立っていたら追加処理を走らせる
		{
			//ストーリー中断フラグ取得
			StartQuestData.MstQuestData quest = ConnectData.StartQuest.MstQuest;
			
			// The bit with value 2 in the quest's Story field decides, below, whether an end story
			// plays.
			int currentAdvInterruptFlag = quest.Story;
			
			// Restores normal time, then shows the transition window and stops the BGM before the
			// scene is loaded.
			Time.timeScale = 1.0f;
			if (null != TransitionWindow)
			{
				TransitionWindow.SetActive(true);
			}
			else
			{
				Debug.Log("TransitionWindow null");
			}
			if(null != DropItemList){
				// Cleared here so the static drop list does not carry into the next battle.
				DropItemList.Clear();
			}
			GameObject.Find("SoundManager").GetComponent<SoundManager>().stopBgm();

            int endAdvId;
            int battleType;
            SceneStart.advType advFlg;


            // The story type and its battleType key follow the quest kind: a character quest uses
            // questCharaId, a Type 2 quest uses the selected area, an event quest uses its
            // EventId, and any other quest uses the selected area. endAdvId is always the quest's
            // EndAdvId.
            if (0 != UserData.questCharaId)
            {
                advFlg = SceneStart.advType.SUB_BATTLE_END;
                battleType = UserData.questCharaId;
                endAdvId = quest.EndAdvId;
            }
            else if (2 == MasterData.mstQuest[UserData.mapId][UserData.areaId][UserData.questId].Type)
            {
                advFlg = SceneStart.advType.MAIN_BATTLE_END;
                battleType = QuestSelectControl.selectAreaId;
                endAdvId = quest.EndAdvId;
            }
            else if (0 < MasterData.mstQuest[UserData.mapId][UserData.areaId][UserData.questId].EventId)
            {
                advFlg = SceneStart.advType.EVENT_BATTLE_END_2;
                battleType = MasterData.mstQuest[UserData.mapId][UserData.areaId][UserData.questId].EventId;
                endAdvId = quest.EndAdvId;
            }
            else
            {
                advFlg = SceneStart.advType.EVENT_BATTLE_END;
                battleType = QuestSelectControl.selectAreaId;
                endAdvId = quest.EndAdvId;
            }
            bool sameAdvStart = false;
            // PlayerPrefs "advFlg" holds comma-ended entries of the form flag-battleType-endAdvId.
            // For example, "3-12-45," splits into "3-12-45" and an empty entry, which is skipped.
            string advCheckStr = PlayerPrefs.GetString("advFlg");
            string[] advCheckArray = advCheckStr.Split(',');
            for (int advCheckIndex = 0; advCheckArray.Length > advCheckIndex; advCheckIndex++)
            {
				if (string.Empty == advCheckArray[advCheckIndex])
				{
					continue;
				}
                string[] arrayString = advCheckArray[advCheckIndex].Split('-');
                // Entries that do not have exactly three dash-separated parts are ignored.
                if (3 != arrayString.Length)
                {
                    continue;
                }
                if (int.Parse(arrayString[0]) == (int)advFlg &&
                    int.Parse(arrayString[1]) == battleType &&
                    int.Parse(arrayString[2]) == endAdvId)
                {
                    sameAdvStart = true;
                    break;
                }
            }

            //ストーリー再生中か判定
            //再生前なら
            if (0 != (currentAdvInterruptFlag & 2) && !sameAdvStart)
            {
                // The end story plays once per flag, battleType and endAdvId: the entry is
                // appended before StoryScene loads, so later clears go straight to AreaMapScene.
                SceneStart.setAdvData(endAdvId, battleType, "AreaMapScene", advFlg);
                //とりあえず共有情報から
                PlayerPrefs.SetString("advFlg", advCheckStr + (int)advFlg + "-" + battleType + "-" + endAdvId + ",");
                SceneTransitionManager.LoadLevel("StoryScene", true, true, true);
            }
            else
            {
                SceneTransitionManager.LoadLevel("AreaMapScene", true, true, true);
            }
            // The battle roots are destroyed right after the load request, so the result objects
            // under FrontSpine Root go with them.
            NGUITools.Destroy(GameObject.Find("UI Root"));
            NGUITools.Destroy(GameObject.Find("Icon Root"));
            NGUITools.Destroy(GameObject.Find("FrontSpine Root"));
		}
    }

    private void MissionClearWindowTrigger()
    {
        if (MissionClearWindow.activeSelf)
        {
            // About five out of every forty millisecond values pass this test. The same
            // millisecond picks a slot: 123 ms gives 123 % 40 = 3, which passes, and slot 123 % 5
            // = 3.
            if (System.DateTime.Now.Millisecond % 40 < 5)
            {
                int id = System.DateTime.Now.Millisecond % 5;
                if (0 < ConnectData.StartQuest.DeckInfo[id].MstId)
                {
                    MissionClearWindow.transform.FindChild("character" + id.ToString() + "/character").GetComponent<Animator>().SetTrigger("trigger");
                }
            }
        }
    }

    /// <summary>
    /// Reached from the LEVEL_UP window. Counting resumes at the stock EXP step, with the digit
    /// counters cleared earlier.
    /// </summary>
    public void PlayerLevelUpClicked()
    {
        NGUITools.SetActive(PlayerLevelUpDialog, false);
        Player_levelup.SetActive(false);
        Player_levelupBg.SetActive(false);
        NGUITools.SetActive(MissionClearWindow, true);
        NGUITools.SetActive(this.ResultWindow, false);
        praySound = false;
        _drawState = DRAW_STATE_stockExp;
        _draw_type = WINDOW_TYPE.MISSION_CLEAR;
    }
    /// <summary>
    /// Called by iTween when the dialog has finished scaling. It plays the chest's "drop" animation
    /// once and subscribes itemGetEffectEnd to its Complete event.
    /// </summary>
    public void onCompleteItemGet(string message)
    {
        Debug.Log("onCompleteItemGet");
        _itemGetEffect.SetActive(true);
        _itemGetEffect.GetComponent<SkeletonAnimation>().loop = false;
        _itemGetEffect.GetComponent<SkeletonAnimation>().AnimationName = "drop";
        _itemGetEffect.GetComponent<SkeletonAnimation>().state.Complete += itemGetEffectEnd;
        SoundSwitchManager.playSE(SoundManager.SE.BOX_OPEN1);
    }
    private void itemGetEffectEnd(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Debug.Log("itemGetEffectEnd");
        // Unsubscribes first, so the handler runs once for each subscription made in
        // onCompleteItemGet.
        state.Complete -= itemGetEffectEnd;
        if (null != _itemGetEffect)
        {
            // The second chest sound plays only if the effect object has not been destroyed.
            SoundSwitchManager.playSE(SoundManager.SE.BOX_OPEN2);
        }
    }
    /// <summary>
    /// Returns true when no dialog was opened, meaning the caller may close the character-get flow.
    /// Returns false after opening a dialog whose OK calls touchCheck("Button"), which in CHARA_GET
    /// state 1 calls this method again for the next ID.
    /// </summary>
    public bool charaGetLimitBreak()
    {
        Debug.Log("_dropCharacterID.Count:" + BattleResultControl._dropCharacterID.Count);
        if (BattleResultControl._dropCharacterID.Count > this._dropCharacterDrawCnt)
        {
            // Takes the next dropped ID and moves the read index forward, so each ID is looked at
            // once.
            this._limitBreakChara = BattleResultControl._dropCharacterID[this._dropCharacterDrawCnt++];
            Debug.Log("_limitBreakChara:" + this._limitBreakChara);
            string limitString = string.Empty;
            string name = MasterData.mstCharacter[this._limitBreakChara].Name;
            int stockExp = UserData.trnUserBasic.stockExp;
            int parkCoin = UserData.trnUserBasic.parkCoin;
            int over = 0;
            foreach (KeyValuePair<int, TrnUserCharacter> pair in UserData.trnUserCharacter)
            {
                TrnUserCharacter chData = pair.Value;

                if (this._limitBreakChara != chData.mstId)
                {
                    continue;
                }
                Debug.Log("limitBreakCount:" + chData.limitBreakCount);
                Debug.Log("beforelimitBreakCount:" + chData.beforelimitBreakCount);
                // A raised limitBreakCount means the drop raised the character's limit-break
                // level, and the message shows the level before and after.
                if (chData.limitBreakCount > chData.beforelimitBreakCount)
                {
                    limitString = limitString + name + "はすでに仲間にいるため、野生解放しました。\n";
                    limitString += "野生解放レベル" + chData.beforelimitBreakCount + " → " + chData.limitBreakCount;
                    if (MasterData.mstCharacter[this._limitBreakChara].limitBreakStatus.Count < chData.limitBreakCount)
                    {
                        over = MasterData.mstCharacter[this._limitBreakChara].limitBreakStatus.Count - chData.limitBreakCount;
                    }
                }
                else
                {
                    //ボス以外からのドロップ
                    if (chData.limitBreakCount == 0)
                    {
                        // A limitBreakCount of 0 needs no message. The next dropped ID is taken
                        // and the scan goes on; when none remains, the method returns true without
                        // a dialog.
                        if (BattleResultControl._dropCharacterID.Count > this._dropCharacterDrawCnt)
                        {
                            this._limitBreakChara = BattleResultControl._dropCharacterID[this._dropCharacterDrawCnt++];
                            Debug.Log("_limitBreakChara:" + this._limitBreakChara);
                            name = MasterData.mstCharacter[this._limitBreakChara].Name;
                            stockExp = UserData.trnUserBasic.stockExp;
                            parkCoin = UserData.trnUserBasic.parkCoin;
                            over = 0;//取得時のループでスキップさせるため0
                            continue;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    // An unchanged, non-zero count treats this drop as one unit to convert into
                    // resources.
                    over = 1;
                }
                if (0 < over)
                {
                    int rare = MasterData.mstCharacter[this._limitBreakChara].Rarity;
                    float percentage = MasterData.mstCharacter[this._limitBreakChara].MaxLimitBreakReducePercent;
                    int expCount = MasterData.mstCharacterRarity[rare].StockExp;
                    int coinCount = MasterData.mstCharacterRarity[rare].MaxLimitBreakReduceCoin;
                    // && binds tighter than ||, so text is built when the rarity gives stock EXP,
                    // or when it gives coins and the percentage is positive.
                    if (0 < expCount || 0 < coinCount && 0 < percentage)
                    {
                        int expMax = MasterData.mstItem[4].possessionLimitCount;
                        int coinMax = MasterData.mstItem[5].possessionLimitCount;
                        string returnText = string.Empty;
                        string returnText2 = string.Empty;
                        limitString = limitString + "\n";
                        Debug.Log("over:" + over);
                        Debug.Log("preStockExp:" + stockExp);
                        Debug.Log("expCount:" + expCount);
                        Debug.Log("preParkCoin:" + parkCoin);
                        Debug.Log("coinCount:" + coinCount);
                        if (0 < expCount)
                        {

                            returnText += "ストックEXP";
                            returnText2 += "ストックEXP\n";
                            // Shows the total minus the returned amount, then the total capped at
                            // the possession limit. For example, stockExp 1200, expCount 100, over
                            // 1 and a limit of 9999 give "1100 → 1200".
                            returnText2 += (stockExp - expCount * over) + " → [FFFF00]";
                            stockExp = System.Math.Min(stockExp, expMax);
                            returnText2 = returnText2 + stockExp + "[-]";
                        }
                        if (0 < coinCount && 0 < percentage)
                        {
                            // The coin amount is rounded up. For example, a percentage of 50 with
                            // 15 coins gives 7.5, shown as 8.
                            float coin = percentage * coinCount / 100.0f;
                            int addParkCoin = (int)System.Math.Ceiling(coin);
                            if (string.Empty != returnText)
                            {
                                returnText += "と";
                            }
                            if (string.Empty != returnText2)
                            {
                                returnText2 += "\n";
                            }
                            returnText += "ジャパリコイン";
                            returnText2 += "ジャパリコイン\n";
                            returnText2 += (parkCoin - addParkCoin * over) + " → [FFFF00]";
                            parkCoin = System.Math.Min(parkCoin, coinMax);
                            returnText2 = returnText2 + parkCoin + "[-]";
                        }
                        string plus = name + "の野生解放段階が限界に達していたため、\n" + returnText + "に還元しました。\n" + returnText2;
                        //+そのときのストック・EXP量表示
                        limitString += plus;
                    }

                    break;
                }
                //１人のみなのでbrekaで良い
            }

            System.Action okAction = () =>
            {
                this.touchCheck("Button");
            };

            // The item dialog is hidden while the message is up.
            _itemGetDialog.SetActive(false);

            CommonDialog.OpenFromTextLarge(limitString, "OK", okAction);
            return false;
        }
        return true;
    }
}
