/*
 * Claims the reward for a single level mission. The owner sets the mission id with
 * setLevelMissionId; a debounced tap release then posts that id to the mission-reward API, and on
 * success the button shows a dialog, greys itself out and triggers a LevelMissionControl redraw
 * found under UI Root/Bg.
 */
using UnityEngine;
using WWWKit;
//using ConstValue;

public class RewardButton : MonoBehaviour {
  [SerializeField] private UI2DSprite _label;
  private int _levelMissionId;
  private bool _isDragOut;
  private bool _reward;
  private int _beforeMissionNum;
  private int _onPressCounter;

  /// <summary>
  /// Defaults: mission id 0 until setLevelMissionId is called, and the button starts out claimable.
  /// </summary>
  void Awake(){
    _levelMissionId = 0;
    _reward = true;
  }
  // Use this for initialization
  void Start () {
    _isDragOut = false;
  }
  
  // Update is called once per frame
  void Update () {
    if (0 < _onPressCounter)
    {
      _onPressCounter--;
    }
  }

  void OnPress(bool isDown) {
    if (0 < _onPressCounter)
    {
      return;
    }
    // Presses and releases inside GameSettings.TAP_COUNT frames of the last handled one are
    // dropped; Update counts those frames down.
    _onPressCounter = GameSettings.TAP_COUNT;

    if (isDown) {
      _isDragOut = false;
    } else if (!_isDragOut) {
      _isDragOut = true;
      if(_reward){
        SoundSwitchManager.playSE(SoundManager.SE.DONE);
        _beforeMissionNum = UserData.levelMissionList.Count;
        WWWClient client = new WWWClient(this);
        client.AddData("type", "1");
        client.AddData("mission_id", _levelMissionId.ToString());
        client.OnSuccess += () =>
        {
          string info = "ミッションを達成しました！\n";
          info += "報酬として\n";
          info += UserData.missionRewardItem + "を\nプレゼントボックスに送りました！";
          CommonDialog.OpenFromText(info, "OK", null);
          // A successful single claim disables this button unconditionally, unlike the claim-all
          // button, which rechecks the mission list.
          showReward(false);
          GameObject.Find("UI Root").transform.FindChild("Bg").GetComponent<LevelMissionControl>().drawUpdate();
        };
        client.OnError += (WWWKit.Error error) =>
        {
          
        };
        client.OnNormalError += (NormalError normalError) =>
        {
          CommonDialog.OpenFromText(normalError.ErrorMessage, "BACK", null);
        };          
        client.postConnect(GameSettings.ApiType.MissionReward, true);
      }
    }
  }

  void OnDragOut() {
    _isDragOut = true;
  }

  public void setLevelMissionId(int levelMissionId){
    _levelMissionId = levelMissionId;
  }

  public void showReward(bool reward){
    _reward = reward;
    if(reward){
      gameObject.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 1f);
    } else {
      // Without its collider the button gets no more touches; sprite and label turn grey at
      // 161/255 per channel.
      Destroy(gameObject.GetComponent<BoxCollider>());
      gameObject.GetComponent<UI2DSprite>().color = new Color(getColorFloat(161), getColorFloat(161), getColorFloat(161), 1f);
      if(null != _label){ _label.color = new Color(getColorFloat(161), getColorFloat(161), getColorFloat(161), 1f); }
    }
  }

  private float getColorFloat(int color){
    return color / 255f;
  }
}
