/*
 * Fills the character status screen for the user character chosen through the static
 * SelectCharaId. Start loads the profile sprite sheet and, unless the previous scene was the
 * dictionary, the friendship display script; it then calls init. init reads the user character
 * record and its master record to set the skill, rarity stars, level, cost, EXP gauge, name, size,
 * attack type, group, portrait, profile, redlist badge, background, radar chart and specific icon,
 * and it calls updateEquip. updateEquip redraws the equipment icons, computed stats, terrain
 * affinities, nocturnal marker and motion viewer, and it can be called again on its own. Before a
 * sprite is replaced, the old one is handed to ResourceManager.textureOneRelease.
 */
using System;
using UnityEngine;

public class CharacterStatusControl : MonoBehaviour
{
    /// <summary>
    /// When RedlistCode equals this value, the redlist badge uses the prf_grp_redlist_2 sprite, the
    /// scientific name and genus labels are hidden, and no per-code badge is shown.
    /// </summary>
    private const int REDLIST_UMA = 8;

    /// <summary>
    /// This is static, so the selection is kept across the scene load. It is used as the key into
    /// UserData.trnUserCharacter by init and updateEquip.
    /// </summary>
    private static int selectCharaId = 0;

    public static int SelectCharaId
    {
        get
        {
            return CharacterStatusControl.selectCharaId;
        }
        // The setter reads Application.loadedLevelName, so it must be assigned while the scene
        // being left is still loaded. init later compares beforeScene against the dictionary
        // scene. The party ID becomes the current deck number only when coming from party
        // organization while PartyData.Scene is "Organization"; in every other case it is reset to
        // 0.
        set
        {
            CharacterStatusControl.selectCharaId = value;

            // 前のシーンの取得
            CharacterStatusBackButton.beforeScene = Application.loadedLevelName;
            if ("PartyOrganizaationScene" == CharacterStatusBackButton.beforeScene &&
                "Organization" == PartyData.Scene)
            {
                // パーティ編成時は同パーティに設定
                CharacterStatusControl.selectPartyId = PartySceneManager.DeckNo;
            }
            else
            {
                // それ以外は0
                CharacterStatusControl.selectPartyId = 0;
            }
        }
    }

    public GameObject RarityObj;
    private Sprite[] _profileSprites;
    private static int selectPartyId;
    [SerializeField]
    private CharacterStatusFriendship[] _friendshipBase;

    public static int SelectPartyId
    {
        get
        {
            return CharacterStatusControl.selectPartyId;
        }
        set
        {
            CharacterStatusControl.selectPartyId = value;
        }
    }

    /// <summary>
    /// This writes the field directly and skips the property setter, so beforeScene and
    /// selectPartyId keep their previous values.
    /// </summary>
    public static void setCharacterId(int selectCharaId)
    {
        CharacterStatusControl.selectCharaId = selectCharaId;
    }

    private void Start()
    {
        // This must run before init, because init looks up the size and redlist sprites by name in
        // _profileSprites.
        initResources();
        init();
    }

    private void initResources()
    {
        Debug.Log("init resources!!");
        _profileSprites = Resources.LoadAll<Sprite>("CharacterStatusScene/prf_obj");

        // 図鑑から遷移していない時は親愛度の表示設定を読む
        if (CharacterStatusBackButton.beforeScene != "DictionaryScene")
        {
            string thisSceneScript = ResourceManager.loadSenarioScript("status/ui/FriendshipDegree.txt");
            // An empty script skips setup, so the friendship objects are neither activated nor
            // configured.
            if (string.Empty != thisSceneScript)
            {
                for (int i = 0; i < _friendshipBase.Length; i++)
                {
                    _friendshipBase[i].gameObject.SetActive(true);
                    _friendshipBase[i].init(thisSceneScript);
                }
            }
        }
    }

