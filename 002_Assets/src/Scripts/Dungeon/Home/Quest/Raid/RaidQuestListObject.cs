/*
 * Builds and runs one row of a raid quest list. It fills the row's child widgets from an entry in
 * UserData.trnRaidList and from master quest data, draws a three-part HP gauge and a countdown
 * that updates every frame, and can slide the row into place. init sets up a normal raid row from
 * a sprite list in enum order, and initEndContent sets up a row from master-data symbols and
 * resource paths. One of them must run before Update, because the countdown reads the cached raid
 * entry. A tap then claims pending rewards over the network, refreshes raid info, or opens the
 * shared area map popup; claimed rewards are shown as a chain of dialogs, and checkIcon lowers
 * reward markers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WWWKit;

public class RaidQuestListObject : MonoBehaviour {

    //イメージリストID
    enum INIT_IMAGE_LIST_ID
    {
        /// <summary>
        /// The member order is the index order into the imageList passed to init. That list must
        /// hold at least twelve sprites in exactly this order, and adding or reordering members
        /// shifts every lookup.
        /// </summary>
        DIFFICULTY_NORMAL, //通常
        DIFFICULTY_HARD, //難しい
        DIFFICULTY_VERY_HARD, //とても難しい
        RAID_ICON, //レイドアイコン
        SETTLED_ICON, //決着
        NEW_ICON, //新着
        METER_LEFT, //ゲージ左
        METER_CENTER, //ゲージ真ん中
        METER_RIGHT, //ゲージ右
        CLEAR, //討伐成功
        NOT_CLEAR, //討伐失敗
        REWARD_ICON //報酬あり
    }

    /// <summary>
    /// Deadline being counted down, in Unix epoch seconds on the same scale as getNowTime. It stays
    /// 0 until init or initEndContent copies timeLimit into it, and Update passes it to
    /// drawTimeString every frame.
    /// </summary>
    private long m_time = 0;
    /// <summary>
    /// Last text written to the time label. drawTimeString compares against it so the UILabel is
    /// only written when the minutes:seconds string changes.
    /// </summary>
    private string m_drawTime = "";

    /// <summary>
    /// Index into UserData.trnRaidList. OnPress reads the list again through it, so a tap acts on
    /// whatever entry sits at that index at tap time.
    /// </summary>
    private int _raidIndex = 0;
    /// <summary>
    /// Set when the pointer leaves the row during a press, or once a tap has been handled, so that
    /// a later release does nothing. Each new press clears it.
    /// </summary>
    private bool _isDragOut = false;
    /// <summary>
    /// Resting local position of the row; updatePositon adds the slide offset to its x and keeps
    /// its y.
    /// </summary>
    private Vector2 _postion;
    /// <summary>
    /// Seconds of slide animation left. Update lowers it by the frame time and updatePositon clamps
    /// it at 0.
    /// </summary>
    private float _moveTime;

    /// <summary>
    /// Raid entry shown by this row, cached by init or initEndContent. drawTimeString, drawHp and
    /// OnPress all read it.
    /// </summary>
    private TrnRaidList _trnRaid = null;
    /// <summary>
    /// Master-data RaidType of the quest, kept so OnPress can hand it to
    /// RaidPopupTryButton.setRaidType.
    /// </summary>
    private int _raidType = 0;
    /// <summary>
    /// Cursor into ConnectData.raidRewardList used by checkRaidRewardList. It is reset to 0 before
    /// each reward request so the freshly received list is walked from its start.
    /// </summary>
    private int raidRewardCount = 0;
    /// <summary>
    /// Frames left during which OnPress ignores input. Each accepted press event sets it to
    /// GameSettings.TAP_COUNT, and Update lowers it by one per frame.
    /// </summary>
    private int _onPressCounter = 0;

    // Use this for initialization
    void Start ()
    {
        _isDragOut = false;
        // Clearing the cached text makes the next drawTimeString call write the label again, even
        // if init already wrote that same string.
        m_drawTime = string.Empty;
    }
	
    // Update is called once per frame
    void Update()
    {
        // 表示するタイマーを更新
        drawTimeString(m_time);

        // ドラッグでの移動処理
        if (0 < _moveTime) {
            // The slide shortens by the real frame time, so it lasts the given number of seconds
            // whatever the frame rate.
            _moveTime -= Time.deltaTime;
            updatePositon();
        }

        // 押した後少しの間は他の処理を受け付けない
        if (0 < _onPressCounter) {
            // The lockout is counted in frames, so its length in seconds depends on the frame
            // rate.
            _onPressCounter--;
        }
    }

    //初期化
    public bool init(int questIndex, List<Sprite> imageList) {
        // An empty list makes init return false before any widget is touched. A non-empty list is
        // still indexed up to REWARD_ICON, so it needs all twelve entries.
        Debug.Log("RaidQuestListObject imageList:" + imageList.Count);
        if (imageList.Count <= 0)
        {
            return false;
        }

        _raidIndex = questIndex;
        // The index must be valid for UserData.trnRaidList; every later step reads this cached
        // entry.
        _trnRaid = UserData.trnRaidList[_raidIndex];

        //子オブジェクト
        GameObject bg = gameObject.transform.FindChild("RaidQuestListObjectBg").gameObject;
        GameObject name = gameObject.transform.FindChild("RaidQuestListObjectName").gameObject;
        GameObject raidIcon = gameObject.transform.FindChild("RaidQuestListObjectRaidIcon").gameObject;
        GameObject settledIcon = gameObject.transform.FindChild("RaidQuestListObjectSettledIcon").gameObject;
        GameObject newIcon = gameObject.transform.FindChild("RaidQuestListObjectNewIcon").gameObject;
        GameObject time = gameObject.transform.FindChild("RaidQuestListObjectTime").gameObject;
        GameObject meterLeft = gameObject.transform.FindChild("RaidQuestListObjectMeterLeft").gameObject;
        // The center and right gauge pieces are children of the left piece. Hiding or scaling the
        // left piece therefore also hides or squeezes them, and their positions below are relative
        // to it.
        GameObject meterCenter = gameObject.transform.FindChild("RaidQuestListObjectMeterLeft/RaidQuestListObjectMeterCenter").gameObject;
        GameObject meterRight = gameObject.transform.FindChild("RaidQuestListObjectMeterLeft/RaidQuestListObjectMeterRight").gameObject;
        GameObject level = gameObject.transform.FindChild("RaidQuestListObjectLevel").gameObject;
        
        //背景
        int mapId = _trnRaid.mstMapId;
        int areaId = _trnRaid.mstAreaId;
        int questId = _trnRaid.mstQuestId;
        // Quest master data is nested by map, area and quest id. The RaidType read here picks the
        // background and is kept for the popup.
        _raidType = MasterData.mstQuest[mapId][areaId][questId].RaidType;

        // Raid type 0 takes a panel chosen by the raid's difficulty value; every other type uses
        // panel number 4.
        if (_raidType == 0)
        {
            bg.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.RAID_PANEL, _trnRaid.difficulty, true);
        }
        else
        {
            bg.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.RAID_PANEL, 4, true);
        }
        
        //レイドアイコン
        raidIcon.GetComponent<UI2DSprite>().sprite2D = imageList[(int)INIT_IMAGE_LIST_ID.RAID_ICON];
        // The icon component receives the raid id here and, further down, its reward state through
        // setReward.
        raidIcon.GetComponent<RaidQuestListRaidIcon>().setRaidId(_trnRaid.raidId);

        //終了アイコン
        settledIcon.GetComponent<UI2DSprite>().sprite2D = imageList[(int)INIT_IMAGE_LIST_ID.SETTLED_ICON];

        //新着アイコン
        newIcon.GetComponent<UI2DSprite>().sprite2D = imageList[(int)INIT_IMAGE_LIST_ID.NEW_ICON];
        // The new icon is always hidden by init.
        newIcon.SetActive(false);

        //メーター
        meterLeft.GetComponent<UI2DSprite>().sprite2D = imageList[(int)INIT_IMAGE_LIST_ID.METER_LEFT];
        meterCenter.GetComponent<UI2DSprite>().sprite2D = imageList[(int)INIT_IMAGE_LIST_ID.METER_CENTER];
        meterRight.GetComponent<UI2DSprite>().sprite2D = imageList[(int)INIT_IMAGE_LIST_ID.METER_RIGHT];
        
        //ボス名
        name.GetComponent<UILabel>().text = _trnRaid.discoveryUserName;

        // 残り時間表示
        bool isEnd = drawTimeString(_trnRaid.timeLimit);
        // drawTimeString runs once with the deadline before m_time is set, so the label and the
        // isEnd result are ready in this frame. From then on, Update keeps the label current
        // through m_time.
        m_time = _trnRaid.timeLimit;

        //ボスのレベル
        int lv = _trnRaid.bossLv;
        level.GetComponent<UILabel>().text = lv.ToString();
        Debug.Log("ボスのレベルは：" + lv);

        //討伐結果
        bool revivalFlg = false;
        // A finished raid counts as ended even with time left, and only this case picks the
        // cleared sprite below. A raid whose time ran out without the flag gets the not-cleared
        // sprite.
        if (_trnRaid.finishedFlg == 1)
        {
            revivalFlg = true;
            isEnd = true;
        }

        if (isEnd)
        {
            //終了アイコン表示
            time.GetComponent<UILabel>().text = "00:00";
            // Ended rows show "00:00" in grey, 161/255 (about 0.63) on each color channel.
            time.GetComponent<UILabel>().color = new Color(getColorFloat(161), getColorFloat(161), getColorFloat(161), 1.0f);

            if (revivalFlg)
            {
                settledIcon.GetComponent<UI2DSprite>().sprite2D = imageList[(int)INIT_IMAGE_LIST_ID.CLEAR];
                // The settled icon is resized to the chosen sprite's pixel rect, so the cleared
                // and not-cleared images each keep their own size.
                settledIcon.GetComponent<UI2DSprite>().width = (int)imageList[(int)INIT_IMAGE_LIST_ID.CLEAR].rect.width;
                settledIcon.GetComponent<UI2DSprite>().height = (int)imageList[(int)INIT_IMAGE_LIST_ID.CLEAR].rect.height;
            }
            else
            {
                settledIcon.GetComponent<UI2DSprite>().sprite2D = imageList[(int)INIT_IMAGE_LIST_ID.NOT_CLEAR];
                settledIcon.GetComponent<UI2DSprite>().width = (int)imageList[(int)INIT_IMAGE_LIST_ID.NOT_CLEAR].rect.width;
                settledIcon.GetComponent<UI2DSprite>().height = (int)imageList[(int)INIT_IMAGE_LIST_ID.NOT_CLEAR].rect.height;
            }
            // The settled icon is shown only for ended raids. For running raids it is hidden only
            // when joinType is 1 and otherwise keeps the active state it already has.
            settledIcon.SetActive(true);

            //報酬申請アイコン
            if (_trnRaid.rewardStatus != 0)
            {
                // Any nonzero rewardStatus swaps in the reward sprite. Status 1 also raises the
                // marker with setReward(true); other values lower it. checkIcon writes 2 once a
                // reward has been taken.
                raidIcon.GetComponent<UI2DSprite>().sprite2D = imageList[(int)INIT_IMAGE_LIST_ID.REWARD_ICON];
                if (_trnRaid.rewardStatus == 1)
                {
                    raidIcon.GetComponent<RaidQuestListRaidIcon>().setReward(true);
                }
                else
                {
                    raidIcon.GetComponent<RaidQuestListRaidIcon>().setReward(false);
                }
            }
            else
            {
                raidIcon.GetComponent<RaidQuestListRaidIcon>().setReward(false);
            }
        }
        else
        {
            //終了アイコン非表示
            if (_trnRaid.joinType == 1)
            {
                //終了レイド参加した
                settledIcon.SetActive(false);
            }
        }

        // hp
        float currentHp = (float)_trnRaid.currentHp;
        float maxHp = (float)_trnRaid.maxHp;
        float maxwidth = 172.0f;
        float rate = currentHp / maxHp;
        // The gauge is 172 wide at full HP and scales by currentHp/maxHp, truncated to an int.
        int hpWidth = (int)(maxwidth * rate);

        // At zero HP the left piece is hidden, and with it the center and right pieces under it.
        if (currentHp == 0.0f) meterLeft.SetActive(false);
        // Below 12 pixels the center piece is dropped, the right cap sits at x 6, and the left
        // piece is squeezed by hpWidth/12. For example, hpWidth 6 gives a horizontal scale of 0.5.
        if (12 > hpWidth)
        {
            meterCenter.SetActive(false);
            meterRight.transform.localPosition = new Vector3(6.0f, 0f, 0f);
            rate = hpWidth / 12.0f;
            Debug.Log("rate:" + rate);
            meterLeft.transform.localScale = new Vector3(rate, 1.0f, 1.0f);
        }
        else
        {
            // Rounding an odd width up keeps centerLen even, so the integer halving of centerLen +
            // 6 below loses nothing.
            if (0 != hpWidth % 2)
            {
                hpWidth++;
            }
            int centerLen = hpWidth - 12;
            meterCenter.GetComponent<UI2DSprite>().width = centerLen;
            Vector3 pos = meterCenter.transform.localPosition;
            // Example: 50 of 100 HP gives hpWidth 86, centerLen 74, the center piece at x 40 and
            // the right cap at x 80.
            meterCenter.transform.localPosition = new Vector3((centerLen + 6) / 2, pos.y, pos.z);
            meterRight.transform.localPosition = new Vector3(centerLen + 6, pos.y, pos.z);
        }

        // Once the list is non-empty, init always reports success.
        return true;
    }

    //レイドクエスト終了コンテンツ初期化
    public bool initEndContent(int questIndex, Sprite[] map_que_icon_obj)
    {
        _raidIndex = questIndex;
        // The entry is cached as in init. Sprites here come from master data, resource paths and
        // the passed array rather than an enum-ordered list.
        _trnRaid = UserData.trnRaidList[_raidIndex];

        //子オブジェクト
        GameObject bg = gameObject.transform.FindChild("RaidQuestListObjectBg").gameObject;
        GameObject name = gameObject.transform.FindChild("RaidQuestListObjectName").gameObject;
        GameObject raidIcon = gameObject.transform.FindChild("RaidQuestListObjectRaidIcon").gameObject;
        GameObject settledIcon = gameObject.transform.FindChild("RaidQuestListObjectSettledIcon").gameObject;
        GameObject newIcon = gameObject.transform.FindChild("RaidQuestListObjectNewIcon").gameObject;
        GameObject time = gameObject.transform.FindChild("RaidQuestListObjectTime").gameObject;
        GameObject meterLeft = gameObject.transform.FindChild("RaidQuestListObjectMeterLeft").gameObject;
        GameObject meterCenter = gameObject.transform.FindChild("RaidQuestListObjectMeterLeft/RaidQuestListObjectMeterCenter").gameObject;
        GameObject meterRight = gameObject.transform.FindChild("RaidQuestListObjectMeterLeft/RaidQuestListObjectMeterRight").gameObject;
        GameObject level = gameObject.transform.FindChild("RaidQuestListObjectLevel").gameObject;

        //背景
        int mapId = _trnRaid.mstMapId;
        int areaId = _trnRaid.mstAreaId;
        int questId = _trnRaid.mstQuestId;
        _raidType = MasterData.mstQuest[mapId][areaId][questId].RaidType;
        int linkSymbolId = MasterData.mstQuest[mapId][areaId][questId].LinkSymbolId;
        int setType = MasterData.mstQuest[mapId][areaId][questId].RaidDetailType;

        // The background path embeds the quest's RaidDetailType, formatted with no decimals.
        bg.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(string.Format("quest/endcontent/quest_panel_{0:0}.png", setType));

        //シンボルアイコン
        switch (MasterData.mstQuestSymbol[mapId][areaId][linkSymbolId].Type)
        {
            // The symbol type picks the icon. COMMON always uses map icon 1, RANKING and EVENT use
            // the symbol's IconId, and SP looks in the passed array and fixes the size at 102 by
            // 144. Any other type leaves the icon's sprite as it was.
            case MstQuestSymbol.SYMBOL_TYPE.COMMON://共通
                raidIcon.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, 1, true);
                break;
            case MstQuestSymbol.SYMBOL_TYPE.RANKING:
                raidIcon.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, MasterData.mstQuestSymbol[mapId][areaId][linkSymbolId].IconId, true);
                break;
            case MstQuestSymbol.SYMBOL_TYPE.SP://スペシャル
                string iconName = "map_que_icon" + MasterData.mstQuestSymbol[mapId][areaId][linkSymbolId].IconId.ToString();
                // Array.Find returns null when no sprite carries that name, which leaves the icon
                // without a sprite.
                raidIcon.GetComponent<UI2DSprite>().sprite2D = Array.Find<Sprite>(map_que_icon_obj, sprite => sprite.name.Equals(iconName));
                raidIcon.GetComponent<UI2DSprite>().width = 102;
                raidIcon.GetComponent<UI2DSprite>().height = 144;
                break;
            case MstQuestSymbol.SYMBOL_TYPE.EVENT://イベント
                raidIcon.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.MAP_ICON, MasterData.mstQuestSymbol[mapId][areaId][linkSymbolId].IconId, true);
                break;
        }
        // The RaidQuestListRaidIcon component is removed from these rows. Unity's Destroy takes
        // effect at the end of the frame, not immediately.
        GameObject.Destroy(raidIcon.GetComponent<RaidQuestListRaidIcon>());

        //新着アイコン
        newIcon.SetActive(false);

        //メーター
        meterLeft.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("QuestSelectScene/Raid/Object/raid_hp_gauge_1");
        meterCenter.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("QuestSelectScene/Raid/Object/raid_hp_gauge_2");
        meterRight.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("QuestSelectScene/Raid/Object/raid_hp_gauge_3");

        //ボス名
        name.GetComponent<UILabel>().text = MasterData.mstQuest[mapId][areaId][questId].Name;
        // The label shows the quest's master name instead of the discoverer's name, left-aligned,
        // 240 wide, at a fixed local position.
        name.GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
        name.GetComponent<UILabel>().width = 240;
        name.transform.localPosition = new Vector3(-98.0f, 32.0f, 0.0f);

        // 残り時間表示
        bool isEnd = drawTimeString(_trnRaid.timeLimit);
        // As in init, the label is drawn first and m_time is then set for Update.
        m_time = _trnRaid.timeLimit;

        //ボスのレベル
        int lv = _trnRaid.bossLv;
        level.GetComponent<UILabel>().text = lv.ToString();
        Debug.Log("ボスのレベルは：" + lv);

        //討伐結果
        if (_trnRaid.finishedFlg == 1)
        {
            // An ended raid here only gets "00:00" text. It gets no grey color, no settled sprite
            // and no reward icon handling.
            isEnd = true;
        }

        if (isEnd)
        {
            //終了アイコン表示
            time.GetComponent<UILabel>().text = "00:00";
        }
        else
        {
            //終了アイコン非表示
            if (_trnRaid.joinType == 1)
            {
                //終了レイド参加した
                settledIcon.SetActive(false);
            }
        }

        // hp
        float currentHp = (float)_trnRaid.currentHp;
        float maxHp = (float)_trnRaid.maxHp;
        float maxwidth = 172.0f;
        float rate = currentHp / maxHp;
        int hpWidth = (int)(maxwidth * rate);

        // The gauge layout follows the same rules and numbers as in init and drawHp.
        if (currentHp == 0.0f) meterLeft.SetActive(false);
        if (12 > hpWidth)
        {
            meterCenter.SetActive(false);
            meterRight.transform.localPosition = new Vector3(6.0f, 0f, 0f);
            rate = hpWidth / 12.0f;
            Debug.Log("rate:" + rate);
            meterLeft.transform.localScale = new Vector3(rate, 1.0f, 1.0f);
        }
        else
        {
            if (0 != hpWidth % 2)
            {
                hpWidth++;
            }
            int centerLen = hpWidth - 12;
            meterCenter.GetComponent<UI2DSprite>().width = centerLen;
            Vector3 pos = meterCenter.transform.localPosition;
            meterCenter.transform.localPosition = new Vector3((centerLen + 6) / 2, pos.y, pos.z);
            meterRight.transform.localPosition = new Vector3(centerLen + 6, pos.y, pos.z);
        }

        return true;
    }

    /// <summary>
    /// Stores the resting position and starts a slide of moveTime seconds. With the default 0, the
    /// row snaps to the position at once through updatePositon.
    /// </summary>
    public void setPostion(Vector2 postion, float moveTime=0.0f)
    {
        _postion = postion;
        _moveTime = moveTime;
        updatePositon();
    }

    private void updatePositon()
    {
        // The clamp keeps a negative leftover from the last Update step from producing a negative
        // time.
        _moveTime = Math.Max(0f, _moveTime);
        // The offset to the right is 7000 times the square of the time left, capped at 640. With
        // 0.2 s left it is 280, with 0.1 s it is 70, and above about 0.302 s it stays at 640. The
        // row waits off to the side, eases in, and stops exactly at _postion when the time reaches
        // 0.
        var dragX = Math.Max(0f, (Math.Min(640, (_moveTime * _moveTime) * 7000f)));
        gameObject.transform.localPosition = new Vector3(_postion.x + dragX, _postion.y, 0f);
    }

     /// <summary>
     /// The lockout check runs before isDown is looked at, so both the press and the release take
     /// part in it. A release that arrives within TAP_COUNT frames of its press is dropped, and no
     /// tap action runs.
     /// </summary>
     void OnPress(bool isDown)
    {
        if (0 < _onPressCounter) {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown) {
            // Each new press rearms the tap, undoing a drag-out or a handled tap from before.
            _isDragOut = false;
        }
        else
        {
            // Only a release without a drag-out counts as a tap. Setting _isDragOut right away
            // keeps further releases from acting until the next press.
            if (!_isDragOut) {

                SoundSwitchManager.playSE(SoundManager.SE.DONE);

                _isDragOut = true;

                //共通レイドダイアログ

                // 現在時刻と残り時間で参加わかるように
                long nowTime = getNowTime();
                // Time left uses the same epoch clock as the countdown. Here zero already counts
                // as ended, while drawTimeString needs a negative value.
                long leftTime = _trnRaid.timeLimit - nowTime;

                bool raidPopup = true;

                // 詳細内容を取得
                var mapId = UserData.trnRaidList[_raidIndex].mstMapId;
                var areaId = UserData.trnRaidList[_raidIndex].mstAreaId;
                var questId = UserData.trnRaidList[_raidIndex].mstQuestId;
                // For a raid that is still running, RaidDetailType decides between refreshing over
                // the network first (0) and opening the popup straight away (any other value).
                int raidDetailType = MasterData.mstQuest[mapId][areaId][questId].RaidDetailType;
                // 終了レイドかどうか
                if (0 >= leftTime || _trnRaid.finishedFlg == 1)
                {
                    //全体チャットを終了にできるように
                    RaidPopupTryButton.missionIsFinished(true);
                    
                    //報酬が残っているとき
                    if (_trnRaid.rewardStatus == 1)
                    {
                        //報酬を受け取る
                        raidRewardCount = 0;

                        //WWW通信

                        var wwwClient = new WWWClient(this);

                        // POSTするデータを登録
                        wwwClient.AddData("raid_id", _trnRaid.raidId.ToString());

                        // 通信成功時の処理
                        wwwClient.OnSuccess += delegate ()
                        {
                            // A response with no reward entries ends with a notice dialog and
                            // skips all the updates below.
                            if (0 == ConnectData.raidRewardList.Count)
                            {
                                CommonDialog.OpenFromText("受取アイテムがありません", "OK", null);
                            }
                            else
                            {
                                GameObject eventInfo = GameObject.Find("UI Root/Map/Event");
                                if (null != eventInfo)
                                {
                                    int itemId = 0;
                                    // Each pass overwrites itemId, so the CountMstItemId of the
                                    // last MstEvent in enumeration order is the one used.
                                    foreach (MstEvent mstEvent in MasterData.mstEvent.Values)
                                    {
                                        itemId = mstEvent.CountMstItemId;
                                    }
                                    if (0 < itemId)
                                    {
                                        int itemCount = 0;
                                        if (UserData.trnUserItem.ContainsKey(itemId))
                                        {
                                            // The count shown is 0 when the user holds none of
                                            // that item.
                                            itemCount = UserData.trnUserItem[itemId].count;
                                        }
                                        Sprite sprite = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, itemId, true);
                                        eventInfo.transform.FindChild("item").GetComponent<UI2DSprite>().sprite2D = sprite;
                                        eventInfo.transform.FindChild("num").GetComponent<UILabel>().text = itemCount.ToString();
                                    }
                                }
                                // Starts the chain of reward dialogs, then asks the map's
                                // QuestSelectControl to recheck raids. It also lowers this raid's
                                // marker, and the panel marker if no pending rewards remain.
                                checkRaidRewardList();
                                GameObject mapObjects = GameObject.Find("UI Root/Map/Objects").gameObject;
                                mapObjects.GetComponent<QuestSelectControl>().checkRaidQuest();

                                checkIcon(_trnRaid.raidId);
                                checkIcon(0);
                            }
                        };

                        // エラー時の処理
                        wwwClient.OnError += delegate (Error error)
                        {
                        };

                        // 一般的なエラー時の処理
                        wwwClient.OnNormalError += delegate (NormalError normalError)
                        {
                            CommonDialog.OpenFromText(normalError.ErrorMessage, "BACK", null);
                        };

                        // ここから通信開始
                        wwwClient.postConnect(GameSettings.ApiType.RaidReward, true);

                        // Claiming rewards replaces the popup for this tap.
                        raidPopup = false;
                    }
                    
                    if (raidPopup)
                    {
                        //ポップアップ
                        GameObject popup = GameObject.Find("UI Root").transform.FindChild("Popup").gameObject;
                        // Popup is reached through its parent's transform because GameObject.Find
                        // only returns active objects. It is activated before its
                        // AreaMapPopupControl is fetched by path.
                        popup.SetActive(true);

                        AreaMapPopupControl areaMapPopupControl = GameObject.Find("UI Root/Popup").GetComponent<AreaMapPopupControl>();

                        areaMapPopupControl.showPopup(UserData.trnRaidList[_raidIndex].mstQuestId, UserData.trnRaidList[_raidIndex].raidId);

                        // レイドの詳細
                        RaidPopupTryButton.setRaidType(_raidType);
                    }
                }
                else if(raidDetailType == 0)
                {
                    //全体チャットを終了にできるように
                    RaidPopupTryButton.missionIsFinished(false);
                    // Both popup classes are told the mission is still running before the info
                    // request goes out.
                    RaidPopup.missionIsFinished(false);

                    //WWW通信

                    var wwwClient = new WWWClient(this);

                    // 通信成功時の処理
                    wwwClient.OnSuccess += delegate ()
                    {
                        // AreaMapPopupControl.selectRaidId is static. drawHp runs once per list
                        // entry with that raid id, and it redraws this row's gauge from _trnRaid.
                        int raidId = AreaMapPopupControl.selectRaidId;

                        if (0 != raidId)
                        {
                            for (int i = 0; i < UserData.trnRaidList.Count; i++)
                            {
                                if (UserData.trnRaidList[i].raidId == raidId)
                                {
                                    //HP表示
                                    drawHp();
                                }
                            }
                        }

                        // raidPopup is never cleared on this path, so each successful refresh
                        // opens the popup.
                        if (raidPopup)
                        {
                            //ポップアップ
                            GameObject popup = GameObject.Find("UI Root").transform.FindChild("Popup").gameObject;
                            popup.SetActive(true);

                            AreaMapPopupControl areaMapPopupControl = GameObject.Find("UI Root/Popup").GetComponent<AreaMapPopupControl>();

                            areaMapPopupControl.showPopup(UserData.trnRaidList[_raidIndex].mstQuestId, UserData.trnRaidList[_raidIndex].raidId);

                            // レイドの詳細
                            RaidPopupTryButton.setRaidType(_raidType);
                        }
                    };

                    // エラー時の処理
                    wwwClient.OnError += delegate (Error error)
                    {
                    };

                    // 一般的なエラー時の処理
                    wwwClient.OnNormalError += delegate (NormalError normalError)
                    {
                        CommonDialog.OpenFromText(normalError.ErrorMessage, "BACK", null);
                    };

                    // POSTするデータを登録
                    wwwClient.AddData("raid_id", _trnRaid.raidId.ToString());
                    // ここから通信開始
                    wwwClient.postConnect(GameSettings.ApiType.RaidInfo, true);
                }
                else
                {
                    //全体チャットを終了にできるように
                    RaidPopupTryButton.missionIsFinished(false);

                    //ポップアップ
                    GameObject popup = GameObject.Find("UI Root").transform.FindChild("Popup").gameObject;
                    // No server request is made on this path.
                    popup.SetActive(true);

                    AreaMapPopupControl areaMapPopupControl = GameObject.Find("UI Root/Popup").GetComponent<AreaMapPopupControl>();

                    areaMapPopupControl.showPopup(UserData.trnRaidList[_raidIndex].mstQuestId, UserData.trnRaidList[_raidIndex].raidId);

                    // レイドの詳細
                    RaidPopupTryButton.setRaidType(_raidType);
                }
            }
        }
    }
        
    void OnDragOut() {
        // This callback is raised when the pointer leaves the row while pressed, so the following
        // release is not treated as a tap.
        _isDragOut = true;
    }

    //現在時刻取得（エポック秒）
    private long getNowTime()
    {
        //NowTime
        DateTime time = DateTime.Now;
        // Converting to UTC before subtracting the 1970 start gives Unix epoch seconds. The cast
        // drops fractional seconds.
        time = time.ToUniversalTime();
        DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long nowTime = (long)(time - start).TotalSeconds; //epoch秒		
        return nowTime;
    }

    // テキスト表示
    private bool drawTimeString(long time)
    {
        // 表示用の文字列
        string timeString = "";

        // 時間
        long nowTime = getNowTime();
        // Both time and nowTime are epoch seconds, so leftTime is in seconds.
        long leftTime = time - nowTime;

        bool isEnd = false;

        //残り10分未満か
        bool revivalFlg = false;

        // Only a strictly negative value ends the countdown here. Exactly 0 seconds falls through
        // to formatting, which gives "00:00" with isEnd false.
        if (0 > leftTime || _trnRaid.finishedFlg == 1)
        {
            // 時間終了
            timeString = "00:00";
            isEnd = true;
        }
        else
        {
            // Minutes are not folded into hours: 605 s gives "10:05", 125 s gives "02:05", and
            // 7200 s gives "120:00".
            long m = (leftTime) / 60;
            long s = (leftTime) % 60;
            if (10 > m)
            {
                timeString += "0";
                // revivalFlg marks less than ten minutes left.
                revivalFlg = true;
            }
            timeString += m;
            timeString += ":";
            if (10 > s)
            {
                timeString += "0";
            }
            timeString += s;
        }

        // 文字列に変更が発生していたら更新
        if (m_drawTime != timeString)
        {
            // The label and cache are only written when the text differs, which avoids a UILabel
            // update on every frame.
            m_drawTime = timeString;
            GameObject text = gameObject.transform.FindChild("RaidQuestListObjectTime").gameObject;
            text.GetComponent<UILabel>().text = timeString;

            //テキストカラー
            if (revivalFlg)
            {
                // The color (255, 74, 0)/255 is applied only when the text changes with under ten
                // minutes left. No branch here sets the color back.
                text.GetComponent<UILabel>().color = new Color(1.0f, 74.0f / 255.0f, 0f, 1.0f);
            }
        }
        // isEnd is true only for a negative remaining time or a finished raid.
        return isEnd;
    }

    private float getColorFloat(int color)
    {
        // Maps a 0–255 channel to Unity's 0–1 range; for example, 161 gives about 0.631.
        return ((float)color / 255.0f);
    }

    /// <summary>
    /// Shows one dialog per call. It takes the first reward entry from the cursor on that has not
    /// been drawn yet, adds every later undrawn entry with the same raidId, and marks them drawn.
    /// The dialog's OK button calls it again, so the dialogs chain until the list runs out.
    /// Example: A(raid 5), B(raid 7), C(raid 5) gives one dialog for A and C, then one for B, and
    /// then it stops.
    /// </summary>
    private void checkRaidRewardList()
    {
        if (raidRewardCount < ConnectData.raidRewardList.Count)
        {
            Action o = delegate ()
            {
                // After each dialog is closed, the next dialog is shown and the panel's reward
                // marker is rechecked.
                checkRaidRewardList();
                checkIcon(0);
            };

            string t = "";

            //ポップアップ
            RaidRewardList rewardList = ConnectData.raidRewardList[raidRewardCount];
            // The cursor advances before the drawn check, so an entry already shown is passed
            // over.
            raidRewardCount++;

            if (rewardList.drawFlg)
            {
                //次の報酬
                for (int i = raidRewardCount; i < ConnectData.raidRewardList.Count; i++)
                {
                    if (true != ConnectData.raidRewardList[i].drawFlg)
                    {
                        // The cursor stays on the undrawn entry that was found. It is marked drawn
                        // below, and the next call steps past it.
                        rewardList = ConnectData.raidRewardList[i];
                        break;
                    }
                    else
                    {
                        raidRewardCount++;
                    }
                }
                // When every remaining entry is already drawn, the chain ends without a dialog.
                if (raidRewardCount >= ConnectData.raidRewardList.Count)
                {
                    //全て受取済み
                    return;
                }
            }
            rewardList.drawFlg = true;
            int raidId = rewardList.raidId;
            // This raid's row marker is lowered as soon as its reward is displayed.
            checkIcon(raidId);

            TrnRaidList rewardTrnRaidList = null;
            for (int i = 0; i < UserData.trnRaidList.Count; i++)
            {
                if (raidId == UserData.trnRaidList[i].raidId)
                {
                    // Finds the raid by id for the discoverer name, boss name and level in the
                    // heading.
                    rewardTrnRaidList = UserData.trnRaidList[i];
                    break;
                }
            }

            t = rewardTrnRaidList.discoveryUserName + "さんのレイドクエスト\n";
            t += rewardTrnRaidList.bossName + "(" + rewardTrnRaidList.bossLv +")の討伐報酬です。\n";

            string unit = string.Empty;
            string name = "";
            switch (rewardList.type)
            {
                // Type 1 is a character name, 2 a fixed coin name with item 2's unit, 3 an item
                // name and unit, and 4 an accessory with a fixed counter unit. Any other type
                // leaves name and unit empty.
                case 1:
                    name = MasterData.mstCharacter[rewardList.typeValue].Name;
                    break;
                case 2:
                    name = "ジャバリコイン";
                    unit = MasterData.mstItem[2].unit;
                    break;
                case 3:
                    name = MasterData.mstItem[rewardList.typeValue].Name;
                    unit = MasterData.mstItem[rewardList.typeValue].unit;
                    break;
                case 4:
                    name = MasterData.mstAccessory[rewardList.typeValue].Name;
                    unit = "個";
                    break;
                default:
                    break;
            }
            // raidRewardType 2 gives one line wrapped in [ffff00]…[-] label color markup. Other
            // types give a plain amount line, plus a highlighted bonus line when addAmount is
            // positive.
            if(rewardList.raidRewardType == 2)
            {
                t += "[ffff00]発見者報酬「" + name + "」を";
                t += rewardList.amount + unit + "獲得！[-]";
                t += "\n";
            }
            else
            {
                t += name + rewardList.amount + unit;
                t += "\n";
                if (0 < rewardList.addAmount)
                {
                    t += "[ffff00]特効効果により+" + rewardList.addAmount + unit + "獲得！[-]";
                    t += "\n";
                }
            }

            //獲得報酬を確認
            Debug.Log("raidID:" + raidId);

            // Later undrawn entries for the same raid are added to this dialog, so each raid's
            // rewards are shown together.
            for (int i = raidRewardCount; i < ConnectData.raidRewardList.Count; i++)
            {
                Debug.Log("raidRewardList[i].raidId:" + ConnectData.raidRewardList[i].raidId);

                if (raidId == ConnectData.raidRewardList[i].raidId && !ConnectData.raidRewardList[i].drawFlg)
                {
                    name = string.Empty;
                    unit = string.Empty;

                    switch (ConnectData.raidRewardList[i].type)
                    {
                        case 1:
                            name = MasterData.mstCharacter[ConnectData.raidRewardList[i].typeValue].Name;
                            break;
                        case 2:
                            name = "ジャバリコイン";
                            unit = MasterData.mstItem[2].unit;
                            break;
                        case 3:
                            name = MasterData.mstItem[ConnectData.raidRewardList[i].typeValue].Name;
                            unit = MasterData.mstItem[ConnectData.raidRewardList[i].typeValue].unit;
                            break;
                        case 4:
                            name = MasterData.mstAccessory[ConnectData.raidRewardList[i].typeValue].Name;
                            unit = "個";
                            break;
                        default:
                            break;
                    }
                    if (ConnectData.raidRewardList[i].raidRewardType == 2)
                    {
                        t += "[ffff00]発見者報酬「" + name + "」を";
                        t += ConnectData.raidRewardList[i].amount + unit + "獲得！[-]";
                        t += "\n";
                    }
                    else
                    {
                        t += name + ConnectData.raidRewardList[i].amount + unit;
                        t += "\n";
                        if (0 < ConnectData.raidRewardList[i].addAmount)
                        {
                            t += "[ffff00]特効効果により+" + ConnectData.raidRewardList[i].addAmount + unit + "獲得！[-]";
                            t += "\n";
                        }
                    }

                    // Entries merged here are marked drawn, so the cursor skips them in later
                    // calls.
                    ConnectData.raidRewardList[i].drawFlg = true;
                }
            }
            // The callback o runs when OK is pressed and continues the chain.
            CommonDialog.OpenFromTextLarge(t, "OK", o);
        }
    }

    public void checkIcon(int raidID)
    {
        // With 0, the RaidReward panel marker is lowered only when no raid in the list still has
        // rewardStatus 1.
        if(0 == raidID)
        {
            //すべての報酬が受け取り済みか確認
            bool result = false;
            for (int i = 0; i < UserData.trnRaidList.Count; i++)
            {
                if(UserData.trnRaidList[i].rewardStatus == 1)
                {
                    result = true;
                    break;
                }
            }
            if(!result)
            {
                //すべて受け取りしたので箱をおろす
                GameObject rewardObj = GameObject.Find("UI Root/Panels/RaidReward");
                rewardObj.GetComponent<RaidQuestListRaidIcon>().setReward(false);
            }
        }
        else
        {
            for (int i = 0; i < UserData.trnRaidList.Count; i++)
            {
                if (raidID == UserData.trnRaidList[i].raidId)
                {
                    //RaidQuestListObjectRaidIcon ⇒箱をおろす
                    GameObject scrollView = GameObject.Find("UI Root/Panels/ScrollView");
                    // The entry is marked as received (2) before the row's marker is lowered, so a
                    // later checkIcon(0) no longer counts it.
                    UserData.trnRaidList[i].rewardStatus = 2;

                    // Rows under the ScrollView are looked up by a child named with the raid id,
                    // so each row object must carry its raid id as its name.
                    GameObject raidIcon = scrollView.transform.FindChild(UserData.trnRaidList[i].raidId.ToString() + "/RaidQuestListObjectRaidIcon").gameObject;
                    raidIcon.GetComponent<RaidQuestListRaidIcon>().setReward(false);
                    // Only the first raid with a matching id is updated.
                    break;
                }
            }            
        }
    }

    public void drawHp()
    {
        // Redraws only the HP gauge, using the same layout rules as init, from the current values
        // in _trnRaid.
        GameObject meterLeft = gameObject.transform.FindChild("RaidQuestListObjectMeterLeft").gameObject;
        GameObject meterCenter = gameObject.transform.FindChild("RaidQuestListObjectMeterLeft/RaidQuestListObjectMeterCenter").gameObject;
        GameObject meterRight = gameObject.transform.FindChild("RaidQuestListObjectMeterLeft/RaidQuestListObjectMeterRight").gameObject;

        // hp
        float currentHp = (float)_trnRaid.currentHp;
        float maxHp = (float)_trnRaid.maxHp;
        float maxwidth = 172.0f;
        float rate = currentHp / maxHp;
        // For example, 10 of 100 HP gives hpWidth 17. That is at least 12, so it becomes 18 and
        // gives centerLen 6, the center piece at x 6 and the right cap at x 12.
        int hpWidth = (int)(maxwidth * rate);

        if (currentHp == 0.0f) meterLeft.SetActive(false);
        if (12 > hpWidth)
        {
            meterCenter.SetActive(false);
            meterRight.transform.localPosition = new Vector3(6.0f, 0f, 0f);
            rate = hpWidth / 12.0f;
            Debug.Log("rate:" + rate);
            meterLeft.transform.localScale = new Vector3(rate, 1.0f, 1.0f);
        }
        else
        {
            if (0 != hpWidth % 2)
            {
                hpWidth++;
            }
            int centerLen = hpWidth - 12;
            meterCenter.GetComponent<UI2DSprite>().width = centerLen;
            Vector3 pos = meterCenter.transform.localPosition;
            meterCenter.transform.localPosition = new Vector3((centerLen + 6) / 2, pos.y, pos.z);
            meterRight.transform.localPosition = new Vector3(centerLen + 6, pos.y, pos.z);
        }
    }
}
