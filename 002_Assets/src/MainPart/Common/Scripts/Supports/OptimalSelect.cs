/*
 * Picks up to five characters for an automatic party. optimalAll hands every owned character to
 * sort, and optimalAttribute first keeps only those whose master Attribute equals the given value.
 * sort ranks them through string keys in a SortedList, walks the copy returned by CreateReversed
 * and keeps one character per base character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps the arguments of the wrapped comparer, which inverts its ordering.
/// </summary>
internal class OptimalReverseComparer<T> : IComparer<T> {
	private IComparer<T> comparer;
	
	public OptimalReverseComparer(IComparer<T> comparer) {
		this.comparer = comparer;
	}
	
	public int Compare(T x, T y) {
		return comparer.Compare(y, x);
	}
}

public class OptimalSelect : MonoBehaviour {
	public OptimalSelect() {
	}
	
    /// <summary>
    /// Copies all entries into a new SortedList ordered by a ReverseComparer built around the
    /// source's comparer; the source is not changed.
    /// </summary>
    private static SortedList<TKey, TValue> CreateReversed<TKey, TValue>(SortedList<TKey, TValue> source)
    {
        return new SortedList<TKey, TValue>(source, new ReverseComparer<TKey>(source.Comparer));
    }
	
	private void Start () {
	}
	
	private void Update () {
	}

	//所持の全てのキャラからおまかせ5体を選出する
	public List<int> optimalAll()
	{
		var userCharaData = UserData.trnUserCharacter;
		return sort(userCharaData);
	}

	//選択属性を持つキャラからおまかせ5体を選出する
	public List<int> optimalAttribute(int selectAttribute)
	 {
		IDictionary userCharaData = UserData.trnUserCharacter;
		Dictionary<int, TrnUserCharacter> conditionalUserCharaData = new Dictionary<int, TrnUserCharacter>();
		foreach(DictionaryEntry traUserCharacter in userCharaData){
			// Each key is printed and parsed, so it must be an integer id; that id's master record
			// then supplies the Attribute to compare.
			int trnUserCharacterId = Int32.Parse(traUserCharacter.Key.ToString());
			int mstCharacterId = UserData.trnUserCharacter[trnUserCharacterId].mstId;
			int mstAttribute = MasterData.mstCharacter[mstCharacterId].Attribute;
			if(mstAttribute == selectAttribute){
				conditionalUserCharaData[Int32.Parse(traUserCharacter.Key.ToString())] = (TrnUserCharacter)traUserCharacter.Value;
			}
		}
		var userCharaDataBySelectAttribute = conditionalUserCharaData;
		return sort(userCharaDataBySelectAttribute);
	}
	
	//おまかせに選出するキャラをソートするロジック
	private List<int> sort(IDictionary userCharaData){
		//表示されているキャラリストを指定して、その中からおまかせ5体を選出する
		SortedList<string, int> sortSource = new SortedList<string, int>();
		// Only the keys of the passed dictionary are used; every stat is read again from
		// UserData.trnUserCharacter and MasterData.mstCharacter by id.
		foreach(DictionaryEntry traUserCharacter in userCharaData){
			int trnUserCharacterId = Int32.Parse(traUserCharacter.Key.ToString());
			int mstCharacterId = UserData.trnUserCharacter[trnUserCharacterId].mstId;
			int atk = UserData.trnUserCharacter[trnUserCharacterId].attack;
			int hp = UserData.trnUserCharacter[trnUserCharacterId].hp;
			int lv = UserData.trnUserCharacter[trnUserCharacterId].lv;
			int cost = MasterData.mstCharacter[mstCharacterId].Cost;
			int rarity = MasterData.mstCharacter[mstCharacterId].Rarity;
			int samAttackCount = MasterData.mstCharacter[mstCharacterId].SameAttackCount;
			float attackSpped = MasterData.mstCharacter[mstCharacterId].AttackSpeed * 100;
			string mstName = MasterData.mstCharacter[mstCharacterId].Name;
			//基本パラメータ（総合攻撃力）
			float totalAttackParameter = (attackSpped / 100) * atk * samAttackCount;
			//整数部分を取得
			int iTotalAttackParameter = (int)totalAttackParameter;
			//文字列に変換
			string totalAttackFormat = string.Format("{0:000000}", iTotalAttackParameter);
			//基本パラメータ（レベル）
			string lvFormat = string.Format("{0:0000}", lv);
			//基本パラメータ（編成数）
			string costFormat = string.Format("{0:0000}", cost);
			//基本パラメータ（レア度）
			string rarityFormat = string.Format("{0:000}", rarity);
			//基本パラメータ（trnid）
			string trnUserCharacterIdFormat = string.Format("{0:00000000000000000000}", trnUserCharacterId);
			
			// Zero-padded fixed-width fields make string order follow total attack, then level,
			// cost, rarity and id, while each value fits its width. Example: AttackSpeed 1.5,
			// attack 1200 and SameAttackCount 2 give 1.5 * 1200 * 2 = 3600, so level 45, cost 12,
			// rarity 4 and id 789 yield 003600, 0045, 0012, 004 and 00000000000000000789, then the
			// name. The id keeps keys distinct, so no entry overwrites another.
			string sortKey = totalAttackFormat + lvFormat + costFormat + rarityFormat + trnUserCharacterIdFormat + mstName;
			sortSource[sortKey] = trnUserCharacterId;
		}
		
		List<int> autoOptimalCharaList = new List<int>();
		foreach(KeyValuePair<string, int> optimal in CreateReversed(sortSource))
		{
			Debug.Log("おまかせ機能：" + optimal.Key);
			// A candidate is skipped when any character already chosen shares its BaseCharacterId,
			// so each base appears at most once.
			bool isRegistSameBase = false;
			int userTrnId = UserData.trnUserCharacter[Int32.Parse(optimal.Value.ToString())].mstId;
			int optimalBaseId = MasterData.mstCharacter[userTrnId].BaseCharacterId;
			//すでに同じベースキャラクターが登録されているかを確認
			for(int cnt = 0; autoOptimalCharaList.Count > cnt; cnt++){
				int userTrnId2 = UserData.trnUserCharacter[autoOptimalCharaList[cnt]].mstId;
				int optimalBaseId2 = MasterData.mstCharacter[userTrnId2].BaseCharacterId;

				if(optimalBaseId2 == optimalBaseId){
					isRegistSameBase = true;
				}
			}
			//登録されていなければ登録
			if(!isRegistSameBase){
				autoOptimalCharaList.Add(optimal.Value);
			}
			//おまかかに表示する上限の5キャラになったら次ための処理へ
			if(autoOptimalCharaList.Count >= 5){
				break;
			}
		}
		return autoOptimalCharaList;
	}
}