	/// <summary>
	/// Init this instance.
	/// </summary>
    public void init()
    {
        // 図鑑遷移時は図鑑詳細表示スクリプト以外すんな
        if ("DictionaryScene" == CharacterStatusBackButton.beforeScene)
        {
            // The dictionary detail component takes over this GameObject. The return is what stops
            // the rest of init from running, because Destroy only removes this component at the
            // end of the frame.
            gameObject.AddComponent<DictionaryDetailControl>();
            GameObject.Destroy(this);
            return;
        }
        // The user record supplies the master ID. Every later MasterData.mstCharacter lookup in
        // init uses this ID.
        int mstCharaId = UserData.trnUserCharacter[selectCharaId].mstId;


        GameObject characterStatusNode = GameObject.Find("UI Root").transform.FindChild("Root/CharacterStatus").gameObject;
        GameObject thisSceneRoot = GameObject.Find("UI Root/Bg").transform.FindChild("CharacterStatus").gameObject;

        int mstSkillId = MasterData.mstCharacter[mstCharaId].MstSkillId;
        // A skill ID of 0 means the character has no skill. The name label gets the fixed no-skill
        // text and the description is cleared.
        if (mstSkillId == 0)
        {
            characterStatusNode.transform.Find("Skill/Name").GetComponent<UILabel>().text = "なし";
            characterStatusNode.transform.Find("Skill/Skill").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            characterStatusNode.transform.Find("Skill/Name").GetComponent<UILabel>().text = MasterData.mstSkill[mstSkillId].Name;
            characterStatusNode.transform.Find("Skill/Skill").GetComponent<UILabel>().text = MasterData.mstSkill[mstSkillId].Info;
        }

        int rarity = MasterData.mstCharacter[mstCharaId].Rarity;

        float x = 29;
        // The stars are centred on x = -245 with a spacing of 29. For rarity 3, startX = -245 -
        // 29*2/2 = -274, which puts the stars at -274, -245 and -216. For rarity 1, the single
        // star sits at -245.
        float startX = -245 - (x * (rarity - 1)) / 2;
        float y = -221;

        int eventLimit = MasterData.mstCharacter[mstCharaId].EventLimitBreakFlag;

        // RarityObj is the template for every cloned star, so its sprite must be set, by
        // EventLimitBreakFlag, before the cloning loop.
        RarityObj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.RARITY_32, eventLimit);

        int n = 0;
        // This removes the stars left by an earlier init, star0, star1 and so on, and stops at the
        // first missing index.
        while (true)
        {
            Transform t = thisSceneRoot.transform.FindChild("star" + n);

            if (t)
            {
                GameObject.Destroy(t.gameObject);
                n++;
                continue;
            }
            break;
        }
        for (int i = 0;i < rarity; i++)
        {
            float thisX = 0;

            thisX = startX + i * x;

            Vector3 v3 =new Vector3(thisX, y, 0);

            GameObject newStar = Instantiate(RarityObj, v3, RarityObj.transform.rotation) as GameObject;

            newStar.transform.parent = thisSceneRoot.transform;
            // The local position is set again after reparenting, so v3 is measured from
            // thisSceneRoot rather than in world space. The scale is reset to 1 so the parent's
            // scale does not shrink or grow the star.
            newStar.transform.localPosition = v3;
            newStar.transform.localScale = new Vector3(1, 1, 1);
            newStar.layer = 1;
            newStar.name = "star" + i;

        }

        // get character info
        int level = UserData.trnUserCharacter[selectCharaId].lv;
        int limitBreakCount = UserData.trnUserCharacter[selectCharaId].limitBreakCount;

        characterStatusNode.transform.Find("LvCost/Level").GetComponent<UILabel>().text = level.ToString();
        characterStatusNode.transform.Find("LvCost/Cost").GetComponent<UILabel>().text = MasterData.mstCharacter[mstCharaId].Cost.ToString();
        int maxLevel = MasterData.mstCharacter[mstCharaId].MaxLevel;

