/*
 * Drives a confirmation dialog for equipping an accessory on the character chosen in EquipControl;
 * its layout comes from a text data file and its content from user and master data. init reads the
 * layout file, positions and styles the widgets, and records the default spots of the rising and
 * falling stat rows; setParam must run after it, because it moves those rows relative to the
 * recorded spots. setParam compares the character's status with its current accessory against its
 * status with the chosen one, and shows at most one rising row and one falling row, or else one
 * unchanged row, along with both accessory icons and the character badge. doneOnClick posts the
 * choice to the server and closeOnClick only hides the dialog; both share a tap lock on
 * EquipAccessoryControl._onPressCounter.
 */
using System;

using UnityEngine;
using WWWKit;

public class EquipAccessoryDialog : MonoBehaviour {

    private enum DIALOG_PARAM_TYPE
    {
        BASE_PARAM = 0,             // パラメータ BASE
        EQUIP_BUTTON_PARAM = 1,     // パラメータ 装備ボタン
        BACK_BUTTON_PARAM = 2,      // パラメータ 戻るボタン
        ACCESSORY_FRAME_PARAM = 3,  // パラメータ アイテム枠サイズ
        CHARACTER_FRAME_PARAM = 4,  // パラメータ 人物枠サイズ
        ACCESSORY_NAME_PARAM = 5,   // パラメータ 名前
        ACCESSORY_INFO_PARAM = 6,   // パラメータ 説明
        STATUS_UP_BASE_PARAM = 7,   // パラメータ 上昇枠
        STATUS_UP_PARAM = 8,        // パラメータ 上昇
        STATUS_UP_PARAM_BEFORE = 9, // パラメータ 上昇前
        STATUS_UP_PARAM_AFTER = 10, // パラメータ 上昇後
        STATUS_DOWN_BASE_PARAM = 11,// パラメータ 低下枠
        STATUS_DOWN_PARAM = 12,     // パラメータ 低下
        STATUS_DOWN_PARAM_BEFORE = 13, // パラメータ 低下前
        STATUS_DOWN_PARAM_AFTER = 14,  // パラメータ 低下後
        SPRITE_ETC_OFFSET = 15,     // 装飾位置オフセット
    }

    [SerializeField]
    private UI2DSprite _baseSp;

    // アイテム枠サイズ指定用
    [SerializeField]
    private Transform[] _accessoryFrames;
    // 人物枠サイズ指定用
    [SerializeField]
    private Transform[] _characterFrames;
    // アイテム枠サイズ指定用
    [SerializeField]
    private GameObject _beforeAccessory;
    [SerializeField]
    private GameObject _afterAccessory;
    // 人物枠サイズ指定用
    [SerializeField]
    private GameObject _character;
    [SerializeField]
    private UI2DSprite _doneButton;
    [SerializeField]
    private GameObject _closeButton;
    [SerializeField]
    private UI2DSprite _backButton;
    [SerializeField]
    private UI2DSprite _backButtonLabel;

    /// <summary>
    /// The base, frame and rarity layers of the character badge get new sprites from setParam on
    /// every call.
    /// </summary>
    [SerializeField]
    private UI2DSprite _characterBase;
    [SerializeField]
    private UI2DSprite _characterFrame;
    [SerializeField]
    private UI2DSprite _characterRarity;


    [SerializeField]
    private UILabel _accessoryName;
    [SerializeField]
    private UILabel _accessoryInfo;
    /// <summary>
    /// The up row (label, before value, after value, background) shows one stat that rises with the
    /// candidate. There is only one such row, so a later rising stat replaces an earlier one.
    /// </summary>
    [SerializeField]
    private UILabel _upLabel;
    [SerializeField]
    private UILabel _upBefore;
    [SerializeField]
    private UILabel _upAfter;
    [SerializeField]
    private UI2DSprite _upBase;
    /// <summary>
    /// The down row works like the up row, but for a stat that falls with the candidate.
    /// </summary>
    [SerializeField]
    private UILabel _downLabel;
    [SerializeField]
    private UILabel _downBefore;
    [SerializeField]
    private UILabel _downAfter;
    [SerializeField]
    private UI2DSprite _downBase;

