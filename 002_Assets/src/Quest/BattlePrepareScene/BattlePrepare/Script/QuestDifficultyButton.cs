/*
 * Button for one quest difficulty. On release it reads that difficulty's AP cost for the selected
 * quest, then checks storage space and AP. If both pass, it stores the difficulty and opens friend
 * selection when the quest allows supporters and the popup reports them available, or otherwise
 * party selection with no supporter.
 */
using UnityEngine;

public class QuestDifficultyButton : MonoBehaviour {

	public Difficulty difficulty;

	private bool _onMouse;
	private UI2DSprite _sprite;
	private float _contrast;
	private int _onPressCounter;

	void Start () {
		_onMouse = false;
		_contrast = 1.0f;
		_sprite = this.gameObject.GetComponent<UI2DSprite>();
	}

	void Update () {
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	/// <summary>
	/// Down and up events that arrive while _onPressCounter is positive are dropped; each accepted
	/// event restarts the TAP_COUNT-frame countdown that Update runs.
	/// </summary>
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if(isDown) {
			_onMouse = true;
			
		}
		else if(_onMouse) {
			_onMouse = false;
			_contrast = 1.0f;
			_sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			
			// ここからスタートしていく
			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			int mapId = QuestSelectControl.selectMapId;
			int areaId = QuestSelectControl.selectAreaId;

			string[] apNum = MasterData.mstQuest[mapId][areaId][AreaMapPopupControl.selectQuestId].Stamina.Split(',');
			// Stamina holds comma-separated costs in difficulty order, with value 1 picking the
			// first, e.g. "10,15,20" with value 2 gives 15.
			int cost = int.Parse(apNum[(int)difficulty - 1]);

			// 所持枠の確認
			if(!QuestGoButton.checkStorageDialog()) {
				return;
			}

			// AP確認ダイアログ（足りていたらdifficultyを保存しサポーターのフレンド選択かパーティ編成へ）
			if(ApCheck.checkApDialog(cost, false)) {
				AreaMapPopupControl.selectDifficulty = difficulty;
				AreaMapPopupControl popupControl = GameObject.Find("UI Root/Popup").GetComponent<AreaMapPopupControl>();
				int supporter_flg = MasterData.mstQuest [mapId] [areaId] [AreaMapPopupControl.selectQuestId].SupporterFlg;
				if(popupControl.isSupporter() && supporter_flg == 1){
					popupControl.showFriendSelect();
					popupControl.drawCampaign("quest_popup2_campaign.txt");
				} else {
					// Clears any earlier supporter choice when going straight to party selection.
					AreaMapPopupControl.selectSupporterId = 0;
					popupControl.showPartySelect();
				}
			}
		}
	}

	private void OnDragOut() {
		_onMouse = false;
	}
}
