/*
 * Groups the JSON holders for the my-page login bonus: login history state, special bonus text,
 * spoken lines, reward entries, the bonus box lineup and the result of choosing a box. Each
 * constructor reads keys straight from a LitJson object, parsing numbers with int.Parse on
 * ToString, so a non-numeric value throws instead of giving a default. Only mstSerif is checked
 * with Contains before use; every other key is read unconditionally. SelectBoxLoginBonus also
 * writes the present count into UserData.trnMypageNoticeInfo.
 */
using System;
using LitJson;

/// <summary>
/// マイページ取得
/// ログイン履歴から取得
/// </summary>
public class TrnMypageLogin
{
	public int firstFlg;
	public int count;
	public int month;
	public int countMax;
	public string limitDate;
	public int displayCharacterId;
	public string serif;

	/// <summary>
	/// All seven keys are required; limitDate and serif are kept as text.
	/// </summary>
	public TrnMypageLogin(JsonData jsonData)
	{
		firstFlg = int.Parse (jsonData["firstFlg"].ToString ());
		count = int.Parse (jsonData["count"].ToString ());
		month = int.Parse (jsonData["month"].ToString ());
		countMax = int.Parse (jsonData["countMax"].ToString ());
		limitDate = jsonData["limitDate"].ToString ();
		displayCharacterId = int.Parse (jsonData["displayCharacterId"].ToString ());
		serif = jsonData["serif"].ToString ();
	}
}
/// <summary>
/// Special login bonus.
/// 特別ログインボーナス情報からとりだすタイトルとサブ画像
/// </summary>
public class SpecialLoginBonus{

		public string title;
		public string content;
		public string startDate;
		public string endDate;
	/// <summary>
	/// Leaves all four strings null, for use without server data.
	/// </summary>
	public SpecialLoginBonus(){

	}
	public SpecialLoginBonus(JsonData jsonData)
	{
		title = jsonData["title"].ToString();
		content = jsonData["content"].ToString();
		startDate = jsonData["startDate"].ToString();
		endDate = jsonData["endDate"].ToString();
	}

}
/// <summary>
/// Mst login serif.
/// ボックスのしゃべるせりふ格納
/// </summary>
public class MstLoginSerif
{
	/// <summary>
	/// 表示順
	/// </summary>
	/// <value>The display seq.</value>
	public int DisplaySeq { get; private set; }
	
	/// <summary>
	/// セリフ
	/// </summary>
	/// <value>The serif.</value>
	public string Serif  { get; private set; }
	
	/// <summary>
	/// フェイスID
	/// </summary>
	/// <value>The face identifier.</value>
	public int FaceId { get; private set; }
	
	/// <summary>
	/// ボイスID
	/// </summary>
	/// <value>The voice identifier.</value>
	public int VoiceId { get; private set; }
	
	/// <summary>
	/// displaySeq, faceId and voiceId must parse as int; serif is kept as text.
	/// </summary>
	public MstLoginSerif(JsonData jsonData)
	{
		DisplaySeq = int.Parse(jsonData["displaySeq"].ToString());
		Serif = jsonData["serif"].ToString();
		FaceId = int.Parse(jsonData["faceId"].ToString());
		VoiceId = int.Parse(jsonData["voiceId"].ToString());
	}
}

/// <summary>
/// Mst login reward.
/// ログインボーナス保存用のデータ
/// </summary>
public class MstLoginReward
{
	/// <summary>
	/// 報酬タイプ
	///1:ルビー
	///2:アイテム
	///3:現地コイン
	///4:スタミナ
	///5:経験値
	///6:所持ゴールド
	/// </summary>
	/// <value>The type.</value>
	public int Type { get; private set; }
	/// <summary>
	/// 報酬タイプ値
	///1:-
	///2:アイテムID
	///3:-
	///4:-
	///5:経験値数
	///6:-
	/// </summary>
	/// <value>The type value.</value>
	public int TypeValue { get; private set; }
	
	/// <summary>
	/// 累計獲得数
	/// </summary>
	public int AllAmount { get; private set; }
	
