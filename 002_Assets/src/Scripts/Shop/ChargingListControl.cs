/*
 * Builds a vertical shop list at Start, with one panel per currency package and one per limited
 * item. Each panel is instantiated from _chargingPanel into the scene's grid and indexed by id in
 * _listManager, and a return button is added after them. Each panel's buy button is renamed to its
 * id, which ChargingPurchase parses on tap; limited items also get buyItem so that a tap reads
 * from saleItem. getObjectFromKey maps a panel back to its id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChargingListControl : MonoBehaviour 
{
	// スクロールバー、スクロールビューの大きさ定数
	private const int SCROLL_BASE_SIZE	= 400;
	private const int WINDOW_SIZE		= 180;
	// リストパネルのPrefab
	public GameObject _chargingPanel;

	// リスト管理
	private Dictionary<int, GameObject> _listManager = new Dictionary<int, GameObject>();
	
	void Start()
	{

		GameObject _chargingList;

		if (Application.loadedLevelName == "BattleScene")
		{
			Debug.Log("バトルシーン start");

			// In the battle scene the instantiated window loses its "(Clone)" name so that the
			// Grid path below can find it.
			if (GameObject.Find("Window Root/ChargingWindow(Clone)"))
			{
				GameObject.Find("Window Root/ChargingWindow(Clone)").name ="ChargingWindow";
			}

			_chargingList = GameObject.Find("Window Root/ChargingWindow/ScrollView/Grid").gameObject;
		}
		else
		{
			Debug.Log("ショップ");
			_chargingList = GameObject.Find("ChargingRoot/ChargingWindow/ScrollView/Grid").gameObject;
		}

		//現在の所持キラキラ数を表示
		int kirakira = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
		transform.FindChild("KirakiraNum/Label").GetComponent<UILabel>().text = kirakira.ToString();

		//キラキラリストを設定
		IDictionary<int, SaleMoney> saleDic = ConnectData.shopProductList.saleMoney;
		int id = 0;
		foreach ( KeyValuePair<int, SaleMoney> pair in saleDic ) 
		{
			id = pair.Key;
			_listManager[id] = NGUITools.AddChild(_chargingList, _chargingPanel );
			// Each panel starts at y = -id; the grid is repositioned once all panels and the
			// return button have been added.
			_listManager[id].transform.localPosition = new Vector3(0,-id, 0 );
			// The amount is padded to two digits, e.g. 5 shows as "×05".
			_listManager[id].transform.FindChild("ItemImageBase/KiraNum").GetComponent<UILabel>().text = "×" + string.Format("{0:00}", saleDic[id].amount );
            Sprite tempSprite;
			tempSprite = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, 3, true);
			(_listManager[id].transform.FindChild("ItemImageBase/ItemImage").GetComponent<UI2DSprite>() as UI2DSprite).sprite2D = tempSprite; 
			_listManager[id].transform.FindChild("ItemName/Label").GetComponent<UILabel>().text = "キラキラ" ;
			_listManager[id].transform.FindChild("SaleNum").GetComponent<UILabel>().text = saleDic[id].amount + "個";
			_listManager[id].transform.FindChild("SaleNum").GetComponent<UILabel>().SetDimensions(164,35);
			_listManager[id].transform.FindChild("SaleNum").GetComponent<UILabel>().spacingX = 0;
			_listManager[id].transform.FindChild("BuyButton").name = id.ToString();
			int ServiceMoney = 0;
			string strInformation = string.Empty;
			if (saleDic[id].serviceMoney == 0)
			{
				strInformation = string.Empty;
			}
			else
			{
				// With a bonus, the base count is amount minus serviceMoney, e.g. amount 110 and
				// serviceMoney 10 give "100個+10個おまけ"; with no bonus the line stays empty.
				ServiceMoney = saleDic[id].amount - saleDic[id].serviceMoney;
				strInformation = ServiceMoney + "個+" + saleDic[id].serviceMoney + "個おまけ";
			}
			_listManager[id].transform.FindChild("Information").GetComponent<UILabel>().text = strInformation;
			// The price gets thousands separators, e.g. 1200 becomes "¥1,200".
			_listManager[id].transform.FindChild("Price").GetComponent<UILabel>().text = "¥" + string.Format("{0:#,0}", saleDic[id].price );
			
		}

		
		
		//限定商品リスト作成
		foreach( SaleItem pair in ConnectData.shopProductList.saleItem.Values )
		{
			id = pair.id;
			_listManager[id] = NGUITools.AddChild(_chargingList, _chargingPanel );
			_listManager[id].transform.localPosition = new Vector3(0,-id, 0 );
			_listManager[id].transform.FindChild("ItemImageBase/KiraNum").GetComponent<UILabel>().text = string.Empty;
			
			Sprite tempSprite;
			tempSprite = ResourceManager.loadSprite (ResourceManager.FileType.ITEM_PRODUCT, pair.id, true);
			(_listManager[id].transform.FindChild ("ItemImageBase/ItemImage").GetComponent<UI2DSprite>() as UI2DSprite).sprite2D = tempSprite;
			
			_listManager[id].transform.FindChild("ItemName/Label").GetComponent<UILabel>().text = pair.name;
			
			_listManager[id].transform.FindChild("SaleNum").GetComponent<UILabel>().text = string.Empty;
			_listManager[id].transform.FindChild("SaleNum").GetComponent<UILabel>().SetDimensions(164,35);
			_listManager[id].transform.FindChild("SaleNum").GetComponent<UILabel>().spacingX = 0;
			
			// 各ボタンを限定アイテム購入用に設定する
			_listManager[id].transform.FindChild("BuyButton").GetComponent<ChargingPurchase>().buyItem();
			_listManager[id].transform.FindChild("BuyButton").name = id.ToString();
			_listManager[id].transform.FindChild("Information").GetComponent<UILabel>().text = string.Empty;
			_listManager[id].transform.FindChild("Price").GetComponent<UILabel>().text = "¥" + string.Format("{0:#,0}", pair.price );
		}
		

		_chargingList.GetComponent<UIGrid>().cellHeight = WINDOW_SIZE;

		// id still holds the last key used above, so adding one places the return button after
		// every panel.
		id++; 
		// 戻るボタンはPrefabになっているので自分でつくらない
		GameObject returnButton = NGUITools.AddChild(_chargingList, Resources.Load<GameObject>("ShopScene/Prefabs/Buttons") );
		returnButton.transform.localPosition = new Vector3(0, -id, 0);
		
		// スクロールバーの設定
		transform.FindChild("ScrollBar/Bar").GetComponent<CommonScrollBar>().setScrollViewPath("ChargingWindow/ScrollView");
		// The content height counts every panel plus two extra rows at 180 each, e.g. 5 panels
		// give 1260 against a 400-unit view.
		transform.FindChild("ScrollBar/Bar").GetComponent<CommonScrollBar>().settingScrollBar((_listManager.Count + 2) * WINDOW_SIZE, SCROLL_BASE_SIZE );
		
		_chargingList.GetComponent<UIGrid>().Reposition();
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Searches linearly by value and returns the key of the panel equal to obj, or -1 when none
	/// matches.
	/// </summary>
	public int getObjectFromKey(GameObject obj)
	{
		//移し替えたリストから合致するキーを探す
		foreach( KeyValuePair<int, GameObject> pair in _listManager )
		{
			//同じオブジェクトだったら
			if( pair.Value == obj )
			{
				Debug.Log ("オブジェクトが一致：key：" + pair.Key);
				return int.Parse( pair.Key.ToString() );
			}
		}
		return -1;
	}

	// スプライト画像の取得
	public static Sprite LoadSprite (string fileName, string spriteName)
	{	
		string pathLastLine	= "ShopScene/" + fileName;
		Sprite[] sprites	= Resources.LoadAll<Sprite> (pathLastLine);
		return System.Array.Find(sprites, sprite => sprite.name.Equals(spriteName) );
	}
	
}
