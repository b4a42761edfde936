/*
 * Shows a costume's details in a popup and lets the player either equip an owned copy or start an
 * exchange for one. init must run once first: it reads a line-based layout file into the buttons,
 * labels and size-sprite list. openEquip and openExchange record which costume is in play and show
 * either the done button or the exchange button. Both then call setParam, which shows the name,
 * the character's size icon and a looping animated preview. doneOnClick posts the equip request,
 * and exchangeOnClick passes the matching shop entry to CostumeBuyControl and builds a
 * size-selection popup.
 */
using UnityEngine;
using System.Collections.Generic;
using WWWKit;

public class EquipCostumeDialog : MonoBehaviour
{
    [SerializeField]
    private Transform _animRoot;
    [SerializeField]
    private UI2DSprite _costumeSize;
    [SerializeField]
    private UILabel _costumeName;
    [SerializeField]
    private UI2DSprite _doneButton;
    [SerializeField]
    private UI2DSprite _doneButtonLabel;
    [SerializeField]
    private UI2DSprite _closeButton;
    [SerializeField]
    private UI2DSprite _closeButtonLabel;
    [SerializeField]
    private UI2DSprite _exchangeButton;
    [SerializeField]
    private UI2DSprite _exchangeButtonLabel;
    [SerializeField]
    private UI2DSprite _tryOnBase;
    [SerializeField]
    private UILabel _tryOnLabel;
    
    /// <summary>
    /// Each value is the zero-based line index that init reads from the layout file, so the order
    /// must match the file's lines.
    /// </summary>
    private enum DIALOG_PARAM_TYPE
    {
        DONE_BUTTON_PARAM = 0,
        BACK_BUTTON_PARAM,
        SIZE_PARAM,
        COSTUME_NAME_PARAM,
        EXCHANGE_BUTTON_PARAM,
        TRY_ON_TEXT,
        TRY_ON_BASE_IMAGE,
        TRY_ON_TEXT_PARAM,
        NO_EXCHANGE_BUTTON_PARAM
    }

    /// <summary>
    /// Filled by init from the size line in file order. setParam indexes it by the selected
    /// character's Size, so it needs an entry for every Size value used.
    /// </summary>
    private List<Sprite> _sizeSprites = new List<Sprite>();
    
    private string _noExchangeButtonParam;

    /// <summary>
    /// User costume key to equip. It is 0 while the dialog is in exchange mode.
    /// </summary>
    private int _setCostumeId;
    /// <summary>
    /// Master costume id and color chosen for exchange. openEquip resets both to 0.
    /// </summary>
    private int _selectMstCostumeId;
    private int _selectColorId;

    public void init()
    {
        // The text is split on newlines so each DIALOG_PARAM_TYPE value reads its own line. A file
        // with fewer lines than the enum makes the indexing below throw.
        string path = ResourceManager.loadSenarioScript("party/equip/CostumeListDialogData.txt");
        string[] datas = path.Split('\n');

        LayoutUtil.setupButton(_doneButton, _doneButtonLabel, datas[(int)DIALOG_PARAM_TYPE.DONE_BUTTON_PARAM]);
        LayoutUtil.setupButton(_closeButton, _closeButtonLabel, datas[(int)DIALOG_PARAM_TYPE.BACK_BUTTON_PARAM]);

        // The size line is space-separated. The first token is "x,y" for the size sprite's local
        // position, and each later token is a sprite to load. For example "10,-5 A B C" places the
        // sprite at (10, -5, 0) and loads A, B and C as indices 0, 1 and 2.
        string[] sizeLine = datas[(int)DIALOG_PARAM_TYPE.SIZE_PARAM].Split(' ');

        string[] sizePosition = sizeLine[0].Split(',');
        int posX = int.Parse(sizePosition[0]);
        int posY = int.Parse(sizePosition[1]);

        _costumeSize.transform.localPosition = new Vector3(posX, posY, 0f);

        for (int i = 1; sizeLine.Length > i; ++i)
        {
            _sizeSprites.Add(ResourceManager.loadSprite(sizeLine[i]));
        }

        LayoutUtil.setupLabel(_costumeName, datas[(int)DIALOG_PARAM_TYPE.COSTUME_NAME_PARAM]);

        LayoutUtil.setupButton(_exchangeButton, _exchangeButtonLabel, datas[(int)DIALOG_PARAM_TYPE.EXCHANGE_BUTTON_PARAM]);

        LayoutUtil.setupSprite(_tryOnBase, datas[(int)DIALOG_PARAM_TYPE.TRY_ON_BASE_IMAGE]);
        LayoutUtil.setupLabel(_tryOnLabel, datas[(int)DIALOG_PARAM_TYPE.TRY_ON_TEXT_PARAM]);
        // The text line is assigned after setupLabel, so it overrides whatever the layout line
        // set. The depth bump draws the label above its base image.
        _tryOnLabel.text = datas[(int)DIALOG_PARAM_TYPE.TRY_ON_TEXT];
        _tryOnLabel.depth = _tryOnBase.depth + 1;

        // Kept for exchangeOnClick, which styles the size popup's cancel button with this line.
        _noExchangeButtonParam = datas[(int)DIALOG_PARAM_TYPE.NO_EXCHANGE_BUTTON_PARAM];
    }

