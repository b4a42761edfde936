/*
 * Builds and drives one accessory button in the equip list. init is called once to set up sprites,
 * label styles and positions, and returns the bounds of the button. updateEquipSatus then reads
 * UserData to show the equipped mark, the free and held counts and the new mark, and turns off
 * tapping when nothing is held. A tap, meaning a press and release with no drag-out between, plays
 * a sound and calls callDialog. callDialog offers to unequip, shows a message that the accessory
 * cannot be used, or opens the equip or remove dialog under _dialogParent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WWWKit;
//using WWWKitChara;
//using WWWKitResourceManager;

/// <summary>
/// 各装備ボタンクラス
/// </summary>
public class EquipAccessoryIcon : MonoBehaviour {
    /* ==== 定数 ==== */

    /// <summary>
    /// アイテムアイコンのサイズ
    /// </summary>
    private const int BASE_SIZE = 116;

    /* ==== フィールド ==== */

    /// <summary>
    /// アクセサリマスターID
    /// </summary>
    private int _mstId;

    /// <summary>
    /// アイテムアイコンのBoxCollider
    /// </summary>
    [SerializeField]
    private BoxCollider _collider;

    /// <summary>
    /// アイテムアイコンのUI2DSprite
    /// </summary>
    [SerializeField]
    private UI2DSprite _itemIcon;

    /// <summary>
    /// アイテム未取得UI2DSprite
    /// </summary>
    [SerializeField]
    private UI2DSprite _newIcon;

    /// <summary>
    /// アイテム装備中UI2DSprite
    /// </summary>
    [SerializeField]
    private UI2DSprite _equipIcon;

    /// <summary>
    /// アイテム強化前矢印画像UI2DSprite
    /// </summary>
    [SerializeField]
    private UI2DSprite _plusIconSp;

    /// <summary>
    /// アイテム強化前矢印画像の数ラベル
    /// </summary>
    [SerializeField]
    private UILabel _plusIconLb;

    /// <summary>
    /// アイテム数UI2DSprite
    /// </summary>
    [SerializeField]
    private UI2DSprite _equipNumSprite;

    /// <summary>
    /// 未装備アイテム数ラベル
    /// </summary>
    [SerializeField]
    private UILabel _freeNum;

    /// <summary>
    /// 総所持アイテム数ラベル
    /// </summary>
    [SerializeField]
    private UILabel _haveNum;

    /// <summary>
    /// 装備ダイアログの親オブジェクト
    /// </summary>
    private GameObject _dialogParent;

    /// <summary>
    /// 装備ダイアログオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject _equipAccessoryDialog;

    /// <summary>
    /// クリック判定フラグ
    /// </summary>
    private Boolean _isDragOut;

    /* ==== メソッド ==== */

    /// <summary>
    /// 初期処理
    /// </summary>
    private void Start() {
        // Cleared so the first release only counts as a tap if no drag-out came after a press.
        _isDragOut = false;
    }

    /// <summary>
    /// 初期設定処理
    /// </summary>
    /// <param name="mstAccessoryId">アクセサリマスターID</param>
    /// <param name="equipIconPos">アクセサリ装備状態アイコンの座標</param>
    /// <param name="itemNewIconPos">未取得アイテムアイコン枠の座標</param>
    /// <param name="itemNewIconSprite">未取得アイテムアイコン枠のスプライト</param>
    /// <param name="itemNumParam">アクセサリ個数アイコン枠・ラベルのパラメータ</param>
    /// <param name="isPlus">強化後フラグ</param>
    /// <param name="itemPlusParam">強化前アイコンのパラメータ</param>
    /// <param name="dialogParent">装備ダイアログの親クラス</param>
    public RectOffset init(Int32 mstAccessoryId, Vector3 equipIconPos, Vector3 itemNewIconPos, Sprite itemNewIconSprite, EquipAccessoryControl.ItemNumParams itemNumParam, Boolean isPlus, EquipAccessoryControl.ItemPlusParams itemPlusParam, GameObject dialogParent) {
        // Kept for updateEquipSatus and callDialog, which match user accessories to this icon by
        // master ID.
        _mstId = mstAccessoryId;

        // アイテム画像
        _itemIcon.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, mstAccessoryId, true);
        // Resizes the icon's collider to match the sprite, so the sprite's size sets the tap area.
        _itemIcon.autoResizeBoxCollider = true;
        _itemIcon.MakePixelPerfect();

        // 未取得アイコン
        _newIcon.sprite2D = itemNewIconSprite;
        _newIcon.MakePixelPerfect();
        // Placed after MakePixelPerfect, so the frame keeps the sprite's native size at the
        // position given.
        _newIcon.transform.localPosition = itemNewIconPos;

        // 取得数
        _equipNumSprite.sprite2D = itemNumParam._itemNumSprite;
        _equipNumSprite.MakePixelPerfect();
        // Both count labels use the same style: height equals the font size and width is twice the
        // font size.
        _freeNum.fontSize = itemNumParam._itemNumFontSize;
        _haveNum.fontSize = itemNumParam._itemNumFontSize;
        _freeNum.height = itemNumParam._itemNumFontSize;
        _haveNum.height = itemNumParam._itemNumFontSize;
        _freeNum.width = itemNumParam._itemNumFontSize * 2;
        _haveNum.width = itemNumParam._itemNumFontSize * 2;
        _freeNum.color = itemNumParam._itemNumFontColor;
        _haveNum.color = itemNumParam._itemNumFontColor;
        _freeNum.bitmapFont = itemNumParam._itemNumFontObject.GetComponent<UIFont>();
        _haveNum.bitmapFont = itemNumParam._itemNumFontObject.GetComponent<UIFont>();

        _equipNumSprite.transform.localPosition = itemNumParam._itemNumPos;
        // The free and held labels sit a quarter of the font size either side of the count frame.
        // A font size of 24 puts them at x -6 and +6.
        _freeNum.transform.localPosition = new Vector3(-itemNumParam._itemNumFontSize / 4, 0, 0);
        _haveNum.transform.localPosition = new Vector3(itemNumParam._itemNumFontSize / 4, 0, 0);


        // 強化前
        if (isPlus == true) {
            // The pre-upgrade mark is shown only when isPlus is set. Otherwise both its sprite and
            // its label are hidden.
            _plusIconSp.gameObject.SetActive(true);
            _plusIconSp.sprite2D = itemPlusParam._itemPlusSprite;
            _plusIconSp.MakePixelPerfect();

            // A font size of zero or less hides the number label and leaves only the sprite.
            if (0 < itemPlusParam._itemPlusFontSize) {
                _plusIconLb.gameObject.SetActive(true);
                _plusIconLb.fontSize = itemPlusParam._itemPlusFontSize;
                _plusIconLb.height = itemPlusParam._itemPlusFontSize;
                _plusIconLb.width = itemPlusParam._itemPlusFontSize;
                _plusIconLb.color = itemPlusParam._itemPlusFontColor;
                _plusIconLb.bitmapFont = itemPlusParam._itemPlusFontObject.GetComponent<UIFont>();
            }
            else {
                _plusIconLb.gameObject.SetActive(false);
            }
        }
        else {
            _plusIconSp.gameObject.SetActive(false);
            _plusIconLb.gameObject.SetActive(false);
        }

        // 装備中
        _equipIcon.transform.localPosition = equipIconPos;

        // The parent under which openEquipDialog and openRemoveDialog place their dialogs.
        _dialogParent = dialogParent;

        // The bounds join the 116-pixel base icon, centred on the origin, with the new-icon frame.
        // Frame at (40, 50) with size 60x40: left = min(-58, 10) = -58, right = max(58, 70) = 70,
        // top = max(58, 70) = 70, bottom = min(-58, 30) = -58.
        Single left = Math.Min(-(Single)BASE_SIZE / 2, itemNewIconPos.x - itemNewIconSprite.rect.width / 2);
        Single right = Math.Max((Single)BASE_SIZE / 2, itemNewIconPos.x + itemNewIconSprite.rect.width / 2);
        Single top = Math.Max((Single)BASE_SIZE / 2, itemNewIconPos.y + itemNewIconSprite.rect.height / 2);
        Single bottom = Math.Min(-(Single)BASE_SIZE / 2, itemNewIconPos.y - itemNewIconSprite.rect.height / 2);


        
        // The casts truncate toward zero. The RectOffset arguments are left, right, top, bottom.
        RectOffset ret = new RectOffset((Int32)left, (Int32)right, (Int32)top, (Int32)bottom);
        return ret;
    }

    /// <summary>
    /// 装備状況更新処理
    /// </summary>
    /// <param name="lastId">新規性判定用最新バージョンID</param>
    public void updateEquipSatus(Int32 lastId) {

        // アクセサリ装備状態
        Int32 dAccessoryUserId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].equipAccessoryId;
        // The mark shows only if the selected character's equipped user accessory ID is a key in
        // trnUserAccessory and has this icon's master ID. Otherwise it is hidden.
        if (UserData.trnUserAccessory.ContainsKey(dAccessoryUserId) == true &&
                _mstId == UserData.trnUserAccessory[dAccessoryUserId].mstId) {
            _equipIcon.gameObject.SetActive(true);
            _equipIcon.sprite2D = ResourceManager.loadSprite("party/equip/equip_now.png");
            _equipIcon.MakePixelPerfect();
        }
        else {
            _equipIcon.gameObject.SetActive(false);
        }

        // アイテム取得数
        Int32 dEquips = 0;
        Int32 dHaves = 0;
        // Cleared first so the new mark reflects only the current data. Any held instance with an
        // ID above lastId turns it back on. With lastId 100, an instance with ID 105 shows the
        // mark.
        _newIcon.gameObject.SetActive(false);  // 未取得フラグをOFF
        foreach (KeyValuePair<Int32, TrnUserAccessory> dKeyValuePair in UserData.trnUserAccessory) {
            // 同一アクセサリでない場合
            if (_mstId != dKeyValuePair.Value.mstId) {
                // 何もしない
                continue;
            }

            // 取得個数をカウントアップ
            dHaves++;

            // 装備個数加算
            if (dKeyValuePair.Value.equipCharacterId != 0) {
                // An equipCharacterId other than 0 counts the instance as equipped by some
                // character.
                dEquips++;
            }

            if (lastId < dKeyValuePair.Value.id) {
                // タップしたフラグをON
                _newIcon.gameObject.SetActive(true);
            }
        }

        // 未装備・総数表示
        _freeNum.text = (dHaves - dEquips).ToString();
        // The free count is held minus equipped, so 3 held with 1 equipped shows 2 and 3. With
        // none held, the collider below is disabled and the button cannot be tapped.
        _haveNum.text = dHaves.ToString();

        // 未所持の場合
        if (dHaves == 0) {
            // タップ判定をOFF
            _collider.enabled = false;
        }
        else {
            // タップ判定をON
            _collider.enabled = true;
        }
    }

    /// <summary>
    /// アクセサリ選択処理
    /// </summary>
    /// <param name="isDown">True (押下マウス進入), False (解放マウス進入)</param>
    private void OnPress(Boolean isDown) {

        // 連打防止
        if (0 < EquipAccessoryControl._onPressCounter) {
            return;
        }
        // The counter is a static on EquipAccessoryControl shared by every icon. A press on one
        // icon blocks presses on all icons while it stays above zero. It is set before the down/up
        // branch.
        EquipAccessoryControl._onPressCounter = GameSettings.TAP_COUNT;

        // マウスダウンの場合
        if (isDown == true) {
            _isDragOut = false;
        }
        else {
            // マウス移動があった場合
            if (_isDragOut == true) {
                // 何もしない
                return;
            }
            // Set after a tap is handled, so another release without a new press does not open the
            // dialog again.
            _isDragOut = true;

            // サウンド再生
            SoundSwitchManager.playSE(SoundManager.SE.DONE);

            callDialog();
        }
    }

    /// <summary>
    /// ドラッグアウト時処理
    /// </summary>
    private void OnDragOut() {
        // Marks the press as dragged, so the release that follows opens nothing.
        _isDragOut = true;
    }

    /// <summary>
    /// 装備ダイアログ表示コール処理
    /// </summary>
    public void callDialog() {
        // 装備中ユーザアクセサリID
        Int32 dUserAccessoryId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].equipAccessoryId;
        // 選択キャラマスターID
        Int32 dMstCharacterId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].mstId;
        // 選択効果タイプ
        Int32 accessoryType = MasterData.mstAccessory[_mstId].EffectType;
        // 選択効果値
        Int32 accessoryEffect = MasterData.mstAccessory[_mstId].EffectValue;

        // 0 means no unequipped instance has been found.
        Int32 freeAccessoryId = 0;

        // 装備中の場合
        if (UserData.trnUserAccessory.ContainsKey(dUserAccessoryId) == true &&
            _mstId == UserData.trnUserAccessory[dUserAccessoryId].mstId) {
            // Choosing "no" only closes the dialog.
            Action nonDelegate = () => { };
            // Choosing "yes" sends the selected character ID with accessory_id "0" to unequip. The
            // success handler is attached before postConnect and refreshes the list through
            // EquipAccessoryControl.updateStatus.
            Action yesDelegate = () => {
                WWWClient dClient = new WWWClient(this);
                dClient.OnSuccess += () => {
                    EquipAccessoryControl dEquipAccessoryControl = FindObjectOfType<EquipAccessoryControl>();
                    dEquipAccessoryControl.updateStatus();
                };
                dClient.AddData("character_id", EquipControl.selectedCharacterId.ToString());
                dClient.AddData("accessory_id", "0");
                dClient.postConnect(GameSettings.ApiType.EquipAccessory, true);
            };

            CommonDialog.OpenFromText("装備を外しますか？", "いいえ", "はい", nonDelegate, yesDelegate);
        }
        // 夜行性キャラで夜行性アクセサリ装備不可の場合
        else if (accessoryType == (Int32)CharacterStatus.EquipEffectType.Nocturnal && MasterData.mstCharacter[dMstCharacterId].Nocturnal != 0) {
            // Reached when the accessory's effect type is nocturnal and the character's Nocturnal
            // value is not 0. Only a one-button message is shown.
            CommonDialog.OpenFromText(EquipAccessoryControl._nocturnalDialogText, EquipAccessoryControl._nocturnalDialogButtonText, null);
        }
        // 相性のいいフィールドの場合
        else if (accessoryType == (Int32)CharacterStatus.EquipEffectType.GoodField && accessoryEffect == MasterData.mstCharacter[dMstCharacterId].GoodField) {
            // Reached when the accessory's field effect equals the character's GoodField. The
            // [fname] placeholder in the message is replaced with that field's name.
            String dAddText = EquipAccessoryControl._fieldDialogText.Replace("[fname]", GameSettings.getFieldName(accessoryEffect));

            CommonDialog.OpenFromText(dAddText, EquipAccessoryControl._fieldDialogButtonText, null);
        }
        else {
            // 所持中のアクセサリを検索
            foreach (KeyValuePair<Int32, TrnUserAccessory> dKeyValuePair in UserData.trnUserAccessory) {
                // 同一アクセサリでない場合
                if (_mstId != dKeyValuePair.Value.mstId) {
                    // 何もしない
                    continue;
                }

                // 装備個数が0の場合
                if (dKeyValuePair.Value.equipCharacterId == 0) {
                    // 検索アクセサリIDを登録
                    freeAccessoryId = dKeyValuePair.Value.id;

                    // ループを抜ける
                    break;
                }
            }

            // 未装備アクセサリが存在しない場合
            if (freeAccessoryId == 0) {
                // No held instance is free, so every instance is equipped by another character.
                // The remove dialog is opened instead.
                openRemoveDialog();
            }
            else {
                // Equips the first free instance found in trnUserAccessory.
                openEquipDialog(freeAccessoryId);
            }
        }
    }
    
    /// <summary>
    /// 装備ダイアログ表示処理
    /// </summary>
    /// <param name="freeAccessoryId">未装備アクセサリID</param>
    private void openEquipDialog(Int32 freeAccessoryId) {
        // The dialog is reused by its child name. The first time, the prefab is added under the
        // parent, renamed so this lookup finds it later, and init is run once. After that it is
        // only reactivated. setParam runs on every open.
        Transform dEquipDialog = _dialogParent.transform.FindChild("EquipAccessoryDialog");

        // 存在しない場合
        if (dEquipDialog == null) {
            dEquipDialog = NGUITools.AddChild(_dialogParent, _equipAccessoryDialog).transform;
            dEquipDialog.name = "EquipAccessoryDialog";
            dEquipDialog.GetComponent<EquipAccessoryDialog>().init();
        }
        else {
            dEquipDialog.gameObject.SetActive(true);
        }
        dEquipDialog.GetComponent<EquipAccessoryDialog>().setParam(freeAccessoryId);
    }
    
    /// <summary>
    /// 装備解除ダイアログ表示処理
    /// </summary>
    private void openRemoveDialog() {
        // Passes the master ID and this icon to the remove dialog.
        EquipRemoveDialog.OpenRemoveAccessory(_dialogParent, _mstId, this);
    }
}
