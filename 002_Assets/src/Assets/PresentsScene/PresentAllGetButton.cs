/*
 * Claims up to 20 presents at once from the present box. On an accepted release it walks
 * UserData.trnPresentList and keeps presents whose reward types match the tab selected in
 * PresentBoxManager. For each kept present it builds notice lines into _stringList and joins the
 * present ID into _ids. The IDs are posted to the PresentGet API. On success the box is rebuilt,
 * and if any sent ID is in PresentBoxManager.getIdList, showGet shows the notices, followed by any
 * overflow message. On a normal error the box is rebuilt with the error and a dialog shows it.
 */
using UnityEngine;
using WWWKit;
using SimpleJSON;
using System.Collections.Generic;

/// <summary>
/// プレゼントまとめて受け取る受取ボタン
/// </summary>
public class PresentAllGetButton : MonoBehaviour {
	//--- const ---
	private const int MAX_ALL_GET_NUM = 20;

	//--- field ---
	private bool _isDragOut;
	/// <summary>
	/// Comma-separated IDs of the presents sent in the current request, for example 12,15,31. It is
	/// rebuilt on each claim and split again by the success handler and by showGet.
	/// </summary>
	private string _ids;
	private int _onPressCounter;
	/// <summary>
	/// Notice lines keyed by present ID. showGet prints only the entries whose ID is in
	/// PresentBoxManager.getIdList.
	/// </summary>
	private Dictionary<int, List<string>> _stringList = new Dictionary<int, List<string>>();

	/// <summary>
	/// Limit-break count predicted per master character ID. It is added to as copies of that
	/// character are counted, so repeats across presents build on each other.
	/// </summary>
	private Dictionary<int, int> _limitBreakList = new Dictionary<int, int>();

	//--- method ---
	// 初期化処理
	private void Start() {
		_isDragOut = false;
		Sprite buckSprite = Resources.Load<Sprite>( "Common/Button/btn_large_6" );
		gameObject.GetComponent<UI2DSprite>().sprite2D = buckSprite;
		gameObject.GetComponent<UI2DSprite>().SetDimensions(136, 48);
	}

