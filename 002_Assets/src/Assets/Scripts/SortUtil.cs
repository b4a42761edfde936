/*
 * Orders characters, accessories and costumes by turning each entry into a string key and
 * comparing keys with string.CompareTo. Each nested class pairs a SortType enum with getSortName,
 * which gives a menu label, and with sort, which copies the dictionary into a list, sorts it,
 * reverses it for descending orders and rebuilds a dictionary. Numbers inside keys are zero-padded
 * so that text order follows numeric order, and most keys end with the entry id to break ties. The
 * comparers read the static tables MasterData and UserData, so an mstId or equipped character id
 * missing from them throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

public class SortUtil {
	/// <summary>
	/// Adds pairs in list order, so the result is filled in sorted order. A repeated key makes Add
	/// throw; keys copied from a dictionary are unique.
	/// </summary>
	public static Dictionary<K, V> ConverseListToDictionary<K, V>( List<KeyValuePair<K, V>> list )
	{
		Dictionary<K, V> dic = new Dictionary<K, V>();
		
		foreach ( KeyValuePair<K,V> pair in list ) {
			dic.Add( pair.Key, pair.Value );
		}
		
		return dic;
	}

	
	
	
	//キャラクター用ソート
	public class UserCharacterSort {
		
		//並び順
		public enum SortType {
			PARTY,
			NAME,
			FAVORITE,
			HIGH_RARITY,
			LOW_RARITY,
			GET_DATE,
			HIGH_LELVEL
		}
			
		/// <summary>
		/// Maps a sort type to its menu label, and any unlisted value falls back to the name label.
		/// </summary>
		public static string getSortName(SortType type) {
			string resultStr = string.Empty;
			switch (type) {
			case SortType.PARTY 		: resultStr = "パーティー所属";	break;
			case SortType.NAME 			: resultStr = "名前";			break;
			case SortType.FAVORITE 		: resultStr = "お気に入り";	break;
			case SortType.HIGH_RARITY 	: resultStr = "高レアリティ";	break;
			case SortType.LOW_RARITY	: resultStr = "低レアリティ";	break;
			case SortType.GET_DATE		: resultStr = "入手";			break;
			case SortType.HIGH_LELVEL	: resultStr = "レベル";		break;

			default 					: resultStr = "名前";			break;
			}
			return resultStr;
		}
		
		
		/// <summary>
		/// The input is copied, sorted and rebuilt as a new dictionary, and the passed dictionary
		/// is not reordered. Descending orders sort ascending and then Reverse, which also reverses
		/// the id tie-break. An unhandled type keeps the input's enumeration order.
		/// </summary>
		public static Dictionary<int, TrnUserCharacter> sort(SortUtil.UserCharacterSort.SortType type, Dictionary<int, TrnUserCharacter> userCharacter) {
			List<KeyValuePair<int, TrnUserCharacter>> list = new List<KeyValuePair<int, TrnUserCharacter>>(userCharacter);
			switch (type) {
			case SortType.PARTY 		: list.Sort( CompareParty ); break;
			case SortType.NAME 			: list.Sort( CompareName ); break;
			case SortType.FAVORITE 		: list.Sort( CompareFavorite ); list.Reverse(); break;
			case SortType.HIGH_RARITY 	: list.Sort( CompareRarity ); list.Reverse(); break;
			case SortType.LOW_RARITY	: list.Sort( CompareRarity ); break;
			case SortType.GET_DATE		: list.Sort( CompareGetDate ); list.Reverse(); break;
			case SortType.HIGH_LELVEL	: list.Sort( CompareLevel ); list.Reverse(); break;

			default 					: break;
			}
			userCharacter = SortUtil.ConverseListToDictionary<int, TrnUserCharacter>(list);
			return userCharacter;
		}

		/// <summary>
		/// A character listed in any deck's comma-separated characterIdList gets that deck's key as
		/// text; otherwise it gets the deck count as text. A character in several decks takes the
		/// last deck enumerated. The ten-digit id then orders within a group: deck 2 with id 37
		/// gives "20000000037".
		/// </summary>
		public static int CompareParty( KeyValuePair<int,TrnUserCharacter> x, KeyValuePair<int,TrnUserCharacter> y )
		{

			string xKey = UserData.trnUserDeck.Count.ToString();
			string yKey = UserData.trnUserDeck.Count.ToString();
			foreach (KeyValuePair<int, TrnUserDeck> p in UserData.trnUserDeck) {
				TrnUserDeck userDeck = p.Value;
				string characterIdList = userDeck.characterIdList;
				string[] characterIdValues = characterIdList.Split(',');
				foreach(string idValue in characterIdValues) {
					if (idValue == x.Value.id.ToString()) {
						xKey = p.Key.ToString();
					}
					if (idValue == y.Value.id.ToString()) {
						yKey = p.Key.ToString();
					}
				}
			}
			string xKey2 = xKey + string.Format( "{0:0000000000}", x.Value.id );
			string yKey2 = yKey + string.Format( "{0:0000000000}", y.Value.id );
			return xKey2.CompareTo( yKey2 );
		}
		/// <summary>
		/// Name first, then the ten-digit id, so characters that share a name sort by id.
		/// </summary>
		public static int CompareName( KeyValuePair<int,TrnUserCharacter> x, KeyValuePair<int,TrnUserCharacter> y )
		{
			Dictionary<int, MstCharacter> mstValue = MasterData.mstCharacter;

			string xKey = mstValue[x.Value.mstId].Name + string.Format( "{0:0000000000}", x.Value.id );
			string yKey = mstValue[y.Value.mstId].Name + string.Format( "{0:0000000000}", y.Value.id );
			return xKey.CompareTo( yKey );
		}
		/// <summary>
		/// protectFlg text leads the key, and FAVORITE reverses the result so the higher flag text
		/// comes first.
		/// </summary>
		public static int CompareFavorite( KeyValuePair<int,TrnUserCharacter> x, KeyValuePair<int,TrnUserCharacter> y )
		{
			string xKey = x.Value.protectFlg + ( string.Format( "{0:0000000000}", x.Value.id ) );
			string yKey = y.Value.protectFlg + ( string.Format( "{0:0000000000}", y.Value.id ) );
			return xKey.CompareTo( yKey );
		}
		/// <summary>
		/// Rarity first, then the ten-digit id. LOW_RARITY uses this order ascending and
		/// HIGH_RARITY reversed.
		/// </summary>
		public static int CompareRarity( KeyValuePair<int,TrnUserCharacter> x, KeyValuePair<int,TrnUserCharacter> y )
		{
			Dictionary<int, MstCharacter> mstValue = MasterData.mstCharacter;

			string xKey = mstValue[x.Value.mstId].Rarity + ( string.Format( "{0:0000000000}", x.Value.id ) );
			string yKey = mstValue[y.Value.mstId].Rarity + ( string.Format( "{0:0000000000}", y.Value.id ) );
			return xKey.CompareTo( yKey );
		}
		/// <summary>
		/// Ids are padded to ten digits so text order matches numeric order: 9 becomes "0000000009"
		/// and sorts before 12 as "0000000012". GET_DATE reverses the result, putting the largest
		/// id first.
		/// </summary>
		public static int CompareGetDate( KeyValuePair<int,TrnUserCharacter> x, KeyValuePair<int,TrnUserCharacter> y )
		{
			string xKey = string.Format( "{0:0000000000}", x.Value.id );
			string yKey = string.Format( "{0:0000000000}", y.Value.id );
			return xKey.CompareTo( yKey );
		}
		/// <summary>
		/// The key is the level padded to four digits, followed by the character name. Level 7
		/// starts "0007" and sorts below level 12's "0012", and HIGH_LELVEL reverses this.
		/// </summary>
		public static int CompareLevel( KeyValuePair<int,TrnUserCharacter> x, KeyValuePair<int,TrnUserCharacter> y )
		{
			Dictionary<int, MstCharacter> mstValue = MasterData.mstCharacter;

			string xName = mstValue[x.Value.mstId].Name;
			string yName = mstValue[y.Value.mstId].Name;
			string xKey =( string.Format( "{0:0000}{1:0000000000}", x.Value.lv, xName ) );
			string yKey =( string.Format( "{0:0000}{1:0000000000}", y.Value.lv, yName ) );
			return xKey.CompareTo( yKey );
		}
	}

	
	//アクセサリー用ソート
	public class UserAccessorySort {
	
		//並び順
		public enum SortType {
			NAME,
			EQUIPED,
			EFFECT,
			PRICE,
			/// <summary>
			/// GET_DATE is pinned to 5, so no member has the value 4. A 4 cast to SortType hits the
			/// default branches.
			/// </summary>
			GET_DATE = 5
		}
		//並び順
		public static string getSortName(SortType type) {
			string resultStr = string.Empty;
			switch (type) {
			case SortType.NAME 		: resultStr = "名前順";	break;
			case SortType.EQUIPED 	: resultStr = "装備者";	break;
			case SortType.EFFECT 	: resultStr = "効果順";	break;
			case SortType.PRICE 	: resultStr = "値段順";	break;
			case SortType.GET_DATE	: resultStr = "入手順";	break;

			default 				: resultStr = "名前順";	break;
			}
			return resultStr;
		}

		/// <summary>
		/// Uses the same copy, sort and rebuild steps as the character sort; only GET_DATE is
		/// reversed.
		/// </summary>
		public static Dictionary<int, TrnUserAccessory> sort(SortUtil.UserAccessorySort.SortType type, Dictionary<int, TrnUserAccessory> userAccessory) {
			List<KeyValuePair<int, TrnUserAccessory>> list = new List<KeyValuePair<int, TrnUserAccessory>>(userAccessory);
			switch (type) {
			case SortType.NAME 			: list.Sort( CompareName ); break;
			case SortType.EQUIPED 		: list.Sort( CompareEquiped ); break;
			case SortType.EFFECT 		: list.Sort( CompareEffect ); break;
			case SortType.PRICE 		: list.Sort( ComparePrice ); break;
			case SortType.GET_DATE		: list.Sort( CompareGetDate ); list.Reverse(); break;

			default 					: break;
			}
			userAccessory = SortUtil.ConverseListToDictionary<int, TrnUserAccessory>(list);
			return userAccessory;
		}

		
		/// <summary>
		/// Compares names alone, with no id tie-break. List.Sort is not stable, so entries with
		/// equal names may come out in any order.
		/// </summary>
		public static int CompareName( KeyValuePair<int,TrnUserAccessory> x, KeyValuePair<int,TrnUserAccessory> y )
		{
			Dictionary<int, MstAccessory> mstValue = MasterData.mstAccessory;

			string xKey = mstValue[x.Value.mstId].Name;
			string yKey = mstValue[y.Value.mstId].Name;
			return xKey.CompareTo( yKey );
		}

		/// <summary>
		/// If both items are equipped, they are ordered by the wearer's character name, then by the
		/// id padded to five digits. If exactly one is equipped, y minus x is negative when x is
		/// the equipped one, so equipped items come first: x 12 and y 0 give -12. If neither is
		/// equipped, they are ordered by accessory name.
		/// </summary>
		public static int CompareEquiped( KeyValuePair<int,TrnUserAccessory> x, KeyValuePair<int,TrnUserAccessory> y )
		{
			if (0 < x.Value.equipCharacterId && 0 < y.Value.equipCharacterId) {
				Dictionary<int, MstCharacter> mstCharacter = MasterData.mstCharacter;
				int xChar = UserData.trnUserCharacter[x.Value.equipCharacterId].mstId;
				int yChar = UserData.trnUserCharacter[y.Value.equipCharacterId].mstId;
				string xKey = mstCharacter[xChar].Name +( string.Format( "{0:00000}", x.Value.id ) );
				string yKey = mstCharacter[yChar].Name +( string.Format( "{0:00000}", y.Value.id ) );
				return xKey.CompareTo( yKey );
			} else if (0 < x.Value.equipCharacterId || 0 < y.Value.equipCharacterId) {
				return y.Value.equipCharacterId - x.Value.equipCharacterId;
			}
			return CompareName(x, y);
		}
		
		public static int CompareEffect( KeyValuePair<int,TrnUserAccessory> x, KeyValuePair<int,TrnUserAccessory> y )
		{
			Dictionary<int, MstAccessory> mstValue = MasterData.mstAccessory;

			// EffectType is padded to five digits, then comes the ten-digit id, so items with the
			// same effect type sort by id.
			string xKey = string.Format("{0:00000}", mstValue[x.Value.mstId].EffectType) + ( string.Format( "{0:0000000000}", x.Value.id ) );
			string yKey = string.Format("{0:00000}", mstValue[y.Value.mstId].EffectType) + ( string.Format( "{0:0000000000}", y.Value.id ) );
			return xKey.CompareTo( yKey );
		}
		
		public static int ComparePrice( KeyValuePair<int,TrnUserAccessory> x, KeyValuePair<int,TrnUserAccessory> y )
		{
			Dictionary<int, MstAccessory> mstValue = MasterData.mstAccessory;

			// Same pattern with SalePrice padded to five digits, and the ten-digit id as the
			// tie-break.
			string xKey = string.Format("{0:00000}", mstValue[x.Value.mstId].SalePrice) + ( string.Format( "{0:0000000000}", x.Value.id ) );
			string yKey = string.Format("{0:00000}", mstValue[y.Value.mstId].SalePrice) + ( string.Format( "{0:0000000000}", y.Value.id ) );
			return xKey.CompareTo( yKey );
		}

		/// <summary>
		/// Ten-digit id padding; sort reverses this so the largest id comes first.
		/// </summary>
		public static int CompareGetDate( KeyValuePair<int,TrnUserAccessory> x, KeyValuePair<int,TrnUserAccessory> y )
		{
			string xKey = string.Format( "{0:0000000000}", x.Value.id );
			string yKey = string.Format( "{0:0000000000}", y.Value.id );
			return xKey.CompareTo( yKey );
		}
	}

	
	//コスチューム用ソート
	public class UserCostumeSort {
	
		//並び順
		public enum SortType {
			NAME,
			EQUIPED,
			EFFECT,
			PRICE,
			GET_DATE = 5
		}
		//並び順
		public static string getSortName(SortType type) {
			string resultStr = string.Empty;
			switch (type) {
			case SortType.NAME 		: resultStr = "名前順";	break;
			case SortType.EQUIPED 	: resultStr = "装備者";	break;
			case SortType.EFFECT 	: resultStr = "効果順";	break;
			case SortType.PRICE 	: resultStr = "値段順";	break;
			case SortType.GET_DATE	: resultStr = "入手順";	break;

			default 				: resultStr = "名前順";	break;
			}
			return resultStr;
		}

		/// <summary>
		/// Same flow as the accessory sort; only GET_DATE is reversed.
		/// </summary>
		public static Dictionary<int, TrnUserCostume> sort(SortUtil.UserCostumeSort.SortType type, Dictionary<int, TrnUserCostume> userCostume) {
			List<KeyValuePair<int, TrnUserCostume>> list = new List<KeyValuePair<int, TrnUserCostume>>(userCostume);
			switch (type) {
			case SortType.NAME 			: list.Sort( CompareName ); break;
			case SortType.EQUIPED 		: list.Sort( CompareEquiped ); break;
			case SortType.EFFECT 		: list.Sort( CompareEffect ); break;
			case SortType.PRICE 		: list.Sort( ComparePrice ); break;
			case SortType.GET_DATE		: list.Sort( CompareGetDate ); list.Reverse(); break;

			default 					: break;
			}
			userCostume = SortUtil.ConverseListToDictionary<int, TrnUserCostume>(list);
			return userCostume;
		}

		
		public static int CompareName( KeyValuePair<int,TrnUserCostume> x, KeyValuePair<int,TrnUserCostume> y )
		{
			Dictionary<int, MstCostume> mstValue = MasterData.mstCostume;

			// Name first, then colour and size at one or more digits each, then the id padded to
			// eleven digits. Copies of one costume therefore group by colour, then by size.
			string xKey = mstValue[x.Value.mstId].Name + ( string.Format( "{0:0}{1:0}{2:00000000000}", x.Value.color, x.Value.size, x.Value.id ) );
			string yKey = mstValue[y.Value.mstId].Name + ( string.Format( "{0:0}{1:0}{2:00000000000}", y.Value.color, y.Value.size, y.Value.id ) );
			return xKey.CompareTo( yKey );
		}

		/// <summary>
		/// Same three cases as the accessory version. When neither item is equipped, the costume
		/// name key with colour, size and id decides.
		/// </summary>
		public static int CompareEquiped( KeyValuePair<int,TrnUserCostume> x, KeyValuePair<int,TrnUserCostume> y )
		{
			if (0 < x.Value.equipCharacterId && 0 < y.Value.equipCharacterId) {
				Dictionary<int, MstCharacter> mstCharacter = MasterData.mstCharacter;
				int xChar = UserData.trnUserCharacter[x.Value.equipCharacterId].mstId;
				int yChar = UserData.trnUserCharacter[y.Value.equipCharacterId].mstId;
				string xKey = mstCharacter[xChar].Name +( string.Format( "{0:00000}", x.Value.id ) );
				string yKey = mstCharacter[yChar].Name +( string.Format( "{0:00000}", y.Value.id ) );
				return xKey.CompareTo( yKey );
			} else if (0 < x.Value.equipCharacterId || 0 < y.Value.equipCharacterId) {
				return y.Value.equipCharacterId - x.Value.equipCharacterId;
			}
			return CompareName(x, y);
		}
		
		public static int CompareEffect( KeyValuePair<int,TrnUserCostume> x, KeyValuePair<int,TrnUserCostume> y )
		{
			Dictionary<int, MstCostume> mstValue = MasterData.mstCostume;

			// EffectType at five digits, then mstId at eleven, colour, size and the eleven-digit
			// id. Costumes with the same effect type group by costume, then by colour and size.
			string xKey = string.Format("{0:00000}", mstValue[x.Value.mstId].EffectType) + ( string.Format( "{0:00000000000}{1:0}{2:0}{3:00000000000}", x.Value.mstId, x.Value.color, x.Value.size, x.Value.id ) );
			string yKey = string.Format("{0:00000}", mstValue[y.Value.mstId].EffectType) + ( string.Format( "{0:00000000000}{1:0}{2:0}{3:00000000000}", y.Value.mstId, y.Value.color, y.Value.size, y.Value.id ) );
			return xKey.CompareTo( yKey );
		}
		
		public static int ComparePrice( KeyValuePair<int,TrnUserCostume> x, KeyValuePair<int,TrnUserCostume> y )
		{
			Dictionary<int, MstCostume> mstValue = MasterData.mstCostume;

			// Price is padded to seven digits here, against five for accessories. Ties fall
			// through to mstId, colour, size and id, as in CompareEffect.
			string xKey = string.Format("{0:0000000}", mstValue[x.Value.mstId].SalePrice) + ( string.Format( "{0:00000000000}{1:0}{2:0}{3:00000000000}", x.Value.mstId, x.Value.color, x.Value.size, x.Value.id ) );
			string yKey = string.Format("{0:0000000}", mstValue[y.Value.mstId].SalePrice) + ( string.Format( "{0:00000000000}{1:0}{2:0}{3:00000000000}", y.Value.mstId, y.Value.color, y.Value.size, y.Value.id ) );
			return xKey.CompareTo( yKey );
		}

		public static int CompareGetDate( KeyValuePair<int,TrnUserCostume> x, KeyValuePair<int,TrnUserCostume> y )
		{
			// Eleven-digit id padding; sort reverses this so the largest id comes first.
			string xKey = string.Format( "{0:00000000000}", x.Value.id );
			string yKey = string.Format( "{0:00000000000}", y.Value.id );
			return xKey.CompareTo( yKey );
		}
	}

}
