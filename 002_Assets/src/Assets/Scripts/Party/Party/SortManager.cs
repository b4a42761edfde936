/*
 * Orders the player's characters and accessories and passes the resulting id lists to
 * PartySceneManager.initSortChange or AccessoryCatalogControl.panelSort. Most orders come from a
 * SortedList keyed by strings built from a zero-padded value, sometimes a name, and a zero-padded
 * id, so string order follows numeric order and every key is unique; descending lists are read
 * through CreateReversed. partyCharaSort also records the chosen type and flag in PartyData and
 * swaps the sort label sprite. The static getPartyCharaSortList builds the same character orders
 * over every owned character, without the scene presence filter, and returns them instead of
 * applying them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * パーティ部分のソートスクリプト
 */

internal class ReverseComparer<T> : IComparer<T>
{
	private readonly IComparer<T> comparer = null;
	
	public ReverseComparer(IComparer<T> comparer)
	{
		this.comparer = comparer;
	}
	
	public int Compare(T x, T y)
	{
		// Swapping the arguments inverts any order; with unique keys, the reversed list is exactly
		// the original read backwards.
		return this.comparer.Compare(y, x);
	}
}


public class SortManager : MonoBehaviour
{

	private PartySceneManager     _characterManager;
	private AccessoryCatalogControl _acceCatalogControl;

	//================================================
	// 逆順用関数
	//================================================

	public static SortedList<TKey, TValue> CreateReversed<TKey, TValue> (SortedList<TKey, TValue> source)
	{
		// Copies every entry into a new list that uses the inverted comparer, so iterating it
		// yields keys in descending order while source is left unchanged.
		return new SortedList<TKey, TValue>(source, new ReverseComparer<TKey>(source.Comparer));
	}



	#region 所持キャラソート
	//================================================================================
	// パーティソート
	//================================================================================
	public void partyCharaSort( int type, bool reversed )
	{
		// Looked up on every call; the sort methods below use it both to filter characters and to
		// receive the result.
		_characterManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();

		PartyData.SelectSortType = (PartyData.SortType)type;
		PartyData.SelectSortReversed = reversed;

		// PARTY and PROTECT ignore reversed. For the value types, false gives a descending list,
		// because sortFromType reads ascending only when its flag is true; GET and ATTRIBUTE pass
		// the flag inverted, so false gives ascending.
		switch( (PartyData.SortType)type )
		{
			case PartyData.SortType.PARTY:
				sortParty();
				break;

			case PartyData.SortType.PROTECT:
				sortProtect();
				break;

			case PartyData.SortType.NAME:
			case PartyData.SortType.RARITY:
			case PartyData.SortType.LIMITBREAK:
			case PartyData.SortType.LEVEL:
			case PartyData.SortType.ATK:
			case PartyData.SortType.HP:
			case PartyData.SortType.MOVE:
			case PartyData.SortType.ATTACK_SPEED:
			case PartyData.SortType.KB:
			case PartyData.SortType.REACH:
			case PartyData.SortType.S_CHARGE:
			case PartyData.SortType.MULTI_ATTACK:
			case PartyData.SortType.DPS_SINGLE:
			case PartyData.SortType.DPS_MULTI:
			case PartyData.SortType.AKB:
				sortFromType(type, reversed);
				break;

			case PartyData.SortType.GET:
			case PartyData.SortType.ATTRIBUTE:
				sortFromType(type, !reversed);
				break;

			// Other types leave the list unchanged but still update the stored choice and the
			// label.
			default:
				break;
		}

		// The label sprite is named popup_button_text plus the type padded to two digits, so type
		// 5 gives popup_button_text05; most types take it from the sort_obj sheet, and the rest
		// load a separate sprite.
		if( GameObject.Find("SortBase") )
		{
			if( type <= 24 && type != 11 )
			{
				Sprite[] temp;
				temp = Resources.LoadAll<Sprite>("PartyCommon/Sort/sort_obj");
				
				// If no sheet sprite has that name, Array.Find returns null and the label's sprite
				// is cleared.
				GameObject.Find( "SortBase" ).transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D =
					System.Array.Find( temp, (sprite) => sprite.name.Equals( string.Format( "popup_button_text{0:00}", type ) ) );
			}
			else
			{
				GameObject.Find( "SortBase" ).transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D =
				Resources.Load<Sprite>( string.Format( "PartyCommon/Sort/popup_button_text{0:00}", type ) );
			}
		}
	}