	// 更新処理
	private void Update() {
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	// タップ処理
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {
			// DragOut処理していない場合
			if (!_isDragOut) {
				// DragOut処理する
				_isDragOut = true;

				// SE再生
				SoundSwitchManager.playSE(SoundManager.SE.DONE);

				// 引数引き継ぎのためクリア
				_ids="";
				_stringList.Clear();

				// プレゼントリスト
				Dictionary<int, TrnPresent> presentList = UserData.trnPresentList;

				// 受け取り回数
				int okCount=0;

				// カウント用
				int stockExp = UserData.trnUserBasic.stockExp;
				int parkCoin = UserData.trnUserBasic.parkCoin;

				// 受け取り対象にするプレゼントを決める
				foreach( KeyValuePair<int, TrnPresent> keyValue in presentList ) {
					// 受け取りフラグ確認
					int id = keyValue.Key;
					TrnPresent trnPresent = keyValue.Value;

					// 受け取るかどうかの許可判定ここから
					PresentBoxManager.PresentTagType presentTagType = PresentBoxManager.PresentTagType.None;
					for(int count=0;trnPresent.rewardList.Count>count;count++){
						// 表示分けをするかどうかの判定
						int giftType = trnPresent.rewardList[count].Type;
						switch(giftType){
							// キャラ
							case 1:
							presentTagType |= PresentBoxManager.PresentTagType.Character;
								break;
							// それいがい
							case 2:
							case 3:
							case 4:
							case 5:
							case 6:
							case 7:
							case 9:
								presentTagType |= PresentBoxManager.PresentTagType.Item;
								break;
						}
					}

					// タブ判定
					if(0 == (GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().getSelectTag() & presentTagType)){
						continue;
					}
					// 受け取るかどうかの許可判定ここまで

					// 文字通知用リストなどを初期化
					List<string> strings=new List<string>();

					// 報酬毎の処理
					for(int count=0;trnPresent.rewardList.Count>count;count++){
						switch (trnPresent.rewardList[count].Type) {
						case 1:
							// キャラをお世話した場合は野生解放にする
							int mstCharaId = trnPresent.rewardList[count].TypeValue;
							string charaName = MasterData.mstCharacter[mstCharaId].Name;

							strings.Add(charaName + "を受け取りました！");

							// リストに element が含まれていない場合
							if(!_limitBreakList.ContainsKey(mstCharaId)){
								// 所持キャラを検索
								foreach(KeyValuePair<int, TrnUserCharacter> userCharaKeyValue in UserData.trnUserCharacter){
									// 同じマスタキャラでなければ次の判定へ
									if(mstCharaId != userCharaKeyValue.Value.mstId){
										continue;
									}

									_limitBreakList[mstCharaId] = userCharaKeyValue.Value.limitBreakCount;
								}
							}

							// リストに element が含まれていない場合
							int alreadyCount;
							if(!_limitBreakList.ContainsKey(mstCharaId)){
								// 初期値 0 を設定する
								 _limitBreakList[mstCharaId] = 0;

							 // リストに element が含まれている場合
							 }else{
								// 初期値 0 を設定する
								int overCount=0;

								// 野生解放が最大に達していない場合
								if(MasterData.mstCharacter[mstCharaId].limitBreakStatus.Count > _limitBreakList[mstCharaId]){
									strings.Add(charaName + "はすでに仲間にいるため、野生解放しました。");

									// Example: a maximum of 4, a current count of 3 and an Amount
									// of 2 give min(4, 5) = 4, shown as 3 → 4, with overCount
									// 3+2-4 = 1.
									alreadyCount = System.Math.Min(MasterData.mstCharacter[mstCharaId].limitBreakStatus.Count, _limitBreakList[mstCharaId]+trnPresent.rewardList[count].Amount);

									strings.Add("野生解放レベル" + _limitBreakList[mstCharaId] + " → " + alreadyCount);

									overCount=_limitBreakList[mstCharaId]+trnPresent.rewardList[count].Amount-alreadyCount;

									// 野生解放
									_limitBreakList[mstCharaId]+=trnPresent.rewardList[count].Amount;

								// 野生解放が最大に到達できている場合
								}else{
									overCount=trnPresent.rewardList[count].Amount;
								}

								if(0<overCount){
									// レアリティマスタID取得
									int mstCharaRarityId = MasterData.mstCharacter[mstCharaId].Rarity;
									float maxLimitBreakReducePercent = MasterData.mstCharacter[mstCharaId].MaxLimitBreakReducePercent;

									// レアリティから貰える報酬を計算
									int mstStockExp = MasterData.mstCharacterRarity[mstCharaRarityId].StockExp;
									int mstMaxLimitBreakReduceCoin = MasterData.mstCharacterRarity[mstCharaRarityId].MaxLimitBreakReduceCoin;

									// A conversion notice is added only if the rarity grants stock
									// EXP, or grants coins together with a positive reduce
									// percent.
									if((0<mstStockExp) || (0<mstMaxLimitBreakReduceCoin && 0f < maxLimitBreakReducePercent)){
										int maxStockExp = MasterData.mstItem[4].possessionLimitCount;
										int maxParkCoin = MasterData.mstItem[5].possessionLimitCount;

										string limitBreakResultHeadStr = string.Empty;
										string limitBreakResultBuStr = string.Empty;

										if(0<mstStockExp){
											limitBreakResultHeadStr +=  "ストックEXP";
											limitBreakResultBuStr+=  "ストックEXP\n";

											// [FFFF00] and [-] are NGUI color tags that show the
											// new total in yellow.
											limitBreakResultBuStr += stockExp + " → " + "[FFFF00]";
											// Each overflow copy adds the rarity's StockExp,
											// capped at mstItem[4]'s possessionLimitCount. For
											// example, 1200 + 500 × 2 with a cap of 2000 becomes
											// 2000.
											stockExp = System.Math.Min(stockExp + (mstStockExp * overCount), maxStockExp);
											limitBreakResultBuStr += stockExp + "[-]";
										}

										if(0<mstMaxLimitBreakReduceCoin && 0f < maxLimitBreakReducePercent){
											// MAX_COIN * 還元率 / 100 を小数点切り上げしたうえで、過剰数を掛ける。
											float fCoin=(maxLimitBreakReducePercent * mstMaxLimitBreakReduceCoin) / 100;
											// For example, a percent of 30 and a coin value of
											// 1000 give 300 per copy, while 12.5 and 10 give 1.25,
											// rounded up to 2.
											int addParkCoin=(int)System.Math.Ceiling(fCoin);

											// When stock EXP was also added, the heading parts are
											// joined with と and the detail parts with a newline.
											if(string.Empty!=limitBreakResultHeadStr){
												limitBreakResultHeadStr += "と";
											}
											if(string.Empty!=limitBreakResultBuStr){
												limitBreakResultBuStr += "\n";
											}

											limitBreakResultHeadStr +=  "ジャパリコイン";
											limitBreakResultBuStr +=  "ジャパリコイン\n";

											limitBreakResultBuStr += parkCoin + " → " + "[FFFF00]";
											// Capped at mstItem[5]'s possessionLimitCount, the
											// same way stock EXP is capped.
											parkCoin = System.Math.Min(parkCoin + (addParkCoin * overCount), maxParkCoin);
											limitBreakResultBuStr += parkCoin + "[-]";
										}

										string resultString = charaName + "の野生解放段階が限界に達していたため、" + limitBreakResultHeadStr + "に還元しました。\n" +limitBreakResultBuStr;
										strings.Add(resultString);
									}
								}
							}
							break;
						case 2:
							// Types 2, 3 and 4 use the fixed item master IDs 1, 2 and 4. Type 6
							// uses the reward's own TypeValue.
							strings.Add(getItemString(1,trnPresent.rewardList[count].Amount) + "受け取りました！");
							break;
						case 3:
							strings.Add(getItemString(2,trnPresent.rewardList[count].Amount) + "受け取りました！");
							break;
						case 4:
							strings.Add(getItemString(4,trnPresent.rewardList[count].Amount) + "受け取りました！");
							break;
						// 報酬がジャパリコインの場合
						case 5:
							strings.Add("ジャパリコインを" + trnPresent.rewardList[count].Amount + "枚受け取りました！");
							break;
						case 6:
							// 有効なアイテムマスタのIDのみ反映（存在しないアイテムのIDが来た場合の対処）
							if(!MasterData.mstItem.ContainsKey(trnPresent.rewardList[count].TypeValue)){
								break;
							}
							strings.Add(getItemString(trnPresent.rewardList[count].TypeValue, trnPresent.rewardList[count].Amount) + "受け取りました！");
							break;
						case 7:
							// The name helpers return null for ID 0. Concatenation treats null as
							// empty, so only the 受け取りました！ suffix remains.
							strings.Add(getAccessoryString(trnPresent.rewardList[count].TypeValue, trnPresent.rewardList[count].Amount) + "受け取りました！");
							break;
						case 9:
							strings.Add(getCostumeString(trnPresent.rewardList[count].TypeValue, trnPresent.rewardList[count].Amount, trnPresent.rewardList[count].CostumeSize) + "受け取りました！");
							break;
						}
					}

					// Stored even when no line was added, so showGet can index every sent ID.
					_stringList[id]=strings;

					// 引き継ぎデータ設定
					if(0 != okCount){
						_ids+=",";
					}
					_ids+=id;
					okCount++;

					// Stops after 20 matching presents. Later entries in the dictionary are not
					// sent in this request.
					if(MAX_ALL_GET_NUM <= okCount){
						break;
					}
				}

				WWWClient client = new WWWClient(this);

				// The loop returns at the first sent ID found in getIdList, because showGet then
				// gathers the notices of every received ID. The overflow message is shown directly
				// only when no sent ID is in getIdList.
				client.OnSuccess += delegate() {
					// プレゼント画面更新処理
					GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().resetComponent();
					GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().initOrganization(null);
					string[] getids=_ids.Split(',');
					for(int count=0;getids.Length>count;count++){
						// 受け取り通知があれば受け取り終了
						if(PresentBoxManager.getIdList.Contains(int.Parse(getids[count]))){
							showGet();
							return;
						}
					}

					// 受け取っていないが満タンのメッセージがあったら通知
					if(string.Empty!=PresentBoxManager.overflowMessage){
						showOverflow();
					}
				};

				// On a normal error the box is rebuilt with the error message, and the same
				// message is shown in an OK dialog.
				client.OnNormalError += delegate(NormalError normalError) {
					// プレゼント画面更新処理
					GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().resetComponent();
					GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().initOrganization(normalError.ErrorMessage);
					CommonDialog.OpenFromText( normalError.ErrorMessage, "OK", null );
				};

				//--- アクセス情報まとめ ---
				// 引き継ぎコード
				client.AddData("get_id_list", _ids);
				// サーバーに接続
				client.postConnect(GameSettings.ApiType.PresentGet, true);
			}
		}
	}

