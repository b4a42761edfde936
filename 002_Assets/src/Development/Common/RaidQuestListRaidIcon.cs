/*
 * Runs a raid reward icon in the quest list. When its reward flag is on, releasing a tap posts the
 * raid id to the RaidReward API. On success it walks ConnectData.raidRewardList and shows one
 * dialog per raid, and each dialog's OK callback opens the next one. raidRewardCount is the cursor
 * shared across this dialog chain, and drawFlg marks entries already shown. checkIcon and
 * setReward tint icons to match rewardStatus in UserData.trnRaidList: full color when a reward is
 * waiting, grey when it is not. Taps are filtered by a per-frame countdown and by a drag-out flag.
 */
using UnityEngine;
using WWWKit;

public class RaidQuestListRaidIcon : MonoBehaviour {

    /// <summary>
    /// 0 means no raid is assigned, and setReward swaps the sprite only when this is positive.
    /// </summary>
    private int _raidId;          //レイドID
    private bool _isDragOut;      //タップフラグ
	/// <summary>
	/// Starts true in Awake and decides whether a release sends the reward request; setReward also
	/// uses it to choose the tint.
	/// </summary>
	private bool _reward;
	/// <summary>
	/// Frames left during which OnPress ignores input; Update lowers it by one each frame.
	/// </summary>
	private int _onPressCounter;
	// Use this for initialization
	void Awake()
	{
		//初期化
		this._raidId 				   = 0;
		this._reward				 = true;
	}
	void Start () {
        this._isDragOut = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Stops at zero, so input is accepted again TAP_COUNT frames after the last accepted
		// event.
		if (0 < this._onPressCounter) {
			this._onPressCounter--;
		}
	}