	#endregion


	//================================================================================
	// パーティ時
	//================================================================================

	private void sortParty()
	{
		// Keeps the order of the current deck's comma-separated id string, skipping empty slots
		// and repeats and keeping only ids the scene holds or the one being swapped: "12,,7,12"
		// gives [12, 7]. A non-numeric entry makes int.Parse throw.
		List<int> sortList = new List<int>();

		// 配置キャラ取得
		string[] deckCharacterStr = UserData.trnUserDeck[ PartySceneManager.DeckNo ].characterIdList.Split(',') ;

		for( int i = 0; i < deckCharacterStr.Length; i++ )
		{
			if( !deckCharacterStr[i].Equals( string.Empty ) && !sortList.Contains( int.Parse( deckCharacterStr[i] ) ) )
			{
				int charaId = int.Parse( deckCharacterStr[i] );
				// このシーンの持っているキャラ + 入れ替え時に選んでいるキャラ
				if( _characterManager.checkExistChara( charaId ) || PartyData.ChangeSelectCharaId == charaId.ToString() )
					sortList.Add( charaId );
			}
		}

		_characterManager.initSortChange( sortList );
	}


	//================================================================================
	// プロテクトソート
	//================================================================================

	private void sortProtect()
	{
		// Collects the swap-selected character whatever its flag, plus characters with protectFlg
		// 1 that the scene holds, then orders them by ascending id.
		List<int> sortList = new List<int>();

		// 今設定しているやつ＋ON設定しているやつ
		foreach( DictionaryEntry data in (IDictionary)UserData.trnUserCharacter )
		{
			int charaId = int.Parse( data.Key.ToString() );

			// 選択キャラ
			if( PartyData.ChangeSelectCharaId == charaId.ToString() )
			{
				sortList.Add( charaId );
			}
			// ON 渡されてきたキャラデータ+入れ替え時に出てきてるキャラ
			else 
			{
				int flg = UserData.trnUserCharacter[ charaId ].protectFlg;

				if( flg == 1 )
				{
					if( _characterManager.checkExistChara( charaId ) || PartyData.ChangeSelectCharaId == charaId.ToString() )
					{
						if( !sortList.Contains( charaId ) )
							sortList.Add( charaId );
					}
				}
			}
		}

		// Sorting here makes the result independent of the dictionary's enumeration order.
		sortList.Sort();

		for( int i = 0; i < sortList.Count; i++ )
		{
			Debug.Log( "入替後:" + sortList[i] );
		}

		_characterManager.initSortChange( sortList );
	}



	//================================================================================
	// タイプソートを共用化
	//================================================================================

	private void sortFromType( int type, bool order )
	{
		// 所持キャラリスト取得
		SortedList<string, int> tempList = new SortedList<string, int>();
		foreach( DictionaryEntry data in (IDictionary)UserData.trnUserCharacter )
		{
			int charaId = int.Parse( data.Key.ToString() );

			// Characters the scene does not hold are skipped unless they are the one chosen for
			// swapping.
			if( !_characterManager.checkExistChara( charaId ) && PartyData.ChangeSelectCharaId != charaId.ToString() )
				continue;

			// 名前
			string characterName = getTypeString( type, charaId );

			// The key is the type string plus the id padded to ten digits: NAME with "Ann" and id
			// 42 gives "Ann0000000042". The padded id breaks ties by id and keeps keys unique, so
			// the indexer never overwrites an entry.
			tempList[ characterName + string.Format( "{0:0000000000}", charaId ) ] = charaId;
		}

		List<int> sortList = new List<int>();
		// True reads the keys ascending; false reads them descending through CreateReversed.
		if(order)
		{
			foreach( var data in tempList )
			{
				sortList.Add( data.Value );
			}
		}
		else
		{
			foreach( var data in CreateReversed( tempList ) )
			{
				sortList.Add( data.Value );
			}
		}

		_characterManager.initSortChange( sortList );
	}

