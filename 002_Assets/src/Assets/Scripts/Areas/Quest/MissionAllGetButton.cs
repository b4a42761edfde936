/*
 * Claims the rewards of several achieved level missions in one request. On a tap release it joins
 * the ids of up to MAX_ALL_GET_NUM missions whose status is 1 into a comma list, posts it to the
 * mission-reward API and, on success, shows a dialog and asks LevelMissionControl to redraw.
 * showReward switches the button between an active white look and a greyed one that no longer
 * takes touches.
 */
using UnityEngine;
using WWWKit;
//using ConstValue;

public class MissionAllGetButton : MonoBehaviour {
  const int MAX_ALL_GET_NUM = 20;
  [SerializeField] private UI2DSprite _label;
  private bool _isDragOut;
  private int _onPressCounter;
  private bool _reward;

  // Use this for initialization
  void Start () {
    _isDragOut = false;
    Sprite sp = Resources.Load<Sprite>("Common/Button/btn_large_6");
    gameObject.GetComponent<UI2DSprite>().sprite2D = sp;
    gameObject.GetComponent<UI2DSprite>().SetDimensions(136, 48);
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
    _onPressCounter = GameSettings.TAP_COUNT;

    if (isDown) {
      _isDragOut = false;
    } else if (!_isDragOut) {
      _isDragOut = true;
      if(_reward){
        SoundSwitchManager.playSE(SoundManager.SE.DONE);

        int num = 0;
        string reqMissionIds = string.Empty;
        // Ids are joined with commas and no trailing comma: status-1 missions with ids 5, 7 and 9
        // give "5,7,9". The loop stops once 20 ids are collected even if more missions qualify.
        for(int i=0;i<UserData.levelMissionList.Count && MAX_ALL_GET_NUM>num;i++){
          if(1 == UserData.levelMissionList[i].status){
            if(0 != num){  reqMissionIds += ",";  }
            num++;
            reqMissionIds += UserData.levelMissionList[i].id.ToString();
          }
        }
        // Nothing to claim, so the button is greyed out and no request is sent.
        if(0 == num){
          showReward(false);
          return;
        }
        WWWClient client = new WWWClient(this);
        client.AddData("type", "1");
        client.AddData("mission_id", reqMissionIds);
        client.OnSuccess += () =>
        {
          string info = "ミッションを達成しました！\n";
          info += "報酬として\n";
          info += UserData.missionRewardItem + "を\nプレゼントボックスに送りました！";
          CommonDialog.OpenFromText(info, "OK", null);
          bool reward = false;
          // After the response the button is greyed only when no status-1 mission is left in
          // UserData.levelMissionList, so while such missions remain it stays usable for another
          // batch.
          for(int i=0;i<UserData.levelMissionList.Count;i++){
            if(1 == UserData.levelMissionList[i].status){
              reward = true;
              break;
            }
          }
          if(false == reward){
            showReward(false);
          }
          // The redraw target is looked up by path on every success; it must sit at UI Root/Bg and
          // carry a LevelMissionControl component.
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

  public void showReward(bool reward){
    _reward = reward;
    if(reward){
      gameObject.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 1f);
    } else {
      // Removing the collider stops the button from receiving further touches; the sprite and the
      // optional label are tinted grey at 161/255, about 0.63, per colour channel.
      Destroy(gameObject.GetComponent<BoxCollider>());
      gameObject.GetComponent<UI2DSprite>().color = new Color(getColorFloat(161), getColorFloat(161), getColorFloat(161), 1f);
      if(null != _label){ _label.color = new Color(getColorFloat(161), getColorFloat(161), getColorFloat(161), 1f); }
    }
  }

  private float getColorFloat(int color){
    return color / 255f;
  }
}
