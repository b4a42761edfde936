/*
 * Builds the scout (gacha) result screen: one panel per character won, then a chain of
 * confirmation dialogs, then an optional "again" button. Start sorts the character rewards into
 * panels that were kept and panels that were converted to other rewards. It fills the static
 * _generateList and CharacterStatusSlideControl._slideList in the same order as _charaManager, so
 * panel index i always maps to list entry i. checkLimitBreak and checkStockExp then walk the
 * limit-break and overflow entries one dialog at a time, and each dialog's OK callback opens the
 * next. changePanelInfo redraws every panel for the chosen info mode, and getCharacterId maps a
 * clicked panel back to its user character key.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// MonoBehaviour that drives the result screen; everything is set up once in Start from the state
/// left in ScoutSceneManager.gachaExec.
/// </summary>
public class ScoutResultManager : MonoBehaviour {

    //1：キャラクター 2:ゴールド 3:ゲーム内通貨 4:ストックEXP 5:ジャパリコイン 6:アイテム 7:アクセサリ
    public enum PresentItemType : int
    {
        /// <summary>
        /// Numbered to match the Type field of gacha reward entries; only Character is compared in
        /// this class.
        /// </summary>
        Character   = 1,
        Gold        = 2,
        Money       = 3,
        StokExp     = 4,
        Coin        = 5,
        Item        = 6,
        Accessory   = 7,
    }

    //キャラクターのにたいしてのデータ
    private const float NORMAL_CHARA_POS_X = -374f;
    /// <summary>
    /// Panels are laid out in one row starting at NORMAL_CHARA_POS_X and stepping SPACE to the
    /// right per index.
    /// </summary>
    private const float CHARA_POS_Y        = -19f;
    private const float SPACE = 151f;

    /// <summary>
    /// Prefab cloned once per result character under the ScrollView/Character object.
    /// </summary>
    public GameObject       _characterPanel;
    private PartyScrollBar _scrollBar;

    /// <summary>
    /// Master character ids that were limit-broken by this scout, split from a comma-separated
    /// string in Start.
    /// </summary>
    private string[]        _limitBreakIds;
    /// <summary>
    /// Entries of the form "mstId-count", read by showStockExpPopup for characters already at their
    /// limit-break cap.
    /// </summary>
    private string[]        _overIds;
    /// <summary>
    /// Sprites from the party status sheet; panel bases, frames and the black mask are picked from
    /// it by name.
    /// </summary>
    private Sprite[]        _partyStatusSprites;
    private Sprite[]        _partySprites;

    /// <summary>
    /// Panel instances, index-aligned with _generateList; hidden panels still take a slot so the
    /// indexes stay aligned.
    /// </summary>
    private List<GameObject>  _charaManager = new List<GameObject>();
    /// <summary>
    /// Static user character keys for each panel, as strings; an empty string marks a panel with no
    /// matching user character.
    /// </summary>
    public  static List<string> _generateList = new List<string>();
    public enum PresentTagType { None = 0, Character = 1, Item = 2, All = 3 }
    private PresentTagType    _tagType;

    /// <summary>
    /// Spine object loaded asynchronously in Start; it stays null until the load callback runs, and
    /// only if the again button sprite was found.
    /// </summary>
    public GameObject _limitBreak { get; private set; }
    /// <summary>
    /// BGM clip with id 20, also filled by an asynchronous callback, so callers may see null until
    /// it finishes.
    /// </summary>
    public AudioClip _audio { get; private set; }

    /// <summary>
    /// Runs once when the scene starts: reads the gacha result, builds the panels, starts the
    /// dialog chain and sets up the again button.
    /// </summary>
    void Start()
    {
        SetKiraScout.AnimeDataRelease();
        SetGoldScout.AnimeDataRelease();

        // Splitting an empty string gives a one-element array holding an empty string, so the
        // dialog loops must skip empty entries rather than rely on the array being empty.
        _limitBreakIds          = ScoutSceneManager.gachaExec.LimitBreakIds.Split(',');
        _overIds                = ScoutSceneManager.gachaExec.LimitBreakOverIds.Split(',');
        _partyStatusSprites     = Resources.LoadAll<Sprite>("PartyCommon/party_status_obj");
        _partySprites           = Resources.LoadAll<Sprite>("PartyCommon/party_obj");
        // The source strings are cleared once they are copied, so a later result screen does not
        // show these limit breaks again.
        ScoutSceneManager.gachaExec.LimitBreakIds        = string.Empty;
        ScoutSceneManager.gachaExec.LimitBreakOverIds    = string.Empty;

        _scrollBar = GameObject.Find("UI Root/ScrollBar/Bar").GetComponent<PartyScrollBar>();
        // The scroll bar stays hidden until every panel exists and its size can be set from the
        // final count.
        _scrollBar.transform.parent.gameObject.SetActive(false);

        var charaMstIdArr       = new List<int>();
        var charaMstNewIdArr    = new List<int>();
        var charaMstIdLBrekOvArr= new List<int>();
        // Each Character reward is sorted by its mstId. Ids in updateMstIdList go to the kept list
        // and all other ids go to the over-limit list, so every id lands in exactly one of those
        // two. NewFlg is checked separately and only decides whether the NEW icon is shown.
        for (var i = 0; i < ScoutSceneManager.gachaExec.rewardList.Count; i++)
        {
           
            if((int)ScoutResultManager.PresentItemType.Character == ScoutSceneManager.gachaExec.rewardList[i].Type)
            {
                //キャラ入手
                if(ScoutSceneManager.gachaExec.updateMstIdList.Contains(ScoutSceneManager.gachaExec.rewardList[i].TypeValue))
                {
                    // A duplicate pull of the same character yields one panel, because ids are
                    // added only once.
                    if (!charaMstIdArr.Contains(ScoutSceneManager.gachaExec.rewardList[i].TypeValue))
                    {
                        charaMstIdArr.Add(ScoutSceneManager.gachaExec.rewardList[i].TypeValue);
                    }
                    
                }

                if (1 == ScoutSceneManager.gachaExec.rewardList[i].NewFlg)
                {
                    if(!charaMstNewIdArr.Contains(ScoutSceneManager.gachaExec.rewardList[i].TypeValue))
                    {
                        charaMstNewIdArr.Add(ScoutSceneManager.gachaExec.rewardList[i].TypeValue);
                    }
                }

                //キャラ肯定を言われてたキャラが上限を超えているとき
                if (!ScoutSceneManager.gachaExec.updateMstIdList.Contains(ScoutSceneManager.gachaExec.rewardList[i].TypeValue))
                {
                    if (!charaMstIdLBrekOvArr.Contains(ScoutSceneManager.gachaExec.rewardList[i].TypeValue))
                    {
                        charaMstIdLBrekOvArr.Add(ScoutSceneManager.gachaExec.rewardList[i].TypeValue);
                    }
                }

               
            }
        }

        // Both lists are static and outlive this scene, so they are cleared before being refilled
        // in panel order.
        _generateList.Clear();
        CharacterStatusSlideControl._slideList.Clear();
        GameObject characterPanel = GameObject.Find("UI Root/ScrollView/Character");

        // Total number of panels. It sets the scroll bar range and, when above four, makes every
        // panel draggable.
        var generateNum = charaMstIdArr.Count + charaMstIdLBrekOvArr.Count;
        for (var i = 0; charaMstIdArr.Count > i; i++)
        {
            var chara = charaMstIdArr[i];
            var trnkey = string.Empty;
            // Finds the first user character whose mstId matches and takes its dictionary key as a
            // string; the key stays empty if none matches.
            foreach (DictionaryEntry charaData in (IDictionary)UserData.trnUserCharacter)
            {
                if (chara == ((TrnUserCharacter)charaData.Value).mstId)
                {
                    trnkey = charaData.Key.ToString();
                    break;
                }
            }

            // The key is added before the empty check so that the lists and _charaManager keep the
            // same length even for hidden panels.
            _generateList.Add(trnkey);
            CharacterStatusSlideControl._slideList.Add(trnkey);
            Debug.Log("trnKey:"+ trnkey);
            _charaManager.Add(NGUITools.AddChild(characterPanel, _characterPanel));
            // A panel with no owned character is left inactive and keeps its default name, so it
            // gets no position, name or images.
            if (string.Empty == trnkey)
            {
                _charaManager[i].SetActive(false);
                continue;
            }
            // Example: the panel at i = 3 sits at x = -374 + 3 * 151 = 79.
            _charaManager[i].transform.localPosition = new Vector3(NORMAL_CHARA_POS_X + i * SPACE, CHARA_POS_Y, 0f);
            // With more than four panels the row is wider than the view, so each panel forwards
            // drags to the scroll view.
            if (4 < generateNum)
            {
                _charaManager[i].AddComponent<UIDragScrollView>();
            }
            _charaManager[i].name          = "CharaPanel" + i.ToString() ;
            var charaName = MasterData.mstCharacter[chara].Name;
            _charaManager[i].transform.FindChild("NameLabel").GetComponent<UILabel>().text = charaName;
            // Also redraws the info labels of every panel built so far through changePanelInfo.
            setCharacterImage(_charaManager[i], chara);

            if(charaMstNewIdArr.Contains(chara))
            {
                _charaManager[i].transform.FindChild("NewIcon").gameObject.SetActive(true);
            }

        }

        for (var i = 0; charaMstIdLBrekOvArr.Count > i; i++)
        {
            // Over-limit panels continue the index after the kept ones. With 2 kept and i = 0, the
            // panel goes into slot 2 at x = -374 + 2 * 151 = -72.
            int index = charaMstIdArr.Count + i;
            var chara = charaMstIdLBrekOvArr[i];
            var trnkey = string.Empty;
            foreach (DictionaryEntry charaData in (IDictionary)UserData.trnUserCharacter)
            {
                if (chara == ((TrnUserCharacter)charaData.Value).mstId)
                {
                    trnkey = charaData.Key.ToString();
                    break;
                }
            }

            _generateList.Add(trnkey);
            CharacterStatusSlideControl._slideList.Add(trnkey);
            _charaManager.Add(NGUITools.AddChild(characterPanel, _characterPanel));
            if (string.Empty == trnkey)
            {
                _charaManager[index].SetActive(false);
                continue;
            }
            _charaManager[index].transform.localPosition = new Vector3(NORMAL_CHARA_POS_X + index * SPACE, CHARA_POS_Y, 0f);
            if (4 < generateNum)
            {
                _charaManager[index].AddComponent<UIDragScrollView>();
            }
            _charaManager[index].name = "CharaPanel" + index.ToString();
            var charaName = MasterData.mstCharacter[chara].Name;
            _charaManager[index].transform.FindChild("NameLabel").GetComponent<UILabel>().text = charaName;
            setCharacterImage(_charaManager[index], chara);


            // Over-limit panels are covered with the black mask and a label saying the character
            // was converted because the limit-break cap was exceeded.
            var masks = _charaManager[index].transform.FindChild("Mask").gameObject;
            masks.GetComponent<UI2DSprite>().sprite2D = System.Array.Find(_partyStatusSprites, sprite => sprite.name.Equals("status_black_7"));
            masks.transform.FindChild("Label").GetComponent<UILabel>().text = "野生解放上限を\n越えたため\n還元されました";
        }

        _scrollBar.transform.parent.gameObject.SetActive(true);
        // The scroll bar is shown again and sized from the full panel count, hidden panels
        // included.
        _scrollBar.settingScrollBar(generateNum);

        SoundSwitchManager.playBGM("bgm02", this,true);

        // Starts the dialog chain. All limit-break dialogs come first, then the stock-EXP dialogs,
        // then the bonus message.
        checkLimitBreak(0);

        var findObj = GameObject.Find("SoundManager");
        SoundManager sound = findObj.GetComponent<SoundManager>();
        
        // Fades out any audio still playing from the SoundManager object.
        if (sound.isPlaying())
        {
            sound.fadeOut();

            Debug.Log("Begin to FadeOut Function!!");
        }

        // The again button stays hidden unless a sprite is found for the last scout type below.
        GameObject AgainButton = GameObject.Find("UI Root/AgainButton").gameObject;
        AgainButton.SetActive(false);

        // Expected layout: the first line holds the button x,y coordinates, and each later line
        // holds a scout-type key and a sprite file name separated by a comma.
        string againCsv = ResourceManager.loadSenarioScript("scout/scout_result/again_button.txt");
        if (0 < againCsv.Length)
        {
            Debug.Log(againCsv);
            string[] csvLine = againCsv.Split('\n');

            //お勧めのガチャ座標登録
            string[] point = csvLine[0].Split(',');
            Dictionary<string, string> imageNameList = new Dictionary<string, string>();

            // A repeated key keeps the file name from its last line.
            for (int i = 1; i < csvLine.Length; i++)
            {
                string[] data = csvLine[i].Split(',');

                //data[0]はIDキー
                imageNameList[data[0]] = data[1];
                Debug.Log("imageNameList [fileNameAndType [0]]" + imageNameList[data[0]]);
            }



            Sprite againButtonSprite = null;

            // The last scout type, as a number string, is the lookup key. With no matching line
            // the sprite stays null and the button stays hidden.
            int ScoutLastType = (int)ScoutSceneManager._lastScoutType;

            Debug.Log("_lastScoutType" + ScoutLastType);
            if (imageNameList.ContainsKey(ScoutLastType.ToString()))
            {
                string fileNameAndType = imageNameList[ScoutLastType.ToString()];
                againButtonSprite = ResourceManager.loadSprite("scout/scout_result/"+ fileNameAndType);
            }

            // The limit-break spine, the button setup and the extra BGM load only happen when a
            // button sprite was found.
            if( null != againButtonSprite) {
                // limit break 用のスパインデータを読み込む
                ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.LIMIT_BREAK, 1, (GameObject _break2) => { 


                    var screen = GameObject.Find("UI Root/scout");
                    // Puts the spine object on layer 5 under the scout screen so it is drawn with
                    // the UI.
                    _break2.layer = 5;
                    _break2.transform.parent = screen.transform;
                    _break2.transform.localPosition = new Vector3(-208f, 302f, 97f);
                    _break2.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                    _break2.name = "break";

                    var anim = _break2.GetComponent<SkeletonAnimation>();
                    anim.Reset();


                    anim.loop = false;
                    // It is left inactive with the "break2" animation set, not looping, so it can
                    // be enabled and played later through _limitBreak.
                    anim.gameObject.SetActive(false);
                    anim.AnimationName = "break2";
                    _limitBreak = _break2;
                });

                AgainButton.SetActive(true);
             
                AgainButton.GetComponent<UI2DSprite>().sprite2D = againButtonSprite;


                AgainButton.GetComponent<UI2DSprite>().SetDimensions((int)againButtonSprite.textureRect.width, (int)againButtonSprite.textureRect.height);
                // Invariant culture keeps the decimal point format of the coordinates from
                // depending on device locale.
                AgainButton.transform.localPosition = new Vector3(float.Parse(point[0], CultureInfo.InvariantCulture), float.Parse(point[1], CultureInfo.InvariantCulture), 0f);

                AgainButton.GetComponent<ScoutButton>().setBeforeParam();

                // The clip arrives asynchronously and is exposed through _audio.
                ResourceManager.loadBgm(this, 20, (AudioClip audio) => { _audio = audio; });
            }

        }
    }

    /// <summary>
    /// Runs after all limit-break dialogs. It shows the stock-EXP dialog for each over-limit entry
    /// in turn and, when the index passes the end, shows the bonus message.
    /// </summary>
    private void checkStockExp(int index)
    {
        Debug.Log("checkStockExp!!!");
        Debug.Log(ScoutSceneManager.gachaExec.BonusMessage);
        // 上限を超えていたらストックEXPに還元というのをここでやる
        if (null != _overIds && index < _overIds.Length)
        {
            showStockExpPopup(index);
        }
        else
        {

            string bonus = ScoutSceneManager.gachaExec.BonusMessage;

            // The bonus message is shown at most once. It is cleared afterwards, so reaching this
            // branch again opens no dialog.
            if (bonus != string.Empty)
            {
                CommonDialog.OpenFromTextLarge(ScoutSceneManager.gachaExec.BonusMessage, "OK", null);
                Debug.Log(ScoutSceneManager.gachaExec.BonusMessage);
                ScoutSceneManager.gachaExec.BonusMessage = string.Empty;
            }
        }

        Debug.Log("It is the end!!!!!");
    }

    /// <summary>
    /// Builds the conversion dialog for one over-limit entry and updates the pre-scout totals so
    /// the next entry's "before" value continues from this one.
    /// </summary>
    private void showStockExpPopup(int index)
    {
        if (_overIds[index] != string.Empty)
        {
            // The entry is "mstId-count"; the count multiplies the per-character rewards below.
            int charaID = int.Parse(_overIds[index].Split(new char[] { '-' })[0]);
            int kaijohi = int.Parse(_overIds[index].Split(new char[] { '-' })[1]);
            string chara_name = MasterData.mstCharacter[charaID].Name;
            int rarity = MasterData.mstCharacter[charaID].Rarity;
            float tansekika = MasterData.mstCharacter[charaID].MaxLimitBreakReducePercent;
            int yasane_stockEXP = MasterData.mstCharacterRarity[rarity].StockExp;
            int yasane_pparkCoin = MasterData.mstCharacterRarity[rarity].MaxLimitBreakReduceCoin;

            // No dialog is shown when the rarity gives neither stock EXP nor a coin conversion,
            // and the chain moves straight to the next entry.
            if(yasane_stockEXP > 0 || (yasane_pparkCoin > 0 && tansekika > 0.0f))
            {
                int maxStockExp = MasterData.mstItem[4].possessionLimitCount;
                int maxPparkCoin = MasterData.mstItem[5].possessionLimitCount;
                // ストックEXPと野生解放
                string bonus = "";
                string coinText = "";
                if(yasane_stockEXP > 0)
                {
                    bonus += "ストックEXP";
                    coinText += "ストックEXP\n";
                    coinText += ScoutSceneManager.gachaExec.preStockExp + " → [FFFF00]";
                    // Example: StockExp 100, count 2 and preStockExp 500 give min(500 + 200, cap)
                    // = 700. The cap is the possession limit of item 4.
                    ScoutSceneManager.gachaExec.preStockExp = Math.Min(ScoutSceneManager.gachaExec.preStockExp + (yasane_stockEXP * kaijohi), maxStockExp);
                    coinText += ScoutSceneManager.gachaExec.preStockExp + "[-]";
                }

                if (yasane_pparkCoin > 0 && tansekika > 0.0f)
                {
                    // Coin gain is the percent of the rarity coin amount, rounded up and
                    // multiplied by the count. Example: 25% of 10 is 2.5, which rounds to 3, and
                    // count 2 gives 6, capped by the possession limit of item 5.
                    float buf = (tansekika * yasane_pparkCoin) / 100;
                    int bonus2 = (int)Math.Ceiling(buf);
                    if(bonus != "")
                    {
                        bonus += "と";
                    }
                    if(coinText != "")
                    {
                        coinText += "\n";
                    }

                    bonus += "ジャパリコイン";
                    coinText += "ジャパリコイン\n";
                    coinText += ScoutSceneManager.gachaExec.preParkCoin + " → [FFFF00]";
                    ScoutSceneManager.gachaExec.preParkCoin = Math.Min(ScoutSceneManager.gachaExec.preParkCoin + (bonus2 * kaijohi), maxPparkCoin);
                    coinText += ScoutSceneManager.gachaExec.preParkCoin + "[-]";
                }

                string mess = chara_name + "の野生解放段階が限界に達していたため、\n" + bonus + "に還元しました。\n" + coinText;

                // The next entry is processed only when the user closes this dialog, so the
                // dialogs appear one after another.
                Action action = () => { checkStockExp(index + 1); };

                CommonDialog.OpenFromTextLarge(mess , "はい", action);
            }else
            {
                // 上限効果なし
                checkStockExp(index + 1);
            }

        }else
        {
            // Empty entries, such as the one produced by splitting an empty string, are skipped
            // without a dialog.
            checkStockExp(index + 1);
        }
    }

    /// <summary>
    /// Steps through _limitBreakIds from index 0. Past the end it hands over to checkStockExp(0),
    /// which always starts the stock-EXP phase at its first entry.
    /// </summary>
    private void checkLimitBreak(int index)
    {
        Debug.Log("checkLimitBreak!!");
        if (null != _limitBreakIds && index < _limitBreakIds.Length)
        {
            showLimitBreakPopup(index);
        }
        else
        {
            checkStockExp(0);
        }
    }

    /// <summary>
    /// Shows the limit-break level change for one master character id, then continues the chain
    /// from the dialog callback.
    /// </summary>
    private void showLimitBreakPopup(int index)
    {
        if (_limitBreakIds[index] != string.Empty)
        {

            var chara = int.Parse(_limitBreakIds[index]);
            var trndID = getUserCharacterId(chara);
            Debug.Log("user chara id:"+ trndID);
            // The old level comes from the pre-scout snapshot keyed by user character id, and the
            // new level from current user data.
            var preBreakCount = ScoutSceneManager.gachaExec.preLimitBreakList[trndID];
            var nextBreakCount = UserData.trnUserCharacter[trndID].limitBreakCount;
            
            var charaName = MasterData.mstCharacter[chara].Name;
            var text = charaName + "はすでに仲間にいるため、野生解放しました。\n野生解放レベル" +
                       preBreakCount + " → " + nextBreakCount;

            // Closing the dialog advances to the next id, which keeps the dialogs strictly one
            // after another.
            Action action = () => { checkLimitBreak(index + 1); };
            CommonDialog.OpenFromText( text, "はい", action);
        }
        else
        {
            checkLimitBreak(index + 1);
        }
    }

    /// <summary>
    /// Returns the id of the first user character with the given master id, or -1 when the user
    /// owns none.
    /// </summary>
    private int getUserCharacterId(int mstid)
    {
        foreach (var data in UserData.trnUserCharacter)
        {
            if(data.Value.mstId == mstid)
            {
                return data.Value.id;
            }
        }

        return -1;
    }

    // キャラクタiの画像設定
    private void setCharacterImage(GameObject parent, int mstId)
    {
        // Fills one panel's background, frame, portrait and rarity stars from master data for the
        // given character.
        var panelGet    = parent.GetComponent<UI2DSprite>();
        var frameGet    = parent.transform.FindChild("Frame").GetComponent<UI2DSprite>();
        var charaGet    = parent.transform.FindChild("Character").GetComponent<UI2DSprite>();

        var rarity      = MasterData.mstCharacter[mstId].Rarity;
        var attribute   = MasterData.mstCharacter[mstId].Attribute;

        // The background sprite is named by rarity and attribute. Example: rarity 3 and attribute
        // 2 select "status_base_3_2". The same sprite becomes the button's normal sprite.
        panelGet.sprite2D = System.Array.Find(_partyStatusSprites, sprite => sprite.name.Equals("status_base_" + rarity + "_" + attribute));
        charaGet.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_STATUS, mstId, true);
        parent.GetComponent<UIButton>().normalSprite2D = panelGet.sprite2D;

        var frameStr = "status_frame_" + rarity;
        // Only rarity 1 frames vary by attribute. Example: rarity 1 and attribute 4 give
        // "status_frame_1_4", while rarity 3 gives "status_frame_3".
        if (1 == rarity)
        {
            frameStr += "_" + attribute.ToString();
        }
        frameGet.sprite2D = System.Array.Find(_partyStatusSprites, sprite => sprite.name.Equals(frameStr));

        // Turns on rarity_0 up to rarity_(rarity-1), so a rarity 4 character shows four stars.
        for (int i = 0; rarity > i; i++)
        {
            parent.transform.FindChild("Rarity/rarity_" + i).gameObject.SetActive(true);
        }

        // Redraws all panels in _generateList, not only this one, using the current party panel
        // mode.
        changePanelInfo(PartyData.PanelInfo);
    }

    /// <summary>
    /// Redraws the info area of every listed panel for the given mode. It relies on _generateList
    /// and _charaManager having the same indexes.
    /// </summary>
    public void changePanelInfo(PartyData.PanelInfoType panelType)
    {
        for (var i = 0; i < _generateList.Count; i++)
        {
            //キャラ画像の画像の取得
            string charaId = _generateList[i];
            // Panels for characters the user does not own have no data to show.
            if (string.Empty == charaId)
            {
                continue;
            }
            var characterId = UserData.trnUserCharacter[int.Parse(charaId)].mstId;
            UI2DSprite elementIconGet = _charaManager[i].transform.FindChild("ElementIcon").GetComponent<UI2DSprite>();
            UILabel breakNumberGet = _charaManager[i].transform.FindChild("LimitBreakNum").GetComponent<UILabel>();


            // The "+n" label is shown only when the character has at least one limit break.
            var breakNum        = UserData.trnUserCharacter[int.Parse(charaId)].limitBreakCount; 
            if (0 < breakNum)
            {
                breakNumberGet.text  = "+"+ breakNum.ToString();
            }
            else
            {
                breakNumberGet.text = string.Empty;
            }

            GameObject infoPanel;

            // Each mode enables its own label group and hides the other two, so switching modes
            // never leaves two groups visible.
            switch (panelType)
            {
                case PartyData.PanelInfoType.STATUS:

                    infoPanel = _charaManager[i].transform.FindChild("StatusLabel").gameObject;

                    infoPanel.SetActive(true);

                    UILabel levelText      = infoPanel.transform.FindChild("Level").transform.FindChild("LevelText").GetComponent<UILabel>();
                    UILabel hpText         = infoPanel.transform.FindChild("Hp").transform.FindChild("HpText").GetComponent<UILabel>();
                    UILabel atkText        = infoPanel.transform.FindChild("Atk").transform.FindChild("AtkText").GetComponent<UILabel>();

                    var lv      = UserData.trnUserCharacter[int.Parse(charaId)].lv;

                    var maxLv   = 0;
                    var hpNum   = 0;
                    var atkNum  = 0;

                    string levelStr = string.Empty;
                   
                    if (0 < breakNum)
                    {

                        // limitBreakStatus is indexed from zero, so breakNum 2 reads entry 1. The
                        // max level is then drawn in green through the NGUI color tag.
                        maxLv = MasterData.mstCharacter[characterId].limitBreakStatus[breakNum -1].LimitBreakMaxLevel;
                        levelStr = lv.ToString() + "/[00ff00]" + maxLv.ToString();
                        
                    }
                    else
                    {
                        maxLv = MasterData.mstCharacter[characterId].MaxLevel;
                        levelStr = lv.ToString() + "/" + maxLv.ToString();
                    }
                    hpNum   = UserData.trnUserCharacter[int.Parse(charaId)].hp;
                    
                    atkNum  = UserData.trnUserCharacter[int.Parse(charaId)].attack;
                         
                    levelText.text = levelStr;
                    hpText.text = hpNum.ToString();
                    atkText.text = atkNum.ToString();

                    _charaManager[i].transform.FindChild("SkillLabel").gameObject.SetActive(false);
                    _charaManager[i].transform.FindChild("EquipLabel").gameObject.SetActive(false);

                    // The element icon shows the attack range icon picked by the character's
                    // AttackType.
                    elementIconGet.sprite2D = Resources.Load<Sprite>("Common/RangeIcon/common_rng_" + MasterData.mstCharacter[characterId].AttackType);

                    break;

                case PartyData.PanelInfoType.SKILL:
                    infoPanel = _charaManager[i].transform.FindChild("SkillLabel").gameObject;

                    infoPanel.SetActive(true);

                    var skillId             = MasterData.mstCharacter[characterId].MstSkillId;
                    UILabel skillNameText   = infoPanel.transform.FindChild("SkillName").transform.GetComponent<UILabel>();
                    UILabel skillEffectText = infoPanel.transform.FindChild("SkillEffect").GetComponent<UILabel>();

                    // Skill id 0 means the character has no skill, so both labels read "なし".
                    if (skillId == 0)
                    {
                        skillNameText.text = "なし";
                        skillEffectText.text = "なし";
                    }
                    else
                    {
                        var skillName = MasterData.mstSkill[skillId].Name;
                        skillNameText.text = skillName;

                        var skillEffect =  MasterData.mstSkill[skillId].Info;
                        skillEffectText.text = skillEffect;
                    }

                    _charaManager[i].transform.FindChild("StatusLabel").gameObject.SetActive(false);
                    _charaManager[i].transform.FindChild("EquipLabel").gameObject.SetActive(false);

                    // This setting decides whether the icon shows the attack range or the
                    // character's group.
                    if (GameSettings.UPDATES_FUNCTIAON)
                    {
                        elementIconGet.sprite2D = Resources.Load<Sprite>("Common/RangeIcon/common_rng_" + MasterData.mstCharacter[characterId].AttackType);
                    }
                    else
                    {
                        elementIconGet.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.GROUP_ICON, MasterData.mstCharacter[characterId].GroupId, true);
                    }

                    break;

                case PartyData.PanelInfoType.EQUIP:
                    infoPanel = _charaManager[i].transform.FindChild("EquipLabel").gameObject;

                    infoPanel.SetActive(true);

                    var accessoryUserId         = UserData.trnUserCharacter[int.Parse(charaId)].equipAccessoryId;
                    UILabel accessoryNameText   = infoPanel.transform.FindChild("AccessoryName").transform.GetComponent<UILabel>();
                    UILabel accessoryEffectText = infoPanel.transform.FindChild("AccessoryEffect").GetComponent<UILabel>();

                    // Equip id 0 means nothing is equipped, so both labels read "なし".
                    if (accessoryUserId == 0)
                    {
                        accessoryNameText.text = "なし";
                        accessoryEffectText.text = "なし";
                    }
                    else
                    {
                        // The equipped id is used directly as the key into mstAccessory, for both
                        // the name and the effect text.
                        int accessoryMstId      = accessoryUserId;
                        var accessoryName       = MasterData.mstAccessory[accessoryMstId].Name;
                        //アクセサリ名
                        accessoryNameText.text = accessoryName;

                        //アクセサリ効果
                        string accessoryEffect = MasterData.mstAccessory[accessoryUserId].Info;
                        accessoryEffectText.text = accessoryEffect;
                    }

                    _charaManager[i].transform.FindChild("StatusLabel").gameObject.SetActive(false);
                    _charaManager[i].transform.FindChild("SkillLabel").gameObject.SetActive(false);
                    elementIconGet.sprite2D = Resources.Load<Sprite>("Common/RangeIcon/common_rng_" + MasterData.mstCharacter[characterId].AttackType);

                    break;
                    
                   
                // Any other mode changes nothing except the limit-break label set above.
                default:
                    break;
                  
            }
        }
    }

    //パネルにつけられたオブジェクト依頼charaIdを返す
    public string getCharacterId(GameObject obj)
    {
        // Finds the panel by its "CharaPanel"+index name and returns the user character key stored
        // at the same index.
        for (var i = 0; i < _charaManager.Count; i++) {
            if (_charaManager[i].name == obj.name)
            {
       
                string _charaId = _generateList[i];
                
                return _charaId;
            }
        }
        // Returned when no panel has the given name.
        return string.Empty;
    }

}
