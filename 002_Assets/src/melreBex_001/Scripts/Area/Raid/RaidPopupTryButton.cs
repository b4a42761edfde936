/*
 * On a tap, finds the raid chosen in AreaMapPopupControl.selectRaidId and works out its stamina
 * cost. If the static finished flag is set, it shows a dialog picked by the static raid type and
 * clears the flag. Otherwise it runs the storage and stamina checks, and if both pass it sets the
 * selected difficulty and opens friend or party selection.
 */
using UnityEngine;

public class RaidPopupTryButton : MonoBehaviour {

	private bool _isDragOut;
	private int _onPressCounter;
	private static bool _missionIsFinished;
	private static int _raidType;
	
	/// <summary>
	/// 初期化を行います
	/// </summary>	
	private void Awake()
	{
		
	}
	
	/// <summary>
	/// スタート
	/// </summary>	
	private void Start()
	{
		_isDragOut = false;
	}
	
	/// <summary>
	/// 更新
	/// </summary>	
	private void Update()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	
	// タッチイベント
	private void OnPress(bool isDown)
	{
		if (0 < _onPressCounter) {return;}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;
		} else {
			if (!_isDragOut)
			{
				//OK音
				SoundSwitchManager.playSE(SoundManager.SE.DONE);

				TrnRaidList trnR = null;
				for(int i=0;i<UserData.trnRaidList.Count;i++){
					if(AreaMapPopupControl.selectRaidId == UserData.trnRaidList[i].raidId){
						trnR = UserData.trnRaidList[i];
						break;
					}
				}


				MstQuest mstQ = MasterData.mstQuest[trnR.mstMapId][trnR.mstAreaId][trnR.mstQuestId];
				//必要なスタミナ量をレイドの難易度判定されたものから時限チェックに送る
				string[] Stam = mstQ.Stamina.Split(',');
				int need = int.Parse(Stam[0]);
				// Difficulty is 1-based. With Stamina "10,20,30", difficulty 2 costs 20, while a
				// difficulty past the list keeps the first value, 10.
				int difId = trnR.difficulty-1;
				if( difId < Stam.Length ){
					need = int.Parse(Stam[difId]);
				}


				// Joining another user's raid as a friend costs the quest's flat friend stamina
				// instead.
				if(UserData.trnUserBasic.userId != trnR.discoveryUserId && trnR.joinType == JoinType.Friend){//発見者でない（友達レイド
					need = mstQ.RaidFriendStamina;
				}

				if (_missionIsFinished){//終了していたらここでポップして終了
					if(_raidType == 0){
						CommonDialog.OpenFromText("対象の強力セルリアンは、\nすでに討伐されています。","OK",null);
					}else{
						CommonDialog.OpenFromText("対象の超強力セルリアンは、\nすでに討伐されています。","OK",null);
					}
					_missionIsFinished = false;
				}else{

				//倉庫チェック
				bool storageOK = QuestGoButton.checkStorageDialog();
					if (storageOK) {

						//時限チェック
						bool energyOK = ApCheck.checkApDialog (need,true);
						if (energyOK) {


							AreaMapPopupControl.selectDifficulty = (Difficulty)trnR.difficulty;
							AreaMapPopupControl popup = GameObject.Find ("UI Root/Popup").GetComponent<AreaMapPopupControl> ();

							int Supporter = mstQ.SupporterFlg;
							// Friend selection opens only when the popup allows a supporter and
							// the quest's SupporterFlg is 1; otherwise the supporter id is reset
							// to 0.
							if (popup.isSupporter () && Supporter == 1) {
								popup.showFriendSelect();
							}
							else {
								AreaMapPopupControl.selectSupporterId = 0;
								popup.showPartySelect();
							}
				
						}
					}
				}
			}
		}
	}
	
	private void OnDragOut()
	{
		_isDragOut = true;
	}

	public static void missionIsFinished(bool isFinished)
	{
		_missionIsFinished = isFinished;
	}


	public static void setRaidType(int raidType)
	{
		_raidType = raidType;
	}

}