	// ドラッグアウト処理
	private void OnDragOut() {
		_isDragOut = true;
	}

	/// <summary>
	/// アクセサリーの名前を返却する
	/// </summary>
	private string getAccessoryString(int id, int amount){
		// Returns null for ID 0. Otherwise it returns the name followed by を, and adds the count
		// only when it is above 1; for example, an amount of 3 appends 3個.
		if(0 == id){
			return null;
		}

		string rtnString=MasterData.mstAccessory[id].Name + "を";
		if(1 < amount){
			rtnString += amount + "個";
		}
		return rtnString;
	}

	/// <summary>
	/// アイテムの名前を返却する
	/// </summary>
	private string getItemString(int id, int amount){
		if(0 == id){
			return null;
		}

		// For a non-zero ID, the text always includes the amount and the item's unit, unlike the
		// accessory text.
		return MasterData.mstItem[id].Name + "を" + amount + MasterData.mstItem[id].unit;
	}

	/// <summary>
	/// コスチュームの名前を返却する
	/// </summary>
	private string getCostumeString(int id, int amount,int size){

		if(0 == id){
			return null;
		}

		// Sizes 0, 1 and 2 add an S, M or L suffix. Any other size gives the bare name.
		if(0 == size){
			return MasterData.mstCostume[id].Name + "（S）を";
		}else if(1 == size){
			return MasterData.mstCostume[id].Name + "（M）を";
		}else if(2 == size){
			return MasterData.mstCostume[id].Name + "（L）を";
		}

		return MasterData.mstCostume[id].Name + "を";
	}

