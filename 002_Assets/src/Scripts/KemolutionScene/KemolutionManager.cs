/*
 * Builds the evolution screen for the static SelectCharaMstId, which is set before this scene
 * starts. Start clears the three flags and runs setItem, setLevel and setCharacter in that order.
 * These fill the item slots, gold label, level label and before/after images, and each flag
 * records whether its requirement is met. The Kemolution button gets a KemolutionDoneButton only
 * when all three flags end up true. Otherwise it is grayed out and loses its collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class KemolutionManager : MonoBehaviour {
	/// <summary>
	/// These are cast from the master ItemType integer, so gold is 1 and event_item is 9. Any other
	/// value falls through to None in isNeedItem.
	/// </summary>
	private enum ItemType{
		gold = 1,
		free_money,
		pay_money,
		stock_exp,
		japaricoin,
		ticket,
		limitbreak,
		evolution,
		event_item
	};

	/// <summary>
	/// None takes no slot. White means the player owns enough, and Gray means they do not.
	/// </summary>
	private enum ItemViewType{
		None = 0,
		Gray,
		White
	};

	private static int selectCharaMstId = 0;
	public static int SelectCharaMstId{
		get{ return selectCharaMstId; }
		set{ selectCharaMstId = value; }
	}

	/// <summary>
	/// Although these are named "Need", true means that requirement is met.
	/// </summary>
	public bool IsNeedGold{ get; set; }
	public bool IsNeedItem{ get; set; }
	public bool IsNeedLevel{ get; set; }

	/// <summary>
	/// IsNeedItem must start true because setItem can only clear it. IsNeedGold stays true when the
	/// list has no gold entry. IsNeedLevel is set only by setLevel.
	/// </summary>
	void Start () {
		this.IsNeedItem = true;
		this.IsNeedGold = true;
		this.IsNeedLevel = false;

		setItem ();
		setLevel ();
		setCharacter ();


		GameObject ButtonOjc = GameObject.Find ("KemolutionButton");

		if (IsNeedItem && IsNeedGold && IsNeedLevel) {
			ButtonOjc.AddComponent<KemolutionDoneButton>();
		} else {
			// Taking away the BoxCollider leaves the button nothing to be hit.
			ButtonOjc.GetComponent<UI2DSprite>().color = Color.gray;
			Destroy(ButtonOjc.GetComponent<BoxCollider>());
		}
	}

	/// <summary>
	/// 必要なアイテムをセットする
	/// </summary>
	private void setItem() {
		// This is the next free slot, Items/item1, item2 and so on. Only White and Gray take a
		// slot, so the list [gold, 0, evolution item] puts the evolution item in item1.
		int itemSlot = 1;
		// 必要なアイテムリスト 
		List<EvolutionItemList> itemLists = MasterData.mstCharacter[SelectCharaMstId].evolutionItemList;

		for (int i = 0; i < itemLists.Count; i++) {
			int mstItmeId = itemLists[i].Id;

			// An Id of 0 marks an empty entry. It is skipped before the master item lookup.
			if (mstItmeId == 0) {
				// 0 == 必要アイテムなし
				continue;
			}

			Debug.Log ("必要なアイテムID:" + mstItmeId);
			int itemType = MasterData.mstItem[mstItmeId].ItemType;
			Debug.Log ("必要なアイテムのタイプ:" + itemType);
			int nessesaryCount = itemLists[i].Count;
			Debug.Log ("必要なアイテムの数:" + nessesaryCount);

			UI2DSprite itemImage = null;	// 転送のテクスチャ
			string itemName = string.Empty;	// 必要なアイテムの名前

			switch(this.isNeedItem (mstItmeId, itemType, nessesaryCount)){
			case ItemViewType.None:
				//無条件チェックにもっていた
				break;
			
			case ItemViewType.White:
				itemImage = GameObject.Find ("Items/item" + itemSlot).GetComponent<UI2DSprite>();
				itemImage.sprite2D = ResourceManager.loadSprite (ResourceManager.FileType.ITEM, mstItmeId, true);
				itemImage.color = Color.white;
				itemSlot += 1;
				break;
			
			case ItemViewType.Gray:
				itemImage = GameObject.Find ("Items/item" + itemSlot).GetComponent<UI2DSprite>();
				itemImage.sprite2D = ResourceManager.loadSprite (ResourceManager.FileType.ITEM, mstItmeId, true);
				itemImage.color = Color.gray;
				itemSlot += 1;
				// A single Gray entry leaves IsNeedItem false for the rest of the loop.
				this.IsNeedItem = false;
				break;
			
			default:
				break;
			}
		}
	}

	/// <summary>
	/// 転生に必要なレベルをセットする
	/// </summary>
	private void setLevel() {
		int trnUserCharaId = this.getCharacterId ();
		
		int playerLv = UserData.trnUserCharacter [trnUserCharaId].lv;
		int targetLv = MasterData.mstCharacter [SelectCharaMstId].MaxLevel;

		string needLevel = string.Empty;

		// The requirement is met at MaxLevel or above. At level 35 of 40 this gives
		// "[ff0000]35[-]/40", which is NGUI markup for a red 35.
		if (targetLv <= playerLv) {
			needLevel = playerLv + "/" + targetLv;
			IsNeedLevel = true;
		} else {
			needLevel = "[ff0000]" + playerLv + "[-]/" + targetLv;
			IsNeedLevel = false;
		}

		GameObject.Find ("NeedLevel/Label").GetComponent<UILabel>().text = needLevel;
	}

	/// <summary>
	/// 転生対象のキャラをセットする
	/// </summary>
	private void setCharacter() {
		UI2DSprite beforeImage = GameObject.Find ("Character/BeforeCharacter").GetComponent<UI2DSprite> ();
		UI2DSprite afterImage = GameObject.Find ("Character/AfterCharacter").GetComponent<UI2DSprite> ();

		beforeImage.sprite2D = ResourceManager.loadSprite (ResourceManager.FileType.CHARA_PRF, SelectCharaMstId, new Vector2(0.5f, 0.5f), true);
		int afterMstId = MasterData.mstCharacter [SelectCharaMstId].EvolutionCharacterId;
		afterImage.sprite2D = ResourceManager.loadSprite (ResourceManager.FileType.CHARA_PRF, afterMstId, new Vector2(0.5f, 0.5f), true);
		// The evolved form is shown grayed.
		afterImage.color = Color.gray;
	}

	/// <summary>
	/// アイテムを所持しているか判定する
	/// </summary>
	/// <param name="mstItemId">Mst item identifier.</param>
	/// <param name="itemType">Item type.</param>
	/// <param name="count">Count.</param>
	private ItemViewType isNeedItem(int mstItemId, int itemType, int count) {
		// Gold is handled here: it sets the label and IsNeedGold and returns None, so it takes no
		// slot. Free and paid money are compared as one total. Limit-break, evolution and event
		// items are checked against the player's owned count for that item ID.
		switch((ItemType)itemType){
		case ItemType.gold:
			Debug.Log(" -- Item is Gold --");
			// この判定だけここで行う。
			GameObject.Find ("NeedGold/Label").GetComponent<UILabel>().text = count.ToString ();
			if (count <= UserData.trnUserBasic.gold) {
				GameObject.Find ("NeedGold/Label").GetComponent<UILabel>().color = Color.white;
				IsNeedGold = true;
			} else {
				GameObject.Find ("NeedGold/Label").GetComponent<UILabel>().color = Color.red;
				IsNeedGold = false;
			}
			return ItemViewType.None;
			
		case ItemType.free_money:
		case ItemType.pay_money:
			Debug.Log(" -- Item is Money --");
			if (count <= UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney) {
				return ItemViewType.White;
			} else {
				return ItemViewType.Gray;
			}
			
		case ItemType.stock_exp:
			Debug.Log(" -- Item is StockEXP --");
			if (count <= UserData.trnUserBasic.stockExp) {
				return ItemViewType.White;
			} else { 
				return ItemViewType.Gray;
			}
			
		case ItemType.japaricoin:
			Debug.Log(" -- Item is JapariCoin --");
			if (count <= UserData.trnUserBasic.parkCoin) {
				return ItemViewType.White;
			} else { 
				return ItemViewType.Gray;
			}
			
		case ItemType.ticket:
			Debug.Log(" -- Item is Ticket --");
			if (count <= UserData.trnUserBasic.ticket) {
				return ItemViewType.White;
			} else { 
				return ItemViewType.Gray;
			}
			
		case ItemType.limitbreak:
			Debug.Log(" -- Item is LimitBreakItem --");
			if (count <= UserData.trnUserItem[mstItemId].count) {
				return ItemViewType.White;
			} else { 
				return ItemViewType.Gray;
			}
			
		case ItemType.evolution:
			Debug.Log(" -- Item is EvolutionItem --");
			if (count <= UserData.trnUserItem[mstItemId].count) {
				return ItemViewType.White;
			} else { 
				return ItemViewType.Gray;
			}
			
		case ItemType.event_item:
			Debug.Log(" -- Item is EventItem --");
			if (count <= UserData.trnUserItem[mstItemId].count) {
				return ItemViewType.White;
			} else { 
				return ItemViewType.Gray;
			}
		}
		
		// Unknown types take no slot and change no flag.
		return ItemViewType.None;
	}

	/// <summary>
	/// 進化元のキャラクタIDを返す
	/// </summary>
	public int getCharacterId() {
		// The search returns the key of the first owned character that enumeration yields whose
		// mstId matches. It returns -1 if none matches.
		foreach(KeyValuePair<int, TrnUserCharacter> pair in UserData.trnUserCharacter) {
			if (pair.Value.mstId == SelectCharaMstId) {
				return pair.Key;
			}
		}
		return -1;
	}

	void Update () {}
}
