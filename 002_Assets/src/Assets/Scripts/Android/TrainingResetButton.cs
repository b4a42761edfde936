/*
 * Shows and handles a button that resets training progress for one map area. drawSetting reads the
 * button's position, image and dialog texts from a setting file once, then shows the button only
 * when every quest of Type 8 in the selected area has been cleared. Tapping asks for confirmation
 * and, on acceptance, posts a LevelupReset request for the map and area, then reports the result
 * and reinitialises the quest selection control.
 */
using UnityEngine;
using WWWKit;
using System.Globalization;

public class TrainingResetButton : MonoBehaviour
{
	public int _selectMapId = 1;
	public int _selectAreaId = 1;
	public int _selectQuestId = 1;

	private bool _isDragOut = false;
	private QuestSelectControl _control;
	
	private bool _fileLoad = false;
	private bool _fileNot = false;
	private string _startMessage1;
	private string _startMessage2;
	private string _endMessage1;
	private string _endMessage2;
	
    private int _onPressCounter = 0;
	
	/// <summary>
	/// drawSetting and the reset request both use these ids, so set them before either runs.
	/// </summary>
	public void init(int mapId, int areaId, int questId)
	{
		_selectMapId = mapId;
		_selectAreaId = areaId;
		_selectQuestId = questId;
	}

    void Start ()
	{
		_isDragOut = false;
	}
	
	void Update ()
	{
        if (0 < _onPressCounter) { _onPressCounter--; }
    }

    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter) { return; }
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
		{
			_isDragOut = false;
		}
		else if (!_isDragOut)
		{
			_isDragOut = true;
            SoundSwitchManager.playSE(SoundManager.SE.DONE);
			// Passed as the callback paired with the はい label; the いいえ label gets null, so
			// declining sends nothing.
			System.Action yes = () =>
			{
				WWWKit.WWWClient connect = new WWWKit.WWWClient(this);
				connect.OnSuccess += () =>
				{
                    string text = MasterData.mstArea[_selectMapId].mstQuestArea[_selectAreaId].Name;
                    text += _endMessage1 + "\n";
                    text += _endMessage2;
                    System.Action okFunc = () =>
                    {
                        _control.init(false);
                    };
					CommonDialog.OpenFromText(text, "OK", okFunc);
				};
				connect.OnNormalError += (NormalError normalError) =>
				{
					CommonDialog.OpenFromText(WWWKit.WWWClient.ERROR_TEMP_TEXT, "閉じる", null);
				};
				connect.OnError += (Error error) =>
				{
					error.CancelAutoExecution = true;
					CommonDialog.OpenFromText(WWWKit.WWWClient.ERROR_TEMP_TEXT, "閉じる", null);
				};
				connect.OnFailure += (Error error) =>
				{
					error.CancelAutoExecution = true;
					CommonDialog.OpenFromText(WWWKit.WWWClient.ERROR_TEMP_TEXT, "閉じる", null);
				};
				connect.AddData("map_id", _selectMapId.ToString());
				connect.AddData("area_id", _selectAreaId.ToString());
				connect.postConnect(GameSettings.ApiType.LevelupReset, true);
			};

            // _control and the start and end messages come from drawSetting, so it must have
            // loaded the setting file before this button is tapped.
            string text2 = MasterData.mstArea[_selectMapId].mstQuestArea[_selectAreaId].Name;
            text2 += _startMessage1 + "\n";
            text2 += _startMessage2;

			CommonDialog.OpenFromText(text2, "いいえ", "はい", null, yes);
		}
    }

    void OnDragOut()
    {
        _isDragOut = true;
    }
	
	public void drawSetting()
	{
		Debug.Log ("drawSetting");
		// _fileLoad makes the file read happen once per component, even when the file is empty;
		// later calls go straight to the visibility check.
		if (_fileLoad != true)
		{
			_fileLoad = true;
			string data = ResourceManager.loadSenarioScript("map/area_map_ui/training_reset_setting.txt");
			// An empty file leaves _fileNot false, and every later call then returns before
			// touching the button's active state.
			if (0 < data.Length)
			{
				_fileNot = true;
				string str = data;
				// Expected layout: a first line "x,y,image", then two start-message lines and two
				// end-message lines; fewer than five lines throw IndexOutOfRangeException.
				string[] lines = str.Split(new char[]{'\n'}); // ファイル分割
				string[] param1;
				param1  = lines[0].Split(new char[]{','}); // 分割する行を分解する
				// Parsed with the invariant culture so a value like 12.5 reads the same on devices
				// whose locale uses a decimal comma.
				this.transform.localPosition = new Vector3(float.Parse(param1[0], CultureInfo.InvariantCulture), float.Parse(param1[1], CultureInfo.InvariantCulture), 0);
				this.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite("map/area_map_ui/" + param1[2]);// image
				_startMessage1 = lines[1];
				_startMessage2 = lines[2];
				_endMessage1 = lines[3];
				_endMessage2 = lines[4];
				_control = GameObject.Find("UI Root/Map/Objects").GetComponent<QuestSelectControl>();
			}
		}
		
		if (_fileNot == false)
		{
			return;
		}
 
        if (MasterData.mstQuest.ContainsKey(_selectMapId) == false) { return; }
        if (MasterData.mstQuest[_selectMapId].ContainsKey(_selectAreaId) == false) { return; }
		bool flag = true;
		
		// Only quests of Type 8 are checked, and each must have a clear record in
		// trnUserClearQuestDifficulty for this map and area. An area with no Type 8 quests leaves
		// flag true, so the button is shown.
		foreach (int id in MasterData.mstQuest[_selectMapId][_selectAreaId].Keys)
		{
			if (MasterData.mstQuest[_selectMapId][_selectAreaId][id].Type != 8) {
			} 
			else
            if (
                   (true == UserData.trnUserClearQuestDifficulty.ContainsKey(_selectMapId))
                && (true == UserData.trnUserClearQuestDifficulty[_selectMapId].ContainsKey(_selectAreaId))
                && (true == UserData.trnUserClearQuestDifficulty[_selectMapId][_selectAreaId].ContainsKey(id))
               ) 
            {
            } 
			else
			{
				flag = false;
				break;			
			}
		}
		
		
		this.gameObject.SetActive(false);
		if (flag == true)
		{
			this.gameObject.SetActive(true);
		}
	}
}
