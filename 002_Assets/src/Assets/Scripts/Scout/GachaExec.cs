/*
 * Builds a scout result from the server response and applies it to UserData inside the same
 * constructor. Rewards, limit-break data and ids are parsed first. Next, the current park coin,
 * stock exp and each character's limitBreakCount are copied into the pre fields. Only after that
 * are the user's basic values, characters and items overwritten. Reversing those steps would make
 * the pre values equal the new ones.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// スカウト実行結果(gachaExec)
/// 受け取ったユーザー情報・キャラクター・アイテムをUserDataへ反映し、反映前の値を残す
/// </summary>
public class GachaExec {

	/// <summary>
	/// 獲得したもの(ログインボーナスの報酬と同じ形 + 新規獲得フラグ)
	/// </summary>
	public class RewardList : global::RewardList {
		public int NewFlg { get; private set; }

		/// <summary>
		/// Maps type, typeValue and amount onto the base constructor and fixes its last two
		/// arguments at 0; newFlg is kept separately in NewFlg.
		/// </summary>
		public RewardList(JsonData jsonData)
			: base(int.Parse(jsonData["type"].ToString()), int.Parse(jsonData["typeValue"].ToString()), int.Parse(jsonData["amount"].ToString()), 0, 0) {
			NewFlg = int.Parse(jsonData["newFlg"].ToString());
		}
	}

	public List<RewardList> rewardList = new List<RewardList>();
	/// <summary>
	/// 獲得したキャラクターの野生解放段階(rewardListの順、新規は0)
	/// </summary>
	public List<int> limitBreakList = new List<int>();
	/// <summary>
	/// 野生解放したキャラクターのマスタID(カンマ区切り)
	/// </summary>
	public string LimitBreakIds;
	/// <summary>
	/// 野生解放が上限を超えたキャラクター「マスタID-回数」(カンマ区切り)
	/// </summary>
	public string LimitBreakOverIds;
	/// <summary>
	/// 仲間になった・野生解放したキャラクターのマスタID
	/// </summary>
	public List<int> updateMstIdList = new List<int>();
	public string BonusMessage;
	/// <summary>
	/// スカウト前の野生解放段階 key:ユーザーキャラクターID
	/// </summary>
	public Dictionary<int, int> preLimitBreakList = new Dictionary<int, int>();
	public int preParkCoin;
	public int preStockExp;

	public GachaExec(JsonData jsonData) {
		for (int i = 0; i < jsonData["rewardList"].Count; i++) {
			rewardList.Add(new RewardList(jsonData["rewardList"][i]));
		}
		for (int i = 0; i < jsonData["limitBreakList"].Count; i++) {
			limitBreakList.Add(int.Parse(jsonData["limitBreakList"][i].ToString()));
		}
		LimitBreakIds = jsonData["limitBreakIds"].ToString();
		LimitBreakOverIds = jsonData["limitBreakOverIds"].ToString();
		for (int i = 0; i < jsonData["updateMstIdList"].Count; i++) {
			updateMstIdList.Add(int.Parse(jsonData["updateMstIdList"][i].ToString()));
		}
		BonusMessage = jsonData["bonusMessage"].ToString();

		// 反映前の値
		preParkCoin = UserData.trnUserBasic.parkCoin;
		preStockExp = UserData.trnUserBasic.stockExp;
		// Keyed by user character id, so a later lookup with the same id returns the count from
		// before this scout.
		foreach (TrnUserCharacter chara in UserData.trnUserCharacter.Values) {
			preLimitBreakList[chara.id] = chara.limitBreakCount;
		}

		JsonData user = jsonData["user"];
		// Gold, free money, pay money and ticket are overwritten without a saved earlier value;
		// only park coin and stock exp keep one.
		UserData.trnUserBasic.gold = int.Parse(user["gold"].ToString());
		UserData.trnUserBasic.freeMoney = int.Parse(user["freeMoney"].ToString());
		UserData.trnUserBasic.payMoney = int.Parse(user["payMoney"].ToString());
		UserData.trnUserBasic.parkCoin = int.Parse(user["parkCoin"].ToString());
		UserData.trnUserBasic.stockExp = int.Parse(user["stockExp"].ToString());
		UserData.trnUserBasic.ticket = int.Parse(user["ticket"].ToString());
		// Keys are user character ids in string form. A known id is updated in place through
		// setJsonData, and an unknown one is created.
		foreach (string id in jsonData["userCharacter"].Keys) {
			int charaId = int.Parse(id);
			if (UserData.trnUserCharacter.ContainsKey(charaId)) {
				UserData.trnUserCharacter[charaId].setJsonData(jsonData["userCharacter"][id]);
			} else {
				UserData.trnUserCharacter[charaId] = new TrnUserCharacter(jsonData["userCharacter"][id]);
				// A newly created character has no earlier state, so its limit-break count before
				// the scout is recorded as 0.
				preLimitBreakList[charaId] = 0;
			}
		}
		foreach (string id in jsonData["userItem"].Keys) {
			// Each item id in the response replaces the stored entry entirely; ids absent from the
			// response are left as they were.
			UserData.trnUserItem[int.Parse(id)] = new TrnUserItem(jsonData["userItem"][id]);
		}
	}
}