        Color maxLevelColor = Color.white;

        GameObject maxLevelNode = thisSceneRoot.transform.FindChild("AttackType").transform.FindChild("LimitBreakNum").gameObject;

        // With limit breaks, the maximum level comes from limitBreakStatus[count - 1], so a count
        // of 1 uses the first entry. The count is shown as "+count" and the maximum level is shown
        // in green.
        if (0 < limitBreakCount)
        {
            maxLevelNode.SetActive(true);
            maxLevelNode.GetComponent<UILabel>().text = "+" + limitBreakCount;
            maxLevel = MasterData.mstCharacter[mstCharaId].limitBreakStatus[limitBreakCount - 1].LimitBreakMaxLevel;
            maxLevelColor = Color.green;
        }
        else
        {
            maxLevelNode.SetActive(false);
        }


        characterStatusNode.transform.Find("LvCost/MaxLevel").GetComponent<UILabel>().text = maxLevel.ToString();
        characterStatusNode.transform.Find("LvCost/MaxLevel").GetComponent<UILabel>().color = maxLevelColor;
        // At or above the maximum level, the remaining EXP is shown as 0. Otherwise it is the
        // threshold in characterLevelList[level] for the character's rarity minus the current EXP.
        // For example, a threshold of 1500 and an EXP of 1200 show 300.
        if (level >= maxLevel)
        {
            characterStatusNode.transform.Find("LvCost/ToNextLevel").GetComponent<UILabel>().text = "0";
        }
        else
        {
            int charaExp = UserData.trnUserCharacter[selectCharaId].exp;
            int nextExp = MasterData.mstLevelCharacter[rarity].characterLevelList[level].Exp;
            int toNextExp = nextExp - charaExp;
           
            characterStatusNode.transform.Find("LvCost/ToNextLevel").GetComponent<UILabel>().text = toNextExp.ToString();
        }

        // The gauge is hidden at the maximum level, and also when the EXP sits exactly on the
        // current level's threshold at index level - 1.
        if (level >= maxLevel || UserData.trnUserCharacter[selectCharaId].exp == MasterData.mstLevelCharacter [rarity].characterLevelList [level - 1].Exp) 
        {
            thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeCenter").gameObject.SetActive (false);
            thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeLeft").gameObject.SetActive (false);
            thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeRight").gameObject.SetActive (false);
            
        } 
        else 
        {
            // This is the fraction of progress between the current level's threshold and the next
            // one. For thresholds 1000 and 1500 with an EXP of 1200, it is 200 / 500 = 0.4, so the
            // width is 194 * 0.4 = 77.6.
            float percentToNext = (float)(UserData.trnUserCharacter [selectCharaId].exp - MasterData.mstLevelCharacter [rarity].characterLevelList [level - 1].Exp) / (MasterData.mstLevelCharacter [rarity].characterLevelList [level].Exp - MasterData.mstLevelCharacter [rarity].characterLevelList [level - 1].Exp);

            float width = 194 * percentToNext;

            const float minWidth = 12;

            // A zero width hides all three gauge pieces. A width of up to 12 shows only the two
            // end caps, with the right cap at x = 42. A larger width stretches the centre to width
            // - 15 and moves the right cap to 28 + width; for 77.6, the centre is 62.6 wide and
            // the right cap sits at 105.6.
            if(width == 0)
            {
                thisSceneRoot.transform.FindChild("prf_grp_lvcost/GaugeCenter").gameObject.SetActive(false);
                thisSceneRoot.transform.FindChild("prf_grp_lvcost/GaugeLeft").gameObject.SetActive(false);
                thisSceneRoot.transform.FindChild("prf_grp_lvcost/GaugeRight").gameObject.SetActive(false);
            }
            else if (minWidth >= width) 
            {
                thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeCenter").gameObject.SetActive (false);
                thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeLeft").gameObject.SetActive (true);
                thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeRight").gameObject.SetActive (true);
                thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeRight").localPosition = new Vector3 (42, 47, 0);
                
            } 
            else 
            {
                thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeCenter").gameObject.SetActive (true);
                thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeLeft").gameObject.SetActive (true);
                thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeRight").gameObject.SetActive (true);
                thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeCenter").GetComponent<UIWidget> ().SetRect (39.5f, 37, width - 15, 20);
                thisSceneRoot.transform.FindChild ("prf_grp_lvcost/GaugeRight").localPosition = new Vector3 (28 + width, 47, 0);
                
            }
        }


