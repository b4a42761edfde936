/*
 * Sets up one level-mission panel: setImage pushes a list of sprites onto a fixed, ordered set of
 * the panel's own UI2DSprite objects, setLevelMissionData stores the mission to describe, and a
 * tap on the panel opens a dialog with that mission's title and description. Taps are debounced by
 * a frame counter that OnPress arms and Update counts down.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelMissionPanelInit : MonoBehaviour {
  private bool _isDragOut;
  private int _onPressCounter;
  private LevelMissionData _missionData;

  // Use this for initialization
  void Start () {
    _isDragOut = false;
  }

  public void setImage(List<Sprite> imageList){
    // Child names under ConditionsWindow, added in this order right after the seven objects
    // collected before them.
    string[] nameArray = new string[] { "LT", "T", "RT", "L", "C", "R", "LB", "B", "RB"};
    List<GameObject> objList = new List<GameObject>();
    objList.Add(this.gameObject);
    GameObject ItemImageBase = transform.FindChild("ItemImageBase").gameObject; objList.Add(ItemImageBase);
    GameObject GetButton = transform.FindChild("GetButton").gameObject; objList.Add(GetButton);
    objList.Add(GetButton.transform.FindChild("Label").gameObject);
    GameObject MissionName = transform.FindChild("MissionName").gameObject; objList.Add(MissionName);
    objList.Add(MissionName.transform.FindChild("center").gameObject);
    objList.Add(MissionName.transform.FindChild("right").gameObject);
    GameObject ConditionsWindow = transform.FindChild("ConditionsWindow").gameObject;
    for(int i=0;i<nameArray.Length;i++){
      objList.Add( ConditionsWindow.transform.FindChild(nameArray[i]).gameObject);
    }
    GameObject RewardWindow = transform.FindChild("RewardWindow").gameObject; objList.Add(RewardWindow);
    GameObject ClearIcon = transform.FindChild("ClearIcon").gameObject; objList.Add(ClearIcon);

    // Sprites map to objects by index in the order built above: 0 is this object, 1 ItemImageBase,
    // 2 GetButton, 3 its Label, 4 to 6 MissionName with its center and right children, 7 to 15 the
    // ConditionsWindow children, 16 RewardWindow, 17 ClearIcon. A shorter list leaves the later
    // objects untouched; more than 18 sprites throws ArgumentOutOfRangeException on objList.
    for(int i=0;i<imageList.Count;i++){
      objList[i].GetComponent<UI2DSprite>().sprite2D = imageList[i];
    }
  }

  public void setLevelMissionData(LevelMissionData missionData){
    _missionData = missionData;
  }
	
	// Update is called once per frame
	void Update () {
    if (0 < _onPressCounter)
    {
      _onPressCounter--;
    }
	}

  /// <summary>
  /// Any call, press or release, within GameSettings.TAP_COUNT frames of the last handled one is
  /// ignored. A release opens the dialog only if no OnDragOut came since the press, and setting
  /// _isDragOut afterwards keeps a second release from opening it again.
  /// </summary>
  void OnPress(bool isDown) {
    if (0 < _onPressCounter)
    {
      return;
    }
    _onPressCounter = GameSettings.TAP_COUNT;

    if (isDown) {
      _isDragOut = false;
    } else if (!_isDragOut) {
      _isDragOut = true;
      // Needs setLevelMissionData to have supplied a mission whose title and info both differ from
      // the empty string; otherwise the tap does nothing.
      if(null != _missionData && string.Empty != _missionData.achievementTitle && string.Empty != _missionData.achievementInfo){
        SoundSwitchManager.playSE(SoundManager.SE.DONE);
        string info = _missionData.achievementTitle;
        info += "\n";
        info += _missionData.achievementInfo;
        CommonDialog.OpenFromText(info, "OK", null);
      }
    }
  }

  void OnDragOut() {
    _isDragOut = true;
  }
}
