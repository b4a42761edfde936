/*
 * Handles the minus button of the build-up popup. On a release not cancelled by a drag out, it
 * lowers the chosen target level by one and moves the slide bar one step left. Presses are ignored
 * for GameSettings.TAP_COUNT frames after an accepted one.
 */
using UnityEngine;

/// <summary>
/// JapariBusLevelDownBtnクラス.
/// </summary>
public class JapariBusLevelDownBtn : MonoBehaviour
{
  private bool _isDragOut;
  private int _onPressCounter;

  // Use this for initialization
  void Start()
  {
    _isDragOut = false;
  }

  private void Update()
  {
    if (0 < _onPressCounter)
    {
      _onPressCounter--;
    }
  }

  /// <summary>
  /// プレス時.
  /// </summary>
  /// <param name="isDown">Is down.</param>
  private void OnPress(bool isDown)
  {
    if (0 < _onPressCounter)
    {
      return;
    }
    _onPressCounter = GameSettings.TAP_COUNT;
    if (isDown)
    {
      _isDragOut = false;
    }
    else
    {
      if (_isDragOut)
      {
        return;
      }
      _isDragOut = true;
      int partsId = JapariBusBuildUpControl.SelectPartsID;
      //入力された回数
      int nextLevel = int.Parse(GameObject.Find("BuildUpPopUp/PopUp/NextLevel/Value/Label").GetComponent<UILabel>().text);
      int beforeLevel = UserData.trnUserBusLevel[partsId].level;
      //ありえないことだけど回数が上がる回数以下に入力されたら戻す
      if (beforeLevel >= nextLevel)
      {
        SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
        return;
      }
      SoundSwitchManager.playSE(SoundManager.SE.DONE);

      JapariBusBuildUpControl baseScript = GameObject.Find("PopUp").GetComponent<JapariBusBuildUpControl>();
      baseScript.updateAfterLevel(nextLevel - 1);
      GameObject.Find("LevelUpControl/SlideBtnParent/SlideBtn").GetComponent<JapariBusBuildUpSlideBar>().moveSlideBar(false);
    }
  }

  /// <summary>
  /// ドラッグアウト時.
  /// </summary>
  private void OnDragOut()
  {
    _isDragOut = true;
  }


}
