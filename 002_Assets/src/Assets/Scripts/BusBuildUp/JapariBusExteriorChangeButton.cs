/*
 * One script serves the retrofit button and both arrow buttons, and picks its action from the
 * GameObject's name on release. A press counts only if it ends without a drag out. Presses are
 * ignored for GameSettings.TAP_COUNT frames after an accepted one. The retrofit button posts the
 * currently shown bus to the server, and the arrows ask JapariBusFrickManager to slide to the next
 * or previous bus.
 */
using UnityEngine;

/// <summary>
/// JapariBusExteriorChangeButtonクラス.
/// </summary>
public class JapariBusExteriorChangeButton : MonoBehaviour
{
  private bool _isDragOut;
  private int _onPressCounter;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
    _isDragOut = false;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
  void Update()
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
    // Set on both down and up events; an up event that arrives before the counter runs out is
    // ignored.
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
      // Marks the press as handled, so another up event without a new down does nothing.
      _isDragOut = true;
      SoundSwitchManager.playSE(SoundManager.SE.DONE);
      if (gameObject.name.Equals("RetrofitButton"))
      {
        connectExteriorChange();
      }
      else if (gameObject.name.Equals("RightArrow"))
      {
        JapariBusFrickManager frick = GameObject.Find("UI Root").gameObject.transform.FindChild("BG").GetComponent<JapariBusFrickManager>();
        frick.onPressNextButton("RIGHT");
      }
      else if (gameObject.name.Equals("LeftArrow"))
      {
        JapariBusFrickManager frick = GameObject.Find("UI Root").gameObject.transform.FindChild("BG").GetComponent<JapariBusFrickManager>();
        frick.onPressNextButton("LEFT");
      }
    }
  }

  /// <summary>
  /// ドラッグアウト時.
  /// </summary>
  private void OnDragOut()
  {
    _isDragOut = true;
  }

  /// <summary>
  /// 外装変更をサーバに通知.
  /// </summary>
  void connectExteriorChange()
  {
    //サーバに通知.
    var client = new WWWKit.WWWClient(this);
    // The retrofit button is hidden and the mask button shown only after the server call succeeds.
    client.OnSuccess += () =>
    {
      GameObject.Find("UI Root").gameObject.transform.FindChild("RetrofitButton").gameObject.SetActive(false);
      GameObject.Find("UI Root").gameObject.transform.FindChild("MaskButton").gameObject.SetActive(true);
    };
    JapariBusFrickManager frick = GameObject.Find("UI Root").gameObject.transform.FindChild("BG").GetComponent<JapariBusFrickManager>();
    // bus_id is the id the flick manager currently shows.
    client.AddData("bus_id", frick.showBusId.ToString());
    client.postConnect(GameSettings.ApiType.BusExteriorChange, true);
  }

}
