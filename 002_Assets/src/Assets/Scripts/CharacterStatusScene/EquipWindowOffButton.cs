/*
 * Removes the selected character's accessory or costume, chosen by
 * EquipOpenButton.selectEquipType, on tap-and-release. It reads the current equipment ID from
 * UserData and just closes the window when it is 0. Otherwise it posts the character ID with
 * accessory_id or costume_id "0" to the matching API. On success it asks CharacterStatusControl to
 * refresh the equipment and closes the window; on a normal error it shows the server message and
 * leaves the window open.
 */
using UnityEngine;
using WWWKit;
//using gardadexlib;

public class EquipWindowOffButton : MonoBehaviour
{
    //★変数宣言処理
    private bool _onMouse = false;                               //初期判定

    /// <summary>
    /// Blocks further presses for GameSettings.TAP_COUNT frames after each accepted event; Update
    /// counts it down.
    /// </summary>
    private int _onPressCounter;

    void Start()
    {
        _onMouse = false;    //マウスフラッシュの状態を初期化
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
            _onMouse = true;    //マウスが押された
        }
        // マウスが離された場合かつisDown判定がtrueだった場合
        else if (_onMouse == true)
        {
            _onMouse = false;    //マウスが押された判定を初期化

            SoundSwitchManager.playSE(SoundManager.SE.DONE);
            int _equipId = 0;
            if (EquipOpenButton.selectEquipType == EquipOpenButton.EquipType.Accessory)
            {
                _equipId = UserData.trnUserCharacter[EquipWindowControl.SelectCharaId].equipAccessoryId;
            }
            else if (EquipOpenButton.selectEquipType == EquipOpenButton.EquipType.Costume)
            {
                _equipId = UserData.trnUserCharacter[EquipWindowControl.SelectCharaId].equipCostumeId;
            }
            // 元々装備していなかったらはずすものはなにもない
            if (_equipId == 0) {
                closeWindow();
                return;
            }

            // 装備を変更する
            WWWClient client = new WWWClient(this);
            // 受信に成功したら
            client.OnSuccess += () =>
            {
                //ステータス画面の装備関数呼び出し
                GameObject.Find("CharacterStatusControl").GetComponent<CharacterStatusControl>().updateEquip();
                // The window is closed only here and in the nothing-equipped case, so a failed
                // request leaves it open for another try.
                closeWindow();
            };

            // エラー時呼び出し
            client.OnNormalError += (NormalError normalError) =>
            {
                CommonDialog.OpenFromText(normalError.ErrorMessage, "OK");
            };


            // パラメータ準備
            client.AddData("character_id", EquipWindowControl.SelectCharaId.ToString());

            //アクセサリーをはずす場合は"AccessoryId"を,コスチュームをはずす場合は"CostumeId"に0を入れる
            if (EquipOpenButton.selectEquipType == EquipOpenButton.EquipType.Accessory)
            {
                // An ID of "0" asks the server to leave the slot empty for character_id.
                client.AddData("accessory_id", "0");
                client.postConnect(GameSettings.ApiType.EquipAccessory, true);
            }
            else if (EquipOpenButton.selectEquipType == EquipOpenButton.EquipType.Costume)
            {
                client.AddData("costume_id", "0");
                client.postConnect(GameSettings.ApiType.EquipCostume, true);
            }
        }
    }

    /// <summary>
    /// This button's parent is the window; the camera is turned on again because opening the window
    /// turned it off.
    /// </summary>
    private void closeWindow()
    {
        // ウィンドウを閉じる
        transform.parent.gameObject.SetActive(false);

        // カメラ有効
        GameObject.Find("MainCamera").GetComponent<Camera>().enabled = true;
    }
}
