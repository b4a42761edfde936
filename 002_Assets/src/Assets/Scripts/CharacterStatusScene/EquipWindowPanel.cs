/*
 * Shows one row of the equip window, an accessory or costume together with the character now
 * wearing it, and equips that item to the selected character on tap-and-release.
 * EquipWindowControl calls setParam right after creating the row; setParam stores the IDs and
 * fills the labels and icons through setAccessory or setCostume and then setCharacter. On release,
 * if the item is already on the selected character the window just closes. If no one wears it,
 * connectEquip sends the equip request. If another character wears it, a first request removes it
 * from that character and its success handler then calls connectEquip. After a successful equip
 * the static connectCallback runs when set, the status screen refreshes and the window closes.
 */
using UnityEngine;
using WWWKit;
//using gardadexlib;

/// <summary>
/// 着用ウィンドウのパネル用スクリプト
/// </summary>
public class EquipWindowPanel : MonoBehaviour
{
    //★変数宣言処理
    private bool _onMouse = false;                               //初期判定

    /**装備対象キャラクターのユーザID*/
    private int _equipCharacterId;
    /**装備対象物のユーザID*/
    private int _equipId;
    /**装備対象タイプ*/
    private EquipOpenButton.EquipType _equipType;

    /// <summary>
    /// Blocks further presses for GameSettings.TAP_COUNT frames after each accepted event; each
    /// panel counts down its own copy in Update.
    /// </summary>
    private int _onPressCounter;
    /// <summary>
    /// Static, so it is shared by every panel; it is invoked after each successful equip, and
    /// nothing happens when it is null.
    /// </summary>
    public static System.Action connectCallback{ get; set; }

    void Start()
    {
        Debug.Log(" equip window panel is start!!!!!!!!!!!!");
        _onMouse = false;
    }

    /// <summary>
    /// データ初期化に使われる関数
    /// </summary>
    public void setParam(int equipCharacterId, int userEquipId, EquipOpenButton.EquipType type)
    {
        // A wearer ID of 0 means no character wears the item; setCharacter and OnPress both depend
        // on that.
        _equipCharacterId = equipCharacterId;
        _equipId = userEquipId;
        _equipType = type;
        // Only one of the two item setters runs, but setCharacter always runs after it to show or
        // hide the wearer.
        if (_equipType == EquipOpenButton.EquipType.Accessory)
        {
            setAccessory();
        }
        else if (_equipType == EquipOpenButton.EquipType.Costume)
        {
            setCostume();
        }
        setCharacter();
    }

