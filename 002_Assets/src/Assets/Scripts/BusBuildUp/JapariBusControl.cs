/*
 * Builds the bus screen: it shows the bus whose exterior is applied, fills the four part panels
 * with their level and bonus, and greys out the build-up button of any part that cannot level.
 * Start also passes the shown bus id to JapariBusFrickManager, which changes it on flicks, and
 * shows a guide dialog once. setBusData is public, so it can be run again to refresh the panels
 * and the gold display.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// JapariBusControlクラス.
/// </summary>
public class JapariBusControl : MonoBehaviour
{
  /// <summary>
  /// Keys shared by UserData.trnUserBusLevel and MasterData.mstBusLevel for each part.
  /// </summary>
  const int INTERIOR_ID = 1;    //内装ID
  const int BODY_ID = 2;        //ボディID
  const int ECOLOGY_ID = 3;     //エコロジーID 
  const int SPEED_ID = 4;       //スピードID

  /// <summary>
  /// Start this instance.
  /// </summary>
  void Start()
  {
    // When this flag is set, the mask button and both arrows are hidden, so buses cannot be
    // browsed with the arrows.
    if (GameSettings.UPDATES_FUNCTIAON3)
    {
      GameObject.Find("UI Root/MaskButton").SetActive(false);
      GameObject.Find("UI Root/RightArrow").SetActive(false);
      GameObject.Find("UI Root/LeftArrow").SetActive(false);
    }
    //プレイヤーが持つバス情報を取得
    //所持しているバスから外装が適応されているものを描画
    IDictionary usbs = UserData.trnUserBus;
    // Every owned bus with ExteriorFlg 1 is drawn and the loop does not stop, so if several have
    // the flag, the last one iterated stays on screen.
    foreach (DictionaryEntry item in usbs)
    {
      var keyString = item.Key.ToString();
      int key = int.Parse(keyString);
      if (UserData.trnUserBus[key].ExteriorFlg == 1)
      {
        Sprite sp = ResourceManager.loadSprite(ResourceManager.FileType.BUS, UserData.trnUserBus[key].mstId, true);
        if (sp == null)
        {
          // Falls back to a fixed bus sprite when none exists for this bus.
          sp = ResourceManager.loadSprite(ResourceManager.FileType.BUS, 2, true);
        }
        GameObject.Find("showBus").GetComponent<UI2DSprite>().sprite2D = sp;
        JapariBusFrickManager frick = GameObject.Find("UI Root").gameObject.transform.FindChild("BG").GetComponent<JapariBusFrickManager>();
        // The flick manager starts browsing from this bus.
        frick.showBusId = UserData.trnUserBus[key].id;
        GameObject.Find("UI Root").gameObject.transform.FindChild("RetrofitButton").gameObject.SetActive(false);
        if (!GameSettings.UPDATES_FUNCTIAON3)
        {
          GameObject.Find("UI Root").gameObject.transform.FindChild("MaskButton").gameObject.SetActive(true);
        }
        string name = MasterData.mstBus[UserData.trnUserBus[key].mstId].Name;
        GameObject.Find("UI Root").gameObject.transform.FindChild("BusName").GetComponent<UILabel>().text = name;
        string info = MasterData.mstBus[UserData.trnUserBus[key].mstId].Info;
        GameObject.Find("UI Root").gameObject.transform.FindChild("BusTitle/Label").GetComponent<UILabel>().text = info;
      }
    }

    // With no owned buses, the labels show placeholder text instead.
    if (usbs.Count == 0)
    {
      GameObject.Find("UI Root").gameObject.transform.FindChild("BusName").GetComponent<UILabel>().text = "所持バス情報が存在していません";
      GameObject.Find("UI Root").gameObject.transform.FindChild("BusTitle/Label").GetComponent<UILabel>().text = "新規開始orテストデータ作成";
    }

    setBusData();
    //チュートリアル
    var tutorialKey = "first_bus";
    int tutorialVer = 1;
    //バージョン違いでなければ終了.
    if (tutorialVer <= PlayerPrefs.GetInt(tutorialKey, 0))
    {
      return;
    }
    //バージョン違いならフラグを記録.
    Action onClose = () => { PlayerPrefs.SetInt(tutorialKey, tutorialVer); };
    CommonDialog.OpenFromTextLargeAlignment("〜ジャパリバス改造について〜\n\n[fccc00]ゴールド[-]を使用して、ジャパリバスを強化することができます。\n\n強化するパーツによって、フレンズのATK（攻撃力）や、KP\n（けもパワー）の獲得量などが増加します。\n[fccc00]※プレイヤーのLVと同じLVまで強化することができます。[-]", "OK", NGUIText.Alignment.Left, onClose);
  }

  /// <summary>
  /// バスのデータを更新
  /// </summary>
  public void setBusData()
  {
    //各パーツ
    Transform interior = GameObject.Find("Panels/Interior").transform;
    Transform body = GameObject.Find("Panels/Body").transform;
    Transform ecology = GameObject.Find("Panels/Eco").transform;
    Transform speed = GameObject.Find("Panels/Speed").transform;

    //内装のレベル、値を取得
    int lv = UserData.trnUserBusLevel[INTERIOR_ID].level;
    int kp = MasterData.mstBusLevel[INTERIOR_ID].busLevelList[lv].DefaultKp;
    interior.FindChild("Level/Num/Label").GetComponent<UILabel>().text = "LV" + lv;
    interior.FindChild("KP/Num/Label").GetComponent<UILabel>().text = "+" + kp + "%";
    // A part that cannot level has every UIButton default colour, its sprite and its label greyed,
    // and isBusLevelUp cleared.
    if (isBusLevelUp(lv))
    {
      interior.FindChild("BuildUpBtn").GetComponent<JapariBusBuildUpBtn>().isBusLevelUp = true;
    }
    else
    {
      UIButton[] buttons = interior.FindChild("BuildUpBtn").GetComponents<UIButton>();
      foreach (UIButton bt in buttons)
      {
        bt.defaultColor = Color.gray;
      }
      interior.FindChild("BuildUpBtn").GetComponent<UI2DSprite>().color = Color.gray;
      interior.FindChild("BuildUpBtn/Label").GetComponent<UI2DSprite>().color = Color.gray;
      interior.FindChild("BuildUpBtn").GetComponent<JapariBusBuildUpBtn>().isBusLevelUp = false;
    }

    //ボディのレベル、値を取得
    int lv_b = UserData.trnUserBusLevel[BODY_ID].level;
    float hp_b = MasterData.mstBusLevel[BODY_ID].busLevelList[lv_b].Hp;
    body.FindChild("Level/Num/Label").GetComponent<UILabel>().text = "LV" + lv_b;
    body.FindChild("HP/Num/Label").GetComponent<UILabel>().text = "+" + hp_b + "%";
    if (isBusLevelUp(lv_b))
    {
      body.FindChild("BuildUpBtn").GetComponent<JapariBusBuildUpBtn>().isBusLevelUp = true;
    }
    else
    {
      UIButton[] buttons = body.FindChild("BuildUpBtn").GetComponents<UIButton>();
      foreach (UIButton bt in buttons)
      {
        bt.defaultColor = Color.gray;
      }
      body.FindChild("BuildUpBtn").GetComponent<UI2DSprite>().color = Color.gray;
      body.FindChild("BuildUpBtn/Label").GetComponent<UI2DSprite>().color = Color.gray;
      body.FindChild("BuildUpBtn").GetComponent<JapariBusBuildUpBtn>().isBusLevelUp = false;
    }

    //エコロジーのレベル、値を取得
    int lv_e = UserData.trnUserBusLevel[ECOLOGY_ID].level;
    float atk_e = MasterData.mstBusLevel[ECOLOGY_ID].busLevelList[lv_e].Attack;
    ecology.FindChild("Level/Num/Label").GetComponent<UILabel>().text = "LV" + lv_e;
    ecology.FindChild("ATK/Num/Label").GetComponent<UILabel>().text = "+" + atk_e + "%";
    if (isBusLevelUp(lv_e))
    {
      ecology.FindChild("BuildUpBtn").GetComponent<JapariBusBuildUpBtn>().isBusLevelUp = true;
    }
    else
    {
      UIButton[] buttons = ecology.FindChild("BuildUpBtn").GetComponents<UIButton>();
      foreach (UIButton bt in buttons)
      {
        bt.defaultColor = Color.gray;
      }
      ecology.FindChild("BuildUpBtn").GetComponent<UI2DSprite>().color = Color.gray;
      ecology.FindChild("BuildUpBtn/Label").GetComponent<UI2DSprite>().color = Color.gray;
      ecology.FindChild("BuildUpBtn").GetComponent<JapariBusBuildUpBtn>().isBusLevelUp = false;
    }

    //スピードのレベル、値を取得
    int lv_s = UserData.trnUserBusLevel[SPEED_ID].level;
    float kpspeed_e = MasterData.mstBusLevel[SPEED_ID].busLevelList[lv_s].AddKp;
    speed.FindChild("Level/Num/Label").GetComponent<UILabel>().text = "LV" + lv_s;
    speed.FindChild("KpSpeed/Num/Label").GetComponent<UILabel>().text = "+" + kpspeed_e + "%";
    if (isBusLevelUp(lv_s))
    {
      speed.FindChild("BuildUpBtn").GetComponent<JapariBusBuildUpBtn>().isBusLevelUp = true;
    }
    else
    {
      UIButton[] buttons = speed.FindChild("BuildUpBtn").GetComponents<UIButton>();
      foreach (UIButton bt in buttons)
      {
        bt.defaultColor = Color.gray;
      }
      speed.FindChild("BuildUpBtn").GetComponent<UI2DSprite>().color = Color.gray;
      speed.FindChild("BuildUpBtn/Label").GetComponent<UI2DSprite>().color = Color.gray;
      speed.FindChild("BuildUpBtn").GetComponent<JapariBusBuildUpBtn>().isBusLevelUp = false;
    }

    //プレイヤーが持つゴールド
    int stockGold = UserData.trnUserBasic.gold;
    GameObject.Find("StockEXP").transform.FindChild("Label").GetComponent<UILabel>().text = "" + stockGold;
    GameObject.Find("StockEXP/logo").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_MINI, 1, true);
  }

  /// <summary>
  /// パーツがレベルアップ可能か
  /// </summary>
  /// <returns>The bus level up.</returns>
  /// <param name="busLv">Bus lv.</param>
  private bool isBusLevelUp(int busLv)
  {
    int playerLv = UserData.trnUserBasic.level;
    if (playerLv <= busLv)
    {
      return false;
    }
    return true;

  }
}
