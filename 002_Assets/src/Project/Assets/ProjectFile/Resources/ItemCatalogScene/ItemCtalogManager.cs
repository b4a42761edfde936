/*
 * Builds the item catalog list. Start orders the visible master items, works out how many of each
 * the player holds, and adds one row per item through setWindowInfo. initScroll then sets up
 * scrolling for the number of rows added. The free and paid currency counts stored here are read
 * by the detail button in the currency row.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class ItemCtalogManager : MonoBehaviour
{
	private const int BAR_BASE_SIZE = 400;
	/// <summary>
	/// Vertical step between rows, also used as the per-row content height given to the scroll bar.
	/// </summary>
	private const int SPACE_Y = 170;

	/// <summary>
	/// マスターが持つアイテムの種別
	/// </summary>
	public enum ItemType{
		/// <summary>
		/// These values are compared with the ItemType field of master items.
		/// </summary>
		Gold = 1,
		KiraKira_Free = 2,
		KiraKira_Pay = 3,
		StockEXP = 4, // マスターには無いアイテム
		JapariCoin = 5,
		Ticket = 6, // マスターには無いアイテム
		LimitBreak=7,
		ApHeal=10,
		ApHealFixation=12,
		EventLimitBreak=13
	};
	
	public GameObject _itemWindow;
	/// <summary>
	/// Rows keyed by master item id.
	/// </summary>
	private Dictionary< int, GameObject > _itemList = new Dictionary< int, GameObject >();

	//無償キラキラ所持数
	public int FreeKiraKira{
		get; set;
	}
	
	//有償キラキラ所持数
	public int PayKiraKira{
		get; set;
	}
	
	// Use this for initialization
	void Start(){
		//キラキラの初期化
		FreeKiraKira = 0;
		PayKiraKira = 0;

		int drawCounter = 0;
		
		// マスターデータ作成
		Dictionary< int, TrnUserItem > trnUserItem = UserData.trnUserItem;


		Dictionary< int, MstItem > mstItem = MasterData.mstItem;

		//------------------------------------------
		//表示順を参照して並び替え
		int sortNumber;
		// Each key joins the five-digit sortNo with the six-digit item id; for example, sortNo 3
		// and id 42 give "00003000042", so rows follow sortNo and then id. Items with sortNo 0 are
		// left out.
		SortedList< string, MstItem > displayOrderItem = new SortedList< string, MstItem > ();
		foreach ( KeyValuePair<int, MstItem> dic in mstItem ) {
			sortNumber = dic.Key;
			if( mstItem[sortNumber].sortNo == 0 ){
				// 表示しない
			} else {
				string allNumber = string.Format("{0:00000}", mstItem[sortNumber].sortNo);
				allNumber += string.Format("{0:000000}", sortNumber);
				Debug.Log ("order: "+allNumber);
				displayOrderItem[allNumber] = mstItem[sortNumber];
			}
		}
		//------------------------------------------
		// 描画
		foreach ( KeyValuePair< string, MstItem > dic in displayOrderItem ) {
				
			//アイテムID
			int itemID = dic.Value.Id;
			
			// 所持数を表示(0ならつくらない)
			int itemType = mstItem[itemID].ItemType;
			int haveCount = 0;
			bool moneyFlg = false;
			if( itemType == (int)(ItemType.Gold) ){
				// ゴールド
				haveCount = UserData.trnUserBasic.gold;
			} else if ( itemType == (int)(ItemType.KiraKira_Free) ) {
				// キラキラ
				FreeKiraKira = UserData.trnUserBasic.freeMoney;
				// The currency row shows free plus paid, stores both counts for the detail button,
				// and is the only row flagged to show one.
				PayKiraKira = UserData.trnUserBasic.payMoney;
				haveCount = FreeKiraKira + PayKiraKira;
				moneyFlg = true;
			} else if ( itemType == (int)(ItemType.StockEXP) ) {
				//うなり
				haveCount = UserData.trnUserBasic.stockExp;
			} else if ( itemType == (int)(ItemType.JapariCoin) ) {
				//じゃぱり
				haveCount = UserData.trnUserBasic.parkCoin;
			} else if ( itemType == (int)(ItemType.Ticket) ) {
				//ガチャのチケット
				haveCount = UserData.trnUserBasic.ticket;
			} else {
				// Any type not listed above, KiraKira_Pay included, reads its count from the
				// user's item table by item id and stays 0 when absent.
				Debug.Log("other:"+itemID);
				if( trnUserItem.ContainsKey( itemID )){
					haveCount = trnUserItem[itemID].count;
				}
			}
			// Items with sortNo of 100 or more are listed only when the player holds at least one;
			// lower sortNo items show even at 0.
			if( 100 <= mstItem[itemID].sortNo && haveCount == 0 ){
				continue;
			}

			//情報のセット処理
			setWindowInfo( itemID, haveCount, moneyFlg );
			drawCounter++;
		}
		initScroll (drawCounter);
	}

	private void setWindowInfo( int mstItemId, int haveCount, bool moneyFlg = false )
	{
		Debug.Log ("setWindowInfo:" + mstItemId);
		
		//マスタ情報を格納する
		Dictionary< int, MstItem > mstItem = MasterData.mstItem;
		
		//親オブジェクト取得
		GameObject parentObj = GameObject.Find ("ItemCatalog/ScrollView/Grid");

		_itemList[mstItemId] = NGUITools.AddChild (parentObj, _itemWindow);
		_itemList[mstItemId].name = mstItemId.ToString ();
		// The count is taken after the row is added, so the first row sits at y = -170 and the
		// second at -340.
		_itemList [mstItemId].transform.localPosition = new Vector3 (0, SPACE_Y * _itemList.Count * -1, 0);

		//指定した名前から検索
		UI2DSprite itemImage = _itemList[mstItemId].transform.FindChild ("ItemImageBase/ItemImage").GetComponent<UI2DSprite> ();
		UILabel itemName = _itemList[mstItemId].transform.FindChild ("ItemName/Label").GetComponent<UILabel> ();
		UILabel itemNum = _itemList[mstItemId].transform.FindChild ("Possession/Num").GetComponent<UILabel> ();
		UILabel itemExplanation = _itemList[mstItemId].transform.FindChild ("Information").GetComponent<UILabel> ();
		
		// 詳細ボタンの有無
		if( moneyFlg ){
			// Only rows flagged as currency show the detail button.
			_itemList[mstItemId].transform.FindChild ("DetailButton").gameObject.SetActive (true);
		} else {
			_itemList[mstItemId].transform.FindChild ("DetailButton").gameObject.SetActive (false);
		}

		string unit = mstItem[mstItemId].unit;

		itemName.text = mstItem[mstItemId].Name;
		itemNum.text = haveCount.ToString() + unit;

		itemExplanation.text = mstItem [mstItemId].Information;

		itemImage.sprite2D = ResourceManager.loadSprite( ResourceManager.FileType.ITEM , mstItemId , true );

	}

	private void initScroll( int spriteNum )
	{
		// With fewer than three rows, the drag-scroll component is removed from each row so the
		// list cannot be dragged.
		if( spriteNum < 3 ){
			foreach ( KeyValuePair<int, GameObject> dic in _itemList ) {
				Destroy(_itemList[dic.Key].GetComponent<UIDragScrollView> ());
			}
		}

		GameObject.Find ("ItemCatalog/ScrollBar/Bar").GetComponent<CommonScrollBar> ().setScrollViewPath ("ItemCatalog/ScrollView");
		// Content height is rows times 170, so 5 rows give 850, against a base size of 400.
		GameObject.Find ("ItemCatalog/ScrollBar/Bar").GetComponent<CommonScrollBar> ().settingScrollBar(spriteNum * SPACE_Y, BAR_BASE_SIZE);
	}
}
