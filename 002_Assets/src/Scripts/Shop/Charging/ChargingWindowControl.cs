/*
 * Fills the charging window with the currency packages and, when any limited item is in its sale
 * period, with a second list of limited-item panels. setUpProductList runs at Start and again from
 * updateProdutList's success callback. It writes each SaleMoney entry into a pre-built numbered
 * slot under kirakiraList, rebuilds the limited-item panels through addChargeItemPanel, and then
 * calls switchView, which shows whichever list _drawPanel names. Slot buttons and panel buttons
 * are renamed to product ids, which ChargingPurchase parses when tapped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WWWKit;

public class ChargingWindowControl : MonoBehaviour
{
	public enum DRAW_TYPE {
		TYPE_KIRAKIRA = 0,			// お金のリスト画面
		TYPE_ITEM,					// 限定アイテム
	}

	/// <summary>
	/// Set to true only by updateProdutList's success callback; once it is true, rebuilds skip
	/// renaming the slot buttons.
	/// </summary>
	private bool isUpdate;						// 更新完了フラグ
	public DRAW_TYPE _drawPanel;				// チャージアイテムリストの種類
	/// <summary>
	/// Compared with each SaleMoney.campaignStatus; a match selects the campaign layout for that
	/// slot.
	/// </summary>
	private int isCampaign = 1;					// キャンペーン中のステータス値
	/// <summary>
	/// Holds the panels created by addChargeItemPanel; they are destroyed and replaced on every
	/// build that has a limited item in its sale period.
	/// </summary>
	private List<GameObject> _chargeItemPanel = new List<GameObject>();
	
	void Start()
	{
		isUpdate = false;
		_drawPanel = DRAW_TYPE.TYPE_KIRAKIRA;
		
		// お金の商品リストを表示
		setUpProductList();
	}

	/// <summary>
	/// 商品リストを作る
	/// </summary>
	private void setUpProductList()
	{
		//限定商品が購入可能か
		bool isLimitedItemFlag = false;
		
		IDictionary<int, SaleMoney> saleDic = ConnectData.shopProductList.saleMoney;
		GameObject kirakiraList = gameObject.transform.FindChild("kirakiraList").gameObject;
		GameObject itemList = gameObject.transform.FindChild("itemList").gameObject;
		

		// The flag becomes true if at least one limited item's current timestamp lies within
		// [startDatetime, endDatetime]; both ends count as in range.
		foreach(var item in ConnectData.shopProductList.saleItem.Values)
		{
			long goodTimestamp = UtilData.getNowTimeStmp();
			if (item.startDatetime > goodTimestamp || item.endDatetime < goodTimestamp)
			{
				continue;
			}
			
			isLimitedItemFlag = true;
		}
		
		int id = 0;
		int count = 1;
		// Slots are matched to entries by enumeration order: the first SaleMoney fills child "1",
		// the next fills "2", and so on. The loop stops at the first missing slot, so entries
		// beyond the last slot are not shown.
		foreach ( KeyValuePair<int, SaleMoney> pair in saleDic ) 
		{
			id = pair.Key;

			if (kirakiraList.transform.FindChild(count.ToString()) == null)
			{
				Debug.Log ("null : " + count);
				break;
			}
			
			Debug.Log ("id : " + id);
			string price		= "¥" + ConnectData.shopProductList.saleMoney[id].price.ToString();
			string basePrice	= "¥" + ConnectData.shopProductList.saleMoney[id].basePrice.ToString();
			string discount		= ConnectData.shopProductList.saleMoney[id].serviceMoney.ToString() + "コ分お得!";
			string amount		= "×" + ConnectData.shopProductList.saleMoney[id].amount;
			
			GameObject coin			= kirakiraList.transform.FindChild(count.ToString() + "/icon").gameObject;
			GameObject num			= kirakiraList.transform.FindChild(count.ToString() + "/amount").gameObject;
			GameObject discountObj	= kirakiraList.transform.FindChild(count.ToString() + "/discount").gameObject;
			GameObject priceObj		= kirakiraList.transform.FindChild(count.ToString() + "/price").gameObject;
			GameObject discountTitle= kirakiraList.transform.FindChild(count.ToString() + "/discountTitle").gameObject;
			GameObject arrow		= kirakiraList.transform.FindChild(count.ToString() + "/arrow").gameObject;
			GameObject before		= kirakiraList.transform.FindChild(count.ToString() + "/beforePrice").gameObject;
			
			GameObject campaignIcon	    = kirakiraList.transform.FindChild(count.ToString() + "/CampaignIcon").gameObject;
			GameObject campaignDiscount	= kirakiraList.transform.FindChild(count.ToString() + "/Campaigndiscount").gameObject;
			GameObject campaignAmount	= kirakiraList.transform.FindChild(count.ToString() + "/Campaignamount").gameObject;

			// Every part is hidden first so that a slot reused on a rebuild keeps nothing from its
			// previous layout.
			coin.SetActive(false);
			num.SetActive(false);
			discountObj.SetActive(false);
			priceObj.SetActive(false);
			discountTitle.SetActive(false);
			arrow.SetActive(false);
			before.SetActive(false);
			campaignIcon.SetActive(false);
			campaignDiscount.SetActive(false);
			campaignAmount.SetActive(false);
			
			// キャンペーン中か
			if (ConnectData.shopProductList.saleMoney[id].campaignStatus == isCampaign)
			{
				priceObj.SetActive(true);
				arrow.SetActive(true);
				before.SetActive(true);
				campaignIcon.SetActive(true);
				campaignDiscount.SetActive(true);
				campaignAmount.SetActive(true);
				discountTitle.SetActive(true);
				
				priceObj.GetComponent<UILabel>().text		= price;
				before.GetComponent<UILabel>().text			= basePrice;
				campaignAmount.GetComponent<UILabel>().text	= amount;
				campaignDiscount.GetComponent<UILabel>().text	= discount;
			}
			else
			{
				priceObj.SetActive(true);
				coin.SetActive(true);
				discountObj.SetActive(true);
				num.SetActive(true);
				priceObj.GetComponent<UILabel>().text	= price;
				num.GetComponent<UILabel>().text		= amount;
				discountObj.GetComponent<UILabel>().text= discount;
			}
			
			// Zero or negative values hide the bonus part or the before-price parts, overriding
			// whichever layout was chosen above.
			if (ConnectData.shopProductList.saleMoney[id].serviceMoney  <= 0)
			{
				discountObj.SetActive(false);
				campaignDiscount.SetActive(false);
			}
			
			if (ConnectData.shopProductList.saleMoney[id].basePrice <= 0)
			{
				arrow.SetActive(false);
				before.SetActive(false);
			}
			
			if (!isUpdate)
			{
				// The button's name becomes the SaleMoney id, which ChargingPurchase parses on
				// tap. After the rename the "/button" path no longer matches, so this is done only
				// on the first build.
				kirakiraList.transform.FindChild(count.ToString() + "/button").name = id.ToString();
				// ChargingPurchaseコンポーネントはすべて同じPrefabなのでアタッチしなくてOK
				// 設定時にID、限定アイテムかどうかを設定する
			}
			
			// With limited items on sale, slots 5 and up take the x of the slot three before them,
			// e.g. slot 5 aligns with slot 2 and slot 6 with slot 3; y is left unchanged.
			if (isLimitedItemFlag == true && 5 <= count ){
				
				GameObject tmpKirakiraParatial = kirakiraList.transform.FindChild(count.ToString()).gameObject;
				GameObject tmpKirakiraParatialBase = kirakiraList.transform.FindChild((count-3).ToString()).gameObject;
				Vector3 tmpLocalPos = tmpKirakiraParatial.transform.localPosition;
				Vector3 baseLocalPos = tmpKirakiraParatialBase.transform.localPosition;
				tmpLocalPos.x = baseLocalPos.x;
				tmpKirakiraParatial.transform.localPosition = tmpLocalPos;
			}
			
			count++;
		}
		
		if (isLimitedItemFlag == true) 
		{
			//切り替えボタンを表示
			GameObject switchingButton = gameObject.transform.FindChild("Buttons/SwitchingButton").gameObject;
			switchingButton.SetActive(true);
			
			//昔生成したオブジェクトを削除
			for (int i = 0; i < _chargeItemPanel.Count; i++)
			{
				Debug.Log("オブジェクト削除");
				NGUITools.Destroy(_chargeItemPanel[i]);
			}
			_chargeItemPanel = new List<GameObject>();
			
			//アイテム画面のリストを作る
			GameObject chargeItemPanelGrid = gameObject.transform.FindChild("itemList/ScrollView/Grid").gameObject;
			GameObject chargeItemPanel = (GameObject) Resources.Load("ShopScene/Prefabs/ChargeItemPanel");
			
			// index counts every limited item, including ones addChargeItemPanel skips as out of
			// period, so panel names and initial offsets can skip numbers.
			int index = 0;
			//商品を列挙
			foreach( var pair in ConnectData.shopProductList.saleItem.Values )
			{
				addChargeItemPanel(pair,chargeItemPanel, index);
				index++;
			}
			
			chargeItemPanelGrid.GetComponent<UIGrid>().Reposition();
			
			GameObject ScrollView = gameObject.transform.FindChild("itemList/ScrollView").gameObject;
			// Resetting clipOffset returns the list view to its top after each rebuild.
			ScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			
			GameObject ScrollViewBar = gameObject.transform.FindChild("itemList/ScrollBar").gameObject;
			
			if ("BattleScene".Equals(Application.loadedLevelName))
			{
				ScrollView.GetComponent<UIPanel>().depth = 306;
			}
			
			ScrollView.layer = this.gameObject.layer;
			ScrollViewBar.layer = this.gameObject.layer;
			
			//スクロールバー
			if (3 < _chargeItemPanel.Count)
			{
				ScrollViewBar.SetActive(true);
			}
			else
			{
				ScrollViewBar.SetActive(false);
			}
			
		}
		// The visible list is refreshed at the end of every build, according to the current
		// _drawPanel.
		switchView();
	}

	/// <summary>
	/// Reloads the shop product list from the server. Only a successful response rebuilds the
	/// window, with isUpdate set so that the already renamed slot buttons are left alone.
	/// </summary>
	public void updateProdutList()
	{
		WWWClient webAPI = new WWWClient(this);
		webAPI.OnSuccess += delegate()
		{
			Debug.Log ("*-----updateProdutList-----*");
			isUpdate = true;
			setUpProductList();		// データ更新
		};
		
		webAPI.OnNormalError += delegate(NormalError normalError)
		{
		};
		webAPI.OnError += delegate(Error error)
		{
		};
		
		webAPI.postConnect(GameSettings.ApiType.ShopProductList, true);
	}
	
	/// <summary>
	/// パネルを切り替え
	/// </summary>
	public void switchView()
	{
		// Shows exactly one of the two lists and sets a matching title. _drawPanel must already
		// hold the wanted type, since this method only reflects it.
		string title = string.Empty;
		GameObject kirakiraList = gameObject.transform.FindChild("kirakiraList").gameObject;
		GameObject itemList = gameObject.transform.FindChild("itemList").gameObject;
		GameObject titleLabel = gameObject.transform.FindChild("Title/Center/Label").gameObject;
		
		kirakiraList.SetActive(false);
		itemList.SetActive(false);
		
		switch(_drawPanel)
		{
		case DRAW_TYPE.TYPE_KIRAKIRA:
			title = "キラキラ購入";
			kirakiraList.SetActive(true);
			break;
			
		case DRAW_TYPE.TYPE_ITEM:
			title = "限定アイテム購入";
			itemList.SetActive(true);
			break;
		}
		
		titleLabel.GetComponent<UILabel>().text = title;
		
	}

	//購入可能なアイテムリスト
	public void addChargeItemPanel(SaleItem pair, GameObject chargeItemPanel, int num)
	{
		//購入期間が終了していないなら
		long goodTimestamp = UtilData.getNowTimeStmp();
		// Items outside their sale period get no panel and are not added to _chargeItemPanel.
		if (pair.startDatetime > goodTimestamp || pair.endDatetime < goodTimestamp)
		{
			return;
		}
		
		GameObject chargeItemPanelGrid = gameObject.transform.FindChild("itemList/ScrollView/Grid").gameObject;
		
		GameObject panel = NGUITools.AddChild(chargeItemPanelGrid, chargeItemPanel);
		panel.name = string.Format("{0:0}", num);
		
		//使用するオブジェクトを取得
		GameObject name = panel.transform.FindChild("Name").gameObject;
		GameObject info = panel.transform.FindChild("Info").gameObject;
		GameObject price = panel.transform.FindChild("Price").gameObject;
		GameObject iconTexture2D = panel.transform.FindChild("ItemIcon").gameObject;
		GameObject button = panel.transform.FindChild("Button").gameObject;
		GameObject soldOut = panel.transform.FindChild("SoldOut").gameObject;
		GameObject remaining = panel.transform.FindChild("Remaining").gameObject;
		GameObject oneIcon = panel.transform.FindChild("OneIcon").gameObject;
		

		
		//各ラベルテキストを設置
		name.GetComponent<UILabel>().text	= pair.name;
		info.GetComponent<UILabel>().text	= pair.information;
		price.GetComponent<UILabel>().text	= "¥" + pair.price;
		iconTexture2D.GetComponent<UI2DSprite>().sprite2D	= ResourceManager.loadSprite(ResourceManager.FileType.ITEM_PRODUCT, pair.id, true);
		
		//各購入ボタン
		button.name = pair.id.ToString();
		button.GetComponent<ChargingPurchase>().buyItem();
		
		//すでに購入しているなら
		if (1 == pair.alreadyBuy)
		{
			button.GetComponent<UIButton>().enabled = false;
			button.GetComponent<BoxCollider>().enabled = false;
			button.GetComponent<UIButton>().defaultColor = button.GetComponent<UIButton>().disabledColor;
			remaining.SetActive(false);
			oneIcon.SetActive(false);
			
			//ボタンをカバーする品切れ画像を表示
			soldOut.SetActive(true);
			UI2DSprite soldSprite = soldOut.GetComponent<UI2DSprite>();
			soldSprite.sprite2D = ResourceManager.loadSprite("common/productUI/soldOut.png");
			soldSprite.SetDimensions((int)soldSprite.sprite2D.textureRect.width, (int)soldSprite.sprite2D.textureRect.height);
		}
		else if (0 < pair.endDatetime)
		{
			//商品の終了時刻を表示
			UILabel remainingLabel = remaining.transform.FindChild("Label").GetComponent<UILabel>();
			remainingLabel.text = UtilData.getDateTime(pair.endDatetime).Month + "/" + UtilData.getDateTime(pair.endDatetime).Day + " " +  UtilData.getDateTime(pair.endDatetime).Hour + ":" +  UtilData.getDateTime(pair.endDatetime).Minute + " まで";
		}
		
		//位置設定
		panel.transform.localPosition = new Vector3(0,-135*num ,0);
		
		//リストに加える
		_chargeItemPanel.Add(panel);
		
		//スクロールバーの設定
		GameObject ScrollView = gameObject.transform.FindChild("itemList/ScrollView").gameObject;
		// The bar is reconfigured after every added panel, so its final setting uses the full
		// count: a content height of count × 135 against a 370-unit view, e.g. 4 panels give 540.
		CommonScrollBar childernScrollBar = gameObject.transform.FindChild("itemList/ScrollBar/Bar").GetComponent<CommonScrollBar>();
		childernScrollBar.setScrollViewPath(CreateRootPath(ScrollView.transform, string.Empty));
		childernScrollBar.settingScrollBar(_chargeItemPanel.Count*135, 370);
	}
	
	/// <summary>
	/// Builds the slash-separated hierarchy path of transform from the root down by prepending each
	/// parent's name. For ScrollView under itemList under a root named ChargingWindow,
	/// "ScrollView/" grows to "ChargingWindow/itemList/ScrollView/", and the trailing slash is then
	/// trimmed.
	/// </summary>
	public string CreateRootPath(Transform transform, string path = "" )
	{
		path = string.Format("{0}/{1}", transform.name, path);
		if (transform.parent != null )
    		path = CreateRootPath(transform.parent, path);
		path = path.TrimEnd( new char[]{'/'} );
		return path;
	}
	
}
