/*
 * Shows one owned accessory or costume in a list panel and wires its button to equip or unequip
 * it. Each Init overload looks up the item's master row, fills in the name, description and item
 * image, and, when a character wears the item, shows that character's icon layers from
 * getCharacterIcon. The equipped flag is read once during Init and decides the button sprite, the
 * label and what a click does. A click posts the equip request for the item type and, on success,
 * finds the scene's EquipControl and calls its Init so the list is rebuilt. Init expects the
 * prefab's child hierarchy (ItemName, Information, CharacterImageBase, Button) to exist under this
 * transform.
 */
using UnityEngine;
using WWWKit;

public class EquipPanelManager : MonoBehaviour
{
    /// <summary>
    /// Sets up the panel for one accessory; userAccessory.mstId selects the master row that
    /// supplies the name, description and image id.
    /// </summary>
    public void Init( TrnUserAccessory userAccessory )
    {
        MstAccessory mstAccessory = MasterData.mstAccessory[userAccessory.mstId];

        UILabel name = transform.FindChild("ItemName/Label").GetComponent<UILabel>();
        name.text = mstAccessory.Name;

        UILabel info = transform.FindChild("Information").GetComponent<UILabel>();
        info.text = mstAccessory.Info;

        UI2DSprite stone = transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>();
        Sprite stoneSp = ResourceManager.loadSprite( ResourceManager.FileType.ITEM_ACCESSORY , mstAccessory.Id , true );
        stone.sprite2D = stoneSp;

        // An equipCharacterId of 0 or less counts as unequipped. The flag is captured here and
        // reused by the click delegate, so the button's action is fixed when Init runs and is not
        // re-read on click.
        bool isEquiped = userAccessory.equipCharacterId > 0;
        UI2DSprite bgSp = transform.FindChild("CharacterImageBase/Bg").GetComponent<UI2DSprite>();
        UI2DSprite circleSp = transform.FindChild("CharacterImageBase/Circle").GetComponent<UI2DSprite>();
        UI2DSprite rareSp = transform.FindChild("CharacterImageBase/Rare").GetComponent<UI2DSprite>();
        // The stone variable is reused for the character icon slot; the item image was already
        // assigned to the other sprite above.
        stone = transform.FindChild("CharacterImageBase/2D Sprite").GetComponent<UI2DSprite>();

        // When the item is unequipped the four character layers are not touched, so they keep
        // whatever sprites the prefab or an earlier Init left on them.
        if( isEquiped )
        {
            // Slots come back in the order icon, base, frame, rare: slot 1 goes to Bg, slot 2 to
            // Circle and slot 3 to Rare.
            Sprite[] sprites = getCharacterIcon( userAccessory.equipCharacterId );
            stone.sprite2D = sprites[ 0 ];
            bgSp.sprite2D = sprites[ 1 ];
            circleSp.sprite2D = sprites[ 2 ];
            rareSp.sprite2D = sprites[ 3 ];
        }

        EquipPanelButton btn = transform.FindChild("Button").GetComponent<EquipPanelButton>();
        UI2DSprite sp = btn.GetComponent<UI2DSprite>();
        UIButton nguiBtn = btn.GetComponent<UIButton>();
        Sprite normalSp = null;
        if( isEquiped )
        {
            normalSp = Resources.Load<Sprite>( "Common/Button/btn_small_1" );
        }
        else
        {
            normalSp = Resources.Load<Sprite>( "Common/Button/btn_small_4" );
        }
        // Both the widget sprite and UIButton.normalSprite2D are set, so the button shows the
        // chosen sprite now and returns to it after NGUI's press and hover state changes.
        sp.sprite2D = normalSp;
        nguiBtn.normalSprite2D = normalSp;

        // ボタン押下時処理を変更
        btn.setClickCallback
        (
            delegate() 
            {
                int characterId;
                int accessoryId;
                // For an equipped item the request carries the wearer's character id and
                // accessory_id 0. Otherwise it carries EquipControl.selectedCharacterId, read at
                // click time and not at Init, together with this accessory's user id.
                if( isEquiped )
                {
                    characterId = userAccessory.equipCharacterId;
                    accessoryId = 0;
                }
                else
                {
                    characterId = EquipControl.selectedCharacterId;
                    accessoryId = userAccessory.id;
                }

                // The client is bound to this component. The success handler rebuilds the list
                // through EquipControl.Init instead of patching this panel.
                WWWClient wwwClient = new WWWClient( this );
                wwwClient.OnSuccess += delegate()
                {
                    EquipControl equipControl = GameObject.FindObjectOfType<EquipControl>();
                    equipControl.Init();
                };
                wwwClient.AddData( "character_id" , characterId.ToString() );
                wwwClient.AddData( "accessory_id" , accessoryId.ToString() );
                wwwClient.postConnect( GameSettings.ApiType.EquipAccessory , true );
            }
        );

        // ボタンの文章
        UILabel label = transform.FindChild("Button/Label").GetComponent<UILabel>();
        // The label comes from the same captured flag as the sprite and the click action, so all
        // three agree: removal wording when equipped, equip wording otherwise.
        string str = isEquiped ? "はずす" : "装備";
        label.text = str;
    }