    //ボタンが押された時実行
    // Called when click on player's game object.
    void OnPress(bool isDown)
    {
		//連打防止
		if (0 < this._onPressCounter) {
			return;
		}
		// This is set before the isDown check, so both press and release restart the window, and a
		// release that comes within TAP_COUNT frames of its press is dropped.
		this._onPressCounter = GameSettings.TAP_COUNT;

        // リターン
        if (isDown == true) {
            // A new press clears any earlier drag-out so its matching release can act.
            this._isDragOut = false;
            return;
        }
        else {
			//ドラッグ状態から戻っていない場合returnする
			if ( this._isDragOut == true ) {
				return;
			}
            
            // Setting it here makes a second release without a new press do nothing.
            this._isDragOut = true;
			if(this._reward){
				   SoundSwitchManager.playSE(SoundManager.SE.DONE);
				// Resets the cursor so checkRaidRewardList starts again from the first entry of
				// the fresh server list.
				this.raidRewardCount =0;
	            var www = new WWWKit.WWWClient(this);
	            www.AddData("raid_id", this._raidId.ToString());

	            // リクエスト成功時のデリゲートを定義
	            www.OnSuccess += () => {
					// With an empty list only a dialog opens, and no icons or quest state change.
					if(ConnectData.raidRewardList.Count ==0){
						CommonDialog.OpenFromText("受取アイテムがありません","OK",null);
						return;
					}
					// Opens the first reward dialog; the rest follow from each dialog's OK
					// callback.
					checkRaidRewardList();
					GameObject GameObjectTmp;
					GameObjectTmp = GameObject.Find("UI Root/Map/Objects").gameObject;
					GameObjectTmp.GetComponent<QuestSelectControl>().checkRaidQuest();
					// A nonzero id sets that raid's rewardStatus to 2 and greys its icon in the
					// list.
					this.checkIcon(this._raidId);
	            };
	            // OnError does nothing; only OnNormalError shows a dialog.
	            www.OnError += (Error error) =>
	            {
	            };
	            www.OnNormalError += (NormalError normalError) =>
	            {
					CommonDialog.OpenFromText(normalError.ErrorMessage,"BACK",null);
	            };
	            www.postConnect(GameSettings.ApiType.RaidReward, true);
			}
        }
    }
	void OnDragOut()
    {
        this._isDragOut = true;
    }
	public void setRaidId(int raidId) {
		this._raidId = raidId;
	}
	public void setReward(bool reward) {
		this._reward = reward;
		if(0 < this._raidId){
			string file = string.Format(@"QuestSelectScene/Raid/Object/{0}", "raid_Rew_icon");
			//アイコン背景設定
			this.gameObject.GetComponent<UI2DSprite>().sprite2D = (Sprite)Resources.Load(file,typeof(Sprite));
		}
		// RaidRewardText is an optional child, so it is tinted only when found.
		Transform childBase2 = transform.FindChild("RaidRewardText");
		if (reward) {
			this.gameObject.GetComponent<UI2DSprite>().color =  new Color( 1.0f, 1.0f, 1.0f, 1.0f); 
			if ((bool)childBase2) {
				((Component)childBase2).GetComponent<UI2DSprite>().color =  new Color( 1.0f, 1.0f, 1.0f, 1.0f); 
			}
		}else {
			// 100/255 is about 0.392 per channel, a grey at full alpha.
			this.gameObject.GetComponent<UI2DSprite>().color =  new Color( this.getColorFloat(100), this.getColorFloat(100), this.getColorFloat(100), 1.0f); 
			if ((bool)childBase2) {
				((Component)childBase2).GetComponent<UI2DSprite>().color =  new Color( this.getColorFloat(100), this.getColorFloat(100), this.getColorFloat(100), 1.0f); 
			}
		}
	}
	/// <summary>
	/// Maps a 0–255 channel to 0–1, for example 100 becomes 0.392.
	/// </summary>
	private float getColorFloat(int color){
		return (float)color/255;
	}
	/// <summary>
	/// Index of the next entry in ConnectData.raidRewardList to look at.
	/// </summary>
	int raidRewardCount;
	/// <summary>
	/// Shows one dialog for the next undrawn entry and for every later undrawn entry with the same
	/// raidId. The chain ends when the cursor reaches Count or no undrawn entry is left.
	/// </summary>
	private void checkRaidRewardList(){
		if(this.raidRewardCount <ConnectData.raidRewardList.Count){
			// After OK, the next dialog is opened, and then checkIcon(0) re-tints this icon from
			// whether any raid still has rewardStatus 1.
			System.Action onYes = delegate() {
				this.checkRaidRewardList();
				this.checkIcon(0);

			};
			string message = string.Empty;
			RaidRewardList info;

			// The cursor moves past the taken entry before the skip loop runs.
			info = ConnectData.raidRewardList[this.raidRewardCount];
			this.raidRewardCount++;
			//すでに報酬受け取り済みの場合スルーしてでていない報酬を探して表示する
			if(info.drawFlg == true){
				// Example with drawn flags [true, true, false] and cursor 0: entry 0 is taken and
				// the cursor becomes 1. Index 1 is drawn, so the cursor becomes 2. Index 2 is
				// undrawn and is chosen with the cursor still at 2. Since 2 < 3, it is shown.
				for(int i = this.raidRewardCount; i< ConnectData.raidRewardList.Count; i++){
					if(ConnectData.raidRewardList[i].drawFlg==false){
						info = ConnectData.raidRewardList[i];
						break;
					}
					this.raidRewardCount++;
				}
				if(ConnectData.raidRewardList.Count<= this.raidRewardCount){
					return;
				}
			}
			// Marked here so that later passes and the same-raid loop below pass over it.
			info.drawFlg= true;

			int raidId = info.raidId;
			this.checkIcon(raidId);
			TrnRaidList infoRaid = null;
			// Finds the raid's discoverer and boss details by linear search on raidId.
			for(var raidCount = 0; raidCount < UserData.trnRaidList.Count; raidCount++) {
				if( raidId == UserData.trnRaidList[raidCount].raidId){
					infoRaid = UserData.trnRaidList[raidCount];
					break;
				}
			}
			message = infoRaid.discoveryUserName+ "さんのレイドクエスト\n";
			message += (infoRaid.bossName + "(" + infoRaid.bossLv + ")の討伐報酬です。\n");
			string unit = string.Empty;
			string name = string.Empty;
			// Type 1 names a character, 2 uses a fixed coin name with the unit of mstItem[2], 3
			// names an item, and 4 names an accessory with a fixed unit. Any other type leaves
			// name and unit empty.
			switch (info.type)
			{
			case 1:
			{
				name = MasterData.mstCharacter[info.typeValue].Name;
				break;
			}
			case 2:
			{
				name = "ジャバリコイン";
				unit = MasterData.mstItem[2].unit;
				break;
			}
			case 3:
			{
				// An unknown item id moves on to the next entry without a dialog. This entry is
				// already flagged and the cursor has already advanced.
				if(!MasterData.mstItem.ContainsKey(info.typeValue)){
					checkRaidRewardList();
					return;
				}
				name = MasterData.mstItem[info.typeValue].Name;
				unit =  MasterData.mstItem[info.typeValue].unit;
				break;
			}
			case 4:
			{
				name = MasterData.mstAccessory[info.typeValue].Name;
				unit = "個";
				break;
			}
			}
			// raidRewardType 2 becomes a single line in [ffff00]…[-] color markup. Other types
			// show name, amount and unit, plus a highlighted bonus line when addAmount is above 0.
			if (info.raidRewardType ==2)
			{
				//道中報酬
				message = message + "[ffff00]" + "発見者報酬「"+ name+ "」を";
				message += info.amount + unit + "獲得！[-]";
				message += "\n";
			}else{
				message += name +  info.amount+ unit;
				message += "\n";
				//道中報酬
				if(0 < info.addAmount){
					message += "[ffff00]" + "特効効果により+"+ info.addAmount + unit + "獲得！[-]";
					message += "\n";
				}
			}
				
			// 共有でもらった報酬
			Debug.Log("raidID:" +raidId );
			// Merges later undrawn rewards for the same raid into this dialog and marks them
			// drawn. The cursor is not moved, so later passes skip them by drawFlg.
			for(int i = this.raidRewardCount; i< ConnectData.raidRewardList.Count; i++){
				Debug.Log("raidRewardList[i].raidId:" +ConnectData.raidRewardList[i].raidId );
				if(raidId == ConnectData.raidRewardList[i].raidId && ConnectData.raidRewardList[i].drawFlg==false){
					name = string.Empty;
					unit = string.Empty;
					switch (ConnectData.raidRewardList[i].type)
					{
					case 1:
					{
						name = MasterData.mstCharacter[ConnectData.raidRewardList[i].typeValue].Name;
						break;
					}
					case 2:
					{
						name = "ジャバリコイン";
						unit = MasterData.mstItem[2].unit;
						break;
					}
					case 3:
					{
						if(!MasterData.mstItem.ContainsKey(ConnectData.raidRewardList[i].typeValue)){
							// Unknown item ids are skipped here without setting drawFlg, so that
							// entry stays undrawn.
							continue;
						}
						name = MasterData.mstItem[ConnectData.raidRewardList[i].typeValue].Name;
						unit =  MasterData.mstItem[ConnectData.raidRewardList[i].typeValue].unit;
						break;
					}
					case 4:
					{
						name = MasterData.mstAccessory[ConnectData.raidRewardList[i].typeValue].Name;
						unit = "個";
						break;
					}
					}
					if (ConnectData.raidRewardList[i].raidRewardType ==2)
					{
						//道中報酬
						message = message + "[ffff00]" + "発見者報酬「"+ name+ "」を";
						message += ConnectData.raidRewardList[i].amount + unit + "獲得！[-]";
						message += "\n";
					}else{
						message += name +  ConnectData.raidRewardList[i].amount+ unit;
						message += "\n";
						//道中報酬
						if(0< ConnectData.raidRewardList[i].addAmount){
							message += "[ffff00]" + "特効効果により+"+ ConnectData.raidRewardList[i].addAmount + unit + "獲得！[-]";
							message += "\n";
						}
					}
					ConnectData.raidRewardList[i].drawFlg=true;
				}
			}
			// onYes carries the chain forward when OK is pressed.
			CommonDialog.OpenFromTextLarge(message, "OK", onYes);
		}
	}
	/// <summary>
	/// With 0, this icon is tinted by whether any raid has rewardStatus 1. Otherwise the matching
	/// raid is set to status 2, and its icon under ScrollView at
	/// "&lt;raidId&gt;/RaidQuestListObjectRaidIcon" is greyed. If no raid matches, nothing changes.
	/// </summary>
	public void checkIcon(int raidID){
		if( raidID == 0){
			bool flg = false;
			for(var raidCount = 0; raidCount < UserData.trnRaidList.Count; raidCount++) {
				if(UserData.trnRaidList[raidCount].rewardStatus ==1){
					flg = true;
					break;
				}
			}
			this.setReward(flg);
		}else{
			for(var raidCount = 0; raidCount < UserData.trnRaidList.Count; raidCount++) {
				if( raidID == UserData.trnRaidList[raidCount].raidId){
					GameObject raidObject = GameObject.Find("UI Root/Panels/ScrollView");
					UserData.trnRaidList[raidCount].rewardStatus = 2;
					GameObject imageObject = raidObject.transform.FindChild(
						UserData.trnRaidList[raidCount].raidId+@"/RaidQuestListObjectRaidIcon").gameObject;
					imageObject.GetComponent<RaidQuestListRaidIcon>().setReward(false);
					break;
				}
			}
		}
	}
 
}