    public void openEquip(int setCostumeId)
    {

        _setCostumeId = setCostumeId;
        _selectMstCostumeId = 0;
        _selectColorId = 0;

        _doneButton.gameObject.SetActive(true);
        _exchangeButton.gameObject.SetActive(false);

        _tryOnBase.gameObject.SetActive(false);
        _tryOnLabel.gameObject.SetActive(false);

        // The master id and color come from the user's costume record, so setCostumeId must be a
        // key of trnUserCostume.
        int mstCostumeId = UserData.trnUserCostume[_setCostumeId].mstId;
        int cosColor = UserData.trnUserCostume[_setCostumeId].color;

        setParam(mstCostumeId, cosColor);

        return;
    }

    public void openExchange(int mstCostumeId, int cosColor)
    {
        _setCostumeId = 0;
        _selectMstCostumeId = mstCostumeId;
        _selectColorId = cosColor;

        _doneButton.gameObject.SetActive(false);
        _exchangeButton.gameObject.SetActive(true);

        _tryOnBase.gameObject.SetActive(true);
        _tryOnLabel.gameObject.SetActive(true);

        setParam(mstCostumeId, cosColor);

        return;
    }

    private void setParam(int mstCostumeId, int cosColor)
    {
        _animRoot.gameObject.SetActive(true);

        // Removes the preview left by an earlier open. The load callback names every new preview
        // "unit", which is why this lookup finds it.
        if (_animRoot.FindChild("unit"))
        {
            ResourceManager.spineObjectRelease(_animRoot.FindChild("unit").gameObject);
            Destroy(_animRoot.FindChild("unit").gameObject);
        }

        int mstCharacterId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].mstId;

        string costumeName = MasterData.mstCostume[mstCostumeId].Name;

        // The size icon follows the selected character's Size, not the costume.
        _costumeSize.sprite2D = _sizeSprites[MasterData.mstCharacter[mstCharacterId].Size];
        _costumeSize.MakePixelPerfect();
        _costumeName.text = costumeName;



