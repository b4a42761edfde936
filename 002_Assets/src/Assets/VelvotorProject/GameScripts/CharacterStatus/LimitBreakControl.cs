/*
 * Sets up the limit-break confirmation screen for the character stored in the static
 * SelectCharaId. Start runs three steps in order. initLimitBreakItem finds the matching
 * limit-break item the user owns, shows its count and icon, and records _itemCount and ItemName.
 * setCharacter places the character portrait, and setLimitBreakInfo fills the name, stage, level
 * and gold labels. The item step sets the ConfirmBtn colour and collider and the info step
 * overwrites them, so the info step's gold-and-item check decides the final state.
 * LimitBreakTouchControl reruns the item and info steps after each cut-in to refresh the screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LimitBreakControl : MonoBehaviour {

	private static int selectCharaId = 0;
	public static int SelectCharaId {
		get{
			return LimitBreakControl.selectCharaId;
		}
		// Setting the selection also records the currently loaded scene in CancelBtn.beforeScene;
		// LimitBreakTouchControl loads that scene once no further stages remain, so assign
		// SelectCharaId from the screen that should be returned to.
		set {
			LimitBreakControl.selectCharaId = value;
			CancelBtn.beforeScene = Application.loadedLevelName;
		}
	}
	
	/// <summary>
	/// 野生解放に必要なアイテムの名前
	/// </summary>
	public string ItemName{
		// Set only when an owned item matches, otherwise it keeps its previous value;
		// LimitBreakBtn reads it for the confirmation text.
		get;
		set;
	}

	/// <summary>
	/// 野生解放に必要なアイテムの個数
	/// </summary>
	private int _itemCount;

	/// <summary>
	/// スタート動作
	/// </summary>
	void Start () 
	{
		// アイテムのセットアップ
		this.initLimitBreakItem();
		
		// キャラクター
		setCharacter();
		
		// 野生解放情報
		setLimitBreakInfo();
	}

	/// <summary>
	/// 開始時のアイテム所持数初期化
	/// </summary>
	public void initLimitBreakItem()
	{
		// ユーザーの情報とから取得しキャラのID
		int mstCharaId = UserData.trnUserCharacter[SelectCharaId].mstId;

		// アイテムのID
		int mstItemId = 0;

		// アイテムの所持数
		int itemCount = 0;

		// 限界突破アイテムの種類
		// 0は通常 1はイベント
		int itemType = MasterData.mstCharacter[mstCharaId].EventLimitBreakFlag;

		// 限界突破対象キャラのレアリティ
		int charcterRarity = MasterData.mstCharacter[mstCharaId].Rarity;

		// マスター持ち物限界突破データ
		Dictionary<int, MstItem> itemDic = MasterData.mstItem;

		// ユーザー持ち物
		Dictionary<int, TrnUserItem> userItemList = UserData.trnUserItem;

		// Finds the first owned item whose master ItemType fits the character's
		// EventLimitBreakFlag (7 when the flag is 0, 13 when it is 1) and whose itemTypeValue
		// equals the character's rarity; a flag other than 0 or 1 skips the type filter. E.g. a
		// rarity 4 character with flag 0 matches a type 7 item with itemTypeValue 4, and the break
		// keeps only that first match.
		foreach(KeyValuePair<int, TrnUserItem> items in userItemList)
		{
			// アイテムのID
			mstItemId = items.Value.mstId;

			// アイテムの種類
			int limitItemType = itemDic[mstItemId].ItemType;

			// 通常
			if (0 == itemType) 
			{
				// 通常のアイテムじゃなかったらループに戻る
				if (7 != limitItemType) 
				{
					continue;
				}
			}
			// イベント
			else if (1 == itemType)
			{
				// イベントのアイテムじゃなかったらループに戻る
				if (13 != limitItemType) 
				{
					continue;
				}
			}

			// アイテムのレアリティをデータベースから取得する
			int itemRarity = itemDic[mstItemId].itemTypeValue;

			// 限界突破対象キャラとレアリティが一緒だったら
			if (charcterRarity == itemRarity) 
			{
				Debug.Log("限界突破アイテム所持");

				// 個数
				itemCount = items.Value.count;

				// アイテムの画像を再設定する
				UnityEngine.Sprite sprite2 = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, mstItemId, true);
				UI2DSprite itemIcon = GameObject.Find("NeedItem/Item").GetComponent<UI2DSprite>();
				itemIcon.sprite2D = sprite2;

				// _itemCount is written only on a match; setLimitBreakInfo reads it to decide
				// whether the confirm button stays usable.
				_itemCount = itemCount;
				
				break;
			}
		}
		// アイテムの所持数を表示
		GameObject.Find("NeedItem/Have/Label").GetComponent<UILabel>().text = itemCount.ToString();

		// アイテムの所持数がゼロだったら
		if (0 == itemCount) 
		{
			// ボタンの色グレーにする
 		 	UIButton[] buttons = GameObject.Find("ConfirmBtn").GetComponents<UIButton>();
    	 	foreach (var value in buttons){
        		value.defaultColor = Color.gray;
    	 	}

			// 当たり判定なくす
			GameObject.Find("UI Root").transform.FindChild("ConfirmBtn").GetComponent<BoxCollider>().enabled = false;
		}
		// アイテムの所持数がーゼロじゃなかったら
		else
		{
			// ボタンの色白くする
			UIButton[] buttons = GameObject.Find("ConfirmBtn").GetComponents<UIButton>();
			// A non-zero count means the loop broke on a match, so mstItemId still holds that
			// item's id when ItemName is taken from it below.
			foreach (var value in buttons){
				value.defaultColor = Color.white;
			}
			
			// 当たり判定しろくする

			GameObject.Find("UI Root").transform.FindChild("ConfirmBtn").GetComponent<BoxCollider>().enabled = true;

			// ボタンを押した時に表示する名前-を保存する
			ItemName = itemDic[mstItemId].Name;
		}
	}

	/// <summary>
	/// キャラクターの画像セットアップ
	/// </summary>
	private void setCharacter()
	{
		// ユーザーの情報とから取得しキャラのID
		int mstId = UserData.trnUserCharacter[SelectCharaId].mstId;
		
		// 画像探索
		GameObject character = GameObject.Find("UI Root/Character").gameObject;

		// 画像再設定
		character.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, mstId, true);
		//プレハブを調整（ドット絵用）
		character.GetComponent<UI2DSprite>().MakePixelPerfect ();
		// MakePixelPerfect sizes the sprite to its native pixels; the portrait is then placed at
		// (-252, -12) and shrunk to 70% of that size.
		character.transform.localPosition = new Vector3(-252, -12, 0);
		character.transform.localScale = new Vector3(.7f, .7f, .7f);

	}

	/// <summary>
	/// 野生解放情報のセットアップ
	/// </summary>
	public void setLimitBreakInfo()
	{
		// 表示する対象のIDを取得
		int selectCharaId = SelectCharaId;

		// 表示するキャラの情報を取得
		int mstCharaId =  UserData.trnUserCharacter[SelectCharaId].mstId;

		// オブジェクト
		UI2DSprite attribute = GameObject.Find("NameSpace/attribute").GetComponent<UI2DSprite>();
		UILabel charaName = GameObject.Find("NameSpace/NameLabel").GetComponent<UILabel>();
		UILabel limitBreakLevelBefore = GameObject.Find("LimitBreakLevel/Before").GetComponent<UILabel>();
		UILabel limitBreakLevelAfter = GameObject.Find("LimitBreakLevel/After").GetComponent<UILabel>();
		UILabel characterLevelBefore = GameObject.Find("CharacterLevel/Before").GetComponent<UILabel>();
		UILabel characterLevelAfter1 = GameObject.Find("CharacterLevel/After1").GetComponent<UILabel>();
		UILabel characterLevelAfter2 = GameObject.Find("CharacterLevel/After2").GetComponent<UILabel>();
		UILabel cost = GameObject.Find("NeedGold/Label").GetComponent<UILabel>();

		// NameSpace
		// キャラ名
		string name = MasterData.mstCharacter[mstCharaId].Name;
		charaName.text = name;
		// アイコン
		attribute.sprite2D = Resources.Load<Sprite>("Common/RangeIcon/common_rng_"+MasterData.mstCharacter[mstCharaId].AttackType);

		// LimitBreakLevel
		// 現在の野生解放段階
		int nowLimitBreakCount = UserData.trnUserCharacter[selectCharaId].limitBreakCount;
		// The stage labels show the current count and count + 1, e.g. 2 and 3; they are written
		// before the maximum check below, so they update even when no further stage is allowed.
		limitBreakLevelBefore.text = nowLimitBreakCount.ToString();
		int limitBreakCount = nowLimitBreakCount+1;
		limitBreakLevelAfter.text = limitBreakCount.ToString();

		// CharacterLevel
		// 野生解放前のステータスMAXレベル
		string characterLevelBeforeText = string.Empty;
		int characterNowLevel = UserData.trnUserCharacter[selectCharaId].lv;
		int characterBeforeMaxLevel = 0;
		int characterAfterMaxLevel = 0;

		// レア度取得
		int rarity = MasterData.mstCharacter[mstCharaId].Rarity;

		// 画像再設定
		GameObject BackGround = GameObject.Find("UI Root/BackGround").GetComponent<UI2DSprite>().gameObject;
		// The background uses the character's attribute and rarity, the same pair
		// LimitBreakAnimation uses for its cut-in background.
		BackGround.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.STATUS_BG, MasterData.mstCharacter[mstCharaId].Attribute, rarity, true);

		// 野生解放段階が限界突破出来なくなったら限界突破を強制返却
		if (MasterData.mstCharacterRarity [rarity].MaxlimitBreakCount <= nowLimitBreakCount) 
		{
			// ボタンの色グレーにする
			foreach (var value in GameObject.Find("ConfirmBtn").GetComponents<UIButton>()){
				value.defaultColor = Color.gray;
			}

			// 当たり判定なくす
			GameObject.Find("UI Root").transform.FindChild("ConfirmBtn").GetComponent<BoxCollider>().enabled = false;
			// Returning here leaves the level and cost labels as they were and the button
			// disabled; e.g. with MaxlimitBreakCount 3 and a current count of 3, nothing further
			// is computed.
			return;
		}

		// もし限界突破をしていたら
		if (this.isLimitBreak(UserData.trnUserCharacter[selectCharaId]))
		{
			// 野生解放したときの最大レベル
			characterBeforeMaxLevel = MasterData.mstCharacter[mstCharaId].limitBreakStatus[nowLimitBreakCount-1].LimitBreakMaxLevel;

			// 野生解放をしたときの最大レベル
			characterAfterMaxLevel = MasterData.mstCharacter[mstCharaId].limitBreakStatus[nowLimitBreakCount].LimitBreakMaxLevel;

			//野生解放前のステータスレベル
			characterLevelBeforeText = characterNowLevel.ToString() +  "/" + characterBeforeMaxLevel.ToString();
		}
		else
		{	
			// 次に野生解放した時の
			characterBeforeMaxLevel = MasterData.mstCharacter[mstCharaId].MaxLevel;

			// Past the max check, limitBreakStatus[nowLimitBreakCount] holds the next stage's cap.
			// The current cap is the base MaxLevel before any break, and the previous entry (index
			// count - 1) after one; e.g. with count 1 the text reads lv/limitBreakStatus[0] and
			// the new cap comes from limitBreakStatus[1].
			characterAfterMaxLevel = MasterData.mstCharacter[mstCharaId].limitBreakStatus[nowLimitBreakCount].LimitBreakMaxLevel;

			characterLevelBeforeText = characterNowLevel.ToString() +  "/" + characterBeforeMaxLevel.ToString();
		}
		characterLevelBefore.text = characterLevelBeforeText;

		// 野生解放した時のステータスレベル
		// 現在のレベルと野生解放前のステータスレベルを代入
		characterLevelAfter1.text = characterNowLevel.ToString()+"/";
		// The After line is split across two labels: the current level with a slash, then the new
		// cap.
		characterLevelAfter2.text = characterAfterMaxLevel.ToString();

		// 野生解放に必要なゴールドを聞いて表示する
		if(UserData.trnUserBasic.gold < int.Parse(getLimitBreakGold(characterAfterMaxLevel)) || _itemCount == 0 )
		{
			// The cost is the new cap times 100 (a cap of 60 gives 6000). It turns red through
			// NGUI colour markup, and the button is disabled when gold is short or no matching
			// item is owned, overriding the state initLimitBreakItem set.
			cost.text = "[ff0000]" + getLimitBreakGold(characterAfterMaxLevel);

			// ボタンの色グレーにする
			UIButton[] buttons = GameObject.Find("ConfirmBtn").GetComponents<UIButton>();
			foreach (var value in buttons){
				value.defaultColor = Color.gray;
			}
			
			// 当たり判定なくす
			GameObject.Find("UI Root").transform.FindChild("ConfirmBtn").GetComponent<BoxCollider>().enabled = false;
		}
		// ゴールドを持っていたら
		else
		{
			// ボタンの色白くする
			UIButton[] buttons = GameObject.Find("ConfirmBtn").GetComponents<UIButton>();
			foreach (var value in buttons){
				value.defaultColor = Color.white;
			}
			
			// 当たり判定しろくする
			GameObject.Find("UI Root").transform.FindChild("ConfirmBtn").GetComponent<BoxCollider>().enabled = true;

			cost.text = getLimitBreakGold(characterAfterMaxLevel);
		}
	}

	/// <summary>
	/// 野生解放に必要なゴールドを計算して返す
	/// </summary>
	/// <returns>The limit break gold.</returns>
	/// <param name="level">Level.</param>
	private string getLimitBreakGold(int level)
	{
		// 野生解放する時のキャラのMAXレベルに100をかけて必須ゴールドを取得
		string result = (level * 100).ToString();

		// Returned as text; setLimitBreakInfo parses it back with int.Parse for the gold
		// comparison.
		return result;
	}

	/// <summary>
	/// キャラが限界突破を含めたステータスか返す
	/// </summary>
	/// <returns><c>true</c>, if limit break was ised, <c>false</c> otherwise.</returns>
	/// <param name="userChara">User chara.</param>
	private bool isLimitBreak(TrnUserCharacter userChara)
	{
		// 限界突破をしていたときはTrue
		if(0 < userChara.limitBreakCount)
		{
			// True once any break has happened (limitBreakCount 1 or more); this picks which cap
			// counts as the current one.
			return true;
		}
		return false;
	}
}
