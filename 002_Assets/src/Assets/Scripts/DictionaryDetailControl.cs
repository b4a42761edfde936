/*
 * Shows the read-only encyclopedia view of one character in the status scene, taking the master ID
 * from the static SelectMstId that DictionaryIcon sets before it loads this scene. Start loads the
 * profile sprite sheet and then calls init. init reads the character's master record and fills the
 * labels, rarity stars, size, group and range icons, terrain and nocturnal markers, profile texts
 * and background. It also hides the controls that only apply to owned characters. On quit, the
 * dictionary tab index that DictionaryTabControl saved is cleared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DictionaryDetailControl : MonoBehaviour {

	/// <summary>
	/// RedlistCode value that takes the second profile branch in init: a different red list sprite,
	/// and the scientific name and genus rows hidden.
	/// </summary>
	const int		REDLIST_UMA	= 8;

	/// <summary>
	/// Static, so it survives the scene load between the dictionary list and this view. An ID that
	/// is not a key of MasterData.mstCharacter makes the first lookup in init throw
	/// KeyNotFoundException.
	/// </summary>
	public static int SelectMstId
	{
		get
        { 
            return selectMstId;
        }
		set
        { 
            selectMstId = value;
        }
	}
	private static int selectMstId = 0;

	/// <summary>
	/// Sprites from the profile sheet, searched by name in init for the size icon and the red list
	/// frame.
	/// </summary>
	private Sprite[]    _profileSprites;
	
	// Use this for initialization
	void Start()
	{
		// Must run before init, because init passes this array to Array.Find, and Array.Find
		// throws ArgumentNullException on a null array.
		_profileSprites = Resources.LoadAll<Sprite>("CharacterStatusScene/prf_obj");
        init();
	}
	
	/// <summary>
	/// Public and safe to call again: stars from an earlier call are destroyed and replaced sprites
	/// are released, so a new SelectMstId can be shown without reloading the scene.
	/// </summary>
	public void init()
    {
		Dictionary<int, MstCharacter> Chars = MasterData.mstCharacter;
        GameObject statusWindow	= GameObject.Find("UI Root").transform.FindChild("Root/CharacterStatus").gameObject;
		GameObject statusBgWindow	= GameObject.Find("Bg").transform.FindChild("CharacterStatus").gameObject;

		string name = Chars[SelectMstId].Name;
		GameObject.Find("UI Root/Root/CharacterName").GetComponent<UILabel>().text = name;

		// The dictionary shows base values only, so the level is fixed at 1 and the level gauges
		// are hidden further down.
		int lv = 1;
		int maxlv = Chars[SelectMstId].MaxLevel;
		statusWindow.transform.FindChild("LvCost/Level").GetComponent<UILabel>().text = lv.ToString ();
		statusWindow.transform.FindChild("LvCost/MaxLevel").GetComponent<UILabel>().text = maxlv.ToString ();
		int cost = Chars[SelectMstId].Cost; 
		statusWindow.transform.FindChild("LvCost/Cost").GetComponent<UILabel>().text = cost.ToString ();

		int skillId = Chars[SelectMstId].MstSkillId;
		string skillName = MasterData.mstSkill[skillId].Name;
		string skillText = MasterData.mstSkill[skillId].Info;
        statusWindow.transform.FindChild("Skill/Name").GetComponent<UILabel>().text = skillName;
        statusWindow.transform.FindChild("Skill/Skill").GetComponent<UILabel>().text = skillText;

		int hp = Chars[SelectMstId].Hp;
        statusWindow.transform.FindChild("Status/Hp").GetComponent<UILabel>().text = hp.ToString ();
		int attack = Chars[SelectMstId].Attack;
        statusWindow.transform.FindChild("Status/Attack").GetComponent<UILabel>().text = attack.ToString ();
		int movespeed = Chars[SelectMstId].MoveSpeed;
        statusWindow.transform.FindChild("Status/MoveSpeed").GetComponent<UILabel>().text =  movespeed.ToString ();
		// Shown scaled by 100; for example, an AttackSpeed of 1.5 is displayed as 150.
		float attackspeed = Chars[SelectMstId].AttackSpeed * 100;
        statusWindow.transform.FindChild("Status/AttackSpeed").GetComponent<UILabel>().text = (attackspeed).ToString ();

		int knockBack=Chars[selectMstId].KnockBack;
		int weight=Chars[selectMstId].Weight;
        statusWindow.transform.FindChild("Status/KnockBack").GetComponent<UILabel>().text = knockBack.ToString()+" / "+weight.ToString();

		int reach=Chars[selectMstId].Reach;
        statusWindow.transform.FindChild("Status/Reach").GetComponent<UILabel>().text = reach.ToString();

		float skillChargeSpeed=Chars[selectMstId].SkillChargeSpeed;
        statusWindow.transform.FindChild("Status/SkillChargeSpeed").GetComponent<UILabel>().text = skillChargeSpeed.ToString();

		int sameCount=Chars[selectMstId].SameAttackCount;
        statusWindow.transform.FindChild("Status/SameAttackCount").GetComponent<UILabel>().text = sameCount.ToString();

		// The scaling is undone, so for AttackSpeed 1.5, Attack 200 and SameAttackCount 3, one is
		// 300 and all is 900; the int casts truncate any fraction.
		float one=(attackspeed/100f)*attack;
		float all=(attackspeed/100f)*attack*sameCount;
		Debug.Log("[DPS]"+one+"/"+all);
        statusWindow.transform.Find ("Status/DPS/Label").GetComponent<UILabel> ().text = ((int)one).ToString()+" / "+((int)all).ToString();

		int rare = MasterData.mstCharacter[selectMstId].Rarity;
		GameObject starObj = Resources.Load<GameObject>("CharacterStatusScene/star");
		float OFFSET_X = 29;
		// Centres the row of stars on -245. For rare 3: -245 - 29*2/2 = -274, giving stars at
		// -274, -245 and -216. For rare 2 the float math gives -259.5 and -230.5.
		float startPosition = -245 - OFFSET_X * (rare - 1) /2;

		float LIMIT_OFFSET_Y = -221;
		int	limit = MasterData.mstCharacter[selectMstId].EventLimitBreakFlag;		// 限界突破フラグ
		// The sprite is set on the loaded prefab before the loop, so every star instantiated below
		// carries the sprite chosen by the limit break flag.
		starObj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.RARITY_32, limit);

		// Destroys star0, star1 and so on from a previous init, stopping at the first index not
		// found. Destroy is deferred to the end of the frame.
		int i=0;
		while(true)
        {
			Transform obj = statusBgWindow.transform.FindChild("star"+i.ToString());
			if (obj)
            {
				Destroy(obj.gameObject);
			}
			else 
            {
				break;
			}
			i++;
		}

		for(int p=0;p<rare;p++)
        {
			float posX = 0;
			posX = startPosition + p * OFFSET_X;

			Vector3 pos = new Vector3(posX, LIMIT_OFFSET_Y, 0f);

			GameObject star = Instantiate(starObj, pos, starObj.transform.rotation) as GameObject;
			star.transform.parent = statusBgWindow.transform;
			// Assigning transform.parent keeps the world position, so localPosition is set again
			// to make pos relative to statusBgWindow.
			star.transform.localPosition = pos;
			star.transform.localScale = new Vector3(1f, 1f, 1f);
			star.layer = 	1;
			star.name = "star"+p.ToString();
		}

		// サイズ表示
		int size = MasterData.mstCharacter[selectMstId].Size;
        // Size indexes this array, so it must be 0, 1 or 2; any other value throws
        // IndexOutOfRangeException.
        string[] sizeStr= new string[]{"S", "M", "L"};
        var sizeSprite = Array.Find(_profileSprites, sprite => sprite.name.Equals("prf_size_" + sizeStr[size]));
        statusWindow.transform.FindChild("Size").GetComponent<UI2DSprite>().sprite2D = sizeSprite;

		// 育成状態を表示
		statusBgWindow.transform.FindChild ("AttackType").transform.FindChild ("LimitBreakNum").gameObject.SetActive (false);
		// AttackType selects the range icon by file-name suffix under Common/RangeIcon.
		int	range = MasterData.mstCharacter[selectMstId].AttackType;
		Transform uiRange = statusBgWindow.transform.FindChild("AttackType/Icon");
		uiRange.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>( "Common/RangeIcon/common_rng_" + range );

		int	selectGrpNameId = MasterData.mstCharacter[selectMstId].GroupId;
		Transform uiGrp = statusBgWindow.transform.FindChild("Group/GroupIcon");
		// The sprite shown now is passed to textureOneRelease for this scene before the new group
		// icon is loaded, so repeated init calls hand each replaced sprite back.
		if( uiGrp.GetComponent<UI2DSprite>().sprite2D ) {
			ResourceManager.textureOneRelease( Application.loadedLevelName , uiGrp.GetComponent<UI2DSprite>().sprite2D );
		}
		uiGrp.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.GROUP_ICON, selectGrpNameId);

		Transform uiChar = statusBgWindow.transform.FindChild("Character");
		if( uiChar.GetComponent<UI2DSprite>().sprite2D ) {
			ResourceManager.textureOneRelease( Application.loadedLevelName , uiChar.GetComponent<UI2DSprite>().sprite2D );
		}
		// The sprite is loaded with a centred pivot. The 0.65 scale is set after MakePixelPerfect,
		// so the scale is not overwritten by it.
		uiChar.GetComponent<UI2DSprite>().sprite2D =ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, selectMstId, new Vector2(0.5f, 0.5f));
		uiChar.GetComponent<UI2DSprite>().MakePixelPerfect();
		uiChar.localScale= new Vector3(0.65f, 0.65f, 1f);

		GameObject statusBgProfileWindow = GameObject.Find("Bg").transform.FindChild("CharacterProfile").gameObject;
		GameObject statusProfileWindow	 = GameObject.Find("UI Root/Root").transform.FindChild("CharacterProfile").gameObject;

		// プロフィール系
		statusProfileWindow.transform.FindChild("Cv").GetComponent<UILabel>().text = MasterData.mstCharacter[SelectMstId].VoiceArtist;
		statusProfileWindow.transform.FindChild("Profile").GetComponent<UILabel>().text = MasterData.mstCharacter[SelectMstId].Profile;
		int	selectRedlist = MasterData.mstCharacter[SelectMstId].RedlistCode;
		GameObject objRedList = statusBgProfileWindow.transform.FindChild("Redlist").gameObject;
		// RedlistCode indexes this array directly; entries 1 to 7 are suffixes of the marker
		// children under Redlist.
		string[] strRedlist= new string[]{string.Empty,"LC","NT","VU","EN","CR","EW","EX"};
		// レッドリストマーカーの初期化
		for(int r=1; r<strRedlist.Length; r++){
			// Index 0 is skipped, so the seven named markers are all hidden before at most one is
			// switched on below.
			objRedList.transform.FindChild("prf_grp_redlist_" + strRedlist[r]).gameObject.SetActive(false);
		}
		// For any code other than REDLIST_UMA, the normal frame, the scientific name, the genus
		// and the matching marker are shown.
		if(selectRedlist != REDLIST_UMA)
		{
			// UMAではない生物
			// 各レッドリストのマークを表示する
			statusBgProfileWindow.transform.FindChild("Redlist").GetComponent<UI2DSprite>().sprite2D = Array.Find(_profileSprites, sprite=>sprite.name.Equals("prf_grp_redlist"));
			// 学名を表示する
			statusProfileWindow.transform.FindChild("Data/ScientificName").gameObject.SetActive(true);
			// 属名を表示する
			statusProfileWindow.transform.FindChild("Data/Genus").gameObject.SetActive(true);
			// 学名、属名を表示する
			statusProfileWindow.transform.FindChild("Data/ScientificName").GetComponent<UILabel>().text = MasterData.mstCharacter[SelectMstId].ScientificName;
			statusProfileWindow.transform.FindChild("Data/Genus").GetComponent<UILabel>().text = MasterData.mstCharacter[SelectMstId].Genus;
			objRedList.transform.FindChild("prf_grp_redlist_" + strRedlist[selectRedlist]).gameObject.SetActive(true);
		}
		else
		{
			// All markers stay hidden here, and the rows set active in the other branch are turned
			// off, because the view may be reused.
			objRedList.GetComponent<UI2DSprite>().sprite2D = Array.Find(_profileSprites, sprite=>sprite.name.Equals("prf_grp_redlist_2"));
			// 学名を表示しない
			statusProfileWindow.transform.FindChild("Data/ScientificName").gameObject.SetActive(false);
			// 属名を表示しない
			statusProfileWindow.transform.FindChild("Data/Genus").gameObject.SetActive(false);
		}

		// お気に入りとキャラクエストを表示しない
		GameObject.Find("UI Root/Root").transform.FindChild("CharacterStatus/ButtonFavorites").gameObject.SetActive(false);
		// Favorites, character quest, buildup and limit break are hidden in this view, while Equip
		// is switched on.
		GameObject.Find("UI Root/Root").transform.FindChild("CharacterStatus/CharaQuest").gameObject.SetActive(false);
		GameObject.Find("UI Root/Root").transform.FindChild("CharacterStatus/Equip").gameObject.SetActive(true);
		GameObject.Find("UI Root/Root").transform.FindChild("CharacterStatus/BuildupButton").gameObject.SetActive(false);
		GameObject.Find("UI Root/Root").transform.FindChild("CharacterStatus/LimitBreakButton").gameObject.SetActive(false);
		
		// The experience gauges and the to-next-level label are hidden because no owned level
		// exists in the dictionary.
		statusBgWindow.transform.FindChild ("prf_grp_lvcost/GaugeLeft").gameObject.SetActive (false);
		statusBgWindow.transform.FindChild ("prf_grp_lvcost/GaugeCenter").gameObject.SetActive (false);
		statusBgWindow.transform.FindChild ("prf_grp_lvcost/GaugeRight").gameObject.SetActive (false);
        statusWindow.transform.Find ("LvCost/ToNextLevel").gameObject.SetActive (false);

		statusWindow.transform.FindChild ("Affinitys/Affinity1").gameObject.SetActive(false);

		//得意地形
		if (0 <= MasterData.mstCharacter[SelectMstId].GoodField)
        {
			GameObject affinity = statusWindow.transform.FindChild ("Affinitys/Affinity2").gameObject;
            // A negative GoodField hides the icon. Otherwise the terrain icon index is the value
            // plus one, so GoodField 0 loads icon 1.
            Sprite sprite = ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON, MasterData.mstCharacter[SelectMstId].GoodField + 1);
			affinity.GetComponent<UI2DSprite> ().sprite2D = sprite;
			affinity.SetActive (true);
            affinity.GetComponent<CharacterStatusCallBalloon>().init();

		}
		else
        {
			GameObject affinity = statusWindow.transform.FindChild ("Affinitys/Affinity2").gameObject;
			affinity.SetActive (false);
		}

		//苦手地形
		if (0 <= MasterData.mstCharacter[SelectMstId].BadField)
        {
			GameObject affinity = statusWindow.transform.FindChild ("Affinitys/Affinity3").gameObject;
            // Same rule as GoodField: a negative value hides Affinity3, and value plus one selects
            // the icon.
            Sprite sprite =  ResourceManager.loadSprite(ResourceManager.FileType.MAP_TERRAIN_ICON, MasterData.mstCharacter[SelectMstId].BadField + 1);
			affinity.GetComponent<UI2DSprite> ().sprite2D = sprite;
			affinity.SetActive (true);
			affinity.GetComponent<CharacterStatusCallBalloon> ().init ();

		}
		else 
        {
			GameObject affinity = statusWindow.transform.FindChild ("Affinitys/Affinity3").gameObject;
			affinity.SetActive (false);
		}

		//夜行性
		if(0 != MasterData.mstCharacter[SelectMstId].Nocturnal) {
            // Any non-zero Nocturnal value shows the marker and initialises its balloon.
            statusWindow.transform.FindChild ("Nocturnal").gameObject.SetActive(true);
			statusWindow.transform.FindChild ("Nocturnal").gameObject.GetComponent<CharacterStatusCallBalloon> ().init ();
		}
		else {
			statusWindow.transform.FindChild ("Nocturnal").gameObject.SetActive(false);
		}

		GameObject bg = GameObject.Find ("Bg");
		GameObject bgMove = GameObject.Find ("BgMove");

		// The old background sprite is destroyed only if it exists and does not share its texture
		// with BgMove, so a texture that BgMove still shows is left alone.
		if(bg.GetComponent<SpriteRenderer>().sprite && bg.GetComponent<SpriteRenderer>().sprite.texture != bgMove.GetComponent<SpriteRenderer>().sprite.texture){
			Destroy(bg.GetComponent<SpriteRenderer>().sprite);
		}
        // The background is chosen by the character's Attribute and rarity.
        bg.GetComponent<SpriteRenderer>().sprite = ResourceManager.loadSprite(ResourceManager.FileType.STATUS_BG, MasterData.mstCharacter[SelectMstId].Attribute, rare);

		statusBgWindow.transform.FindChild("prf_grp_chart").gameObject.GetComponent<CharacterStatusRadarChart>().init();
        statusBgProfileWindow.transform.FindChild("MortionViewer").gameObject.GetComponent<CharacterStatusAnimationControl>().init (selectMstId, 0, 0);
	}

	void OnApplicationQuit()
	{
		// Removes the tab index written by DictionaryTabControl, so a saved dictionary tab does
		// not last past an app exit.
		if(PlayerPrefs.HasKey("DictionaryTabIndex"))
		{
			PlayerPrefs.DeleteKey("DictionaryTabIndex");
		}
    }
}
