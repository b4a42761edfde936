/*
 * Lets the player pick how many levels to buy for the selected bus part by dragging a slide button
 * along a bar. On enable it resets the button to the left end and works out, from current gold and
 * the player-level cap, how many levels can be afforded. That count splits the button's 0 to 334
 * travel into equal steps. While the button is dragged, Update maps its position to a target level
 * and sends it to the popup's updateAfterLevel. Clamp keeps the button and the bar fill in range,
 * and the plus and minus buttons move the button one step through moveSlideBar.
 */
using UnityEngine;
using System.Collections.Generic;

public class JapariBusBuildUpSlideBar : MonoBehaviour
{
  private const int BAR_SIZE = 376;
  private const int BTN_MAX_X = 334;
  private const int BTN_MIN_X = 0;
  private const int BAR_POS_X = -12;
  private const int BAR_POS_Y = -106;

  private GameObject _bar; //プログレスバー
  private bool _isDragOut;
  private bool _isGrab;
  private Vector3 _offset;
  /// <summary>
  /// Number of levels above the current one that the player can afford; when it is 0, Update
  /// returns before any drag handling.
  /// </summary>
  private int _levelUpPossibleNum;
  /// <summary>
  /// Width in local x of one level step on the slider.
  /// </summary>
  private float _levelUpBaseX;
  private float _slideBtnPosX;
  /// <summary>
  /// Index of the next step boundary to cross upward; it starts at 1, so the first boundary lies
  /// one step width from the left end.
  /// </summary>
  private int _levelUpCount;
  private int _beforeLevel;
  private bool _isLevelUp;
  /// <summary>
  /// Frames left before another press is accepted; it is set on each accepted press and counted
  /// down in Update.
  /// </summary>
  private int _onPressCounter;


  void Awake()
  {
    _bar = transform.parent.FindChild("bar_center").gameObject;
  }

  // Use this for initialization
  void Start()
  {
  }

  void OnEnable()
  {
    _isDragOut = false;
    _isLevelUp = false;
    _levelUpCount = 1;
    _levelUpPossibleNum = 0;
    _slideBtnPosX = 0;
    transform.localPosition = new Vector3(_slideBtnPosX, transform.localPosition.y, 0);
    // The bar's width follows the button's x, so the fill ends where the button sits.
    _bar.GetComponent<UIWidget>().SetRect(BAR_POS_X, BAR_POS_Y, transform.localPosition.x, 20);
    init();
  }