	//================================================================================
	// ソート用キー文字
	//================================================================================

	public static string getTypeString( int type, int charaId )
	{
		int mstId = UserData.trnUserCharacter[ charaId ].mstId;
		string name = MasterData.mstCharacter[ mstId ].Name;

		// Numbers are left-padded with zeros so string comparison matches numeric order: level 7
		// gives "00007", which sorts before "00012", whereas plain "7" would sort after "12". A
		// negative value, or one with more digits than the pad width, no longer compares
		// numerically.
		switch( (PartyData.SortType)type )
		{
			// NAME
			case PartyData.SortType.NAME:
				return name;

			// RARITY
			case PartyData.SortType.RARITY:
				// Rarity is prefixed unpadded, and the name then breaks ties.
				return MasterData.mstCharacter[ mstId ].Rarity.ToString() + name;

			// GET
			case PartyData.SortType.GET:
				// An empty prefix leaves the caller's padded id alone to decide the order.
				return string.Empty;

			// LEVEL
			case PartyData.SortType.LEVEL:
				int lv = UserData.trnUserCharacter[ charaId ].lv;
				return string.Format( "{0:00000}", lv ) + name;

			// ATK
			case PartyData.SortType.ATK:
				int atk = UserData.trnUserCharacter[ charaId ].attack;
				return string.Format( "{0:00000}", atk ) + name;

			// HP
			case PartyData.SortType.HP:
				int hp = UserData.trnUserCharacter[ charaId ].hp;
				return string.Format( "{0:00000}", hp ) + name;

			// REACH
			case PartyData.SortType.REACH:
				int reach = MasterData.mstCharacter[ mstId ].Reach;
				return string.Format( "{0:00000}", reach ) + name;

			// MOVE SPEED
			case PartyData.SortType.MOVE:
				int moveSpeed = MasterData.mstCharacter[ mstId ].MoveSpeed;
				return string.Format( "{0:00000}", moveSpeed ) + name;
				
			// ATTRIBUTE
			case PartyData.SortType.ATTRIBUTE:
				string attribute = MasterData.mstCharacter[ mstId ].Attribute.ToString();
				return attribute.ToString() + name;

			// LIMITBREAK_COUNT
			case PartyData.SortType.LIMITBREAK:
				int limit = UserData.trnUserCharacter[ charaId ].limitBreakCount;
				// This key, like the speed, knock-back, charge, multi-attack, weight and DPS keys,
				// carries no name, so ties fall straight to the id.
				return string.Format( "{0:00000}", limit );

			// DPS DAMAGE/SPEED
			case PartyData.SortType.DPS_SINGLE:
				float SingleSpeed      = MasterData.mstCharacter[ mstId ].AttackSpeed * 100;
				int intSingleSpeed     = (int)SingleSpeed;
				int singleAttack       = UserData.trnUserCharacter[ charaId ].attack;
				// Attack speed is scaled by 100 and truncated, then multiplied by attack: speed
				// 1.25 and attack 300 give 125 × 300 = 37500, written "00037500".
				int singleDamage       = intSingleSpeed * singleAttack;
				return string.Format( "{0:00000000}", singleDamage );

			// DPS DAMAGE/SPEED/MULTI_ATK
			case PartyData.SortType.DPS_MULTI:
				float MultiSpeed  = MasterData.mstCharacter[ mstId ].AttackSpeed * 100;
				int intMultiSpeed = (int)MultiSpeed;
				int multiCount    = MasterData.mstCharacter[ mstId ].SameAttackCount;
				int multiAttack	  = UserData.trnUserCharacter[ charaId ].attack;
				// SameAttackCount is multiplied in as well, so the same character with a count of
				// 3 gives 112500, written "00112500".
				int multiDamage	  = intMultiSpeed * multiAttack * multiCount;
				return string.Format( "{0:00000000}", multiDamage );

			// ATTACK_SPEED
			case PartyData.SortType.ATTACK_SPEED:
				// Scaling by 100 before the cast keeps two decimal places, so 1.5 becomes 150.
				int attackSpeed = (int)( MasterData.mstCharacter[ mstId ].AttackSpeed * 100);
				return string.Format( "{0:00000}", attackSpeed );

			// Knock Back
			case PartyData.SortType.KB:
				int kb = MasterData.mstCharacter[ mstId ].KnockBack;
				return string.Format( "{0:00000}", kb );

			// SkillCharge
			case PartyData.SortType.S_CHARGE:
				int skillCharge = (int)( MasterData.mstCharacter[ mstId ].SkillChargeSpeed * 100);
				return string.Format( "{0:00000}", skillCharge );

			// MULTI_ATTACK
			case PartyData.SortType.MULTI_ATTACK:
				int multiAttack_ = MasterData.mstCharacter[ mstId ].SameAttackCount;
				return string.Format( "{0:00000}", multiAttack_ );

			// AKB:Weight
			case PartyData.SortType.AKB:
				int knockback = MasterData.mstCharacter[ mstId ].Weight;
				return string.Format( "{0:00000}", knockback );
			default:
				break;
		}

		// Types without a case, PARTY and PROTECT included, give an empty prefix.
		return string.Empty;
	}

