/*
 * Drives one entry in the costume list: a master costume id plus color, with per-size S, M and L
 * counts of owned and free copies, an equip button and an exchange button. init lays the panel out
 * and hides the size counters the costume cannot use. updateEquipSatus recounts the user's copies
 * and chooses the button states, and it has to run again whenever ownership or equipment changes.
 * callDialog unequips, warns, or opens the remove or equip dialog. callShop checks price and size
 * before opening EquipCostumeDialog in exchange mode.
 */
using UnityEngine;
using System.Collections.Generic;
using WWWKit;

public class EquipCostumePanel : MonoBehaviour
{
    [SerializeField]
    private Transform[] _baseFrames;

    [SerializeField]
    private Transform _sSizeNum;
    [SerializeField]
    private UILabel _sSizeFreeNum;
    [SerializeField]
    private UILabel _sSizeHaveNum;
    [SerializeField]
    private Transform _mSizeNum;
    [SerializeField]
    private UILabel _mSizeFreeNum;
    [SerializeField]
    private UILabel _mSizeHaveNum;
    [SerializeField]
    private Transform _lSizeNum;
    [SerializeField]
    private UILabel _lSizeFreeNum;
    [SerializeField]
    private UILabel _lSizeHaveNum;

    [SerializeField]
    private UI2DSprite _itemIcon;
    [SerializeField]
    private UI2DSprite _newIcon;
    [SerializeField]
    private UI2DSprite _equipIcon;

    [SerializeField]
    private GameObject _button;
    [SerializeField]
    private UI2DSprite _buttonSpriteLabel;

    [SerializeField]
    private UI2DSprite _exchangeButton;
    [SerializeField]
    private UI2DSprite _exchangeButtonSpriteLabel;

    [SerializeField]
    private UILabel _nameLabel;

    [SerializeField]
    private GameObject _equipCostumeDialog;

    /// <summary>
    /// Optional tint targets per size index 0–2, registered through setSizeGraySprite. setSizeNums
    /// greys a target when none of that size is owned.
    /// </summary>
    private Dictionary<int, UI2DSprite> _sizeGraySpriteList
                            = new Dictionary<int, UI2DSprite>();

    private GameObject _dialogParent;
    private EquipCostumeControl _equipCostumeControl;

    private int _mstId;
    private int _colorId;

    /// <summary>
    /// The threshold from the last updateEquipSatus call. It is reused when the unequip request
    /// succeeds, so the new mark is judged the same way.
    /// </summary>
    private int _lastId;

    private Color _sizeFontColor;

    private bool _onMouse;
    private CostumeInfoBalloon _balloon;

    /// <summary>
    /// A pay type of -1 means no exchange is offered. Otherwise these three values feed the balance
    /// and price check in getPayErrorType.
    /// </summary>
    private int _payType;
    private int _payId;
    private int _price;

    public void init(int mstCostumeId, int costumeColor, EquipCostumeControl.CostumePanelParams costumePanelParams, Sprite equipIconSprite, string frameParam, GameObject dialogParent, EquipCostumeControl equipCostumeControl, string nameParam, CostumeInfoBalloon balloon, int payType, int payId, int price)
    {
        _mstId = mstCostumeId;
        _colorId = costumeColor;

        //フレーム設定
        LayoutUtil.setFrameSize(_baseFrames, frameParam);
        //アイテムアイコンを設定
        _itemIcon.MakePixelPerfect();
        // MakePixelPerfect runs again after the sprite is assigned, so the icon takes the new
        // sprite's size.
        _itemIcon.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_COSTUME, _mstId,1, _colorId);
        _itemIcon.autoResizeBoxCollider = true;
        _itemIcon.MakePixelPerfect();
        _itemIcon.transform.localPosition = costumePanelParams._itemIconPos;

        //Newアイコンを設定
        _newIcon.sprite2D = costumePanelParams._newIconSprite;
        _newIcon.MakePixelPerfect();
        _newIcon.transform.localPosition = costumePanelParams._newIconPos;

        //フォント設定
        _sSizeNum.localPosition = costumePanelParams._sNumPos;
        _mSizeNum.localPosition = costumePanelParams._mNumPos;
        _lSizeNum.localPosition = costumePanelParams._lNumPos;
        _sizeFontColor = costumePanelParams._sizeFontColor;

