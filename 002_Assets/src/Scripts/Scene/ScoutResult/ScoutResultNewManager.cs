/*
 * Shows the status of newly obtained characters one at a time, filling the panel under "UI
 * Root/CharacterStatusPanel/Bg" and moving to the next character each time a tap is released.
 * setList must be called first. It turns each given master id into the key of an owned character
 * entry, builds three six-axis radar charts and draws page 0. OnPress moves _page forward on
 * release. It redraws while pages remain and otherwise loads the stored next scene. Update counts
 * down a tap cooldown that OnPress checks and resets. updateCharacter writes every label and
 * sprite, releasing each old texture before loading the new one, then calls updateRadarChart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ScoutResultNewManager : MonoBehaviour
{
	/// <summary>
	/// Number of star objects, "Rarity/star1" to "Rarity/star5"; each is shown or hidden on every
	/// redraw.
	/// </summary>
	private const int MAX_RARITY = 5;
	/// <summary>
	/// Keys of owned character entries, stored as strings and parsed back with int.Parse, one per
	/// page, in the order of the master id list.
	/// </summary>
	private List<string>	_generateList;
	/// <summary>
	/// Index into _generateList of the character being shown.
	/// </summary>
	private int 			_page;
	private string			_nextScene;
	private Sprite[]		_profileSprites;
	/// <summary>
	/// Frames left before another press is accepted; OnPress sets it to GameSettings.TAP_COUNT and
	/// Update takes one off per frame.
	/// </summary>
	private int				_onPressCounter;
	/// <summary>
	/// Filled mesh for the character's current stats; the two line charts below outline the master
	/// maximum and minimum values.
	/// </summary>
	RadarChart				_radarChart;
	RadarChart				_radarChartMax;
	RadarChart				_radarChartMin;


	/// <summary>
	/// For each master id, the scan stops at the first owned entry with that id. A duplicate id
	/// therefore maps to the same key again, and an id with no owned entry adds no page. An empty
	/// list leaves no pages: updateCharacter returns at once, and the first release loads the next
	/// scene.
	/// </summary>
	public void setList( List<int> charaMstIdList, string nextScene = "ScoutResultScene" )
	{
		// Profile sprites are searched by name later to pick the size icon.
		_profileSprites = Resources.LoadAll<Sprite>("CharacterStatusScene/prf_obj");

		_page	 = 0;
		// The list is reused across calls, so a second call replaces the pages instead of adding
		// to them.
		if( _generateList == null )
		{
			_generateList = new List<string>();
		}
		else
		{
			_generateList.Clear();
		}

		for( int i = 0; i < charaMstIdList.Count; i++ )
		{
			// Treats the owned character collection as a non-generic IDictionary, so each entry's
			// value is cast to TrnUserCharacter and its key is stored as text.
			foreach( DictionaryEntry pair in (IDictionary)UserData.trnUserCharacter )
			{
				if( charaMstIdList[i] == ( (TrnUserCharacter)pair.Value ).mstId )
				{
					_generateList.Add( pair.Key.ToString() );
					break;
				}
			}
		}

		// 6軸のチャートを作る
		_radarChart = new RadarChart();
		// All three charts share one x/y position on this transform and differ only in z (mesh -5,
		// min line -6, max line -7), which keeps their layers apart.
		_radarChart.init(transform, 6, RadarChart.ChartType.CHART_MESH, new Vector3(94, -148, -5));
		_radarChartMax = new RadarChart();
		_radarChartMax.init(transform, 6, RadarChart.ChartType.CHART_LINE, new Vector3(94, -148, -7));
		_radarChartMin = new RadarChart();
		_radarChartMin.init(transform, 6, RadarChart.ChartType.CHART_LINE, new Vector3(94, -148, -6));
		

		// Draws page 0, since _page was just reset.
		updateCharacter();

		// Assigned after the first draw; only OnPress reads it.
		_nextScene = nextScene;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		if( 0 < _onPressCounter )
		{
			--_onPressCounter;
		}
	}

	/// <summary>
	/// ボタンを押したときに呼ばれる
	/// </summary>
	private void OnPress( bool isDown )
	{
		// Presses and releases both pass this gate. A release that comes fewer than TAP_COUNT
		// frames after an accepted press is dropped, and the page does not advance.
		if( 0 < _onPressCounter )
		{
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		// Only the release advances the page; a press down just starts the cooldown.
		if( !isDown )
		{
			_page++;
			// With three pages, releases take _page to 1 and 2 and redraw each time; the third
			// release makes it 3 and loads _nextScene.
			if( _generateList.Count > _page )
			{
				updateCharacter();
			}
			else
			{
				SceneTransitionManager.LoadLevel( _nextScene, true, true, false );
			}
		}
	}

	/// <summary>
	/// 内容を更新する
	/// </summary>
	private void updateCharacter()
	{
		// Keeps an out-of-range page from indexing the list, for example when setList was given no
		// matching characters.
		if ( _generateList.Count <= _page )
		{
			return;
		}

		// The stored key is parsed back to look up the owned character, and its master id selects
		// every master-data row below.
		int	selectCharaId	= int.Parse( _generateList[ _page ] );
		int charaMstId		= UserData.trnUserCharacter[ selectCharaId ].mstId;
		
		// UI
		GameObject obj		= GameObject.Find("UI Root/CharacterStatusPanel/Bg");

		// スキル
		int skillMstId = MasterData.mstCharacter [ charaMstId ].MstSkillId;
		// A skill id of 0 means no skill: the name label gets fixed text and the description is
		// cleared.
		if( skillMstId == 0 )
		{
			obj.transform.Find( "Skill/Name" ).GetComponent< UILabel >().text = "なし";
			obj.transform.Find( "Skill/Skill" ).GetComponent< UILabel >().text = string.Empty;
		} 
		else 
		{
			obj.transform.Find( "Skill/Name" ).GetComponent< UILabel >().text = MasterData.mstSkill [ skillMstId ].Name;
			obj.transform.Find( "Skill/Skill" ).GetComponent< UILabel >().text = MasterData.mstSkill [ skillMstId ].Info;
		}

		int rarity		= MasterData.mstCharacter[ charaMstId ].Rarity;
		float starSize	= 29.0f;
		// Start offset for the star row; the even-rarity term adds half a star width. Rarity 3
		// gives 16 - 58 + 0 = -42, so stars 1 to 3 sit at x = -13, 16, 45. Rarity 2 gives 16 - 29
		// + 14.5 = 1.5, so its stars sit at 30.5 and 59.5.
		float pos_x		= 16 - starSize * (rarity - 1) + (rarity + 1)%2 * starSize / 2;
		float pos_y		= 0;
		// Stars numbered above the rarity are hidden; a rarity above 5 still shows only five.
		for( int i = 1; i <= MAX_RARITY; i++ )
		{
			if( rarity >= i )
			{
				// 星の位置を計算
				float loopPos = 0;
				loopPos = pos_x + i * starSize; 

				Vector3 pos = new Vector3(loopPos, pos_y, 0);
				obj.transform.FindChild( "Rarity/star" + i ).gameObject.SetActive( true );
				obj.transform.FindChild( "Rarity/star" + i).transform.localPosition = pos;
			}
			else
			{
				obj.transform.FindChild( "Rarity/star" + i ).gameObject.SetActive( false );
			}
		}

		// キャラクター背景フレーム
		// 属性とレアリティを見て、前と違う場合はテクスチャを読み込む
		if( 0 < _page )
		{
			// After the first page, the background frame is reloaded only when attribute or rarity
			// differs from the previous page; otherwise the loaded sprite is kept.
			int prevCharaId		= int.Parse( _generateList[ _page - 1 ] );
			int prevCharaMstId	= UserData.trnUserCharacter[ prevCharaId ].mstId;
			
			if( MasterData.mstCharacter[ charaMstId ].Attribute != MasterData.mstCharacter[ prevCharaMstId ].Attribute ||
			    MasterData.mstCharacter[ charaMstId ].Rarity != MasterData.mstCharacter[ prevCharaMstId ].Rarity )
			{
				// A Unity object counts as false when unset or destroyed, so a release happens
				// only when a sprite is actually present.
				if( ( obj.GetComponent< UI2DSprite >().sprite2D  ) )
				{
					ResourceManager.textureOneRelease( Application.loadedLevelName, obj.GetComponent< UI2DSprite >().sprite2D );
				}
				obj.GetComponent< UI2DSprite >().sprite2D = ResourceManager.loadSprite(
					ResourceManager.FileType.STATUS_BG, MasterData.mstCharacter[ charaMstId ].Attribute, rarity, true );
			}
		}
		else
		{
			// The first page always replaces the background, whatever setList left behind from an
			// earlier call.
			if( ( obj.GetComponent< UI2DSprite >().sprite2D  ) )
			{
				ResourceManager.textureOneRelease( Application.loadedLevelName, obj.GetComponent< UI2DSprite >().sprite2D );
			}
			obj.GetComponent< UI2DSprite >().sprite2D = ResourceManager.loadSprite(
				ResourceManager.FileType.STATUS_BG, MasterData.mstCharacter[ charaMstId ].Attribute, rarity, true );
		}

		int level			= UserData.trnUserCharacter[ selectCharaId ].lv;
		int limitBreakCount	= UserData.trnUserCharacter[ selectCharaId ].limitBreakCount;
		GameObject limitBreakObj = obj.transform.FindChild( "AttackType" ).transform.FindChild( "LimitBreakNum" ).gameObject;
		// The limit-break label is shown only for a positive count, as "+N".
		if ( limitBreakCount > 0 )
		{
			limitBreakObj.SetActive( true );
			limitBreakObj.GetComponent< UILabel >().text = "+" + limitBreakCount.ToString();
		}
		else {
			limitBreakObj.SetActive( false );
		}
		obj.transform.Find( "LvCost/Level" ).GetComponent< UILabel >().text = level.ToString();
		obj.transform.Find( "LvCost/Cost" ).GetComponent< UILabel >().text = MasterData.mstCharacter[ charaMstId ].Cost.ToString();

		int maxLevel		= MasterData.mstCharacter[ charaMstId ].MaxLevel;
		// With limit breaks, the cap comes from limitBreakStatus[count - 1]; for example, count 2
		// reads entry 1 and overrides MaxLevel.
		if( limitBreakCount > 0 )
		{
			maxLevel		= MasterData.mstCharacter[ charaMstId ].limitBreakStatus[ limitBreakCount - 1 ].LimitBreakMaxLevel;
		}
		obj.transform.Find( "LvCost/MaxLevel" ).GetComponent< UILabel >().text = maxLevel.ToString();
		// At or above the cap the label shows 0. Otherwise it shows the table's value for this
		// rarity and current level minus the character's current exp.
		if( level >= maxLevel )
		{
			obj.transform.Find( "LvCost/ToNextLevel" ).GetComponent< UILabel >().text = "0";
		} else {
			int currentExp	= UserData.trnUserCharacter[ selectCharaId ].exp;
			int nextLvExp	= MasterData.mstLevelCharacter[ rarity ].characterLevelList[ level ].Exp;

			obj.transform.Find( "LvCost/ToNextLevel" ).GetComponent< UILabel >().text = ( nextLvExp - currentExp ).ToString();
		}

		UILabel charaName		= GameObject.Find("UI Root/CharacterStatusPanel/Bg/CharacterName").GetComponent<UILabel>();
		charaName.text			= MasterData.mstCharacter[ charaMstId ].Name;
		// ステータス
		int attack	= UserData.trnUserCharacter[ selectCharaId ].attack;
		obj.transform.Find( "Status/Attack" ).GetComponent< UILabel >().text = attack.ToString();
		
		int hp		= UserData.trnUserCharacter[ selectCharaId ].hp;
		obj.transform.Find( "Status/Hp" ).GetComponent< UILabel >().text = hp.ToString();

		// Stored as a fraction and shown times 100, truncated to an integer; the untruncated float
		// is reused for DPS below.
		float attackSpeed = MasterData.mstCharacter[ charaMstId ].AttackSpeed * 100;
		obj.transform.Find( "Status/AttackSpeed" ).GetComponent< UILabel >().text = ((int)attackSpeed).ToString();
		
		int knockBack = MasterData.mstCharacter[ charaMstId ].KnockBack;
		obj.transform.Find( "Status/KnockBack" ).GetComponent< UILabel >().text = knockBack.ToString();
		
		int moveSpeed = MasterData.mstCharacter[ charaMstId ].MoveSpeed;
		obj.transform.Find( "Status/MoveSpeed" ).GetComponent< UILabel >().text = moveSpeed.ToString();

		int reach = MasterData.mstCharacter[ charaMstId ].Reach;
		obj.transform.Find( "Status/Reach" ).GetComponent< UILabel >().text = reach.ToString();

		int sameAttackCount = MasterData.mstCharacter [ charaMstId ].SameAttackCount;
		obj.transform.Find ("Status/SameAttackCount").GetComponent<UILabel>().text = sameAttackCount.ToString ();
		
		int skillChargeSpeed = MasterData.mstCharacter [ charaMstId ].SkillChargeSpeed;
		obj.transform.Find ("Status/SkillChargeSpeed").GetComponent<UILabel>().text = skillChargeSpeed.ToString ();
		
		// DPS
		float once = attackSpeed / 100 * attack;
		// once is AttackSpeed times attack, and sum also multiplies by SameAttackCount.
		// AttackSpeed 0.5, attack 200 and count 3 give once 100 and sum 300, shown as "100 / 300".
		float sum = attackSpeed / 100 * attack * sameAttackCount;
		obj.transform.Find ("Status/DPS/Label").GetComponent<UILabel>().text = ((int)once).ToString() + " / " + ((int)sum).ToString ();

		int size = MasterData.mstCharacter [ charaMstId ].Size;
		string[] sizeStr = { "S", "M", "L" };
		// Size 0, 1 or 2 selects "S", "M" or "L". If no sprite has the built name, Array.Find
		// returns null and the icon is blanked.
		Sprite sizeSprite = System.Array.Find<Sprite>( _profileSprites, sprite => sprite.name.Equals( "prf_size_" + sizeStr[ size ] ) );
		obj.transform.FindChild( "Size" ).GetComponent< UI2DSprite >().sprite2D = sizeSprite;

		// 射程
		int type = MasterData.mstCharacter [ charaMstId ].AttackType;
		Transform typeTransform = obj.transform.FindChild ("AttackType/Icon");
		// The range icon is loaded straight from Resources by the attack type number.
		typeTransform.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite> ("Common/RangeIcon/common_rng_" + type);

		// 系統
		int group			= MasterData.mstCharacter[ charaMstId ].GroupId;
		Transform groupTrans	= obj.transform.FindChild( "Group/GroupIcon" );
		// The group icon is released and reloaded on every redraw, even when the group is
		// unchanged.
		if( ( groupTrans.GetComponent< UI2DSprite >().sprite2D  ) )
		{
			ResourceManager.textureOneRelease( Application.loadedLevelName, groupTrans.GetComponent< UI2DSprite >().sprite2D );
		}
		groupTrans.GetComponent< UI2DSprite >().sprite2D = ResourceManager.loadSprite(
			ResourceManager.FileType.GROUP_ICON, group, true );

		// キャラクター画像
		UI2DSprite spr = obj.transform.Find( "Character" ).GetComponent< UI2DSprite >();
		// The character image is swapped the same way: release the old texture, then load the one
		// for this master id.
		if( ( spr.sprite2D ) )
		{
			ResourceManager.textureOneRelease( Application.loadedLevelName, spr.sprite2D );
		}
		spr.sprite2D = ResourceManager.loadSprite(
			ResourceManager.FileType.CHARA_PRF, charaMstId, true );

		// 地形適正
		// 表示OFFに初期化
		GameObject affinity2Obj = obj.transform.FindChild ("Affinitys/Affinity2").gameObject;
		GameObject affinity3Obj = obj.transform.FindChild ("Affinitys/Affinity3").gameObject;
		// Both terrain icons start hidden, so a negative GoodField or BadField leaves its icon
		// off.
		affinity2Obj.SetActive( false );
		affinity3Obj.SetActive( false );
		if( 0 <= MasterData.mstCharacter[ charaMstId ].GoodField )
		{
			// Terrain icons are numbered one higher than the field value; GoodField 0 loads icon
			// 1.
			affinity2Obj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(
				ResourceManager.FileType.MAP_TERRAIN_ICON, MasterData.mstCharacter[ charaMstId ].GoodField + 1, true );
			affinity2Obj.SetActive( true );
		}
		if( 0 <= MasterData.mstCharacter[ charaMstId ].BadField )
		{
			affinity3Obj.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(
				ResourceManager.FileType.MAP_TERRAIN_ICON, MasterData.mstCharacter[ charaMstId ].BadField + 1, true );
			affinity3Obj.SetActive( true );
		}

		// 夜行性
		if( MasterData.mstCharacter[ charaMstId ].Nocturnal != 0 )
		{
			// Any nonzero Nocturnal value shows the icon.
			obj.transform.FindChild( "Nocturnal" ).gameObject.SetActive( true );
		}
		else
		{
			obj.transform.FindChild( "Nocturnal" ).gameObject.SetActive( false );
		}

		// 主義（特性）
		int specificCount = MasterData.mstCharacter[ charaMstId ].specificVirtue.Count;
		GameObject specificIconObj = obj.transform.FindChild( "SpecificIcon" ).gameObject;
		UI2DSprite specificRenderer = specificIconObj.GetComponent< UI2DSprite >();
		// Cleared before the lookup so a character with no virtue, or no matching one, shows
		// nothing left over from the previous page.
		specificRenderer.sprite2D = null;
		specificIconObj.SetActive( false );
		if( specificCount > 0 )
		{
			// Only the first virtue entry on the character is used. Every master virtue is
			// scanned, the icon for each matching Id is loaded by ResourceId and resized to its
			// native pixel size.
			foreach( MstSpecificVirtue vertue in MasterData.mstSpecificVirtue.Values )
			{
				if( vertue.Id == MasterData.mstCharacter[ charaMstId ].specificVirtue[ 0 ].MstSpecificVirtueId )
				{
					// 表示とサイズの変更
					specificRenderer.sprite2D = ResourceManager.loadSprite(
						ResourceManager.FileType.SPECIFIC_ICON, vertue.ResourceId, true );
					specificRenderer.MakePixelPerfect();
					specificIconObj.SetActive( true );
				}
			}
		}

		// レーダーチャート更新
		updateRadarChart( selectCharaId );
	}

	/// <summary>
	/// Axes are 0 hp, 1 attack, 2 move speed, 3 attack speed, 4 knock back and 5 reach. Each value
	/// is capped and scaled so the cap maps to 70. The max and min outlines differ from the filled
	/// chart only on hp and attack, which use master Max and base values; the other four axes are
	/// identical in all three charts.
	/// </summary>
	private void updateRadarChart( int selectCharaId )
	{
		int charaMstId	= UserData.trnUserCharacter[ selectCharaId ].mstId;

		int attack			= UserData.trnUserCharacter[ selectCharaId ].attack;
		// Truncated the same way as the attack speed label, so 0.35 becomes 35.
		int attackSpeed		= (int)( MasterData.mstCharacter[ charaMstId ].AttackSpeed * 100 );
		int hp				= UserData.trnUserCharacter[ selectCharaId ].hp;
		int knockBack		= MasterData.mstCharacter[ charaMstId ].KnockBack;
		int moveSpeed		= MasterData.mstCharacter[ charaMstId ].MoveSpeed;
		int reach			= MasterData.mstCharacter[ charaMstId ].Reach;
		int attackMin		= MasterData.mstCharacter[ charaMstId ].Attack;
		int hpMin			= MasterData.mstCharacter[ charaMstId ].Hp;
		int attackMax		= MasterData.mstCharacter[ charaMstId ].MaxAttack;
		int hpMax			= MasterData.mstCharacter[ charaMstId ].MaxHp;

		// レーダーチャート
		_radarChart.setColor( new Color( 0.3f, 0.43f, 0.54f, 0.83f ) );
		// 8000 * 0.00875 = 70, so hp 4000 plots at 35; values above 8000 plot at 70.
		_radarChart.setPoint( 0, Mathf.Min(8000, hp) * 0.00875f );
		_radarChart.setPoint( 1, Mathf.Min(8000, attack) * 0.00875f );
		_radarChart.setPoint( 2, Mathf.Min(120, moveSpeed) * (70f/120f) );
		_radarChart.setPoint( 3, Mathf.Min(80, attackSpeed) * (70f/80f) );
		_radarChart.setPoint( 4, Mathf.Min(80, knockBack) * (70f/80f) );
		_radarChart.setPoint( 5, Mathf.Min(300, reach) * (70f/300f) );

		// Width and color are set again on every redraw, along with the points.
		_radarChartMax.setLineWidth(2);
		_radarChartMax.setColor(new Color(1.0f, 1, 0, 0.7f));
		// The outer outline uses the master MaxHp and MaxAttack.
		_radarChartMax.setPoint(0, Mathf.Min(8000, hpMax) * 0.00875f );
		_radarChartMax.setPoint(1, Mathf.Min(8000, attackMax) * 0.00875f );
		_radarChartMax.setPoint(2, Mathf.Min(120, moveSpeed) * (70f/120f) );
		_radarChartMax.setPoint(3, Mathf.Min(80, attackSpeed) * (70f/80f) );
		_radarChartMax.setPoint(4, Mathf.Min(80, knockBack) * (70f/80f) );
		_radarChartMax.setPoint(5, Mathf.Min(300, reach) * (70f/300f) );
		
		_radarChartMin.setLineWidth(2);
		_radarChartMin.setColor(new Color(0.16f, 0.28f, 0.39f, 1.0f));
		// The inner outline uses the master base Hp and Attack.
		_radarChartMin.setPoint(0, Mathf.Min(8000, hpMin) * 0.00875f );
		_radarChartMin.setPoint(1, Mathf.Min(8000, attackMin) * 0.00875f );
		_radarChartMin.setPoint(2, Mathf.Min(120, moveSpeed) * (70f/120f) );
		_radarChartMin.setPoint(3, Mathf.Min(80, attackSpeed) * (70f/80f) );
		_radarChartMin.setPoint(4, Mathf.Min(80, knockBack) * (70f/80f) );
		_radarChartMin.setPoint(5, Mathf.Min(300, reach) * (70f/300f) );
	}
}
