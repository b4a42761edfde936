/*
 * Button that, when tapped, shows a dialog with the selected quest's entry-condition message and,
 * for timed non-raid quests, the best clear time. The text is rebuilt from the static quest
 * selection each time the object is enabled. The button hides itself when opened from character
 * detail or when there is no text to show.
 */
using UnityEngine;

public class QuestEnterConditionalButton : MonoBehaviour {
	
	private bool _onMouse;

	private string _text;

	private int _onPressCounter;

	void OnEnable () {
		_onMouse = false;
		
		if(AreaMapPopupControl.selectCharaId != 0) {
			// キャラ詳細からの場合はバトル中のミッションをチェックしない
			this.gameObject.SetActive(false);
		} else {
			// mission_conditional_idからバトル中の条件分岐ミッションをチェックしてラベルを取得
			int _mapId = QuestSelectControl.selectMapId;
			int _areaId = QuestSelectControl.selectAreaId;
			int _raidId = AreaMapPopupControl.selectRaidId;
			int _questId = AreaMapPopupControl.selectQuestId;
			// For a raid, map and area come from the matching raid entry; if none matches, the
			// quest-select ids stay.
			if(_raidId != 0){
				for(int i=0; i < UserData.trnRaidList.Count; i++){
					if(_raidId == UserData.trnRaidList[i].raidId){
						_mapId = UserData.trnRaidList[i].mstMapId;
						_areaId = UserData.trnRaidList[i].mstAreaId;
						break;
					}
				}
			}
			int limitTime = 0;
			// An unknown quest leaves the text empty and limitTime 0, so the button hides below.
			if (!MasterData.mstQuest.ContainsKey(_mapId)
			    || !MasterData.mstQuest[_mapId].ContainsKey(_areaId)
			    || !MasterData.mstQuest[_mapId][_areaId].ContainsKey(_questId)) {
				_text = string.Empty;
			} else {
				_text = MasterData.mstQuest[_mapId][_areaId][_questId].getEnterConditionalBadMessage();
				limitTime = MasterData.mstQuest[_mapId][_areaId][AreaMapPopupControl.selectQuestId].LimitTime;
			}

			// 制限時間付きの場合は、クエスト毎の記録を追加する
			if (0 < limitTime && _raidId == 0) {
				if (0 < _text.Length) {
					_text += "\n";
				}
				_text += "最高記録  ";

				// The record is looked up per map, area, quest and selected difficulty;
				// DEFAULT_TIME means no clear yet.
				int clearTime = BattleTimeSaveManager.getTime(_mapId, _areaId, AreaMapPopupControl.selectQuestId, (int)AreaMapPopupControl.selectDifficulty);
				if (BattleTimeSaveManager.DEFAULT_TIME == clearTime) {
					_text += "-:--.--";
				} else {
					// After this division the value counts hundredths of a second, e.g. 754320
					// becomes 75432, then 12 min, 754 % 60 = 34 s and 32, shown as "12:34.32".
					clearTime = clearTime / 10;

					int min = clearTime / 6000;
					int sec = (clearTime / 100) % 60;
					int msec = clearTime % 100;
					_text += string.Format("{0}:{1:00}.{2:00}", min, sec, msec);
				}
			}

			if(0 < _text.Length) {
				this.gameObject.SetActive(true);
			} else {
				this.gameObject.SetActive(false);
			}
		}
	}

	void Update () {
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	/// <summary>
	/// Same debounce as the other buttons: down and up events are ignored for TAP_COUNT frames
	/// after any accepted event.
	/// </summary>
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if(isDown) {
			_onMouse = true;
			
		} else if(_onMouse) {
			_onMouse = false;
			CommonDialog.OpenFromText(_text, "OK", null);
		}
	}
	
	private void OnDragOut() {
		_onMouse = false;
	}
}