        //Name
        GameObject.Find("UI Root/Root/CharacterName").GetComponent<UILabel>().text = MasterData.mstCharacter[mstCharaId].Name;

        //Size
        int size = MasterData.mstCharacter[mstCharaId].Size;
        // Size 0, 1 or 2 selects the S, M or L suffix. The sprite is found by name in the loaded
        // sheet, and it is null when no name matches.
        string[] sizeStr = { "S", "M", "L" };
        Sprite targetSprite = Array.Find<Sprite>(_profileSprites, sprite => sprite.name.Equals("prf_size_" + sizeStr[size]));
        characterStatusNode.transform.FindChild("Size").GetComponent<UI2DSprite>().sprite2D = targetSprite;

        //AttackType
        int attackType = MasterData.mstCharacter[mstCharaId].AttackType;
        Transform attackTypeTransform = thisSceneRoot.transform.FindChild("AttackType/Icon");
        // The attack-type icon is loaded straight from Resources, using AttackType as the number
        // in the path.
        attackTypeTransform.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/RangeIcon/common_rng_" + attackType);

        //Group
        int group = MasterData.mstCharacter[mstCharaId].GroupId;
        Transform groupTransform = thisSceneRoot.transform.FindChild("Group/GroupIcon");

        // The group icon's current sprite, if one exists, is released before the new one is
        // loaded.
        if (groupTransform.GetComponent<UI2DSprite>().sprite2D)
        {
            ResourceManager.textureOneRelease(Application.loadedLevelName, groupTransform.GetComponent<UI2DSprite>().sprite2D);
        }

        var groupSprite = ResourceManager.loadSprite(ResourceManager.FileType.GROUP_ICON, group);
        groupTransform.GetComponent<UI2DSprite>().sprite2D = groupSprite as Sprite;

        // The group icon's sprite is always loaded, but this flag controls whether the icon is
        // visible.
        if (GameSettings.UPDATES_FUNCTIAON)
        {
            groupTransform.gameObject.SetActive(false);
        }
        else
        {
            groupTransform.gameObject.SetActive(true);
        }

        //Character
        Transform characterTransform = thisSceneRoot.transform.FindChild("Character");