        UIFont font = costumePanelParams._sizeFontObject.GetComponent<UIFont>();
        setLabelParam(_sSizeFreeNum, costumePanelParams._sizeFontSize, _sizeFontColor, font);
        setLabelParam(_sSizeHaveNum, costumePanelParams._sizeFontSize, _sizeFontColor, font);
        setLabelParam(_mSizeFreeNum, costumePanelParams._sizeFontSize, _sizeFontColor, font);
        setLabelParam(_mSizeHaveNum, costumePanelParams._sizeFontSize, _sizeFontColor, font);
        setLabelParam(_lSizeFreeNum, costumePanelParams._sizeFontSize, _sizeFontColor, font);
        setLabelParam(_lSizeHaveNum, costumePanelParams._sizeFontSize, _sizeFontColor, font);

        //名前タグへの設定
        LayoutUtil.setupLabel(_nameLabel, nameParam);
        _nameLabel.text = MasterData.mstCostume[_mstId].Name;

        //装着中マークを設定
        _equipIcon.sprite2D = equipIconSprite;
        _equipIcon.MakePixelPerfect();
        _equipIcon.transform.localPosition = costumePanelParams._equipIconPos;

        //着射出し中ボタンを設定
        _button.transform.localPosition = costumePanelParams._buttonPos;

        _dialogParent = dialogParent;
        _equipCostumeControl = equipCostumeControl;

        _balloon = balloon;

        // Counters for sizes that the costume's UseCondSize excludes are hidden. For example,
        // UseCondSize 2 leaves only the M row visible.
        _sSizeNum.gameObject.SetActive(checkSizeDips(0));
        _sSizeFreeNum.gameObject.SetActive(checkSizeDips(0));
        _sSizeHaveNum.gameObject.SetActive(checkSizeDips(0));

        _mSizeNum.gameObject.SetActive(checkSizeDips(1));
        _mSizeFreeNum.gameObject.SetActive(checkSizeDips(1));
        _mSizeHaveNum.gameObject.SetActive(checkSizeDips(1));

        _lSizeNum.gameObject.SetActive(checkSizeDips(2));
        _lSizeFreeNum.gameObject.SetActive(checkSizeDips(2));
        _lSizeHaveNum.gameObject.SetActive(checkSizeDips(2));

