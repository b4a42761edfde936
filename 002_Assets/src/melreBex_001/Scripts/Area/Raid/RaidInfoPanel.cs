/*
 * Each panel stands for one raid participant, and its GameObject name is read as that user's id.
 * Start copies the matching ConnectData.raidInfo entry into a FriendParams. A tap on the panel
 * (press and release with no drag-out in between, outside the TAP_COUNT cooldown) posts a
 * FriendList request, but only if the panel belongs to another user. If that user is found in
 * UserData.trnFriendList, the raid info scroll view is hidden and the FriendWindow is filled by
 * setPopup and setParam. Otherwise, or on a request error, the params go to
 * AreaMapPopupControl.setConnectPopup.
 */
using UnityEngine;
using System.Collections.Generic;
using WWWKit;

public class RaidInfoPanel : MonoBehaviour {

	/// <summary>
	/// Looked up once in Start by the scene object name "Popup"; used for the non-friend and error
	/// paths.
	/// </summary>
	private AreaMapPopupControl _popup;
	/// <summary>
	/// Stays null when no raid entry matches this panel's user id, and then taps do nothing.
	/// </summary>
	private FriendParams _friendParam;
	/// <summary>
	/// Set on press and cleared by OnDragOut, so a release only counts as a tap if the pointer
	/// never left the panel.
	/// </summary>
	private bool _onMouse;
	/// <summary>
	/// Frames left in the tap cooldown; Update lowers it by one per frame and OnPress ignores
	/// events while it is above zero.
	/// </summary>
	private int _onPressCounter;

	private void Start()
	{
		Debug.Log("RaidInfoPanel Start");

		_popup = GameObject.Find("Popup").GetComponent<AreaMapPopupControl>();

		_friendParam = null;

		// The object name must be an integer, since int.Parse throws on anything else.
		int userId = int.Parse (gameObject.name);
		// Matches on the entry's userId value, not the dictionary key; the break keeps the first
		// match.
		foreach (KeyValuePair<int, RaidInfo> pair in ConnectData.raidInfo) {
			if (userId == pair.Value.userId) {
				_friendParam = new FriendParams();
				_friendParam.userId = pair.Value.userId;
				_friendParam.name = pair.Value.name;
				_friendParam.comment = pair.Value.comment;
				_friendParam.level = pair.Value.level;
				_friendParam.characterMstId = pair.Value.characterMstId;
				// RaidInfo has no friendship, login or correction data, so these are zeroed.
				// Example: hpAll 1200 plus correction 0 later shows as 1200.
				_friendParam.friendshipPoint = 0;
				_friendParam.lastLoginTimestamp =0;
				_friendParam.hpAll = pair.Value.hpAll;
				_friendParam.attackAll = pair.Value.attackAll;
				_friendParam.hpAllCorrection = 0;
				_friendParam.attackAllCorrection = 0;
				break;
			}
		}
	}