        if (characterTransform.GetComponent<UI2DSprite>().sprite2D)
        {
            ResourceManager.textureOneRelease(Application.loadedLevelName, characterTransform.GetComponent<UI2DSprite>().sprite2D);
        }
        // The portrait is loaded with a centred pivot. MakePixelPerfect sizes the widget to the
        // sprite, and the widget is then scaled to 0.65. The collider is set to resize
        // automatically along with it.
        var characterSprite = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, mstCharaId, new Vector2(0.5f, 0.5f));

        characterTransform.GetComponent<UI2DSprite>().sprite2D = characterSprite as Sprite;
        characterTransform.GetComponent <UI2DSprite>().autoResizeBoxCollider = true;
        characterTransform.GetComponent<UI2DSprite>().MakePixelPerfect ();
        characterTransform.localScale = new Vector3(0.65f,0.65f,1);

        //Equip 
        updateEquip();

        //CharacterQ
        characterStatusNode.transform.FindChild("CharaQuest").gameObject.GetComponent<CharacterStatusQuestButton>().init(mstCharaId);

        //Friendship
        GameObject friendshipNode = characterStatusNode.transform.FindChild("Friendship").gameObject;
        // The friendship value is written only when the Friendship node is active.
        if (friendshipNode.gameObject.activeSelf)
        {
            int friendship = UserData.trnUserCharacter[selectCharaId].friendshipDegree;
            friendshipNode.GetComponent<CharacterStatusFriendship>().setNum(friendship);
        }

        // CharacterProfile Node
        GameObject thisSceneProfileNode = GameObject.Find("UI Root/Bg").transform.FindChild("CharacterProfile").gameObject;
        GameObject characterProfileNode = GameObject.Find("UI Root/Root").transform.FindChild("CharacterProfile").gameObject;
        // The voice counter is reset on both the Bg copy and the BgMove copy of the profile.
        thisSceneProfileNode.transform.FindChild("CharaVoice/Voice/VoiceButton").GetComponent<CharacterVoiceButton>().resetVoiceCount();

        GameObject thisSeceneProfileMoveNode = GameObject.Find("UI Root/BgMove").transform.FindChild("CharacterProfile").gameObject;

        thisSeceneProfileMoveNode.transform.FindChild("CharaVoice/Voice/VoiceButton").GetComponent<CharacterVoiceButton>().resetVoiceCount();


        //Cv
        characterProfileNode.transform.FindChild("Cv").GetComponent<UILabel>().text = MasterData.mstCharacter[mstCharaId].VoiceArtist;

        //Profile
        characterProfileNode.transform.FindChild("Profile").GetComponent<UILabel>().text = TextUtil.enterText(MasterData.mstCharacter[mstCharaId].Profile,20);


        //Redlist
        int redlistCode = MasterData.mstCharacter[mstCharaId].RedlistCode;

        GameObject redlistNode = thisSceneProfileNode.transform.FindChild("Redlist").gameObject;

        // The array index is the redlist code, so codes 1 to 7 select a suffix and index 0 is
        // never used. All seven badges are hidden first, and then at most one is shown.
        string[] redlistsStr = { string.Empty, "LC", "NT", "VU", "EN", "CR", "EW", "EX" };

        for (int i = 1; i < redlistsStr.Length; i++)
        {
            redlistNode.transform.FindChild("prf_grp_redlist_" + redlistsStr[i]).gameObject.SetActive(false);
        }

        if (redlistCode != REDLIST_UMA)
        {
            thisSceneProfileNode.transform.FindChild("Redlist").GetComponent<UI2DSprite>().sprite2D = Array.Find<Sprite>(_profileSprites, sprite => sprite.name.Equals("prf_grp_redlist"));
            characterProfileNode.transform.FindChild("Data/ScientificName").gameObject.SetActive(true);
            characterProfileNode.transform.FindChild("Data/Genus").gameObject.SetActive(true);

            characterProfileNode.transform.FindChild("Data/ScientificName").GetComponent<UILabel>().text = MasterData.mstCharacter[mstCharaId].ScientificName;
            characterProfileNode.transform.FindChild("Data/Genus").GetComponent<UILabel>().text = MasterData.mstCharacter[mstCharaId].Genus;

            redlistNode.transform.FindChild("prf_grp_redlist_" + redlistsStr[redlistCode]).gameObject.SetActive(true);
        }
        else
        {
            redlistNode.GetComponent<UI2DSprite>().sprite2D = Array.Find<Sprite>(_profileSprites, sprite => sprite.name.Equals("prf_grp_redlist_2"));

            characterProfileNode.transform.FindChild("Data/ScientificName").gameObject.SetActive(false);
            characterProfileNode.transform.FindChild("Data/Genus").gameObject.SetActive(false);
        }

        //---------------------------------Background--------------------------------//

        // 解放check
        GameObject fadeBg1 = GameObject.Find("Bg");
        GameObject fadeBg2 = GameObject.Find("BgMove");

        // アンロードcheck
        if (fadeBg1.GetComponent<SpriteRenderer>().sprite &&
            fadeBg1.GetComponent<SpriteRenderer>().sprite.texture != fadeBg2.GetComponent<SpriteRenderer>().sprite.texture)
        {
            ResourceManager.textureOneRelease(Application.loadedLevelName, fadeBg1.GetComponent<SpriteRenderer>().sprite);
        }

        // The background is chosen by the character's Attribute and rarity.
        fadeBg1.GetComponent<SpriteRenderer>().sprite = (Sprite)ResourceManager.loadSprite(ResourceManager.FileType.STATUS_BG, MasterData.mstCharacter[mstCharaId].Attribute, rarity);


        //---------------------------------Protect Switch--------------------------------//
        Transform protectButtonNode = characterStatusNode.transform.FindChild("ButtonFavorites");
        // The favorites button is optional, and it is initialised only when it is found.
        if (null != protectButtonNode)
        {
            protectButtonNode.gameObject.GetComponent<CharacterProtectButton>().init();
        }


        //---------------------------------Radar Chart--------------------------------//
        thisSceneRoot.transform.FindChild("prf_grp_chart").gameObject.GetComponent<CharacterStatusRadarChart>().init();


        //---------------------------------Specific Icon--------------------------------//
        int tmpSpecificVirtueNum = MasterData.mstCharacter[mstCharaId].specificVirtue.Count;
        GameObject specificVirtueNode = thisSceneRoot.transform.FindChild("SpecificIcon").gameObject;
        UI2DSprite specificVirtueSprite2D = specificVirtueNode.GetComponent<UI2DSprite>();

        // The icon is cleared and hidden first, so a character without a specific virtue shows
        // nothing. Only the first specificVirtue entry is matched. If several master entries share
        // its ID, the last one in the loop sets the sprite.
        specificVirtueSprite2D.sprite2D = null;

        specificVirtueNode.SetActive(false);

        if (tmpSpecificVirtueNum > 0)
        {
            foreach (var pair in MasterData.mstSpecificVirtue)
            {
                if (pair.Value.Id == MasterData.mstCharacter[mstCharaId].specificVirtue[0].MstSpecificVirtueId)
                {
                    specificVirtueSprite2D.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.SPECIFIC_ICON, pair.Value.ResourceId);
                    specificVirtueSprite2D.MakePixelPerfect();
                    specificVirtueNode.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// This finds the status node again and reads the current selection each time it runs, so it
    /// can be called after the equipment changes. It updates, in order, the equipment icons, the
    /// stats, the affinities, the nocturnal marker and the motion viewer.
    /// </summary>
    public void updateEquip()
    {
        GameObject characterStatusNode = GameObject.Find("UI Root").transform.FindChild("Root/CharacterStatus").gameObject;
        int mstCharaId = UserData.trnUserCharacter[selectCharaId].mstId;
        int equipAccessoryId = UserData.trnUserCharacter[selectCharaId].equipAccessoryId;
        // This stays 0 when no accessory is equipped. The later checks for 0 < mstAccessoryId keep
        // the MasterData.mstAccessory lookups from running in that case.
        int mstAccessoryId = 0;

        //Equip Accessory
        if (equipAccessoryId == 0)
        {
            if (characterStatusNode.transform.FindChild("Equip/Accessory/Icon").gameObject != null)
            {
                characterStatusNode.transform.FindChild("Equip/Accessory/Icon").gameObject.SetActive(false);
            }
        }
        else
        {
            // The equipped ID is a key into the user's accessory records, and that record supplies
            // the master ID used for the icon.
            mstAccessoryId = UserData.trnUserAccessory[equipAccessoryId].mstId;
            Transform tmpAccessoryTransform = characterStatusNode.transform.FindChild("Equip/Accessory/Icon");
            if (tmpAccessoryTransform.GetComponent<UI2DSprite>().sprite2D)
            {
                ResourceManager.textureOneRelease(Application.loadedLevelName, tmpAccessoryTransform.GetComponent<UI2DSprite>().sprite2D);
            }

            Sprite accessorySprite = (Sprite)ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, mstAccessoryId);
            tmpAccessoryTransform.GetComponent<UI2DSprite>().sprite2D = accessorySprite;
            
            tmpAccessoryTransform.gameObject.SetActive(true);
        }

        //Equip Costume
        int equipCostumeId = UserData.trnUserCharacter[selectCharaId].equipCostumeId;
        int mstCostumeId = 0;
        if (equipCostumeId == 0)
        {
            if (characterStatusNode.transform.FindChild("Equip/Body/Icon").gameObject != null)
            {
                characterStatusNode.transform.FindChild("Equip/Body/Icon").gameObject.SetActive(false);
            }
        }
        else
        {
            mstCostumeId = UserData.trnUserCostume[equipCostumeId].mstId;

            Transform tmpCostumeTransform = characterStatusNode.transform.FindChild("Equip/Body/Icon");
            if (tmpCostumeTransform.GetComponent<UI2DSprite>().sprite2D)
            {
                ResourceManager.textureOneRelease(Application.loadedLevelName, tmpCostumeTransform.GetComponent<UI2DSprite>().sprite2D);
            }

            //costumeの色特定させるためにここでcolorを指定。
            int mstCostumeColor = UserData.trnUserCostume[equipCostumeId].color;
            // The costume's color is passed as the last argument, so the icon shows the same color
            // variant that is equipped.
            Sprite costumeSprite = (Sprite)ResourceManager.loadSprite(ResourceManager.FileType.ITEM_COSTUME, mstCostumeId, 1, (int)mstCostumeColor);
            tmpCostumeTransform.GetComponent<UI2DSprite>().sprite2D = costumeSprite;
            
            tmpCostumeTransform.gameObject.SetActive(true);
        }

        //Status
        CharacterStatus charaStatus = new CharacterStatus(selectCharaId, equipAccessoryId);

        characterStatusNode.transform.Find("Status/Attack").GetComponent<UILabel>().text = charaStatus.attack.ToString();
        characterStatusNode.transform.Find("Status/Hp").GetComponent<UILabel>().text = charaStatus.hp.ToString();
        characterStatusNode.transform.Find("Status/AttackSpeed").GetComponent<UILabel>().text = charaStatus.attackSpeed.ToString();
        characterStatusNode.transform.Find("Status/KnockBack").GetComponent<UILabel>().text = charaStatus.knockBack.ToString() + " / " + charaStatus.antiKnockBack.ToString();
        characterStatusNode.transform.Find("Status/MoveSpeed").GetComponent<UILabel>().text = charaStatus.moveSpeed.ToString();
        characterStatusNode.transform.Find("Status/Reach").GetComponent<UILabel>().text = charaStatus.reach.ToString();
        characterStatusNode.transform.Find("Status/SameAttackCount").GetComponent<UILabel>().text = charaStatus.sameAttackCount.ToString();
        characterStatusNode.transform.Find("Status/SkillChargeSpeed").GetComponent<UILabel>().text = charaStatus.skillChargeSpeed.ToString();

        characterStatusNode.transform.Find("Status/DPS/Label").GetComponent<UILabel>().text = ((int)charaStatus.dpsSingle).ToString() + " / " + ((int)charaStatus.dpsMulti).ToString();

        Debug.Log("[DPS]" + charaStatus.dpsSingle + "/" + charaStatus.dpsMulti);

        //Affinity

        int accessoryFieldEffect = -1;

        if (0 < mstAccessoryId && MasterData.mstAccessory[mstAccessoryId].EffectType == ItemEffect.EffectType.SwitchField)
        {
            accessoryFieldEffect = MasterData.mstAccessory[mstAccessoryId].EffectValue;
        }

        //Affinity1
        if (accessoryFieldEffect != -1)
        {
            GameObject affinity1 = characterStatusNode.transform.FindChild("Affinitys/Affinity1").gameObject;

            // This uses the same +1 offset as GoodField and BadField, so a terrain index of 0
            // loads icon 1.
            affinity1.GetComponent<UI2DSprite>().sprite2D = (Sprite)ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON, accessoryFieldEffect + 1);
            affinity1.SetActive(true);
            affinity1.GetComponent<CharacterStatusCallBalloon>().init();
        }
        else
        {
            GameObject affinity1 = characterStatusNode.transform.FindChild("Affinitys/Affinity1").gameObject;
            affinity1.SetActive(false);
        }

        //Affinity2
        if (0 <= MasterData.mstCharacter[mstCharaId].GoodField)
        {
            GameObject affinity2 = characterStatusNode.transform.FindChild("Affinitys/Affinity2").gameObject;

            //ここでのgoodField はmstDataと実際のスプライトの並び順が一致しないためこの処理を噛ましている
            affinity2.GetComponent<UI2DSprite>().sprite2D = (Sprite)ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON, MasterData.mstCharacter[mstCharaId].GoodField + 1);
            affinity2.SetActive(true);
            affinity2.GetComponent<CharacterStatusCallBalloon>().init();
        }
        else
        {
            GameObject affinity2 = characterStatusNode.transform.FindChild("Affinitys/Affinity2").gameObject;
            affinity2.SetActive(false);
        }

        //Affinity3
        if (0 <= MasterData.mstCharacter[mstCharaId].BadField)
        {
            GameObject affinity3 = characterStatusNode.transform.FindChild("Affinitys/Affinity3").gameObject;

            //ここでのbadField はmstDataと実際のスプライトの並び順が一致しないためこの処理を噛ましている
            affinity3.GetComponent<UI2DSprite>().sprite2D = (Sprite)ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON, MasterData.mstCharacter[mstCharaId].BadField + 1);


            //和解地形と同じだった場合は半透明にして表示
            float oparityNum = 1f;

            // When the bad terrain is the same as the accessory's terrain, the RGB values drop to
            // 0.5 and alpha stays at 1. When no field accessory is equipped, -1 never matches,
            // because this branch only runs when BadField is 0 or higher.
            if (MasterData.mstCharacter[mstCharaId].BadField == accessoryFieldEffect)
            {
                oparityNum = .5f;
            }

            affinity3.GetComponent<UI2DSprite>().color = new Color(oparityNum, oparityNum, oparityNum);

            affinity3.SetActive(true);
            affinity3.GetComponent<CharacterStatusCallBalloon>().init();
        }
        else
        {
            GameObject affinity3 = characterStatusNode.transform.FindChild("Affinitys/Affinity3").gameObject;
            affinity3.SetActive(false);
        }

        //Nocturnal
        if (MasterData.mstCharacter[mstCharaId].Nocturnal != 0 ||
            (0 < mstAccessoryId && MasterData.mstAccessory[mstAccessoryId].EffectType == ItemEffect.EffectType.DarkVisibility))
        {
            characterStatusNode.transform.FindChild("Nocturnal").gameObject.SetActive(true);
            characterStatusNode.transform.FindChild("Nocturnal").gameObject.GetComponent<CharacterStatusCallBalloon>().init();
        }
        else
        {
            characterStatusNode.transform.FindChild("Nocturnal").gameObject.SetActive(false);
        }
        

        //モーションを更新
        var tmpCostume = 0;
        var tmpColor = 0;
        if (equipCostumeId != 0)
        {
            tmpCostume = mstCostumeId;
            tmpColor = UserData.trnUserCostume[equipCostumeId].color;
        }
        GameObject.Find("Bg").transform.FindChild("CharacterProfile").gameObject.transform.FindChild("MortionViewer").gameObject.GetComponent<CharacterStatusAnimationControl>().init(mstCharaId, tmpCostume, tmpColor);

    }//end updateEquip()
}