        _payType = payType;
        _payId = payId;
        _price = price;
    }

    /// <summary>
    /// The label box is one font size tall and two wide, so size 20 gives a 40 by 20 box.
    /// </summary>
    private void setLabelParam(UILabel target, int fontSize, Color fontColor, UIFont font)
    {
        target.fontSize = fontSize;
        target.height = fontSize;
        target.width = fontSize * 2;
        target.color = fontColor;
        target.bitmapFont = font;
    }

    public void updateEquipSatus(int lastId)
    {
        int equipId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].equipCostumeId;

        // Indices 0, 1 and 2 are sizes S, M and L. A costume record with any other size makes the
        // increments below throw.
        int[] equipSize = new int[3] {0,0,0};
        int[] haveSize = new int[3] {0,0,0};

        //新着マーク
        _newIcon.gameObject.SetActive(false);

        foreach (KeyValuePair<int, TrnUserCostume> acce in UserData.trnUserCostume)
        {
            // Only copies with this panel's master id and color are counted.
            if (false == ((_mstId == acce.Value.mstId) &&
                        (_colorId == acce.Value.color)))
            {
                continue;
            }

            int size = acce.Value.size;
            ++haveSize[size];
            
            // A nonzero equipCharacterId means some character wears the copy, so it is not free.
            if (0 != acce.Value.equipCharacterId)
            {
                ++equipSize[size];
            }
            
            // Any matching copy whose id is above lastId turns the new mark on. The mark stays off
            // only when every copy is at or below lastId.
            if (lastId < acce.Value.id)
            {
                _newIcon.gameObject.SetActive(true);
            }
        }

        // Free is owned minus worn, per size. For example, three M copies with one worn shows 2
        // free out of 3.
        setSizeNums(_sSizeFreeNum, _sSizeHaveNum, haveSize[0] - equipSize[0], haveSize[0], 0);
        setSizeNums(_mSizeFreeNum, _mSizeHaveNum, haveSize[1] - equipSize[1], haveSize[1], 1);
        setSizeNums(_lSizeFreeNum, _lSizeHaveNum, haveSize[2] - equipSize[2], haveSize[2], 2);

        int mstCharacterId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].mstId;
        int selectedCharacterSize = MasterData.mstCharacter[mstCharacterId].Size;

        // The button shows REMOVE when the character already wears a copy of this costume and
        // color. It shows SET when at least one copy in the character's size is owned, even if all
        // are worn elsewhere, and NONE otherwise.
        EquipCostumeControl.ButtonParams buttonParams;
        // 装着中のアイテム
        if (UserData.trnUserCostume.ContainsKey(equipId) &&
            _mstId == UserData.trnUserCostume[equipId].mstId &&
            _colorId == UserData.trnUserCostume[equipId].color)
        {
            _equipIcon.gameObject.SetActive(true);
            buttonParams = _equipCostumeControl.getButtonParams(EquipCostumeControl.BUTTON_TYPE.REMOVE);
        }
        // 未装着のアイテム
        else
        {
            _equipIcon.gameObject.SetActive(false);
            // 装着可能
            if (0 < haveSize[selectedCharacterSize])
            {
                buttonParams = _equipCostumeControl.getButtonParams(EquipCostumeControl.BUTTON_TYPE.SET);
            }
            // 装着不可
            else
            {
                buttonParams = _equipCostumeControl.getButtonParams(EquipCostumeControl.BUTTON_TYPE.NONE);
            }
        }

        _button.GetComponent<UI2DSprite>().sprite2D = buttonParams._buttonSprite;
        _buttonSpriteLabel.GetComponent<UI2DSprite>().sprite2D = buttonParams._buttonLabelSprite;

        _button.GetComponent<UI2DSprite>().color = buttonParams._buttonColor;
        _buttonSpriteLabel.GetComponent<UI2DSprite>().color = buttonParams._buttonColor;

        // Each UIButton is matched by its tween target, so the frame and the label both get the
        // new normal sprite. defaultColor is set on every UIButton so hover and press return to
        // the state color.
        UIButton[] uIButtons = _button.GetComponents<UIButton>();
        foreach (UIButton uIButton in uIButtons)
        {
            if (_button == uIButton.tweenTarget)
            {
                uIButton.normalSprite2D = buttonParams._buttonSprite;
            }
            else if (_buttonSpriteLabel.gameObject == uIButton.tweenTarget)
            {
                uIButton.normalSprite2D = buttonParams._buttonLabelSprite;
            }
            uIButton.defaultColor = buttonParams._buttonColor;
        }

        _button.GetComponent<UI2DSprite>().MakePixelPerfect();
        _buttonSpriteLabel.GetComponent<UI2DSprite>().MakePixelPerfect();

        // With pay type -1 the exchange button shows the NONE look. Otherwise it mirrors
        // getPayErrorType, so a costume the player cannot afford shows NG and one in the wrong
        // size shows NG_SIZE.
        if (-1 == _payType)
        {
            LayoutUtil.setupButton(_exchangeButton, _exchangeButtonSpriteLabel,
                            _equipCostumeControl.getExchangeButtonParams(EquipCostumeControl.EXCHANGE_BUTTON_TYPE.NONE));
        }
        else
        {
            LayoutUtil.setupButton(_exchangeButton, _exchangeButtonSpriteLabel,
                            _equipCostumeControl.getExchangeButtonParams(getPayErrorType()));
        }
        _lastId = lastId;

        return;
    }

    public void callDialog()
    {
        // Taps are ignored while EquipCostumeControl's shared static counter is above zero, and
        // each accepted tap resets that counter to TAP_COUNT.
        if (0 < EquipCostumeControl._onPressCounter)
        {
            return;
        }
        EquipCostumeControl._onPressCounter = GameSettings.TAP_COUNT;

        SoundSwitchManager.playSE(SoundManager.SE.DONE);

        //装着済み
        int equipId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].equipCostumeId;

        int freeCostumeId = 0;
        if (UserData.trnUserCostume.ContainsKey(equipId) &&
            _mstId == UserData.trnUserCostume[equipId].mstId &&
            _colorId == UserData.trnUserCostume[equipId].color)
        {
            // The character already wears this costume and color, so the tap unequips it by
            // posting costume_id 0 and recounts when the request succeeds.
            WWWClient request = new WWWClient(this);
            request.OnSuccess += () =>
            {
                updateEquipSatus(_lastId);
            };

            request.AddData("character_id", EquipControl.selectedCharacterId.ToString());
            request.AddData("costume_id", "0");
            request.postConnect(GameSettings.ApiType.EquipCostume);
        }
        else
        {
            int mstCharacterId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].mstId;
            int selectedCharacterSize = MasterData.mstCharacter[mstCharacterId].Size;

            // 未装着で保持しているアイテム数をカウントし
            // 未装着の物があれば装着の確認ダイアログを出す。
            int equipCount = 0;
            // equipCount counts copies in the character's size and stops at the first free one,
            // keeping that copy's user id. If none are owned, the player gets a warning. If all
            // are worn, the remove dialog opens. If a free copy exists, the equip dialog opens
            // with its id.
            foreach (KeyValuePair<int, TrnUserCostume> acce in UserData.trnUserCostume)
            {
                if (_mstId != acce.Value.mstId || _colorId != acce.Value.color ||
                    selectedCharacterSize != acce.Value.size)
                {
                    continue;
                }

                ++equipCount;
                if (0 == acce.Value.equipCharacterId)
                {
                    freeCostumeId = acce.Value.id;
                    break;
                }
            }

            if (0 == equipCount)
            {
                // 所持している着射出しが無い場合は注意文を出す
                string path = ResourceManager.loadSenarioScript("party/equip/EquipRemoveDialogData.txt");
                string[] dataDialog = path.Split('\n');

                // Line index 2 of the remove-dialog file holds the message as its first
                // space-separated token and the button label as its second. [target] and [size]
                // are then filled in, and the characters backslash-n become a newline.
                string[] sizeLine = dataDialog[2].Split(' ');
                string characterName = MasterData.mstCharacter[mstCharacterId].Name;
                int size = MasterData.mstCharacter[mstCharacterId].Size;
                // The character's Size indexes this array, so it must be 0, 1 or 2.
                string[] sizeStringList = { "S", "M", "L" };
                string warrningText = sizeLine[0].Replace("\\n", "\n").Replace("[target]", characterName).Replace("[size]", sizeStringList[size]);
                CommonDialog.OpenFromText(warrningText, sizeLine[1], null);
            }
            else if (0 == freeCostumeId)
            {
                // 所持数より着射出し中の方が多い場合は外すダイアログを出す
                openRemoveDialog(selectedCharacterSize);
            }
            else
            {
                // 所持数より着射出し中の数が少ない場合は装着ダイアログを出す
                openEquipDialog(freeCostumeId);
            }
        }
    }

    public void addUIDragScrollView()
    {
        // Lets drags that start on the button scroll the parent list. Each call adds another
        // component.
        _button.AddComponent<UIDragScrollView>();
    }

    private void openEquipDialog(int freeCostumeId)
    {
        // The dialog is created once under _dialogParent and given a fixed name, so later taps
        // find and reactivate it instead of repeating init's file read and sprite loads. FindChild
        // also finds inactive children.
        Transform dialog = _dialogParent.transform.FindChild("EquipCostumeDialog");
        if (null == dialog)
        {
            dialog = NGUITools.AddChild(_dialogParent, _equipCostumeDialog).transform;
            dialog.name = "EquipCostumeDialog";
            dialog.GetComponent<EquipCostumeDialog>().init();
        }
        else
        {
            dialog.gameObject.SetActive(true);
        }

        dialog.GetComponent<EquipCostumeDialog>().openEquip(freeCostumeId);
    }

    private void openRemoveDialog(int selectedCharacterSize)
    {
        EquipRemoveDialog.OpenRemoveCostume(
                        _dialogParent,
                        _mstId,
                        selectedCharacterSize,
                        _colorId,
                        this);
    }

    private void setSizeNums(UILabel freeNumLabel, UILabel haveNumLabel, int freeNum, int haveNum, int sizeId)
    {
        freeNumLabel.text = freeNum.ToString();
        haveNumLabel.text = haveNum.ToString();

        // Sizes without a registered sprite get only their numbers updated.
        if (_sizeGraySpriteList.ContainsKey(sizeId))
        {
            if (0 == haveNum)
            {
                _sizeGraySpriteList[sizeId].color = Color.gray;
            }
            else
            {
                _sizeGraySpriteList[sizeId].color = Color.white;
            }
        }
    }

    public void setSizeGraySprite(UI2DSprite target, int sizeId)
    {
        _sizeGraySpriteList[sizeId] = target;
    }

    /// <summary>
    /// A press shows the costume's Info text in the balloon and a release hides it. Both edges pass
    /// through the shared counter, so a release that arrives while the counter is above zero is
    /// skipped. The balloon then stays up until a later release or OnDragOut.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (0 < EquipCostumeControl._onPressCounter)
        {
            return;
        }
        EquipCostumeControl._onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            _onMouse = true;
            onBalloon();
        }
        else if (_onMouse)
        {
            _onMouse = false;
            offBalloon();
        }
    }

    void OnDragOut()
    {
        _onMouse = false;
        offBalloon();
    }

    private void onBalloon()
    {
        string infoComment = MasterData.mstCostume[_mstId].Info;
        _balloon.onBalloon(transform, infoComment);
    }

    private void offBalloon()
    {
        _balloon.offBalloon(transform);
    }

    public void callShop()
    {
        if (0 < EquipCostumeControl._onPressCounter)
        {
            return;
        }
        EquipCostumeControl._onPressCounter = GameSettings.TAP_COUNT;

        SoundSwitchManager.playSE(SoundManager.SE.DONE);

        // The exchange continues only when getPayErrorType returns OK. Pay type -1 and every error
        // type show a one-button message built by getPayErrorText instead.
        if (-1 == _payType)
        {
            CommonDialog.OpenFromText(getPayErrorText(EquipCostumeControl.EXCHANGE_BUTTON_TYPE.NONE), "OK");
            return;
        }
        else
        {
            EquipCostumeControl.EXCHANGE_BUTTON_TYPE buttonTextType = getPayErrorType();
            if (EquipCostumeControl.EXCHANGE_BUTTON_TYPE.OK != buttonTextType)
            {
                CommonDialog.OpenFromText(getPayErrorText(buttonTextType), "OK");
                return;
            }
        }

        // Same create-once, reuse-later lookup as openEquipDialog, but the dialog opens in
        // exchange mode for this costume and color.
        Transform dialog = _dialogParent.transform.FindChild("EquipCostumeDialog");
        if (null == dialog)
        {
            dialog = NGUITools.AddChild(_dialogParent, _equipCostumeDialog).transform;
            dialog.name = "EquipCostumeDialog";
            dialog.GetComponent<EquipCostumeDialog>().init();
        }
        else
        {
            dialog.gameObject.SetActive(true);
        }

        dialog.GetComponent<EquipCostumeDialog>().openExchange(_mstId, _colorId);
    }

    /// <summary>
    /// Size is 0, 1 or 2 for S, M or L, and values outside that range pass. UseCondSize 1–3 allows
    /// only S, M or L respectively, 4–6 allows every size except S, M or L respectively, and any
    /// other value allows all sizes. For example, UseCondSize 4 returns false for size 0 and true
    /// for size 2.
    /// </summary>
    public bool checkSizeDips(int size)
    {
        if (0 > size || 2 < size)
        {
            return true;
        }

        switch (MasterData.mstCostume[_mstId].UseCondSize) 
        {
            case 1 :
                if (0 != size) return false;
                break;
            case 2 :
                if (1 != size) return false;
                break;
            case 3 :
                if (2 != size) return false;
                break;
            case 4 :
                if (0 == size) return false;
                break;
            case 5 :
                if (1 == size) return false;
                break;
            case 6 :
                if (2 == size) return false;
                break;
            default :
                break;
      }
      return true;
    }

    private EquipCostumeControl.EXCHANGE_BUTTON_TYPE getPayErrorType()
    {
        // The balance is in the pay type's own currency. Money sums the free and paid amounts, and
        // an item the user does not hold counts as 0.
        int pay = 0;
        switch ((ShopData.payType)_payType)
        {
            case ShopData.payType.Gold:
                pay = UserData.trnUserBasic.gold;
                break;
            case ShopData.payType.Coin:
                pay = UserData.trnUserBasic.parkCoin;
                break;
            case ShopData.payType.Money:
                pay = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
                break;
            case ShopData.payType.Item:
                if (UserData.trnUserItem.ContainsKey(_payId))
                {
                    pay = UserData.trnUserItem[_payId].count;
                }
                break;
            default :
                // An unknown pay type reports NONE before any price check.
                return EquipCostumeControl.EXCHANGE_BUTTON_TYPE.NONE;
        }

        // Affordability is checked first, so a costume that is both too expensive and the wrong
        // size reports NG rather than NG_SIZE. For example, price 100 against 80 gold gives NG.
        if (_price > pay)
        {
            return EquipCostumeControl.EXCHANGE_BUTTON_TYPE.NG;
        }

        int mstCharacterId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].mstId;
        int selectedCharacterSize = MasterData.mstCharacter[mstCharacterId].Size;

        if (!checkSizeDips(selectedCharacterSize))
        {
            return EquipCostumeControl.EXCHANGE_BUTTON_TYPE.NG_SIZE;
        }

        return EquipCostumeControl.EXCHANGE_BUTTON_TYPE.OK;
    }

    private string getPayErrorText(EquipCostumeControl.EXCHANGE_BUTTON_TYPE type)
    {
        // Fills the template for the given type. [pay_item] gets the currency or item name,
        // [ch_name] and [ch_size] describe the selected character, [co_name] and [co_size]
        // describe the costume, and backslash-n becomes a newline. Any pay type, size or
        // UseCondSize outside the listed cases replaces its placeholder with an empty string.
        string text = _equipCostumeControl.getExchangeDialogText(type);

        string payItem = string.Empty;
        switch ((ShopData.payType)_payType)
        {
            case ShopData.payType.Gold:
                payItem = "ゴールド";
                break;
            case ShopData.payType.Coin:
                payItem = "ジャパリコイン";
                break;
            case ShopData.payType.Money:
                payItem = "キラキラ";
                break;
            case ShopData.payType.Item:
                payItem = MasterData.mstItem[_payId].Name;
                break;
            default:
                break;
        }

        string chSize = string.Empty;
        int mstCharacterId = UserData.trnUserCharacter[EquipControl.selectedCharacterId].mstId;
        string chName = MasterData.mstCharacter[mstCharacterId].Name;
        int charSizeId = MasterData.mstCharacter[mstCharacterId].Size;
        switch (charSizeId)
        {
            case 0 :
                chSize = "S";
                break;
            case 1 :
                chSize = "M";
                break;
            case 2 :
                chSize = "L";
                break;
            default:
                break;
        }

        string coSize = string.Empty;
        // Mapped as in checkSizeDips: values 1–3 name the single allowed size, and 4–6 name the
        // excluded size.
        int sizeDips = MasterData.mstCostume[_mstId].UseCondSize;
        string coName = MasterData.mstCostume[_mstId].Name;
        switch (sizeDips)
        {
            case 1:
                coSize = "S";
                break;
            case 2:
                coSize = "M";
                break;
            case 3:
                coSize = "L";
                break;
            case 4:
                coSize = "S以外";
                break;
            case 5:
                coSize = "M以外";
                break;
            case 6:
                coSize = "L以外";
                break;
            default:
                break;
        }

        string comment = text.Replace("[pay_item]", payItem);
        comment = comment.Replace("[ch_name]", chName);
        comment = comment.Replace("[ch_size]", chSize);
        comment = comment.Replace("[co_name]", coName);
        comment = comment.Replace("[co_size]", coSize);
        comment = comment.Replace("\\n", "\n");
        return comment;
    }
}