	/// <summary>
	/// 報酬数
	/// </summary>
	/// <value>The amount.</value>
	public int Amount { get; private set; }

	/// <summary>
	/// 報酬の衣装色
	/// </summary>
	/// <value>The color.</value>
	public int CostumeColor { get; private set; }
	/// <summary>
	/// 報酬の衣装サイズ
	/// </summary>
	/// <value>The size.</value>
	public int CostumeSize { get; private set; }
	
	/// <summary>
	/// JSON keys color and size fill CostumeColor and CostumeSize.
	/// </summary>
	public MstLoginReward(JsonData jsonData)
	{
		Type = int.Parse(jsonData["type"].ToString());
		TypeValue = int.Parse(jsonData["typeValue"].ToString());
		Amount = int.Parse(jsonData["amount"].ToString());
		AllAmount = int.Parse(jsonData["allAmount"].ToString());
		CostumeColor 	 = int.Parse (jsonData["color"].ToString());
		CostumeSize 	 = int.Parse (jsonData["size"].ToString());
	}
}

/// <summary>
/// ボックス情報格納
/// Box login bonus.
/// </summary>
public class BoxLoginBonus{
	/// <summary>
	/// Text of selectedIdList as given by ToString, kept unparsed.
	/// </summary>
	public string _selectIdList;
	
			//しゃべるせりふ
	public System.Collections.Generic.List<MstLoginSerif> loginSerif = new System.Collections.Generic.List<MstLoginSerif>();
	
			//ボーナスボックス
	public System.Collections.Generic.List<MstLoginReward> lineupList = new System.Collections.Generic.List<MstLoginReward>();
	
	public BoxLoginBonus(JsonData jsonData)
	{
		
		lineupList.Clear ();
		// Rewards are added in the order they appear in rewardList.
		for (int i = 0; i < jsonData["rewardList"].Count; i++)
		{
			lineupList.Add (new MstLoginReward (jsonData["rewardList"][i]));
		}

		loginSerif.Clear ();
		System.Collections.IDictionary data = (System.Collections.IDictionary)jsonData;

		// mstSerif is optional; without it loginSerif stays empty.
		if (data.Contains("mstSerif")) 
		{
			for (int i = 0; i < jsonData["mstSerif"].Count; i++)
			{
				loginSerif.Add(new MstLoginSerif(jsonData["mstSerif"][i]));
			}
		}

		_selectIdList=jsonData["selectedIdList"].ToString();



	}
}
/// <summary>
/// Select box login bonus.
/// 選んだボックスの報酬格納
/// </summary>
public class SelectBoxLoginBonus{
	
	public RewardList reward ;
	
	public int _specialBox;
			//しゃべるせりふ
	public System.Collections.Generic.List<MstLoginSerif> loginSerif = new System.Collections.Generic.List<MstLoginSerif>();
	
	public SelectBoxLoginBonus(JsonData jsonData)
	{
		
		loginSerif.Clear ();
		System.Collections.IDictionary data = (System.Collections.IDictionary)jsonData;
		
		if (data.Contains("mstSerif")) 
		{
			for (int i = 0; i < jsonData["mstSerif"].Count; i++)
			{
				loginSerif.Add(new MstLoginSerif(jsonData["mstSerif"][i]));
			}
		}
		
		_specialBox=int.Parse(jsonData["specialBox"].ToString());
			
			
			// The reward object's five fields go into RewardList in the order type, typeValue,
			// amount, color, size.
			int type = int.Parse (jsonData["reward"]["type"].ToString ());
			int type_value = int.Parse (jsonData["reward"]["typeValue"].ToString ());
			int amount = int.Parse (jsonData["reward"]["amount"].ToString ());
			int color = int.Parse (jsonData["reward"]["color"].ToString());
			int size = int.Parse (jsonData["reward"]["size"].ToString());
			reward = new RewardList (type, type_value, amount,color,size);
			
			// Overwrites the present count in the shared notice info, so
			// UserData.trnMypageNoticeInfo must already be set or this throws.
			UserData.trnMypageNoticeInfo.presentCount = int.Parse (jsonData["presentCount"].ToString ());
		
		
	}
}
