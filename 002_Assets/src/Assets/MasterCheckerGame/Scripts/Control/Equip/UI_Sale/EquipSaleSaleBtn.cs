/*
 * Runs the SALE button on the equipment sale screen. When a tap is released, it reads the selected
 * item ids from EquipSaleControl and picks the accessory or costume path from the current tab. It
 * then opens a confirmation dialog that lists each item, the total gold and the player's gold
 * before and after the sale. On "はい" it posts the ids to the server. Only after the server reports
 * success does it clear the item from any character wearing it, remove the sold items from
 * UserData and re-run EquipSaleControl.Init. The two paths mirror each other and share the
 * dictionary filter and message builder.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using WWWKit;

/// <summary>
/// 装備売却（SALE）ボタン
/// </summary>
public class EquipSaleSaleBtn : MonoBehaviour
{

    /// <summary>
    /// Cleared on press down and set on drag out or once a release has been handled, so a release
    /// after dragging away, or a repeated release, sells nothing.
    /// </summary>
    bool _isDragOut;

    /// <summary>
    /// Number of frames during which OnPress ignores every event. It is reloaded with
    /// GameSettings.TAP_COUNT on each accepted press or release and counted down in Update.
    /// </summary>
    private int _onPressCounter;

    // Use this for initialization
    void Start()
    {
        this._isDragOut = false;
        // Loads the normal button sprite and assigns it to the UI2DSprite on this object, which
        // must have that component.
        Sprite normal = Resources.Load<Sprite>("Common/Button/btn_small_5");
        (base.gameObject.GetComponent<UI2DSprite>()).sprite2D = normal;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down one per frame and stops at zero.
        if (0 < this._onPressCounter)
        {
            this._onPressCounter--;
        }
    }

    void OnPress(bool isDown)
    {

        // While the counter is positive, both press-down and release events are dropped.
        if (0 < this._onPressCounter)
        {
            return;
        }

        this._onPressCounter = GameSettings.TAP_COUNT;

        // A press down only arms the button. The sale happens on release.
        if (isDown)
        {
            this._isDragOut = false;
            return;
        }
        if (this._isDragOut == true) return;

        this._isDragOut = true;

        // Uses the first active EquipSaleControl found. Its selection list is passed on directly
        // to the dialogs.
        EquipSaleControl equipSaleControl = FindObjectOfType<EquipSaleControl>();
        List<int> selectedItemId = equipSaleControl._selectedItemId;

        // With nothing selected, only the CLOSE sound plays and no dialog opens.
        if (selectedItemId.Count <= 0)
        {
            SoundSwitchManager.playSE(SoundManager.SE.CLOSE); //未選択で「売却」は効果音を別のものに設定する
            return;
        }

        SoundSwitchManager.playSE(SoundManager.SE.DONE);
        this.DoSale(equipSaleControl._curtTabState, selectedItemId);
    }

    void OnDragOut()
    {
        this._isDragOut = true;
    }

    /// <summary>
    /// アイテム売却
    /// </summary>
    /// <param name="tabState"></param>
    /// <param name="itemIds"></param>
    public void DoSale(EquipSaleControl.TabState tabState, List<int> itemIds)
    {
        // Any tab state other than ACCESSORY or COSTUME does nothing.
        switch (tabState)
        {
            case EquipSaleControl.TabState.ACCESSORY:
                this.OpenSaleAccessoryDialog(itemIds);
                break;
            case EquipSaleControl.TabState.COSTUME:
                this.OpenSaleCostumeDialog(itemIds);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 売却（アクセサリ）
    /// </summary>
    /// <param name="itemIds"></param>
    public void OpenSaleAccessoryDialog(List<int> itemIds)
    {
        //売却するアイテム
        Dictionary<int, TrnUserAccessory> selectedAccessory = selectDictionary<int, TrnUserAccessory>(UserData.trnUserAccessory, itemIds);

        //売却するアイテムの名前と金額
        StringBuilder itemNames = new StringBuilder();
        // Sum of SalePrice over the owned accessories that were found. For example, prices 100 and
        // 250 give 350.
        int salePrice = 0;  //合計売却金額
        foreach (TrnUserAccessory userAccessory in selectedAccessory.Values)
        {
            MstAccessory mstAccessory = MasterData.mstAccessory[userAccessory.mstId];
            salePrice += mstAccessory.SalePrice;
            // Each line is the name, a tab, then the price. The lines are joined into the dialog
            // body.
            string accessoryText = mstAccessory.Name + "\t" + mstAccessory.SalePrice + "ゴールド\n";
            itemNames.Append(accessoryText);
        }

        //売却確認ダイアログ
        string screenText = getSaleDialogMessage(salePrice, itemNames);
        // The dialog size follows the number of selected ids: up to 4 uses the Large dialog and 5
        // or more uses VeryLarge.
        if (itemIds.Count <= 4)
        {
            // The lambda runs only on the "はい" button. It captures both the selection list and the
            // filtered dictionary for the server call.
            CommonDialog.OpenFromTextLarge(screenText.ToString(),
                                           "いいえ",
                                           "はい",
                                           null,
                                           () => { this.SaleAccessoryConnect(itemIds, selectedAccessory); }
                                       );
        }
        else // 5件以上の場合は、DialogのVeryLargeで表示
        {
            CommonDialog.OpenFromTextVeryLarge(screenText.ToString(),
                                                "いいえ",
                                                "はい",
                                                null,
                                                () => { this.SaleAccessoryConnect(itemIds, selectedAccessory); }
                                            );
        }
    }

    /// <summary>
    /// Builds two parallel comma-separated lists, one entry per item: the item id, and the wearing
    /// character's id or an empty slot. For example, item 10 worn by character 3 and unworn item 11
    /// give "10,11" and "3,".
    /// </summary>
    private void SaleAccessoryConnect(List<int> itemId, Dictionary<int, TrnUserAccessory> selectedAccessory)
    {
        //売却するアイテムの確認
        StringBuilder accessoryIds = new StringBuilder();
        StringBuilder equipCharacterIds = new StringBuilder();
        foreach (TrnUserAccessory userAccessory in selectedAccessory.Values)
        {
            accessoryIds.Append(userAccessory.id + ",");

            if (0 < userAccessory.equipCharacterId)
            {
                equipCharacterIds.Append(userAccessory.equipCharacterId + ",");
            }
            else
            {
                equipCharacterIds.Append(",");
            }
        }
        // Cuts the trailing comma. At least one item is needed: with none, Length - 1 is -1 and
        // Substring throws.
        string changeAccessorys = accessoryIds.ToString().Substring(0, accessoryIds.Length - 1);
        string changeCharacters = equipCharacterIds.ToString().Substring(0, equipCharacterIds.Length - 1);

        WWWClient client = new WWWClient(this);

        // Local data changes only inside this success handler, so a failed request leaves the
        // owned items and equipment untouched.
        client.OnSuccess += () =>
        {
            //売却するアイテムを装備していたキャラクターの装備を外す
            foreach (TrnUserAccessory userAccessory in selectedAccessory.Values)
            {
                if (0 < userAccessory.equipCharacterId)
                {
                    // The character is looked up by equipCharacterId, and that character's
                    // accessory slot is reset to 0.
                    UserData.trnUserCharacter[userAccessory.equipCharacterId].equipAccessoryId = 0;
                }
            }

            //売却したアイテムを所持データから削除
            foreach (int itemIds in itemId)
            {
                // Removes by the original selection list. An id that is not owned is simply not
                // found by Remove.
                UserData.trnUserAccessory.Remove(itemIds);
            }

            //一覧の削除のみだと落ちるため、ソートのデータ取得含め全て最新の状態に更新
            EquipSaleControl equipSaleControl = FindObjectOfType<EquipSaleControl>();
            // Rebuilds the whole screen, including the sort data.
            equipSaleControl.Init();
        };

        // The keys accessory_ids and character_ids carry the two parallel lists for the
        // AccessorySale API.
        client.AddData("accessory_ids", changeAccessorys);
        client.AddData("character_ids", changeCharacters);
        client.postConnect(GameSettings.ApiType.AccessorySale, true);
    }

    /// <summary>
    /// 売却（コスチューム）
    /// </summary>
    /// <param name="itemIds"></param>
    public void OpenSaleCostumeDialog(List<int> itemIds)
    {
        //売却するアイテム
        Dictionary<int, TrnUserCostume> selectedCostume = selectDictionary<int, TrnUserCostume>(UserData.trnUserCostume, itemIds);

        //売却するアイテムの名前と金額
        StringBuilder itemNames = new StringBuilder();
        int salePrice = 0;  //合計売却金額
        foreach (TrnUserCostume userCostume in selectedCostume.Values)
        {
            MstCostume mstCostume = MasterData.mstCostume[userCostume.mstId];
            // Adds up the total the same way as the accessory path.
            salePrice += mstCostume.SalePrice;
            string costumeSizeText;
            
            // Size 0, 1 and 2 add S, M or L after the name. Any other size shows the name alone.
            // The separator is spaces, not a tab.
            switch (userCostume.size)
            {
                case 0:
                    costumeSizeText = mstCostume.Name + "（S）   " + mstCostume.SalePrice + "ゴールド\n";
                    break;
                case 1:
                    costumeSizeText = mstCostume.Name + "（M）   " + mstCostume.SalePrice + "ゴールド\n";
                    break;
                case 2:
                    costumeSizeText = mstCostume.Name + "（L）   " + mstCostume.SalePrice + "ゴールド\n";
                    break;
                default:
                    costumeSizeText = mstCostume.Name + "   " + mstCostume.SalePrice + "ゴールド\n";
                    break;
            }
            itemNames.Append(costumeSizeText);
        }

        //売却確認ダイアログ
        string screenText = getSaleDialogMessage(salePrice, itemNames);
        // Uses the same 4-item threshold for dialog size as the accessory path.
        if (itemIds.Count <= 4)
        {
            CommonDialog.OpenFromTextLarge(screenText.ToString(),
                                           "いいえ",
                                           "はい",
                                           null,
                                           () => { this.SaleCostumeConnect(itemIds, selectedCostume); }
                                       );
        }
        else // 5件以上の場合は、DialogのVeryLargeで表示
        {
            CommonDialog.OpenFromTextVeryLarge(screenText.ToString(),
                                                "いいえ",
                                                "はい",
                                                null,
                                                () => { this.SaleCostumeConnect(itemIds, selectedCostume); }
                                            );
        }
    }

    /// <summary>
    /// Same as SaleAccessoryConnect, but it clears equipCostumeId and posts costume_ids to the
    /// CostumeSale API.
    /// </summary>
    private void SaleCostumeConnect(List<int> itemId, Dictionary<int, TrnUserCostume> selectedCostume)
    {
        //売却するアイテムの確認
        StringBuilder costumeIds = new StringBuilder();
        StringBuilder equipCharacterIds = new StringBuilder();
        foreach (TrnUserCostume userCostume in selectedCostume.Values)
        {
            costumeIds.Append(userCostume.id + ",");

            if (0 < userCostume.equipCharacterId)
            {
                equipCharacterIds.Append(userCostume.equipCharacterId + ",");
            }
            else
            {
                equipCharacterIds.Append(",");
            }
        }
        // Throws in the same way when no costume was found, because Length - 1 is then -1.
        string changeCostumes = costumeIds.ToString().Substring(0, costumeIds.Length - 1);
        string changeCharacters = equipCharacterIds.ToString().Substring(0, equipCharacterIds.Length - 1);

        WWWClient client = new WWWClient(this);

        client.OnSuccess += () =>
        {
            //売却するアイテムを装備していたキャラクターの装備を外す
            foreach (TrnUserCostume userCostume in selectedCostume.Values)
            {
                if (0 < userCostume.equipCharacterId)
                {
                    UserData.trnUserCharacter[userCostume.equipCharacterId].equipCostumeId = 0;
                }
            }

            //売却したアイテムを所持データから削除
            foreach (int itemIds in itemId)
            {
                UserData.trnUserCostume.Remove(itemIds);
            }

            //一覧の削除のみだと落ちるため、ソートのデータ取得含め全て最新の状態に更新
            EquipSaleControl equipSaleControl = FindObjectOfType<EquipSaleControl>();
            equipSaleControl.Init();
        };

        client.AddData("costume_ids", changeCostumes);
        client.AddData("character_ids", changeCharacters);
        client.postConnect(GameSettings.ApiType.CostumeSale, true);
    }

    /// <summary>
    /// Returns the entries whose keys appear in the list. Keys missing from the source are skipped,
    /// and a key listed twice makes Add throw.
    /// </summary>
    private Dictionary<K, V> selectDictionary<K, V>(Dictionary<K, V> dictionary, List<K> keys)
    {
        Dictionary<K, V> selectDictionary = new Dictionary<K, V>();
        foreach (K key in keys)
        {
            if (dictionary.ContainsKey(key))
            {
                selectDictionary.Add(key, dictionary[key]);
            }
        }
        return selectDictionary;
    }

    /// <summary>
    /// Builds the dialog text: a prompt, the gold gained, the item lines, then current gold to gold
    /// after the sale. For example, 1000 gold and a sale of 350 shows "1000ゴールド →1350ゴールド".
    /// </summary>
    private string getSaleDialogMessage(int salePrice, StringBuilder itemNames)
    {
        StringBuilder messageBuilder = new StringBuilder();
        messageBuilder.Append("選択した装備を売却しますか？\n");
        messageBuilder.Append("(" + salePrice + "ゴールド取得)\n\n");

        messageBuilder.Append(itemNames.ToString());
        messageBuilder.Append("\n\n");

        //売却後の金額
        messageBuilder.Append(UserData.trnUserBasic.gold + "ゴールド →" + (UserData.trnUserBasic.gold + salePrice) + "ゴールド");

        return messageBuilder.ToString();
    }
}