	private void Update() {
		// Counts down to zero and stops there.
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	
	// タッチイベント
	private void OnPress(bool isDown)
	{
		// The cooldown covers both down and up events, so a release that comes too soon is dropped
		// and _onMouse stays true for a later release.
		if (0 < _onPressCounter) {return;}
		_onPressCounter = GameSettings.TAP_COUNT;

		Debug.Log("RaidInfoPanel OnPress");
		if (isDown)
		{
			_onMouse = true;
		}
		else
		{
			if (_onMouse)
			{
				_onMouse = false;

				// Skips panels with no matching entry and the player's own panel.
				if(_friendParam!=null && UserData.trnUserBasic.userId != _friendParam.userId){

					WWWKit.WWWClient www = new WWWKit.WWWClient(this);
					www.OnSuccess += delegate {
						//ここからfriendListの部分

						bool isFriendList = false;
						
						// Linear search of the friend list values for the panel's user id.
						foreach (KeyValuePair<int, TrnFriendList> pair in UserData.trnFriendList){
							TrnFriendList tFL = pair.Value;
							Debug.Log("pair.userId:"+tFL.userId);
							if(tFL.userId == _friendParam.userId ){
								isFriendList = true;
								break;
							}
						}
						
						if(isFriendList){
							// Hides the raid info scroll view before the FriendWindow is shown
							// over it.
							GameObject.Find("UI Root/Popup/Main/RaidInfo").gameObject.GetComponent<RaidInfoPopup>().setDrawScrollView(false);
							setPopup(_friendParam);
						}else{
							// A user who is not on the friend list gets the connect popup instead
							// of the profile.
							_popup.setConnectPopup(_friendParam);
						}
						
						// サーバ接続終了
						return;
					};
					// On a request error, the code falls back to the same connect popup as the
					// non-friend case.
					www.OnNormalError += delegate(NormalError normalError) {
						_popup.setConnectPopup(_friendParam);

						// サーバ接続終了
						return;
					};
					// サーバ接続開始
					www.postConnect(GameSettings.ApiType.FriendList, true);
				}
			}
		}
	}
	
	private void OnDragOut()
	{
		_onMouse = false;
	}

	/// <summary>
	/// Shows the FriendWindow and its kizuna section, then passes totals to setParam, where each
	/// total is the base value plus its correction.
	/// </summary>
	private void setPopup(FriendParams param)
	{
		GameObject popup = GameObject.Find("UI Root/Popup/Main").transform.FindChild("FriendWindow").gameObject;
		popup.SetActive(true);
		
		popup.transform.FindChild("FriendKizuna").gameObject.SetActive(true);
		popup.transform.FindChild("FriendKizuna/Num/Label").GetComponent<UILabel>().text = param.friendshipPoint.ToString();
		// Totals and the corrections themselves are passed separately, so the control receives
		// both.
		popup.transform.FindChild("FriendKizuna").GetComponent<FriendKizunaControl>().setParam(param.hpAll+param.hpAllCorrection,param.attackAll+param.attackAllCorrection,param.hpAllCorrection,param.attackAllCorrection);
		setParam(param.characterMstId,param.name,param.level,(param.hpAll+param.hpAllCorrection),(param.attackAll+param.attackAllCorrection),param.comment);
	}

	/// <summary>
	/// characterMstIds is a comma-separated list of character ids, with the first id used as the
	/// leader.
	/// </summary>
	private void setParam(string characterMstIds,string name,int level,int hpAll,int attackAll,string comment)
	{
		GameObject popup = GameObject.Find("UI Root/Popup/Main").transform.FindChild("FriendWindow").gameObject;
		
		// パーティーの配置している仲間情報の取得
		string[] tmpMstIds = characterMstIds.Split(',');
		List<int> mstCharacterIds = new List<int>();
		for (int i=0;tmpMstIds.Length>i;i++) {
			// Parsing stops at the first empty piece. "101,102," gives [101,102], while "101,,103"
			// gives only [101].
			if(string.Empty == tmpMstIds[i]) {break;}
			mstCharacterIds.Add(int.Parse(tmpMstIds[i]));
		}
		
		// 取得した情報を表示に反映
		popup.transform.FindChild("FriendTitle/Label").GetComponent<UILabel>().text = name;
		popup.transform.FindChild("FriendLevel/Num/Label").GetComponent<UILabel>().text = level.ToString();
		// The leader name comes from the first parsed id.
		popup.transform.FindChild("LeaderCharacter/Label").GetComponent<UILabel>().text = MasterData.mstCharacter[mstCharacterIds[0]].Name;
		popup.transform.FindChild("FriendStatus/Hp/Label").GetComponent<UILabel>().text = hpAll.ToString();
		popup.transform.FindChild("FriendStatus/Atk/Label").GetComponent<UILabel>().text = attackAll.ToString();
		popup.transform.FindChild("FriendText/Text").GetComponent<UILabel>().text = comment;

		// Declared outside the loop so the clearing loop below continues from the first unfilled
		// slot.
		int i2 = 0;
		// パーティー情報
		for (i2=0;mstCharacterIds.Count>i2;i2++) {
			UI2DSprite icon = popup.transform.Find("FriendParty/Icon"+(i2+1).ToString()).GetComponent<UI2DSprite>();
			UI2DSprite iconBase = popup.transform.Find("FriendParty/Icon"+(i2+1).ToString()+"/Base").GetComponent<UI2DSprite>();
			UI2DSprite iconFrame = popup.transform.Find("FriendParty/Icon"+(i2+1).ToString()+"/Frame").GetComponent<UI2DSprite>();
			UI2DSprite iconStar = popup.transform.Find("FriendParty/Icon"+(i2+1).ToString()+"/Rare").GetComponent<UI2DSprite>();

			// 取得データの編集
			int Attribute = MasterData.mstCharacter[mstCharacterIds[i2]].Attribute;
			int Rarity = MasterData.mstCharacter[mstCharacterIds[i2]].Rarity;
			int LimitType = MasterData.mstCharacter[mstCharacterIds[i2]].EventLimitBreakFlag;
			
			// 画像の表示
			icon.sprite2D      = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON,         mstCharacterIds[i2],        true);
			iconBase.sprite2D  = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE,  Attribute, Rarity,true);
			iconFrame.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, Attribute, Rarity,true);
			iconStar.sprite2D  = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE,LimitType, Rarity,true);
		}

		// Empties the remaining slots up to Icon5. With 3 ids, Icon4 and Icon5 are set to null.
		for (;5>i2;i2++) {
			UI2DSprite icon = popup.transform.Find("FriendParty/Icon"+(i2+1).ToString()).GetComponent<UI2DSprite>();
			UI2DSprite iconBase = popup.transform.Find("FriendParty/Icon"+(i2+1).ToString()+"/Base").GetComponent<UI2DSprite>();
			UI2DSprite iconFrame = popup.transform.Find("FriendParty/Icon"+(i2+1).ToString()+"/Frame").GetComponent<UI2DSprite>();
			UI2DSprite iconStar = popup.transform.Find("FriendParty/Icon"+(i2+1).ToString()+"/Rare").GetComponent<UI2DSprite>();
			
			icon.sprite2D      = null;
			iconBase.sprite2D  = null;
			iconFrame.sprite2D = null;
			iconStar.sprite2D  = null;
		}

		// The leader portrait also uses the first id.
		UI2DSprite partyLeaderImages = popup.transform.Find("LeaderCharacter").GetComponent<UI2DSprite>();
		partyLeaderImages.sprite2D  = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF,  mstCharacterIds[0], true);

	}

}