        // Runs once the character unit has loaded. A null unit is ignored and leaves the preview
        // empty.
        System.Action<GameObject> func = (GameObject unit) =>
        {
            if (null != unit)
            {
                unit.transform.SetParent(_animRoot);
                unit.transform.localScale = new Vector3(1f, 1f, 1f);
                unit.transform.localPosition = new Vector3(74f, -44f, -1f);
                unit.layer = 5;
                unit.name = "unit";
                SkeletonAnimation spine = unit.GetComponent<SkeletonAnimation>();
                spine.loop = true;
                spine.AnimationName = "advance";
            }
        };
        ResourceManager.loadCharacterUnit(this, mstCharacterId, mstCostumeId, cosColor, func);
    }


    public void doneOnClick()
    {
        if (0 < EquipCostumeControl._onPressCounter)
        {
            return;
        }
        EquipCostumeControl._onPressCounter = GameSettings.TAP_COUNT;

        SoundSwitchManager.playSE(SoundManager.SE.DONE);

        // The preview stays hidden after this until the next openEquip or openExchange turns
        // _animRoot back on through setParam.
        _animRoot.gameObject.SetActive(false);

        WWWClient request = new WWWClient(this);
        request.OnSuccess += () =>
        {
            // When the player came from the character status screen, that scene is reloaded.
            // Otherwise the costume list refreshes in place and the dialog closes.
            if ("CharacterStatusScene" == PartyData.equipPreScene)
            {
                SceneTransitionManager.LoadLevel("CharacterStatusScene", true, true, true);
            }
            else
            {
                EquipCostumeControl equip = GameObject.FindObjectOfType<EquipCostumeControl>();
                equip.updateStatus();
                gameObject.SetActive(false);
            }
        };

        request.AddData("character_id", EquipControl.selectedCharacterId.ToString());
        // Only openEquip stores a nonzero id here, and openExchange hides the done button.
        request.AddData("costume_id", _setCostumeId.ToString());
        request.postConnect(GameSettings.ApiType.EquipCostume);
    }

    public void closeOnClick()
    {
        if (0 < EquipCostumeControl._onPressCounter)
        {
            return;
        }
        EquipCostumeControl._onPressCounter = GameSettings.TAP_COUNT;

        SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

        gameObject.SetActive(false);
    }

    public void exchangeOnClick()
    {
        if (0 < EquipCostumeControl._onPressCounter)
        {
            return;
        }
        EquipCostumeControl._onPressCounter = GameSettings.TAP_COUNT;

        SoundSwitchManager.playSE(SoundManager.SE.DONE);

        gameObject.SetActive(false);

        ExchangeShopList lineupList = null;
        // Picks the first lineup entry with itemType 3 whose id matches the selected master
        // costume. If none matches, CostumeBuyControl receives null.
        foreach (ExchangeShopList list in ConnectData.shopLineupList.exchangeShopList)
        {
            if (3 == list.itemType)
            {
                if (_selectMstCostumeId == list.id)
                {
                    lineupList = list;
                    break;
                }
            }
        }

        CostumeBuyControl costumeBuy =
            UnityEngine.GameObject.Find("EquipControl").GetComponent<CostumeBuyControl>();

        costumeBuy.CostumeData = lineupList;
        costumeBuy.SelectColor = _selectColorId.ToString();

        GameObject dialogObj = GameObject.Find("UI Root");
        GameObject equipChangeDialog = NGUITools.AddChild(
                dialogObj, Resources.Load<GameObject>("ShopScene/Prefabs/SizeSelectPopup"));

        equipChangeDialog.transform.FindChild("Dialog").gameObject.AddComponent<CommonDialogAnimation>().init();

        equipChangeDialog.transform.FindChild("Dialog/Information").GetComponent<UILabel>().text =
            "どのサイズと交換しますか？" + "\n" +
            GameObject.Find("EquipControl").GetComponent<CostumeBuyControl>().costumePayItemText();

        // The buttons are found as Dialog/Buttons/0, 1 and 2, matching the size indices. A size
        // for which costumeBuy.checkSizeDips returns false is greyed and loses its BoxCollider, so
        // it can no longer be tapped.
        for (int i = 0; 3 > i; ++i)
        {
            GameObject button = equipChangeDialog.transform.FindChild(string.Format("Dialog/Buttons/{0:0}", i)).gameObject;
            Color color = Color.white;
            if (false == costumeBuy.checkSizeDips(i))
            {
                color = Color.grey;
                Destroy(button.GetComponent<BoxCollider>());
            }

            UIButton[] uIButtons = button.GetComponents<UIButton>();
            foreach (UIButton uIButton in uIButtons)
            {
                // Setting defaultColor keeps the grey or white tint when hover and press states
                // reset the button.
                uIButton.defaultColor = color;
            }
        }

        Transform cancelButtonObj = equipChangeDialog.transform.FindChild("Dialog/Buttons/Cancel");
        Transform cancelLabel = cancelButtonObj.FindChild("Label");
        LayoutUtil.setupButton(cancelButtonObj.GetComponent<UI2DSprite>(), cancelLabel.GetComponent<UI2DSprite>(), _noExchangeButtonParam);
    }
}
