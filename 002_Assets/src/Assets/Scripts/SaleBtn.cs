/*
 * The sale button. A release without dragging out opens a confirm dialog with the gold the
 * selection earns and the gold before and after. The sale request reads the selection as
 * comma-joined accessory ids and matching equip character ids. On success it removes those
 * accessories from UserData and rebuilds the sale tab through tabBridge. SalePanel also calls
 * accessorySale directly once ten rows are selected.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SaleBtn : MonoBehaviour {
    private bool _isDragOut = false;
    private int _onPressCounter = 0;

    private AccessoryCatalogControl _manager;
        
    void Start () {
        _manager = GameObject.Find("AccessoryCatalogControl").GetComponent<AccessoryCatalogControl>();
        _isDragOut = false;
    }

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

        if (isDown == true)
        {
            _isDragOut = false;
        }
        else
        {
            // 長押ししてたら処理しない
            if (true == _isDragOut)
            {
                return;
            }
            accessorySale();
        }
    }

    private void OnDragOut()
    {
        //長押しされた
        _isDragOut = true;
    }

    // アクセサリ売却を行う
    public void accessorySale()
    {
        var earningGold = _manager.getSalePrice();
        // With 1000 gold and a 300 price total, the last line reads "1000ゴールド ⇒1300ゴールド".
        var textContents = "選択したアクセサリを売却しますか？\n（" + earningGold + "ゴールド取得）\n" +
            UserData.trnUserBasic.gold + "ゴールド" + " ⇒" + (UserData.trnUserBasic.gold + earningGold) + "ゴールド";
        // Only the second callback, click_No, sends the sale; click_Yes does nothing.
        Action click_Yes = () =>
        {
        };
        Action click_No = () =>
        {
            connectAcceSale();
        };
        CommonDialog.OpenFromText(textContents, "いいえ", "はい", click_Yes, click_No);
    }

    // アクセサリ売却のWebAPIを呼ぶ
    private void connectAcceSale()
    {
        // Both strings are read before the request, so the success handler removes exactly the ids
        // that were sent.
        var acceIds = _manager.saleAccessoryIds();
        var characterIds = _manager.saleEquipCharacterIds();

        Debug.Log("acceIds:" + acceIds);
        Debug.Log("charaIds:" + characterIds);

        WWWKit.WWWClient client = new WWWKit.WWWClient(this);
        client.OnSuccess += () =>
         {
             // Each id is parsed and removed from the owned accessories. tabBridge then rebuilds
             // the sale tab and clears the selection and counts.
             var acceIdsSplit = acceIds.Split(',');
             for (var i = 0; i < acceIdsSplit.Length; i++)
             {
                 Debug.Log("acceID:" + acceIdsSplit[i]);
                 UserData.trnUserAccessory.Remove(int.Parse(acceIdsSplit[i]));
             }
             //売却処理の終了後、更新処理と画面再構築を行う
             _manager.tabBridge("Sale");
         };
        client.AddData("accessory_ids", acceIds);
        client.AddData("character_ids", characterIds);
        client.postConnect(GameSettings.ApiType.AccessorySale, true);
    }
}