    /// <summary>
    /// Unchanged row. It is shown only when neither the up row nor the down row is visible after
    /// setParam's comparisons, and init styles it with the up row's layout lines.
    /// </summary>
    [SerializeField]
    private UILabel _sameLabel;
    [SerializeField]
    private UILabel _sameBefore;
    [SerializeField]
    private UILabel _sameAfter;
    [SerializeField]
    private UI2DSprite _sameBase;
    
    /// <summary>
    /// Id of the user accessory being previewed. setParam stores it and doneOnClick sends it as
    /// accessory_id.
    /// </summary>
    private int _setAccessoryId;

    /// <summary>
    /// Where init left each up and down row after layout. setParam either restores these spots or
    /// moves a lone row to MathUtil.getCenterPoint of the up and down spots; they stay zero vectors
    /// until init runs.
    /// </summary>
    private Vector3 _upLabelDefaultPosition;
    private Vector3 _upBeforeDefaultPosition;
    private Vector3 _upAfterDefaultPosition;
    private Vector3 _upBaseDefaultPosition;

    private Vector3 _downLabelDefaultPosition;
    private Vector3 _downBeforeDefaultPosition;
    private Vector3 _downAfterDefaultPosition;
    private Vector3 _downBaseDefaultPosition;


    // Sets the dialog size parameter.
    public void init()
    {
        // ダイアログパラメータ取得
        string scriptDialog = ResourceManager.loadSenarioScript("party/equip/AccessoryListDialogData.txt");
        string[] dialogLine = scriptDialog.Split('\n');

        // BASE PARAM
        string[] dialogParam = dialogLine[(int)DIALOG_PARAM_TYPE.BASE_PARAM].Split(' ');
        // Token 0 reads "source,path". IN loads the sprite from Unity Resources, DL loads it
        // through ResourceManager.loadSprite, and any other source keeps the scene's sprite before
        // the resize.
        string[] resourceData = dialogParam[0].Split(',');
        string resourceType = resourceData[0];
        string resourcePath = resourceData[1];
        if ("IN" == resourceType)
        {
            _baseSp.sprite2D = Resources.Load<Sprite>(resourcePath);
        }
        else if ("DL" == resourceType)
        {
            _baseSp.sprite2D = ResourceManager.loadSprite(resourcePath);
        }
        _baseSp.MakePixelPerfect();

        // Tokens 1 to 4 are "x,y" local positions parsed as integers, so a non-numeric value
        // throws FormatException. Only the before-accessory token accepts '*' in either part,
        // which hides that icon instead of moving it.
        string[] beforeLocalPosition = dialogParam[1].Split(',');
        if ("*" == beforeLocalPosition[0] || "*" == beforeLocalPosition[1])
        {
            _beforeAccessory.SetActive(false);
        }
        else
        {
            _beforeAccessory.transform.localPosition = new Vector3(int.Parse(beforeLocalPosition[0]), int.Parse(beforeLocalPosition[1]), 0);
        }

        // AFTERパラメータ取得
        string[] afterLocalPosition = dialogParam[2].Split(',');
        _afterAccessory.transform.localPosition = new Vector3(int.Parse(afterLocalPosition[0]), int.Parse(afterLocalPosition[1]), 0);

        string[] characterLocalPosition = dialogParam[3].Split(',');
        _character.transform.localPosition = new Vector3(int.Parse(characterLocalPosition[0]), int.Parse(characterLocalPosition[1]), 0);

        string[] closeButtonLocalPosition = dialogParam[4].Split(',');
        _closeButton.transform.localPosition = new Vector3(int.Parse(closeButtonLocalPosition[0]), int.Parse(closeButtonLocalPosition[1]), 0);

        // アイテム枠サイズ
        LayoutUtil.setFrameSize(_accessoryFrames, dialogLine[(int)DIALOG_PARAM_TYPE.ACCESSORY_FRAME_PARAM]);

        // 人物枠サイズ
        LayoutUtil.setFrameSize(_characterFrames, dialogLine[(int)DIALOG_PARAM_TYPE.CHARACTER_FRAME_PARAM]);

        // アイテム名
        LayoutUtil.setupLabel(_accessoryName, dialogLine[(int)DIALOG_PARAM_TYPE.ACCESSORY_NAME_PARAM], 8f, 1f);
        LayoutUtil.setupLabel(_accessoryInfo, dialogLine[(int)DIALOG_PARAM_TYPE.ACCESSORY_INFO_PARAM], 15f, 3f);

        // 上昇時パラメータ
        LayoutUtil.setupLabel(_upLabel, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_UP_PARAM], 4f, 1f);
        LayoutUtil.setupLabel(_upBefore, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_UP_PARAM_BEFORE], 6f, 1f);
        LayoutUtil.setupLabel(_upAfter, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_UP_PARAM_AFTER], 6f, 1f);
        LayoutUtil.setupSprite(_doneButton, dialogLine[(int)DIALOG_PARAM_TYPE.EQUIP_BUTTON_PARAM]);
        LayoutUtil.setupSprite(_upBase, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_UP_BASE_PARAM]);

        // 低下時パラメータ
        LayoutUtil.setupLabel(_downLabel, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_DOWN_PARAM], 4f, 1f);
        LayoutUtil.setupLabel(_downBefore, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_DOWN_PARAM_BEFORE], 6f, 1f);
        LayoutUtil.setupLabel(_downAfter, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_DOWN_PARAM_AFTER], 6f, 1f);
        LayoutUtil.setupSprite(_downBase, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_DOWN_BASE_PARAM]);

        // 戻るボタンパラメータ取得
        LayoutUtil.setupButton(_backButton, _backButtonLabel, dialogLine[(int)DIALOG_PARAM_TYPE.BACK_BUTTON_PARAM]);

        // Each line from SPRITE_ETC_OFFSET onward creates a new child of the background named
        // addObject_<index>; for example, a 17-line file yields addObject_15 and addObject_16.
        // Calling init again adds a second set, because nothing removes the earlier objects.
        for (int i = (int)DIALOG_PARAM_TYPE.SPRITE_ETC_OFFSET; dialogLine.Length > i; i++)
        {
            GameObject _sprite = new GameObject(string.Format("addObject_{0:0}", i));
            _sprite.transform.SetParent(_baseSp.transform);
            UI2DSprite _spriteComp = _sprite.AddComponent<UI2DSprite>();
            LayoutUtil.setupSprite(_spriteComp, dialogLine[i]);
        }

        // These positions are recorded after the LayoutUtil calls above, so any position those
        // calls apply is included in the defaults.
        _upLabelDefaultPosition = _upLabel.transform.localPosition;
        _upBeforeDefaultPosition = _upBefore.transform.localPosition;
        _upAfterDefaultPosition = _upAfter.transform.localPosition;
        _upBaseDefaultPosition = _upBase.transform.localPosition;
        _downLabelDefaultPosition = _downLabel.transform.localPosition;
        _downBeforeDefaultPosition = _downBefore.transform.localPosition;
        _downAfterDefaultPosition = _downAfter.transform.localPosition;
        _downBaseDefaultPosition = _downBase.transform.localPosition;
        // The unchanged row reuses the up row's layout lines, with both value labels taken from
        // STATUS_UP_PARAM_BEFORE. It sits at MathUtil.getCenterPoint of the down and up defaults
        // because it only appears when neither of those rows does.
        LayoutUtil.setupLabel(_sameLabel, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_UP_PARAM], 4f, 1f);
        LayoutUtil.setupLabel(_sameBefore, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_UP_PARAM_BEFORE], 6f, 1f);
        LayoutUtil.setupLabel(_sameAfter, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_UP_PARAM_BEFORE], 6f, 1f);
        LayoutUtil.setupSprite(_sameBase, dialogLine[(int)DIALOG_PARAM_TYPE.STATUS_UP_BASE_PARAM]);
        _sameLabel.transform.localPosition = MathUtil.getCenterPoint(_downLabelDefaultPosition, _upLabelDefaultPosition);
        _sameBefore.transform.localPosition = MathUtil.getCenterPoint(_downBeforeDefaultPosition, _upBeforeDefaultPosition);
        _sameAfter.transform.localPosition = MathUtil.getCenterPoint(_downAfterDefaultPosition, _upAfterDefaultPosition);
        _sameBase.transform.localPosition = MathUtil.getCenterPoint(_downBaseDefaultPosition, _upBaseDefaultPosition);
    }

    /// <summary>
    /// Fills the dialog for user accessory setAccessoryId on EquipControl.selectedCharacterId, and
    /// init must already have run. In every before/after pair below, "before" is the character's
    /// current status and "after" is its status with the candidate.
    /// </summary>
    public void setParam(int setAccessoryId)
    {
        _setAccessoryId = setAccessoryId;
        int accessoryMstId = UserData.trnUserAccessory[setAccessoryId].mstId;

        // equippedAccessoryId feeds three things: the current status, the field check (which skips
        // 0), and the before icon (shown only when the id is a trnUserAccessory key).
        int equippedAccessoryId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].equipAccessoryId;
        CharacterStatus cs1 = new CharacterStatus(EquipControl.selectedCharacterId, equippedAccessoryId);
        CharacterStatus cs2 = new CharacterStatus(EquipControl.selectedCharacterId, _setAccessoryId);

        // Every row starts hidden, so visibility afterwards reflects only this call's comparisons;
        // the layout and fallback steps below depend on that.
        _upBase.gameObject.SetActive(false);
        _upLabel.gameObject.SetActive(false);
        _upBefore.gameObject.SetActive(false);
        _upAfter.gameObject.SetActive(false);

        _downBase.gameObject.SetActive(false);
        _downLabel.gameObject.SetActive(false);
        _downBefore.gameObject.SetActive(false);
        _downAfter.gameObject.SetActive(false);

        _sameLabel.gameObject.SetActive(false);
        _sameBefore.gameObject.SetActive(false);
        _sameAfter.gameObject.SetActive(false);
        _sameBase.gameObject.SetActive(false);

        // ステータスアップ/ダウンを判定
        checkAndSetStatus("HP", cs1.hp, cs2.hp);
        // Call order matters. Each change overwrites an earlier one in the same direction: if HP
        // goes 100 to 120 and ATK goes 50 to 60, the up row ends as ATK 50 → 60. The field effect,
        // checked last, takes priority over all the stats.
        checkAndSetStatus("ATK", cs1.attack, cs2.attack);
        checkAndSetStatus("移動速度", cs1.moveSpeed, cs2.moveSpeed);
        checkAndSetStatus("攻撃速度", cs1.attackSpeed, cs2.attackSpeed);
        checkAndSetStatus("ノックバック", cs1.knockBack, cs2.knockBack);
        checkAndSetStatus("リーチ", cs1.reach, cs2.reach);
        checkAndSetStatus("同時攻撃数", cs1.sameAttackCount, cs2.sameAttackCount);
        checkAndSetStatus("アンチノックバック", cs1.antiKnockBack, cs2.antiKnockBack);
        // Same rule as checkAndSetStatus, written inline: a lower value with the candidate goes to
        // the down row, a higher one to the up row, and equal values leave both rows as they are.
        if (cs1.skillChargeSpeed > cs2.skillChargeSpeed)
        {
            this._downLabel.text = "スキルチャージ";
            this._downBefore.text = cs1.skillChargeSpeed.ToString();
            this._downAfter.text = cs2.skillChargeSpeed.ToString();
            this._downBase.gameObject.SetActive(true);
            this._downLabel.gameObject.SetActive(true);
            this._downBefore.gameObject.SetActive(true);
            this._downAfter.gameObject.SetActive(true);
        }
        else if (cs1.skillChargeSpeed < cs2.skillChargeSpeed)
        {
            this._upLabel.text = "スキルチャージ";
            this._upBefore.text = cs1.skillChargeSpeed.ToString();
            this._upAfter.text = cs2.skillChargeSpeed.ToString();
            this._upBase.gameObject.SetActive(true);
            this._upLabel.gameObject.SetActive(true);
            this._upBefore.gameObject.SetActive(true);
            this._upAfter.gameObject.SetActive(true);
        }

        // nocturnal is compared as a number but shown as あり/なし. A drop means the candidate removes
        // the trait, shown as あり → なし in the down row; a rise shows the reverse in the up row.
        if (cs1.nocturnal > cs2.nocturnal)
        {
            this._downLabel.text = "夜行性";
            this._downBefore.text = "あり";
            this._downAfter.text = "なし";
            this._downBase.gameObject.SetActive(true);
            this._downLabel.gameObject.SetActive(true);
            this._downBefore.gameObject.SetActive(true);
            this._downAfter.gameObject.SetActive(true);
        }
        else if (cs1.nocturnal < cs2.nocturnal)
        {
            this._upLabel.text = "夜行性";
            this._upBefore.text = "なし";
            this._upAfter.text = "あり";
            this._upBase.gameObject.SetActive(true);
            this._upLabel.gameObject.SetActive(true);
            this._upBefore.gameObject.SetActive(true);
            this._upAfter.gameObject.SetActive(true);
        }

        // set field effect.
        setFieldEffect(EquipControl.selectedCharacterId, equippedAccessoryId, _setAccessoryId);

        // 配置を調整
        if (this._upBase.gameObject.activeSelf)
        {
            // When both rows are visible, each keeps its default spot. When there is no up row,
            // the down row moves to MathUtil.getCenterPoint of the two defaults, the same spot
            // init gave the unchanged row; the next block does the same for the up row.
            this._downLabel.transform.localPosition = _downLabelDefaultPosition;
            this._downBefore.transform.localPosition = _downBeforeDefaultPosition;
            this._downAfter.transform.localPosition = _downAfterDefaultPosition;
            this._downBase.transform.localPosition = _downBaseDefaultPosition;
        }
        else
        {
            this._downLabel.transform.localPosition = MathUtil.getCenterPoint(_downLabelDefaultPosition, _upLabelDefaultPosition);
            this._downBefore.transform.localPosition = MathUtil.getCenterPoint(_downBeforeDefaultPosition, _upBeforeDefaultPosition);
            this._downAfter.transform.localPosition = MathUtil.getCenterPoint(_downAfterDefaultPosition, _upAfterDefaultPosition);
            this._downBase.transform.localPosition = MathUtil.getCenterPoint(_downBaseDefaultPosition, _upBaseDefaultPosition);
        }

        if (this._downBase.gameObject.activeSelf)
        {
            this._upLabel.transform.localPosition = _upLabelDefaultPosition;
            this._upBefore.transform.localPosition = _upBeforeDefaultPosition;
            this._upAfter.transform.localPosition = _upAfterDefaultPosition;
            this._upBase.transform.localPosition = _upBaseDefaultPosition;
        }
        else
        {
            this._upLabel.transform.localPosition = MathUtil.getCenterPoint(_downLabelDefaultPosition, _upLabelDefaultPosition);
            this._upBefore.transform.localPosition = MathUtil.getCenterPoint(_downBeforeDefaultPosition, _upBeforeDefaultPosition);
            this._upAfter.transform.localPosition = MathUtil.getCenterPoint(_downAfterDefaultPosition, _upAfterDefaultPosition);
            this._upBase.transform.localPosition = MathUtil.getCenterPoint(_downBaseDefaultPosition, _upBaseDefaultPosition);
        }

        // いずれにも当てはまらない場合
        //（同時攻撃数、夜行性、フィールド適正）
        if (!this._upBase.gameObject.activeSelf && !this._downBase.gameObject.activeSelf)
        {
            // No comparison produced a row, so the unchanged row shows the stat named by the
            // candidate's EffectType, with the current value from cs1 on both sides.
            int etype = MasterData.mstAccessory[accessoryMstId].EffectType;
            string label = string.Empty;
            string statusValue = string.Empty;
            // GoodField and any unlisted effect type leave the label and value empty, but
            // showNoChangeStatus still makes the row visible, with blank text.
            switch ((CharacterStatus.EquipEffectType)etype)
            {
                case CharacterStatus.EquipEffectType.HP:
                    label = "HP";
                    statusValue = cs1.hp.ToString();
                    break;
                case CharacterStatus.EquipEffectType.Attack:
                    label = "ATK";
                    statusValue = cs1.attack.ToString();
                    break;
                case CharacterStatus.EquipEffectType.MoveSpeed:
                    label = "移動速度";
                    statusValue = cs1.moveSpeed.ToString();
                    break;
                case CharacterStatus.EquipEffectType.AttackSpeed:
                    label = "攻撃速度";
                    statusValue = cs1.attackSpeed.ToString();
                    break;
                case CharacterStatus.EquipEffectType.KnockBack:
                    label = "ノックバック";
                    statusValue = cs1.knockBack.ToString();
                    break;
                case CharacterStatus.EquipEffectType.Reach:
                    label = "リーチ";
                    statusValue = cs1.reach.ToString();
                    break;
                case CharacterStatus.EquipEffectType.SkillChargeSpeed:
                    label = "スキルチャージ";
                    statusValue = cs1.skillChargeSpeed.ToString();
                    break;
                case CharacterStatus.EquipEffectType.AntiKnockBack:
                    label = "アンチノックバック";
                    statusValue = cs1.antiKnockBack.ToString();
                    break;
                case CharacterStatus.EquipEffectType.SameAttackCount:
                    label = "同時攻撃数";
                    statusValue = cs1.sameAttackCount.ToString();
                    break;
                case CharacterStatus.EquipEffectType.GoodField:
                    break;
                case CharacterStatus.EquipEffectType.Nocturnal:
                    label = "夜行性";
                    if (cs1.nocturnal == 0)
                    {
                        statusValue = "なし";
                    }
                    else
                    {
                        statusValue = "あり";
                    }
                    break;
                default:
                    break;
            }
            showNoChangeStatus(label, statusValue);
        }

        int beforeMstId = 0;
        // beforeMstId is set only when the equipped id is a trnUserAccessory key; otherwise the
        // before icon is cleared to null.
        if (UserData.trnUserAccessory.ContainsKey(equippedAccessoryId))
        {
            beforeMstId = UserData.trnUserAccessory[equippedAccessoryId].mstId;
            this._beforeAccessory.GetComponent<UI2DSprite>().sprite2D = 
                ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, beforeMstId, true);
        }
        else
        {
            this._beforeAccessory.GetComponent<UI2DSprite>().sprite2D = null;
        }
        // The candidate's icon, name and description all use the master id looked up at the top of
        // this method.
        this._afterAccessory.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, accessoryMstId, true);

        this._accessoryName.text = MasterData.mstAccessory[accessoryMstId].Name;
        this._accessoryInfo.text = MasterData.mstAccessory[accessoryMstId].Info;

        // 右側にある人物のイラストを変更する
        int cMstId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].mstId;

        // 人物のアイコン（属性とレアリティを反映した枠の中央にあるもので、各人物専用の物を読込む）
        int attribute = MasterData.mstCharacter[cMstId].Attribute;//全キャラ共通の背景画像も、キャラの属性によって色分けされる
        int rarity = MasterData.mstCharacter[cMstId].Rarity;
        int evolutionLv = MasterData.mstCharacter[cMstId].EventLimitBreakFlag;//現在の進化レベル

        // The badge is layered from four sprites: the character's own icon by master id, the base
        // and frame by attribute and rarity, and the rarity mark by EventLimitBreakFlag and
        // rarity.
        this._character.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, cMstId, true);
        this._characterBase.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true);
        this._characterFrame.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true);
        this._characterRarity.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, evolutionLv, rarity, true);


    }

    // ステータスアップ/ダウンを判定
    void checkAndSetStatus(string label, int before, int after)
    {
        // A fall (before > after) fills the down row and a rise fills the up row. Equal values
        // leave both rows untouched, so a row set by an earlier stat stays; for example, before 80
        // and after 70 shows the down row as 80 → 70.
        if (before > after)
        {
            this._downLabel.text = label;
            this._downBefore.text = before.ToString();
            this._downAfter.text = after.ToString();
            this._downBase.gameObject.SetActive(true);
            this._downLabel.gameObject.SetActive(true);
            this._downBefore.gameObject.SetActive(true);
            this._downAfter.gameObject.SetActive(true);
        }
        else if (before < after)
        {
            this._upLabel.text = label;
            this._upBefore.text = before.ToString();
            this._upAfter.text = after.ToString();
            this._upBase.gameObject.SetActive(true);
            this._upLabel.gameObject.SetActive(true);
            this._upBefore.gameObject.SetActive(true);
            this._upAfter.gameObject.SetActive(true);
        }
    }

    // 変わらないステータス（同時攻撃数、夜行性、フィールド適正）を表示する
    void showNoChangeStatus(string label, string statusValue)
    {
        // Before and after show the same value because nothing changes. Callers may pass empty
        // strings, and the row still becomes visible.
        this._sameLabel.text = label;
        this._sameBefore.text = statusValue;
        this._sameAfter.text = statusValue;
        this._sameLabel.gameObject.SetActive(true);
        this._sameBefore.gameObject.SetActive(true);
        this._sameAfter.gameObject.SetActive(true);
        this._sameBase.gameObject.SetActive(true);
    }

    //----------------------------------------------------------------------------------
    // [Func] doneOnClick
    // [Desc] アイテム装備ダイアログボタンタップ
    //----------------------------------------------------------------------------------
    public void doneOnClick(GameObject obj)
    {
        // Tap lock shared with EquipAccessoryControl. Any positive _onPressCounter drops the tap;
        // otherwise the counter is set to GameSettings.TAP_COUNT, so repeat taps are ignored while
        // it stays positive.
        if (EquipAccessoryControl._onPressCounter > 0)
        {
            return;
        }
        EquipAccessoryControl._onPressCounter = GameSettings.TAP_COUNT;
        SoundSwitchManager.playSE(SoundManager.SE.DONE);

        // 装備のデータを送る
        WWWClient wwwc = new WWWClient(this);
        // The success handler is attached before postConnect so that it is in place when the reply
        // arrives. If the dialog was entered from CharacterStatusScene, that scene is reloaded;
        // otherwise the equip screen refreshes through updateStatus and this dialog hides.
        wwwc.OnSuccess += (() =>
            {
                // 入口がステータスならそちらに戻る
                if ("CharacterStatusScene" == PartyData.equipPreScene)
                {
                    SceneTransitionManager.LoadLevel(PartyData.equipPreScene, true, true, true);
                }
                else
                {
                    EquipAccessoryControl mainObject = FindObjectOfType<EquipAccessoryControl>();
                    mainObject.updateStatus();
                    this.gameObject.SetActive(false);
                }
            });
        // Both ids are user-owned ids, not master ids, and both are sent as strings.
        wwwc.AddData("character_id", EquipControl.selectedCharacterId.ToString());
        wwwc.AddData("accessory_id", _setAccessoryId.ToString());
        wwwc.postConnect(GameSettings.ApiType.EquipAccessory, true);
    }

    //----------------------------------------------------------------------------------
    // [Func] closeOnClick
    // [Desc] アイテム装備ダイアログ閉じるボタンタップ
    //----------------------------------------------------------------------------------
    public void closeOnClick(GameObject obj)
    {
        // Same tap lock as doneOnClick. Closing sends nothing to the server, so the equipment
        // stays as it was.
        if (EquipAccessoryControl._onPressCounter > 0)
        {
            return;
        }
        EquipAccessoryControl._onPressCounter = GameSettings.TAP_COUNT;
        SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Compares the field bonus of the equipped and candidate accessories against the character's
    /// own good and bad fields. A lost field goes to the down row and a gained field to the up row;
    /// because setParam calls this after the stat checks, these rows replace any stat shown there.
    /// </summary>
    void setFieldEffect(int selectedCharacterId, int beforeAccessoryId, int afterAccessoryId)
    {
        int cMstId = UserData.trnUserCharacter[selectedCharacterId].mstId;
        int goodField = MasterData.mstCharacter[cMstId].GoodField;
        int badField = MasterData.mstCharacter[cMstId].BadField;
        // -1 means "no field bonus": either the accessory id is 0 or its EffectType is not the
        // field-bonus type.
        int beforeField = -1;
        int afterField = -1;

        if (beforeAccessoryId != 0)
        {
            int beforeAccessoryMstId = UserData.trnUserAccessory[beforeAccessoryId].mstId;
            int beforeAccessoryEffectType = MasterData.mstAccessory[beforeAccessoryMstId].EffectType;
            if (beforeAccessoryEffectType == 101)// 得意フィールド
            {
                beforeField = MasterData.mstAccessory[beforeAccessoryMstId].EffectValue;
            }
        }

        if (afterAccessoryId != 0)
        {
            int afterAccessoryMstId = UserData.trnUserAccessory[afterAccessoryId].mstId;
            int afterAccessoryEffectType = MasterData.mstAccessory[afterAccessoryMstId].EffectType;
            if (afterAccessoryEffectType == 101)// 得意フィールド
            {
                afterField = MasterData.mstAccessory[afterAccessoryMstId].EffectValue;
            }
        }

        // When both sides have the same field or neither has one, nothing changes, and any rows
        // from the stat checks stay.
        if (beforeField == afterField)
        { //差無し
            return;
        }

        // 装備前の属性は減る、装備後の属性は増える

        // 更新前
        if (beforeField != -1 && goodField != beforeField)
        {
            // A field the character is already good at stays 得意 after the accessory is removed, so
            // it gets no row. Otherwise losing the field drops 得意 to 苦手 if it is the character's
            // bad field, or to 普通 if not. Example: with good 2 and bad 3, a before accessory
            // granting 3 gives a down row for field 3 reading 得意 → 苦手.
            this._downLabel.text = GameSettings.getFieldName(beforeField);
            this._downBefore.text = "得意";
            if (badField == beforeField)
            {
                this._downAfter.text = "苦手";
            }
            else
            {
                this._downAfter.text = "普通";
            }
            this._downBase.gameObject.SetActive(true);
            this._downLabel.gameObject.SetActive(true);
            this._downBefore.gameObject.SetActive(true);
            this._downAfter.gameObject.SetActive(true);
        }

        // 更新後
        if (afterField != -1 && goodField != afterField)
        {
            // Mirror of the down case: a gained field goes from 苦手 or 普通 to 得意, unless it is
            // already the character's good field. With good 2 and a candidate granting 5, the up
            // row shows field 5 as 普通 → 得意.
            this._upLabel.text = GameSettings.getFieldName(afterField);
            if (badField == afterField)
            {
                this._upBefore.text = "苦手";
            }
            else
            {
                this._upBefore.text = "普通";
            }
            this._upAfter.text = "得意";
            this._upBase.gameObject.SetActive(true);
            this._upLabel.gameObject.SetActive(true);
            this._upBefore.gameObject.SetActive(true);
            this._upAfter.gameObject.SetActive(true);
        }
    }
}
