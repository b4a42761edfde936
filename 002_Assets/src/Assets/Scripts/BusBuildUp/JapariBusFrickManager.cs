/*
 * Lets the player browse owned buses by flicking the background or with the arrow buttons. OnDrag
 * records whether a drag moved far enough and in which direction. OnDragOut then creates a new bus
 * image off screen, picks the neighbouring bus in the owned list with wrap-around, and tweens the
 * new image in while the old one slides out. Input is blocked until moveComplete swaps the new
 * image in as showBus. showBusId is the shared current bus: JapariBusControl sets it first and
 * JapariBusExteriorChangeButton reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// JapariBusFrickManagerクラス.
/// </summary>
public class JapariBusFrickManager : MonoBehaviour
{
  private bool _isFlick;
  private bool _isLeftFlick;
  private GameObject _uiroot;
  private GameObject _showBus;
  /// <summary>
  /// Owned bus ids in the dictionary's iteration order; getNextBusImage iterates trnUserBus in the
  /// same order to find the current index.
  /// </summary>
  private List<int> ids = new List<int>();
  public int showBusId;
  /// <summary>
  /// True while a slide tween runs; arrow presses are ignored during that time.
  /// </summary>
  public bool moveingFlg;

  /// <summary>
  /// Awake this instance.
  /// </summary>
  void Awake()
  {
    _uiroot = transform.parent.gameObject;
    _showBus = _uiroot.transform.FindChild("showBus").gameObject;

    IDictionary usbs = UserData.trnUserBus;
    int i = 0;
    foreach (DictionaryEntry item in usbs)
    {
      var keyString = item.Key.ToString();
      int key = int.Parse(keyString);
      ids.Add(key);
      i++;
    }
  }

  /// <summary>
  /// Start this instance.
  /// </summary>
  void Start()
  {
    _isFlick = false;

  }

  /// <summary>
  /// ドラッグ開始時.
  /// </summary>
  void OnDragStart()
  {
    _isFlick = false;
  }

  /// <summary>
  /// ドラッグ時.
  /// </summary>
  void OnDrag(Vector2 drag)
  {
    float dragX = Mathf.Abs(drag.x);
    // A single drag event must move more than 80 units in x to count as a flick; a negative x
    // means a left flick.
    if (dragX > 80)
    {
      if (drag.x < 0)
      {
        _isLeftFlick = true;
      }
      else
      {
        _isLeftFlick = false;
      }
      _isFlick = true;
    }
  }

  /// <summary>
  /// ドラッグアウト.
  /// </summary>
  void OnDragOut()
  {
    if (GameSettings.UPDATES_FUNCTIAON3)
    {
      return;
    }
    GameObject copyBus = null;
    float screenPosX = 0;
    // A left flick brings the next bus in from x 1136 and sends the current one to -1136; a right
    // flick mirrors this.
    if (_isFlick && _isLeftFlick)
    {
      copyBus = NGUITools.AddChild(_uiroot, Resources.Load<GameObject>("JapariBusScene/Bus"));
      getNextBusImage(copyBus);
      copyBus.transform.localPosition = new Vector2(1136, -24);
      screenPosX = -1136;
    }
    else if (_isFlick && !_isLeftFlick)
    {
      copyBus = NGUITools.AddChild(_uiroot, Resources.Load<GameObject>("JapariBusScene/Bus"));
      getNextBusImage(copyBus);
      copyBus.transform.localPosition = new Vector2(-1136, -24);
      screenPosX = 1136;
    }
    if (copyBus != null)
    {
      // Disabling the collider stops new drags until moveComplete turns it back on.
      gameObject.GetComponent<BoxCollider>().enabled = false;
      moveingFlg = true;
      iTween.MoveTo(copyBus, iTween.Hash("x", 0, "time", 1.0f,
      "islocal", true,
      "oncomplete", "moveComplete",
      "oncompleteparams", copyBus,
      "oncompletetarget", gameObject));

      iTween.MoveTo(_showBus, iTween.Hash("x", screenPosX, "time", 1.0f,
      "islocal", true));
    }
  }

  private void moveComplete(GameObject copyBus)
  {
    gameObject.GetComponent<BoxCollider>().enabled = true;
    // The old image is destroyed and the new one is renamed showBus, so name-based lookups keep
    // finding the visible bus.
    Destroy(_showBus);
    _showBus = copyBus;
    _showBus.name = "showBus";
    moveingFlg = false;
  }

  /// <summary>
  /// ボタンが押された時、次表示するバスの画像を取得.
  /// </summary>
  /// <param name="nextBus">Next bus.</param>
  private void getNextBusImage(GameObject nextBus)
  {
    int i = 0;
    bool flg = false;

    IDictionary usbs = UserData.trnUserBus;
    foreach (DictionaryEntry item in usbs)
    {
      var keyString = item.Key.ToString();
      int key = int.Parse(keyString);

      // i is the current bus's position. A left flick moves to i+1 and wraps to the first bus; a
      // right flick moves to i-1 and wraps to the last. Example: with ids 5, 8 and 9 and bus 9
      // shown, left gives 5 and right gives 8.
      if (key == showBusId && !flg)
      {
        Debug.Log("index = " + i);
        flg = true;
        if (_isLeftFlick)
        {
          if (GameSettings.UPDATES_FUNCTIAON3)
          {
            return;
          }
          if (i == ids.Count - 1)
          {
            Sprite image = ResourceManager.loadSprite(ResourceManager.FileType.BUS, UserData.trnUserBus[ids[0]].mstId, true);
            if (image == null)
            {
              Debug.Log("該当バス画像なし");
              image = ResourceManager.loadSprite(ResourceManager.FileType.BUS, 2, true);
            }
            nextBus.GetComponent<UI2DSprite>().sprite2D = image;
            showBusId = ids[0];
          }
          else
          {
            Sprite image = ResourceManager.loadSprite(ResourceManager.FileType.BUS, UserData.trnUserBus[ids[i + 1]].mstId, true);
            if (image == null)
            {
              Debug.Log("該当バス画像なし");
              image = ResourceManager.loadSprite(ResourceManager.FileType.BUS, 2, true);
            }
            nextBus.GetComponent<UI2DSprite>().sprite2D = image;
            showBusId = ids[i + 1];
          }
        }
        else
        {
          if (i == 0)
          {
            Sprite image = ResourceManager.loadSprite(ResourceManager.FileType.BUS, UserData.trnUserBus[ids[ids.Count - 1]].mstId, true);
            if (image == null)
            {
              Debug.Log("該当バス画像なし");
              image = ResourceManager.loadSprite(ResourceManager.FileType.BUS, 2, true);
            }
            nextBus.GetComponent<UI2DSprite>().sprite2D = image;
            showBusId = ids[ids.Count - 1];
          }
          else
          {
            Sprite image = ResourceManager.loadSprite(ResourceManager.FileType.BUS, UserData.trnUserBus[ids[i - 1]].mstId, true);
            if (image == null)
            {
              Debug.Log("該当バス画像なし");
              image = ResourceManager.loadSprite(ResourceManager.FileType.BUS, 2, true);
            }
            nextBus.GetComponent<UI2DSprite>().sprite2D = image;
            showBusId = ids[i - 1];
          }
        }
      }
      i++;
    }
    // Runs after showBusId has changed, so the labels describe the incoming bus.
    infoUpdate();
  }

  /// <summary>
  /// UIのバス情報部分を更新.
  /// </summary>
  private void infoUpdate()
  {
    string name = MasterData.mstBus[UserData.trnUserBus[showBusId].mstId].Name;
    GameObject.Find("UI Root").gameObject.transform.FindChild("BusName").GetComponent<UILabel>().text = name;
    string info = MasterData.mstBus[UserData.trnUserBus[showBusId].mstId].Info;
    GameObject.Find("UI Root").gameObject.transform.FindChild("BusTitle/Label").GetComponent<UILabel>().text = info;

    // A bus without its exterior applied offers the retrofit button instead of the mask button.
    if (UserData.trnUserBus[showBusId].ExteriorFlg == 0)
    {
      GameObject.Find("UI Root").gameObject.transform.FindChild("RetrofitButton").gameObject.SetActive(true);
      GameObject.Find("UI Root").gameObject.transform.FindChild("MaskButton").gameObject.SetActive(false);
    }
    else
    {
      GameObject.Find("UI Root").gameObject.transform.FindChild("RetrofitButton").gameObject.SetActive(false);
      if (!GameSettings.UPDATES_FUNCTIAON3)
      {
        GameObject.Find("UI Root").gameObject.transform.FindChild("MaskButton").gameObject.SetActive(true);
      }
    }

  }

  /// <summary>
  /// ボタンが押された時に呼ばれるメソッド
  /// </summary>
  public void onPressNextButton(string direction)
  {
    // Fakes a finished flick in the given direction and reuses the drag-out path.
    if (direction.Equals("LEFT") && !moveingFlg)
    {
      _isFlick = true;
      _isLeftFlick = true;
      OnDragOut();
    }
    else if (direction.Equals("RIGHT") && !moveingFlg)
    {
      _isFlick = true;
      _isLeftFlick = false;
      OnDragOut();
    }
  }
}