    /// <summary>
    /// Same flow as the accessory overload. It differs in the size suffix on the name, the
    /// colour-specific item icon, the costume endpoint and the costume_id field.
    /// </summary>
    public void Init( TrnUserCostume userCostume )
    {
        MstCostume mstCostume = MasterData.mstCostume[userCostume.mstId];
        int size = userCostume.size;
        UILabel name = transform.FindChild("ItemName/Label").GetComponent<UILabel>();
        name.text = mstCostume.Name;
        // Sizes 0, 1 and 2 add an S, M or L suffix. Any other size leaves the master name
        // unchanged.
        if ( size == 0 )
        {//サイズ補正
            name.text += "（S）";
        }
        else if ( size == 1 )
        {
            name.text += "（M）";
        }
        else if ( size == 2 )
        {
            name.text += "（L）";
        }

        UILabel info = transform.FindChild("Information").GetComponent<UILabel>();
        info.text = mstCostume.Info;

        UI2DSprite icon = transform.FindChild("ItemImageBase/2D Sprite").GetComponent<UI2DSprite>();
        // サイズ指定を行う
        Debug.Log( "コスチュームカラー:" + userCostume.color );
        // The owned costume's color is passed so the item image matches the variant the user
        // holds, not only the master id.
        Sprite iconSp = ResourceManager.loadSprite( ResourceManager.FileType.ITEM_COSTUME , mstCostume.Id , 1 , userCostume.color, true );
        icon.sprite2D = iconSp;

        bool isEquiped = userCostume.equipCharacterId > 0;
        UI2DSprite bgSp = transform.FindChild("CharacterImageBase/Bg").GetComponent<UI2DSprite>();
        UI2DSprite circleSp = transform.FindChild("CharacterImageBase/Circle").GetComponent<UI2DSprite>();
        UI2DSprite rareSp = transform.FindChild("CharacterImageBase/Rare").GetComponent<UI2DSprite>();
        icon = transform.FindChild("CharacterImageBase/2D Sprite").GetComponent<UI2DSprite>();

        if( isEquiped )
        {
            Sprite[] sprites = getCharacterIcon( userCostume.equipCharacterId );
            icon.sprite2D = sprites[ 0 ];
            bgSp.sprite2D = sprites[ 1 ];
            circleSp.sprite2D = sprites[ 2 ];
            rareSp.sprite2D = sprites[ 3 ];
        }

        EquipPanelButton btn = transform.FindChild("Button").GetComponent<EquipPanelButton>();
        UI2DSprite sp = btn.GetComponent<UI2DSprite>();
        UIButton nguiBtn = btn.GetComponent<UIButton>();
        Sprite normalSp = null;
        if( isEquiped )
        {
            normalSp = Resources.Load<Sprite>( "Common/Button/btn_small_1" );
        }
        else
        {
            normalSp = Resources.Load<Sprite>( "Common/Button/btn_small_4" );
        }
        sp.sprite2D = normalSp;
        nguiBtn.normalSprite2D = normalSp;

        // ボタン押下時処理を変更
        btn.setClickCallback
        (
            delegate() 
            {
                int characterId;
                int costumeId;
                // Same rule as the accessory click: the wearer's id with costume_id 0 when
                // equipped, otherwise the currently selected character with this costume's user
                // id.
                if( isEquiped )
                {
                    characterId = userCostume.equipCharacterId;
                    costumeId = 0;
                }
                else
                {
                    characterId = EquipControl.selectedCharacterId;
                    costumeId = userCostume.id;
                }

                WWWClient wwwClient = new WWWClient( this );
                wwwClient.OnSuccess += delegate()
                {
                    EquipControl equipControl = GameObject.FindObjectOfType<EquipControl>();
                    equipControl.Init();
                };
                wwwClient.AddData( "character_id" , characterId.ToString() );
                wwwClient.AddData( "costume_id" , costumeId.ToString() );
                wwwClient.postConnect( GameSettings.ApiType.EquipCostume , true );
            }
        );

        // ボタンの文章
        UILabel label = transform.FindChild("Button/Label").GetComponent<UILabel>();
        string str = isEquiped ? "はずす" : "装備";
        label.text = str;
    }

    /// <summary>
    /// Takes a user character id, not a master id, and resolves the master id through
    /// UserData.trnUserCharacter. It returns four sprites: the portrait, plus base and frame
    /// sprites keyed by attribute and rarity, plus a rare sprite keyed by EventLimitBreakFlag and
    /// rarity. Both Init overloads index into this array by position, so the order of the slots
    /// must not change.
    /// </summary>
    private Sprite[] getCharacterIcon( int characterId )
    {
        int mstId = UserData.trnUserCharacter[ characterId ].mstId;

        int attr = MasterData.mstCharacter[mstId].Attribute;
        
        // rarityで指定された1~4のアセットを使用する
        int rarity = MasterData.mstCharacter[mstId].Rarity;

        // 凸フラグ
        int limitBreakFlag = MasterData.mstCharacter[mstId].EventLimitBreakFlag;

        Sprite[] sp = new Sprite[ 4 ];
        sp[ 0 ] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON , mstId, true);
        sp[ 1 ] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE , attr , rarity, true);
        sp[ 2 ] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME , attr , rarity, true);
        sp[ 3 ] = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE , limitBreakFlag , rarity, true);

        return sp;
    }
}
