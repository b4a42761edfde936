/*
 * Claims one present when its button is released. It reads the present id from the parent panel's
 * name, writes a result line into _stringList for every reward of that present, then posts a
 * PresentGet request with the id. On success it clears and rebuilds the list through
 * PresentBoxManager and, if the id is in PresentBoxManager.getIdList, shows the lines followed by
 * any overflow message. On a normal error it rebuilds the list with the error message and opens
 * that message in a dialog. Presses are debounced by a frame counter that Update counts down.
 */
using UnityEngine;
using System.Collections.Generic;
using WWWKit;

public class PresentGetButton : MonoBehaviour 
{
	/// <summary>
	/// Frames left before another press or release is accepted; OnPress sets it to
	/// GameSettings.TAP_COUNT and Update lowers it by one per frame.
	/// </summary>
	int _onPressCounter;
	/// <summary>
	/// Becomes true once the finger leaves the button or the claim starts, so any further release
	/// does nothing until the next press.
	/// </summary>
	bool _isDragOut;
	/// <summary>
	/// Id of the present being claimed, kept in a field so the success callback can test it against
	/// getIdList.
	/// </summary>
	int _id;
	
	/// <summary>
	/// 受け取り結果のメッセージ一覧.
	/// </summary>
	private List<string> _stringList = new List<string>();

	
	// Use this for initialization
	void Start () {
		_isDragOut = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(0 < _onPressCounter)
		{
			_onPressCounter--;
		}
	}
	
