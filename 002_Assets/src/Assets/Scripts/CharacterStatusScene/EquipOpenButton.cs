/*
 * Opens equipment selection for the character shown on the status screen when this button is
 * tapped and released. If both saved list files exist, it passes the character ID and the current
 * scene name on and loads the accessory or costume scene that matches equipType. Otherwise it
 * publishes the type through the static selectEquipType and the character through
 * EquipWindowControl.SelectCharaId, disables the main camera and activates the in-scene
 * EquipWindow. Taps are ignored during the tutorial, while the shared CharacterStatusSlideControl
 * counter is running, and when the screen was entered from DictionaryScene.
 */
using UnityEngine;
//using gardadexlib;

/// <summary>
/// 装備ウィンドウ表示ボタンコントロールクラス
/// </summary>
public class EquipOpenButton : MonoBehaviour
{
    //★変数宣言処理
    protected bool _onMouse = false;                               //初期判定
    protected GameObject _equipWindow;    //装備ウィンドウオブジェクト
    protected Camera _mainCamera;    //カメラオブジェクト

    /// <summary>
    /// Set per button in the Inspector; it decides both the target scene and the list the window
    /// shows.
    /// </summary>
    [SerializeField]
    private EquipType equipType;    //このボタンが扱う装備タイプ

    /**選択装備タイプ*/
    public static EquipType selectEquipType { get; protected set; }

    private void Start()
    {
        _onMouse = false;
        // The camera is turned off while the window is open; the window's close and panel buttons
        // turn it back on.
        _mainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();

        // ヒエラルキーから UI Root/EquipWindow オブジェクトを取得
        GameObject ui = GameObject.Find("UI Root");
        // Transform.FindChild also finds inactive children, which lets the hidden window be
        // fetched here and activated later.
        _equipWindow = ui.transform.FindChild("EquipWindow").gameObject;
    }

    private void OnPress(bool isDown)
    {
        //★条件処理
        //チュートリアル中はタップを無効にする
        if (TutorialData.TutorialEnd != UserData.trnUserBasic.tutorialProgress)
        {
            return;
        }
        // This counter is shared with CharacterStatusSlideControl, so a tap here also blocks that
        // control's taps for TAP_COUNT frames, and the reverse.
        if (0 < CharacterStatusSlideControl._onPressCounter)
        {
            return;
        }
        CharacterStatusSlideControl._onPressCounter = GameSettings.TAP_COUNT;
        // The counter is armed before this check, so even ignored taps on the dictionary path
        // block other taps for a while.
        if (CharacterStatusBackButton.beforeScene == "DictionaryScene")
        {
            return;
        }
        
        if (isDown)
        {
            _onMouse = true;    //マウスが押された
        }
        // マウスが離された場合かつisDown判定がtrueだった場合
        else if (_onMouse == true)
        {
            _onMouse = false;    //マウスが押された判定を初期化

            // 決定音を再生
            SoundSwitchManager.playSE(SoundManager.SE.DONE);

            // アイテム一覧情報が保存されているか確認
            bool existAccessoryList = ResourceManager.foundSenarioScript("party/equip/AccessoryListWindowData.txt");
            bool existCostumeList = ResourceManager.foundSenarioScript("party/equip/CostumeListWindowData.txt");

            // The scene path is taken only when both files exist; if either is missing, the
            // in-scene window is used instead.
            if (existAccessoryList && existCostumeList)
            {
                // 選択中のキャラクターを装備画面に渡す
                EquipControl.selectedCharacterId = CharacterStatusControl.SelectCharaId;
                
                //ユーザの前シーン情報を格納
                PartyData.equipPreScene = Application.loadedLevelName;
                
                // 装備する対象物により、シーン切り替え
                switch (equipType)
                {
                    // PartyData.SelectEquip uses EquipButton's own enum, so each case maps one
                    // enum onto the other.
                    case EquipType.Accessory:
                        PartyData.SelectEquip = EquipButton.equipType.Accessory;
                        SceneTransitionManager.LoadLevel("EquipAccessoryScene", true, true, true); break;
                    case EquipType.Costume:
                        PartyData.SelectEquip = EquipButton.equipType.Costume;
                        SceneTransitionManager.LoadLevel("EquipCostumeScene", true, true, true); break;
                }
                // Returning here keeps the window closed while the scene is loading.
                return;
            }

            // ウインドウ表示時のパラメータ格納ロジック
            selectEquipType = equipType;
            // These are set before SetActive because EquipWindowControl.OnEnable reads
            // selectEquipType and SelectCharaId when it builds the list.
            EquipWindowControl.SelectCharaId = CharacterStatusControl.SelectCharaId;

            // カメラ無効
            _mainCamera.enabled = false;

            _equipWindow.SetActive(true);
        }
    }

    //オブジェクトから離れたら全て初期化
    private void OnDragOut()
    {
        _onMouse = false;    //マウスが押された判定を初期化
    }

    /// <summary>
    /// 装備タイプ
    /// </summary>
    public enum EquipType
    {
        /// <summary>
        /// Both values are compared directly by EquipWindowControl, EquipWindowOffButton and
        /// EquipWindowPanel to choose between the accessory and costume paths.
        /// </summary>
        Accessory = 0,
        Costume = 1,
    }
}