    /// <summary>
    /// オブジェクトの描画時に常時呼ばれます。
    /// </summary>
    void Update()
    {

        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }

    
    private void OnPress(bool isDown)
    {
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            // マウスが押された
            _onMouse = true;    
        }
        // マウスが離された場合かつisDown判定がtrueだった場合
        else if (_onMouse == true)
        {
            // マウスが押された判定を初期化
            _onMouse = false;    

            SoundSwitchManager.playSE(SoundManager.SE.DONE);

            //該当キャラクターの装備を取得
            int _equipId = 0;
            // This local _equipId holds the ID equipped on the selected character and hides the
            // field; the check below compares it with this._equipId, the row's own item.
            if (_equipType == EquipOpenButton.EquipType.Accessory)
            {
                _equipId = UserData.trnUserCharacter[EquipWindowControl.SelectCharaId].equipAccessoryId;
            }
            else if (_equipType == EquipOpenButton.EquipType.Costume)
            {
                _equipId = UserData.trnUserCharacter[EquipWindowControl.SelectCharaId].equipCostumeId;
            }

            // 装備対象物が既に装備されているか判定
            if (this._equipId == _equipId)
            {
                // 装備対象物が既に装備済みのアイテムであれば、装備ウィンドウを閉じて処理を中断
                Debug.Log("同じアイテムの場合!!");
                // Choosing the item that is already equipped sends no request and only closes the
                // window.
                closeWindow();
                return;
            }

            // TrnUserAccessoryから現時点でアイテムを装備している他キャラがいるか判定
            if (_equipCharacterId == 0)
            {
                // 現時点でアイテムを装備している他キャラがいなければ、即装備
                Debug.Log("誰も装備していないアイテム!!");
                // With no current wearer a single request is enough.
                connectEquip();
                return;
            }
            // 現時点で需要アイテムを装備している他キャラもいれば、そのキャラの装備をはずす
            Debug.Log("装備しているキャラクターがいる場合は先に外す!!");
            // Two requests are chained: the first empties the other wearer's slot, using that
            // wearer's character_id, and its success handler sends the equip. If the first fails,
            // only the error dialog appears and nothing is equipped.
            WWWClient client = new WWWClient(this);
            // 外し終わったら装備させる
            client.OnSuccess += () =>
            {
                connectEquip();
            };

            // エラー時呼び出し
            client.OnNormalError += (NormalError normalError) =>
            {
                CommonDialog.OpenFromText(normalError.ErrorMessage, "OK");
            };

            // パラメータ準備
            client.AddData("character_id", _equipCharacterId.ToString());
            //アクセサリーをはずす場合は"AccessoryId"を,コスチュームをはずす場合は"CostumeId"に0を入れる
            if (_equipType == EquipOpenButton.EquipType.Accessory)
            {
                // "0" empties the slot of the character given in character_id, here the previous
                // wearer.
                client.AddData("accessory_id", "0");
                client.postConnect(GameSettings.ApiType.EquipAccessory, true);
            }
            else if (_equipType == EquipOpenButton.EquipType.Costume)
            {
                client.AddData("costume_id", "0");
                client.postConnect(GameSettings.ApiType.EquipCostume, true);
            }
        }
    }

    void connectEquip()
    {
        Debug.Log("connectEquip start!!");
        // Uses the field _equipId, the row's user item ID, for the selected character from
        // EquipWindowControl.SelectCharaId.
        WWWClient client = new WWWClient(this);
        // 装備アイテムを連結させる
        client.OnSuccess +=() =>
        {
            // The callback is optional, so a null check keeps the refresh and close below running
            // either way.
            if (connectCallback != null)
            {
                connectCallback();
                Debug.Log("connectCallback!!");
            }
            else 
            {
                Debug.Log("callback is null!!");
            }
            //ステータス画面の装備関数呼び出し
            GameObject.Find("CharacterStatusControl").GetComponent<CharacterStatusControl>().updateEquip();
            // Runs after the status refresh, so the window closes only once the equip has
            // succeeded.
            closeWindow();
        };

        // エラー時呼び出し
        client.OnNormalError += (NormalError normalError) =>
        {
            CommonDialog.OpenFromText(normalError.ErrorMessage, "OK");
        };

        // パラメータ準備
        client.AddData("character_id", EquipWindowControl.SelectCharaId.ToString());

        if (_equipType == EquipOpenButton.EquipType.Accessory)
        {
            // Sends the user accessory ID of this row, not the master ID.
            client.AddData("accessory_id", _equipId.ToString());
            client.postConnect(GameSettings.ApiType.EquipAccessory, true);
        }
        else if (_equipType == EquipOpenButton.EquipType.Costume)
        {
            client.AddData("costume_id", _equipId.ToString());
            // Sends the user costume ID; the server request never carries the size or color.
            client.postConnect(GameSettings.ApiType.EquipCostume, true);
        }
    }

    /// <summary>
    /// オブジェクトから離れたら全て初期化
    /// </summary>
    private void OnDragOut()
    {
        _onMouse = false;    //マウスが押された判定を初期化
    }

    
    /// <summary>
    /// The user accessory entry for _equipId gives the master ID, which picks the name, description
    /// and icon.
    /// </summary>
    void setAccessory() 
    {
        //変数宣言処理
        int mstAccessoryId; //マスタアクセサリーID格納変数
        Sprite sprite;  //スプライト格納変数

        //マスタアクセサリーの設定
        mstAccessoryId = UserData.trnUserAccessory[_equipId].mstId;

        //アクセサリーテキストを変更
        this.transform.FindChild("Base/Title").GetComponent<UILabel>().text = MasterData.mstAccessory[mstAccessoryId].Name;
        this.transform.FindChild("Base/Text").GetComponent<UILabel>().text = MasterData.mstAccessory[mstAccessoryId].Info;

        //アクセサリーアイコン変更
        sprite = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, mstAccessoryId, true);
        // The icon is looked up by the master accessory ID only.
        this.transform.FindChild("Equip/Icon").GetComponent<UI2DSprite>().sprite2D = sprite;
    }

    void setCostume()
    {
        //変数宣言処理
        int mstCostumeId;    //マスタコスチュームID格納変数
        // Color and size come from the user costume, not from the master costume entry, and both
        // select the icon below.
        int color;    //コスチュームカラー
        int size;    //コスチュームサイズ
        Sprite sprite;    //スプライト格納変数

        //マスタコスチュームの設定
        mstCostumeId = UserData.trnUserCostume[_equipId].mstId;
        color = UserData.trnUserCostume[_equipId].color;
        size = UserData.trnUserCostume[_equipId].size;

        //コスチュームテキストを変更
        this.transform.FindChild("Base/Title").GetComponent<UILabel>().text = MasterData.mstCostume[mstCostumeId].Name;
        // The size adds a suffix to the title, e.g. 0 gives "（S）" and 2 gives "（L）"; any other
        // size adds none.
        if (size == 0) this.transform.FindChild("Base/Title").GetComponent<UILabel>().text += "（S）";
        if (size == 1) this.transform.FindChild("Base/Title").GetComponent<UILabel>().text += "（M）";
        if (size == 2) this.transform.FindChild("Base/Title").GetComponent<UILabel>().text += "（L）";
        this.transform.FindChild("Base/Text").GetComponent<UILabel>().text = MasterData.mstCostume[mstCostumeId].Info;

        //コスチュームアイコン変更
        sprite = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_COSTUME, mstCostumeId, size, color, true);
        // Unlike accessories, the costume icon is selected by master ID, size and color together.
        this.transform.FindChild("Equip/Icon").GetComponent<UI2DSprite>().sprite2D = sprite;
    }

    /// <summary>
    /// Shows the wearer's icon set when someone wears the item and hides all four parts when no one
    /// does.
    /// </summary>
    void setCharacter()
    {

        //変数宣言処理
        int mstCharacterId;
        Sprite[] sprites;

        
        //装備していなかったら
        if (_equipCharacterId == 0)
        {
            // All four child objects are hidden together, so an unworn item shows no character
            // area.
            this.transform.FindChild("Character/Icon").gameObject.SetActive(false);
            this.transform.FindChild("Character/Bg").gameObject.SetActive(false);
            this.transform.FindChild("Character/Circle").gameObject.SetActive(false);
            this.transform.FindChild("Character/Rare").gameObject.SetActive(false);
            return;
        }

        //表示を出す
        this.transform.FindChild("Character/Icon").gameObject.SetActive(true);
        this.transform.FindChild("Character/Bg").gameObject.SetActive(true);
        this.transform.FindChild("Character/Circle").gameObject.SetActive(true);
        this.transform.FindChild("Character/Rare").gameObject.SetActive(true);


        // The wearer ID is a user character key; its mstId selects the master data used for the
        // icons.
        mstCharacterId = UserData.trnUserCharacter[_equipCharacterId].mstId;

        //キャラクター白枠配列取得
        sprites = getCharacterIcon(mstCharacterId);
        
        //アイコンパネル白枠色設定
        this.transform.FindChild("Character/Icon").GetComponent<UI2DSprite>().sprite2D = sprites[0];
        // Indexes 0 to 3 match the order filled in by getCharacterIcon: icon, base, frame, rarity.
        this.transform.FindChild("Character/Bg").GetComponent<UI2DSprite>().sprite2D = sprites[1];
        this.transform.FindChild("Character/Circle").GetComponent<UI2DSprite>().sprite2D = sprites[2];
        this.transform.FindChild("Character/Rare").GetComponent<UI2DSprite>().sprite2D = sprites[3];
    }

    /// <summary>
    /// キャラクターの各種状態を配置したスプライト配列を取得
    /// </summary>
    /// <param name="characterId">キャラクターのマスタID</param>
    /// <returns>キャラクターの各種状態を配置したスプライト配列</returns>
    private Sprite[] getCharacterIcon(int characterId)
    {
        //変数宣言処理
        int attribute;    //キャラクター属性ID
        // Sprite 0 uses the master ID, the base and frame use attribute and rarity, and the rarity
        // mark uses the event limit-break flag with rarity.
        int rarity;    //キャラクターのレアリティ
        int eventLimitBreakFlg;    //イベント限界突破フラグ

        //masterdataのcharacterを接続して属性レアリティを取得
        attribute = MasterData.mstCharacter[characterId].Attribute;
        rarity = MasterData.mstCharacter[characterId].Rarity;
        // Read from the same master entry as attribute and rarity, so all four sprites describe
        // one character.
        eventLimitBreakFlg = MasterData.mstCharacter[characterId].EventLimitBreakFlag;

        //変数初期化処理
        Sprite[] sprites = new Sprite[4];



        //キャラクターアイコンぱねる呼び出し
        sprites[0] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, characterId, true);

        //装備欄白枠設定
        //白枠呼び出し
        sprites[1] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true);

        //枠呼び出し
        sprites[2] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true);

        //レア度呼び出し
        sprites[3] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, eventLimitBreakFlg, rarity, true);
        


        //設定処理
        return sprites;
    }

    /// <summary>
    /// 装備ウィンドウを閉じる
    /// </summary>
    void closeWindow()
    {
        // ウィンドウを閉じる
        this.transform.parent.parent.parent.gameObject.SetActive(false);

        // カメラ有効
        GameObject.Find("MainCamera").GetComponent<Camera>().enabled = true;
    }
}