	//================================================

	#region 装飾品ソート
	//================================================================================
	// 装飾品ソート
	//================================================================================
	// 装飾品ソート列挙
	public enum AccessorySortType
	{
		/// <summary>
		/// Values index the label array in changeAccessorySortLabel directly; none is index 0,
		/// whose label is empty.
		/// </summary>
		none,
		Name,
		Equip,
		Effect,
		Get,
		Price
	};


	public void AccessorySort( int type )
	{
		_acceCatalogControl = GameObject.Find("AccessoryCatalogControl").GetComponent<AccessoryCatalogControl>();

		// none or an unlisted value sorts nothing but still sets the label.
		switch( (AccessorySortType)type )
		{
			case AccessorySortType.Name:
				acceSortName();
				break;
			case AccessorySortType.Equip:
				acceSortEquip();
				break;
			case AccessorySortType.Effect:
				acceSortEffect();
				break;
			case AccessorySortType.Get:
				acceSortGet();
				break;
			case AccessorySortType.Price:
				acceSortPrice();
				break;
			default:
				break;
		}

		changeAccessorySortLabel( (AccessorySortType)type );
	}


	public void changeAccessorySortLabel( AccessorySortType type )
	{
		string[] sortLabel = new string[]{
			string.Empty, //使わん。悪しからず。
			"名前",
			"装備者",
			"効果",
			"入手",
			"値段",
		};

		UILabel label = GameObject.Find("SortWindow/SortLabel").GetComponent<UILabel>();
		// The enum value is used as the array index, so it must be 0 to 5.
		label.text = sortLabel[ (int)type ];
	}
	#endregion

	#region 呼び出される順序関数

	//================================================================================
	// 名前
	//================================================================================
 
	private void acceSortName()
	{
		// The key is the name plus the accessory key padded to five digits; reading it reversed
		// gives names in descending order, with equal names ordered by descending key.
		SortedList<string, int> tempList = new SortedList<string, int>();
		Dictionary<int, TrnUserAccessory> userAccessories = UserData.trnUserAccessory;
		foreach( var accessory in userAccessories )
		{
			int accessoryIndex = accessory.Key;
			string tempIndexString = string.Format( "{0:00000}", accessoryIndex );

			int mstId = userAccessories[accessoryIndex].mstId;
			string accessoryName = MasterData.mstAccessory[mstId].Name;

			tempList[ accessoryName + tempIndexString ] = accessoryIndex;
		}

		List<int> sortList = new List<int>();
		foreach( var accessory in CreateReversed( tempList ) )
		{
			sortList.Add( accessory.Value );
		}

		_acceCatalogControl.panelSort( sortList );
	}

	//================================================================================
	// 装備者
	//================================================================================
 