	void OnPress(bool isDown)
	{
		if(0 < _onPressCounter)
		{
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		// ボタンを押した
		if(isDown)
		{
			_isDragOut = false;
		}
		// ボタンに触っていてボタンを離した
		else if(false == _isDragOut)
		{
			_isDragOut = true;
			
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			
			// The panel is named Item plus the id, so dropping four characters leaves the id:
			// Item42 gives 42. A name in any other form makes int.Parse throw.
			string idString = transform.parent.name.Substring(4);
			_id = int.Parse(idString);
			
			
			TrnPresent present = UserData.trnPresentList[_id];
			
			// Local copies used only for the before and after values in the messages. They carry
			// over between the rewards of this present, so several conversions add up.
			int stockExp = UserData.trnUserBasic.stockExp;
			int coin = UserData.trnUserBasic.parkCoin;
			
            for (int i = 0; present.rewardList.Count > i; i++)
            {
                switch (present.rewardList[i].Type)
                {
                    case (int)PresentBoxManager.PresentItemType.Character:
						{
							int mstCharaId = present.rewardList[i].TypeValue;
							string name = MasterData.mstCharacter[mstCharaId].Name;
							_stringList.Add(name + "を受け取りました！");
							
							int limitBreak = 0;
							// Only the first owned character with the same master id is checked,
							// because the loop breaks after it. If none is owned, only the
							// received line is added.
							foreach(KeyValuePair<int, TrnUserCharacter> item in UserData.trnUserCharacter)
							{
								if(mstCharaId != item.Value.mstId)
									continue;
								
								// 野生解放段階がある時
								if(MasterData.mstCharacter[mstCharaId].limitBreakStatus.Count > item.Value.limitBreakCount)
								{
									_stringList.Add(name + "はすでに仲間にいるため、野生解放しました。");
									// The limit break rises up to the master's stage count and the
									// rest is left over: 4 stages, current 3 and amount 2 give
									// level 4 with 1 left over.
									int limitAmount = System.Math.Min(MasterData.mstCharacter[mstCharaId].limitBreakStatus.Count,
														item.Value.limitBreakCount + present.rewardList[i].Amount);
									_stringList.Add("野生解放レベル" + item.Value.limitBreakCount.ToString() + " → " + limitAmount.ToString());
									limitBreak = item.Value.limitBreakCount + present.rewardList[i].Amount - limitAmount;
								}
								// 野生解放段階がない時１
								else
								{
									// At the last stage already, the whole amount is left over.
									limitBreak = present.rewardList[i].Amount;
								}
								
								// 野生解放段階がない時２
								if(0 < limitBreak)
								{
									int rar = MasterData.mstCharacter[mstCharaId].Rarity;
									float maxLimitPercentage = MasterData.mstCharacter[mstCharaId].MaxLimitBreakReducePercent;
									
									int getStok = MasterData.mstCharacterRarity[rar].StockExp;
									int getCoin = MasterData.mstCharacterRarity[rar].MaxLimitBreakReduceCoin;
									// Each left-over copy becomes stock EXP, coins or both when
									// the rarity grants any, and the totals are capped at the item
									// possession limits.
									if(0 < getStok || (0 < getCoin && 0 < maxLimitPercentage))
									{
										int possessionStok = MasterData.mstItem[(int)PresentBoxManager.PresentItemId.StokExp].possessionLimitCount;
										int possessionCoin = MasterData.mstItem[5].possessionLimitCount;
										string getName = string.Empty;
										string changeValue = string.Empty;
										
										// ストックEXPに還元
										if(0 < getStok)
										{
											getName += "ストックEXP";
											changeValue += "ストックEXP\n";
											// [FFFF00] and [-] are NGUI colour markup that shows
											// the new value in yellow.
											changeValue += stockExp.ToString() + " → [FFFF00]";
											// Example: 100 stock EXP, 50 per copy, 2 copies and a
											// limit of 1000 give min(200, 1000) = 200.
											stockExp = System.Math.Min(stockExp + getStok * limitBreak, possessionStok);
											changeValue += stockExp.ToString() + "[-]";
										}
										
										// ジャパリコインに還元
										if(0 < getCoin && 0 < maxLimitPercentage)
										{
											// Coins per copy are MaxLimitBreakReducePercent
											// percent of the rarity coin value, rounded up: 50
											// percent of 3 is 1.5, which becomes 2.
											float f = maxLimitPercentage * getCoin / 100f;
											int ceilCoin = (int)System.Math.Ceiling(f);
											
											// The と joiner and the extra newline are added only
											// when stock EXP was already written.
											if(string.Empty != getName)
											{
												getName += "と";
											}
											if(string.Empty != changeValue)
											{
												changeValue += "\n";
											}
											getName += "ジャパリコイン";
											changeValue += "ジャパリコイン\n";
											changeValue += coin.ToString() + " → [FFFF00]";
											coin = System.Math.Min(coin + ceilCoin * limitBreak, possessionCoin);
											changeValue += coin.ToString() + "[-]";
										}
										
										string percentlageString = name + "の野生解放段階が限界に達していたため、\n" +
																getName + "に還元しました。\n" +
																changeValue;
										
										_stringList.Add(percentlageString);
									}
								}
								break;
							}
                        }
                        break;
                    // For id 0 the string helpers return null, and concatenating null in C# leaves
                    // only the trailing text.
                    case (int)PresentBoxManager.PresentItemType.Gold:
						_stringList.Add(getItemString((int)PresentBoxManager.PresentItemId.Gold,
														present.rewardList[i].Amount) + "受け取りました！");
						break;
                    case (int)PresentBoxManager.PresentItemType.Money:
						_stringList.Add(getItemString((int)(PresentBoxManager.PresentItemId.Money),
														present.rewardList[i].Amount) + "受け取りました！");
                        break;
                    case (int)PresentBoxManager.PresentItemType.StokExp:
						_stringList.Add(getItemString((int)(PresentBoxManager.PresentItemId.StokExp),
														present.rewardList[i].Amount) + "受け取りました！");
                        break;
                    case (int)PresentBoxManager.PresentItemType.Coin:
						_stringList.Add("ジャパリコインを" + present.rewardList[i].Amount.ToString() + "枚受け取りました！");
                        break;
                    case (int)PresentBoxManager.PresentItemType.Item:
						// Unknown item ids add no line; continue moves on to the next reward.
						if(!MasterData.mstItem.ContainsKey(present.rewardList[i].TypeValue))
							continue;
						_stringList.Add(getItemString(present.rewardList[i].TypeValue,
														present.rewardList[i].Amount) + "受け取りました！");
                        break;
                    case (int)PresentBoxManager.PresentItemType.Accessory:
						_stringList.Add(getAccessoryString(present.rewardList[i].TypeValue,
														present.rewardList[i].Amount) + "受け取りました！");
                        break;
                    case (int)PresentBoxManager.PresentItemType.Costume:
						_stringList.Add(getCostumeString(present.rewardList[i].TypeValue, present.rewardList[i].Amount, present.rewardList[i].CostumeSize) + "受け取りました！");
                        break;
                }
            }
			
			// The result lines are built from local data before the request is sent.
			var www = new WWWClient(this);
	        www.OnSuccess += () =>
	        {
	        	
				// resetComponent must come before initOrganization because initOrganization
				// appends to the manager's filtered list.
				GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().resetComponent();
				GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().initOrganization();
	        	
	        	// The result lines are shown only when getIdList contains this id; otherwise only
	        	// a non-empty overflow message is shown.
	        	if(PresentBoxManager.getIdList.Contains(_id))
	        	{
	        		showGet();
				}
	        	else if(PresentBoxManager.overflowMessage != string.Empty)
	        	{
	        		showOverflow();
	        	}
			};
	        www.OnNormalError += (NormalError normalError) =>
	        {
				GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().resetComponent();
				// initOrganization opens its own dialog with this message when the rebuilt list is
				// empty, in addition to the one below.
				GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().initOrganization(normalError.ErrorMessage);
				
        		CommonDialog.OpenFromText(normalError.ErrorMessage,"OK");
	        };
			www.AddData("get_id_list", _id.ToString());
	        www.postConnect(GameSettings.ApiType.PresentGet);
		}
	}
	
	void OnDragOut()
	{
		_isDragOut = true;
	}
	
	/// <summary>
	/// Returns the accessory name followed by を, with the count and 個 only for more than one, or
	/// null for id 0.
	/// </summary>
	private string getAccessoryString(int id, int amount)
	{
		if(0 == id)
		{
			return null;
		}
		
		string getString = MasterData.mstAccessory[id].Name + "を";
		
		if(1 < amount)
		{
			getString += amount.ToString() + "個";;
		}
		
		return getString;
	}
	
	/// <summary>
	/// Gets the item string.
	/// </summary>
	/// <returns>The item string.</returns>
	/// <param name="id">IDです 1:ゴールド　2:券（招待状） 4:ストックEXP.</param>
	private string getItemString(int id, int amount)
	{
		if(0 == id)
		{
			return null;
		}
		
		return MasterData.mstItem[id].Name + "を" + amount.ToString() + MasterData.mstItem[id].unit;
	}

    /// <summary>
    /// Gets the costume string.
	/// </summary>
	/// <returns>The costume string.</returns>
    private string getCostumeString(int id, int amount, int size)
    {
		if(0 == id)
        {
            return null;
        }
        if(0 == size){
            return MasterData.mstCostume[id].Name + "（S）を";
        }else if(1 == size){
            return MasterData.mstCostume[id].Name + "（M）を";
        }else if( 2 == size ){
            return MasterData.mstCostume[id].Name + "（L）を";
        }	

		return MasterData.mstCostume[id].Name + "を";
    
	}
	
	/// <summary>
	/// Shows the get.
	/// リストを表示する.
	/// </summary>
	private void showGet()
	{
		System.Action action = () => {
        	if(PresentBoxManager.overflowMessage != string.Empty)
        	{
        		showOverflow();
        	}
		};
		
		string messages = string.Empty;
		for(int i = 0 ; _stringList.Count > i ; i++)
		{
			messages += _stringList[i];
			if(_stringList.Count - 1 != i)
			{
				messages += "\n";
			}
		}
		
		
		CommonDialog.OpenFromTextLarge(messages, "OK", action);
	}
	
	private void showOverflow()
	{
		CommonDialog.OpenFromText(PresentBoxManager.overflowMessage, "OK");
	}
}
