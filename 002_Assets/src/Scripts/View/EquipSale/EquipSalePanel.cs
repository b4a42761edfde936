/*
 * One row of the sale list. Init fills it with the item icon, a name with a costume size suffix,
 * the price, the description and, if the item is equipped, a character portrait set. On a release
 * that was not dragged out, it passes its own name as an integer id to the registered callback. A
 * positive return marks it selected with that number, and 0 marks it unselected. Presses use the
 * same frame-counter debounce as the other buttons.
 */
using UnityEngine;

public class EquipSalePanel : MonoBehaviour
{
	private bool _isDragOut = false;
	private int _onPressCounter = 0;

    /// <summary>
    /// The handler returns the selection number to display, or 0 for unselected.
    /// </summary>
    public delegate int PanelClickedDelegate(int itemId);
    public event PanelClickedDelegate onPanelClick;

	void Start ()
	{
		_isDragOut = false;
	}

	void Update ()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}		
    } 

	void OnPress (bool isDown)
	{
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) {
				return;
			}
			_isDragOut = true;

            // The panel's name must be a whole number. EquipSaleControl sets it to the user record
            // id.
            int itemId = int.Parse(gameObject.name);
             // setPanelClickCallback must have run before a release. Invoking the event with no
             // handler throws a NullReferenceException.
             int selectedCount = onPanelClick(itemId);
             // The sound follows the result. A refused pick returns 0 and plays the cancel sound,
             // the same as a deselect.
             if (0 < selectedCount)
             {
                 SoundSwitchManager.playSE(SoundManager.SE.DONE);
                 selected(selectedCount);
             }
             else
             {
                 SoundSwitchManager.playSE(SoundManager.SE.CANCEL);
                unselected();
             }
		}
	}

	void OnDragOut ()
	{
		_isDragOut = true;
	}

    /// <summary>
    /// Assigning here replaces any earlier handler instead of adding another one.
    /// </summary>
    public void setPanelClickCallback(PanelClickedDelegate callback)
    {
        onPanelClick = callback;
    }

    /// <summary>
    /// Shows the highlight mask and the count badge, and writes the selection number into the
    /// badge.
    /// </summary>
    public void selected(int count)
    {
        GameObject lightObj = ((Transform)transform.FindChild("Sale/Mask")).gameObject;
        GameObject countObj = ((Transform)transform.FindChild("Sale/Count")).gameObject;
        lightObj.SetActive(true);
        countObj.SetActive(true);

        UILabel describeLabel = ((UILabel)transform.FindChild("Sale/Count/Label").GetComponent<UILabel>());
        describeLabel.text = count.ToString();
    }

    public void unselected()
    {
        GameObject lightObj = ((Transform)transform.FindChild("Sale/Mask")).gameObject;
        GameObject countObj = ((Transform)transform.FindChild("Sale/Count")).gameObject;
        lightObj.SetActive(false);
        countObj.SetActive(false);
    }

    /// <summary>
    /// Accessory icons are loaded by item image id. Costume icons are loaded only when the user
    /// costume record is present, using its size and color. Otherwise the icon stays null and the
    /// image is cleared.
    /// </summary>
    public void Init(SalePanelData data, SalePanelData.SALE_TYPE type)
    {
        Sprite _icon = null;
        switch (type)
        {
            case SalePanelData.SALE_TYPE.ACCESSORY:
                _icon = ResourceManager.loadSprite(
                    ResourceManager.FileType.ITEM_ACCESSORY,
                    int.Parse(data.itemImgId), true);
                break;
            case SalePanelData.SALE_TYPE.COSTUME:
                int color = 0, size = 0;
                if (data._userCosData != null)
                {
                    color = data._userCosData.color;
                    size = data._userCosData.size;

                    _icon = ResourceManager.loadSprite(
                        ResourceManager.FileType.ITEM_COSTUME,
                        int.Parse(data.itemImgId),
                        size, color, true);
                }
                break;
        }

        UI2DSprite item = ((UI2DSprite)transform.FindChild("Item/itemImage").GetComponent<UI2DSprite>());
        item.sprite2D = _icon;


        #region キャラ画像
        // A characterImgId above 0 turns on and fills the four portrait sprites. At 0, those
        // children keep the state they already have.
        if (data.characterImgId > 0)
        {
            Debug.Log(data.characterImgId);
            transform.FindChild("CharaBg").gameObject.SetActive(true);
            transform.FindChild("CharaCircle").gameObject.SetActive(true);
            transform.FindChild("Rare").gameObject.SetActive(true);

            UI2DSprite equipChara = ((UI2DSprite)transform.FindChild("EquipCharacter").GetComponent<UI2DSprite>());
            UI2DSprite characterBg = ((UI2DSprite)transform.FindChild("CharaBg").GetComponent<UI2DSprite>());
            UI2DSprite characterSelect = ((UI2DSprite)transform.FindChild("CharaCircle").GetComponent<UI2DSprite>());
            UI2DSprite characterBackLight = ((UI2DSprite)transform.FindChild("Rare").GetComponent<UI2DSprite>());
            Sprite[] icons = getCharacterIcon(data.characterImgId);

            equipChara.sprite2D = icons[0];
            characterBg.sprite2D = icons[1];
            characterSelect.sprite2D = icons[2];
            characterBackLight.sprite2D = icons[3];
        }
        #endregion

        UILabel label = ((UILabel)transform.FindChild("ItemName/Label").GetComponent<UILabel>());
        label.text = data.name;

        // Sizes 0, 1 and 2 add the S, M and L suffixes. Any other size leaves the name unchanged.
        if (type == SalePanelData.SALE_TYPE.COSTUME && data._userCosData != null)
        {
            if (data._userCosData.size == 0)
            {
                label.text += "（S）";
            }
            else if (data._userCosData.size == 1)
            {
                label.text += "（M）";
            }
            else if (data._userCosData.size == 2)
            {
                label.text += "（L）";
            }
        }

        UILabel price = ((UILabel)transform.FindChild("Body/PriceLabel").GetComponent<UILabel>());
        price.text = data.sale;
        UILabel info = ((UILabel)transform.FindChild("Body/InfoLabel").GetComponent<UILabel>());
        info.text = data.info;
    }

    /// <summary>
    /// Returns four sprites in the order Init assigns them: the icon by character id, the circle
    /// base and frame by attribute and rarity, and the rare overlay by limit-break flag and rarity.
    /// </summary>
    Sprite[] getCharacterIcon(int characterId)
    {
        int attribute = MasterData.mstCharacter[characterId].Attribute;
        int rarity = MasterData.mstCharacter[characterId].Rarity;
        int limitbreak = MasterData.mstCharacter[characterId].EventLimitBreakFlag;
        
        Sprite[] icons = new Sprite[4];

        icons[0] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, characterId, true);
        icons[1] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true);
        icons[2] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true);
        icons[3] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, limitbreak, rarity, true);

        return icons;
    }
}