	private void acceSortEquip()
	{
		SortedList<string, int> tempList = new SortedList<string,int>();
		Dictionary<int, TrnUserAccessory> userAccessories = UserData.trnUserAccessory;
		foreach( var accessory in userAccessories )
		{
			int accessoryIndex = accessory.Key;
			string tempIndexString = string.Format( "{0:00000}", accessoryIndex );

			int equipCharacterId = userAccessories[accessoryIndex].equipCharacterId;
			string tempEquipString = string.Format( "{0:00000}", equipCharacterId );

			// Equipper id, then accessory key, both padded to five digits; this is the only
			// accessory order read ascending.
			tempList[ tempEquipString + tempIndexString ] = accessoryIndex;
		}

		List<int> sortList = new List<int>();
		foreach( var accessory in tempList )
		{
			sortList.Add( accessory.Value );
		}

		_acceCatalogControl.panelSort( sortList );
	}

	//================================================================================
	// 効果
	//================================================================================
 
	private void acceSortEffect()
	{
		SortedList<string, int> tempList = new SortedList<string,int>();

		Dictionary<int, TrnUserAccessory> userAccessories = UserData.trnUserAccessory;
		foreach( var accessory in userAccessories )
		{
			int accessoryIndex = accessory.Key;
			string tempIndexString = string.Format( "{0:00000}", accessoryIndex );

			int mstId = userAccessories[accessoryIndex].mstId;
			int effectType = MasterData.mstAccessory[mstId].EffectType;
			string tempEqueipString = string.Format( "{0:00000}", effectType );

			// Descending by effect type, then by key.
			tempList[ tempEqueipString + tempIndexString ] = accessoryIndex;
		}

		List<int> sortList = new List<int>();
		foreach( var accessory in CreateReversed( tempList ) )
		{
			sortList.Add( accessory.Value );
		}

		_acceCatalogControl.panelSort( sortList );
	}

	//================================================================================
	// 入手順
	//================================================================================
 
	private void acceSortGet()
	{
		SortedList<string, int> tempList = new SortedList<string,int>();
		Dictionary<int, TrnUserAccessory> userAccessories = UserData.trnUserAccessory;
		foreach( var accessory in userAccessories )
		{
			int accessoryIndex = accessory.Key;
			string tempIndexString = string.Format( "{0:00000}", accessoryIndex );

			int getTimeStamp = UserData.trnUserAccessory[accessoryIndex].getTimestamp;

			// The int timestamp is concatenated unpadded, so keys compare numerically only among
			// timestamps with the same digit count; the list is read descending.
			tempList[ getTimeStamp + tempIndexString ] = accessoryIndex;
		}

		List<int> sortList = new List<int>();
		foreach( var accessory in CreateReversed( tempList ) )
		{
			sortList.Add( accessory.Value );
		}

		_acceCatalogControl.panelSort( sortList );
	}

	//================================================================================
	// 値段順
	//================================================================================
 
	private void acceSortPrice()
	{
		SortedList<string, int> tempList = new SortedList<string,int>();

		Dictionary<int, TrnUserAccessory> userAccessories = UserData.trnUserAccessory;
		foreach( var accessory in userAccessories )
		{
			int accessoryIndex = accessory.Key;
			string tempIndexString = string.Format( "{0:00000}", accessoryIndex );

			int mstId = userAccessories[accessoryIndex].mstId;
			int accessoryPrice = MasterData.mstAccessory[mstId].SalePrice;

			// Ten digits fit any non-negative int, so the descending order is numeric for every
			// such price.
			tempList[ string.Format( "{0:0000000000}", accessoryPrice ) + tempIndexString ] = accessoryIndex;
		}

		List<int> sortList = new List<int>();
		foreach( var accessory in CreateReversed( tempList ) )
		{
			sortList.Add( accessory.Value );
		}

		_acceCatalogControl.panelSort( sortList );
	}

	#endregion