	/// <summary>
	/// 受け取り通知した場合に表示
	/// </summary>
	private void showGet(){
		// 超えた場合のメッセージ出力
		System.Action callback = () => {
			// 受け取っていないが満タンのメッセージがあったら通知
			if(string.Empty!=PresentBoxManager.overflowMessage){
				showOverflow();
			}
		};

		// 受け取りダイアログ通知
		string okMessage=string.Empty;
		string[] getids=_ids.Split(',');
		for(int getidsCount=0;getids.Length>getidsCount;getidsCount++){
			int getId=int.Parse(getids[getidsCount]);
			// 受け取り通知があれば受け取り終了
			if(PresentBoxManager.getIdList.Contains(getId)){
				// Appends every notice line of each received ID, one per line. Sent IDs that are
				// not in getIdList add nothing.
				for(int stringCount=0;_stringList[getId].Count>stringCount;stringCount++){
					okMessage+=_stringList[getId][stringCount];
					okMessage+="\n";
				}
			}
		}

		// 文字があったら
		if(0<okMessage.Length){
			// 最後の改行を消す
			okMessage=okMessage.Substring(0,okMessage.Length-1);
			// 通知する
			CommonDialog.OpenFromTextScroll( okMessage,"OK", callback );
		}
	}

	/// <summary>
	/// あふれていた場合に表示
	/// </summary>
	private void showOverflow(){
		// 受け取りダイアログ通知
		CommonDialog.OpenFromText( PresentBoxManager.overflowMessage,"OK", null);
	}

}
