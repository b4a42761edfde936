/*
 * Static state shared by the party screens. It holds the current mode string in Scene, which each
 * panel checks before handling input, the previous-scene names, the id chosen for Change, the
 * equipment selection, the panel info type and the sort settings. Each property reads and writes
 * its public field with no checks, so both forms always agree. As static fields, the values stay
 * until overwritten.
 */
using UnityEngine;

public static class PartyData {
	
    public static string scene				= string.Empty;
    public static string preScene			= string.Empty;
    public static string equipPreScene		= string.Empty;
    public static PartyData.PanelInfoType panelInfoType;
    public static string id					= string.Empty;

    public static EquipButton.equipType selectEquip;
    
    public static string Scene {
        get { return scene; }
        set { scene = value; }
    }

    public static string PreScene
    {
        get { return preScene; }
        set { preScene = value; }
    }

    public static string EquipPreScene
    {
        get { return equipPreScene; }
        set { equipPreScene = value; }
    }

    public static EquipButton.equipType SelectEquip
    {
        get { return selectEquip; }
        set { selectEquip = value; }
    }

    public static string ChangeSelectCharaId
    {
        get { return id; }
        set { id = value; }
    }
    
    public static SortType sortType			= SortType.LEVEL;

	
	public static SortType SelectSortType
	{
		get { return sortType; }
		set { sortType = value; }
	}

	public static bool sortReversed		= false;
	
	public static bool SelectSortReversed {
		get { return sortReversed; }
		set { sortReversed = value; }
	}

	/// <summary>
	/// Values are explicit and not contiguous (AKB 34 sits before 26), so they do not form a dense
	/// range.
	/// </summary>
	public enum SortType
	{
		NAME = 1,
		RARITY = 2,
		GET = 3,
		LIMITBREAK = 4,
		LEVEL = 5,
		ATK = 7,
		HP = 8,
		MOVE = 9,
		ATTACK_SPEED = 10,
		KB = 11,
		REACH = 12,
		S_CHARGE = 13,
		MULTI_ATTACK = 14,
		AKB = 34,
        DPS_SINGLE = 26,
        DPS_MULTI = 27,
        PARTY = 28,
        PROTECT = 29,
        RARITY_LOW = 30,
        ATTRIBUTE = 31,
    }
    
    public static PartyData.PanelInfoType PanelInfo
    {
        get { return panelInfoType; }
        set { panelInfoType = value; }
     }
	
	public enum PanelInfoType
    {
        STATUS,
		SKILL,
		EQUIP,
		NONE,
	}
}