	#region サブメソッド
	//================================================================================
	// ソートした結果のIDを返す
	// 206079::ソートでスクロールPosの値が初期化されないように処理
	//================================================================================
	public static List<int> getPartyCharaSortList( int type, bool reversed )
	{
		// Stores the choice in PartyData like partyCharaSort but returns the list instead of
		// applying it, and works over every owned character without checking scene presence.
		PartyData.SelectSortType = (PartyData.SortType)type;
		PartyData.SelectSortReversed = reversed;

		switch( (PartyData.SortType)type )
		{
			case PartyData.SortType.PROTECT:
				return getSortListProtect();

			case PartyData.SortType.NAME:
			case PartyData.SortType.RARITY:
			case PartyData.SortType.LIMITBREAK:
			case PartyData.SortType.LEVEL:
			case PartyData.SortType.ATK:
			case PartyData.SortType.HP:
			case PartyData.SortType.MOVE:
			case PartyData.SortType.ATTACK_SPEED:
			case PartyData.SortType.KB:
			case PartyData.SortType.REACH:
			case PartyData.SortType.S_CHARGE:
			case PartyData.SortType.MULTI_ATTACK:
			case PartyData.SortType.DPS_SINGLE:
			case PartyData.SortType.DPS_MULTI:
			case PartyData.SortType.AKB:
				return getSortListFromType(type, reversed);

			case PartyData.SortType.GET:
			case PartyData.SortType.ATTRIBUTE:
				return getSortListFromType(type, !reversed);

			// PARTY has no case here, so it and any unlisted type fall back to getSortListFromType
			// with type 3 and the flag inverted.
			default:
				return getSortListFromType(3, !reversed);
		}
	}
 

	//================================================================================
	// プロテクトソート
	//================================================================================

	private static List<int> getSortListProtect()
	{
		// Same selection as sortProtect minus the presence check: the swap-selected id plus all
		// ids with protectFlg 1, in ascending order.
		List<int> sortList = new List<int>();

		foreach( DictionaryEntry data in (IDictionary)UserData.trnUserCharacter )
		{
			int charaId = int.Parse( data.Key.ToString() );

			if( PartyData.ChangeSelectCharaId == charaId.ToString() )
			{
				sortList.Add( charaId );
			}
			else
			{
				int flg = UserData.trnUserCharacter[ charaId ].protectFlg;

				if( flg == 1 && !sortList.Contains( charaId ) )
					sortList.Add( charaId );
			}
		}

		sortList.Sort();

		for( int i = 0; i < sortList.Count; i++ )
		{
			Debug.Log( "入替後:" + sortList[i] );
		}

		return sortList;
	}

	//================================================================================
	// 絆ソート
	//================================================================================
	private static List<int> getSortListFriendShipp()
	{
		// 所持キャラリスト取得
		SortedList<string, int> tempList = new SortedList<string,int>();
		// The key is the friendship degree padded to five digits, then the name, then the unpadded
		// id; reading it reversed lists the highest degree first, and each key is logged.
		foreach( DictionaryEntry data in (IDictionary)UserData.trnUserCharacter )
		{
			int charaId = int.Parse( data.Key.ToString() );

			int tempId = UserData.trnUserCharacter[ charaId ].mstId;
			string characterName = MasterData.mstCharacter[ tempId ].Name;

			int f_degree = UserData.trnUserCharacter[ charaId ].friendshipDegree;

			string fString = string.Format( "{0:00000}", f_degree );

			tempList[ fString + characterName + charaId ] = charaId;
		}

		List<int> sortList = new List<int>();
		foreach( var data in CreateReversed( tempList ) )
		{
			Debug.Log( "Velue" + data.Key );
			sortList.Add( data.Value );
		}

		return sortList;
	}

	//================================================================================
	// タイプソートを共用化
	//================================================================================

	private static List<int> getSortListFromType( int type, bool order )
	{
		// 所持キャラリスト取得
		SortedList<string, int> tempList = new SortedList<string, int>();
		// Same keys and direction rule as sortFromType, but no character is skipped.
		foreach( DictionaryEntry data in (IDictionary)UserData.trnUserCharacter )
		{
			int charaId = int.Parse( data.Key.ToString() );

			// 名前
			string characterName = getTypeString( type, charaId );

			tempList[ characterName + string.Format( "{0:0000000000}", charaId ) ] = charaId;
		}

		List<int> sortList = new List<int>();
		if(order)
		{
			foreach( var data in tempList )
			{
				sortList.Add( data.Value );
			}
		}
		else
		{
			foreach( var data in CreateReversed( tempList ) )
			{
				sortList.Add( data.Value );
			}
		}

		return sortList;
	}

	#endregion
}