  /* 初期化 */
  private void init()
  {
    int partsId = JapariBusBuildUpControl.SelectPartsID;
    _beforeLevel = UserData.trnUserBusLevel[partsId].level;
    int beforeNeedGold = MasterData.mstBusLevel[partsId].busLevelList[_beforeLevel].Gold;
    int nowgold = UserData.trnUserBasic.gold;
    Dictionary<int, BusLevelList> parts = MasterData.mstBusLevel[partsId].busLevelList;
    // Counts affordable levels from the current level up to the player level. Gold in the master
    // table is compared as a difference from the current level's Gold. Example: with Gold 100,
    // 250, 450 and 700 for levels 3 to 6, player level 6 and 400 gold, one level needs 150, two
    // need 350 and three need 600, so the count stops at 2.
    for (int level = UserData.trnUserBasic.level, nextLevel = _beforeLevel; nextLevel < level; nextLevel++)
    {
      _levelUpPossibleNum++;
      int needGold = parts[_beforeLevel + _levelUpPossibleNum].Gold - beforeNeedGold;
      Debug.Log("必要Gold:" + needGold);
      if (nowgold < (needGold))
      {
        _levelUpPossibleNum--;
        if (_levelUpPossibleNum == 0)
        {
          GameObject.Find("Have/Value/Label").GetComponent<UILabel>().color = Color.red;
        }
        else
        {
          GameObject.Find("Have/Value/Label").GetComponent<UILabel>().color = Color.black;
        }
        break;
      }
    }
    Debug.Log("レベルアップ可能回数：" + _levelUpPossibleNum + "回");
    // With 4 affordable levels each step is 83.5; with 0 the result is not finite, but Update
    // returns before it is used.
    _levelUpBaseX = (float)BTN_MAX_X / _levelUpPossibleNum;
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
      // Keeps the gap between the button and the pointer, so the button does not jump to the
      // pointer when grabbed.
      _offset = transform.localPosition - Input.mousePosition;
      _isDragOut = false;
      _isGrab = true;
    }
    else
    {
      if (_isDragOut)
      {
        _isGrab = false;
        return;
      }
      _isDragOut = true;
      _isGrab = false;
    }
  }

  private void OnDragOut()
  {
    _isDragOut = true;
  }

  // Update is called once per frame
  void Update()
  {
    if (0 < _onPressCounter)
    {
      _onPressCounter--;
    }
    if (_levelUpPossibleNum == 0)
    {
      return;
    }
    // _isLevelUp keeps this block running for one more frame after a boundary is crossed, so a
    // fast move across several boundaries steps one level per frame. During that frame the button
    // still follows the pointer, even after release.
    if (_isGrab || _isLevelUp)
    {
      transform.localPosition = new Vector3((Input.mousePosition.x) + _offset.x, transform.localPosition.y, 0);

      // _slideBtnPosX holds the clamped x from the previous frame's Clamp, not the position just
      // set above.
      if (_slideBtnPosX == 0)
      {
        JapariBusBuildUpControl script = GameObject.Find("PopUp").GetComponent<JapariBusBuildUpControl>();
        script.updateAfterLevel(_beforeLevel);
        _isLevelUp = false;
      }
      else if (_slideBtnPosX == BTN_MAX_X)
      {
        JapariBusBuildUpControl script = GameObject.Find("PopUp").GetComponent<JapariBusBuildUpControl>();
        script.updateAfterLevel(_beforeLevel + _levelUpPossibleNum);
        _isLevelUp = false;
      }
      else if (_levelUpBaseX * _levelUpCount < _slideBtnPosX)
      {
        JapariBusBuildUpControl script = GameObject.Find("PopUp").GetComponent<JapariBusBuildUpControl>();
        script.updateAfterLevel(_beforeLevel + _levelUpCount);
        _levelUpCount++;
        _isLevelUp = true;
      }
      else if (_levelUpBaseX * (_levelUpCount-1) > _slideBtnPosX)
      {
        JapariBusBuildUpControl script = GameObject.Find("PopUp").GetComponent<JapariBusBuildUpControl>();
        script.updateAfterLevel(_beforeLevel + (_levelUpCount-1));
        _levelUpCount--;
        _isLevelUp = true;
      }else{
        _isLevelUp = false;
      }    
    }
    // Runs every frame, also when nothing is grabbed, so moves made by moveSlideBar are clamped
    // and drawn into the bar.
    Clamp();
  }
  private void Clamp()
  {
    Vector3 pos = transform.localPosition;
    pos.x = Mathf.Clamp(pos.x, BTN_MIN_X, BTN_MAX_X);
    _slideBtnPosX = pos.x;
    transform.localPosition = pos;
    _bar.GetComponent<UIWidget>().SetRect(BAR_POS_X, BAR_POS_Y, pos.x, 20);
    // At x 0 the bar is hidden rather than drawn with zero width.
    if (pos.x == 0)
    {
      _bar.SetActive(false);
    }
    else if (!_bar.activeSelf)
    {
      _bar.SetActive(true);
    }
  }

  /* ボタン押下時スライドバーを動かす */
  /* isLevelUp:プラスボタン押下かどうか */
  public void moveSlideBar(bool isLevelUp)
  {
    if (isLevelUp)
    {
      // Only moves the button and the step index; the level preview is left to the caller.
      _levelUpCount++;
      float localPosX = Mathf.Clamp(transform.localPosition.x + _levelUpBaseX, BTN_MIN_X, BTN_MAX_X);
      transform.localPosition = new Vector3(localPosX, transform.localPosition.y, transform.localPosition.z);
    }
    else
    {
      _levelUpCount--;
      float localPosX = Mathf.Clamp(transform.localPosition.x - _levelUpBaseX ,BTN_MIN_X, BTN_MAX_X);
      transform.localPosition = new Vector3(localPosX, transform.localPosition.y, transform.localPosition.z);
    }
  }
}
