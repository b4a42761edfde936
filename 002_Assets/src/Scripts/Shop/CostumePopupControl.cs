/*
 * Fills the costume try-on popup. Awake caches the name, price and information labels, the price
 * sprite and the animation root, and sets the price icon's sprite, depth, size and position.
 * setCostume then writes the costume's texts and price icon. It loads the first character of the
 * active deck wearing that costume and puts it under the animation root, looping its advance
 * animation.
 */
using UnityEngine;

public class CostumePopupControl : MonoBehaviour 
{
		public int FitCostumeId{get;set;}
	
		UILabel _cosName ;
		UI2DSprite _priceImg;
		UILabel _priceLabel;
	    UILabel _infoLabel;
		GameObject _animRoot;

		void Awake () 
		{
			Debug.Log("popup awake!!") ;
			// setCostume relies on these cached references, so these children must exist under
			// this object before it is called.
			_animRoot = transform.FindChild("AnimRoot").gameObject;
			_cosName = transform.FindChild("CostumeName").GetComponent<UILabel>();
			_priceImg = transform.FindChild("Price").GetComponent<UI2DSprite>();
			_priceLabel = transform.FindChild("Price/Label").GetComponent<UILabel>();
            _infoLabel = transform.FindChild("Information").GetComponent<UILabel>();
            
            // 価格エリアのアイコン調整
            gameObject.transform.FindChild("Price/icon").GetComponent<UI2DSprite>().sprite2D
				= ResourceManager.loadSprite(ResourceManager.FileType.ITEM, 2, true);
			gameObject.transform.FindChild("Price/icon").GetComponent<UI2DSprite>().depth = 14;	
			gameObject.transform.FindChild("Price/icon").GetComponent<UI2DSprite>().SetDimensions(30,30);
			gameObject.transform.FindChild("Price/icon").localPosition = new Vector2(0, -3);
		}


        /// <summary>
        /// Any object named unit, the previous preview, is destroyed first; the newly loaded unit
        /// takes that name, so the next call removes it in turn.
        /// </summary>
        public void setCostume(CostumeShopList cosData, int cosColor)
        {
            // unit削除
            if (GameObject.Find("unit"))
            {
                Destroy(GameObject.Find("unit"));
            }

            _cosName.text = cosData.name;
            _priceLabel.text = cosData.price.ToString();
            _infoLabel.text = cosData.information;
            // Pay types other than 1, 2 and 3 leave the previous price sprite in place.
            switch (cosData.payType)
            { 
                case 1:
                    _priceImg.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, 1, true);
                    break;
                case 2:
                    _priceImg.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, 2, true);
                    break;
                case 3:
                    _priceImg.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, 5, true);
                    break;
            }

			// ユニットIDの取得：アクティブデッキの先頭ユニットから取得
			int activeDeckNo = UserData.trnUserBasic.activeDeckNo;
			// Example: a characterIdList of "12,7,3" gives 12, and that character's mstId selects
			// the unit to load.
			string[] characterIdStr = UserData.trnUserDeck[activeDeckNo].characterIdList.Split(',');
			int mainCharId = int.Parse(characterIdStr[0]);
			int charMstId = UserData.trnUserCharacter[mainCharId].mstId;
 
			//　コールバック処理
			System.Action<GameObject> loadedCallback = (GameObject unit) =>
			{
					if(null != unit )
					{ 
							unit.transform.parent = _animRoot.transform;
							unit.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							unit.transform.localPosition = new Vector3(74f, -44f, -1f);
							// Layer 5 is Unity's built-in UI layer.
							unit.layer = 5;
							unit.name = "unit";
							SkeletonAnimation anim = unit.GetComponent<SkeletonAnimation>();
							anim.loop = true;
							anim.AnimationName = "advance";
					}
			};
			ResourceManager.loadCharacterUnit(this, charMstId, cosData.id, cosColor, loadedCallback);

	    }
}
