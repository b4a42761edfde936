/*
 * Keeps data tables in static dictionaries and stores them as one AES-encrypted text file, with a
 * revision number kept in PlayerPrefs. saveMasterData turns each table into text through
 * getRecordJson, which calls each record's getJsonData by reflection. It joins counts, keys and
 * JSON records with '<'. loadMasterData splits the file on '<' and walks the tokens with a single
 * cursor in the same order. Both are coroutines that yield between tables and set pairs of flags
 * that callers can poll. The save and load sequences must list the same tables in the same order,
 * because the file carries no table names.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

public static class MasterData
{
	/// <summary>
	/// Cache file name; save, load and deleteFile all build the same path from it under
	/// common/common/.
	/// </summary>
	const string FILE_NAME = "data0.bytes";
	/// <summary>
	/// Separator between every count, key and JSON record in the file; loading splits on its first
	/// character only, so it must stay a single character.
	/// </summary>
	const string PUNCTUATION_STR = "<";

	// マスタバージョン
	// セーブしてあるデータのバージョンと比較する用途のキーだので変更不可
	public static string MASTER_VERSION_KEY = "MasterVersion";

	// メモリにロードされているマスタデータバージョン
	static int _loadRevision = 0;

	// 最新のマスタデータバージョン
	static int _dataRevision = 0;
	/// <summary>
	/// Reads the revision saved with the last cache write (PlayerPrefs.GetInt yields 0 when the key
	/// was never set) and treats it as both the loaded and the latest revision until
	/// setDataRevision records a newer one.
	/// </summary>
	public static void loadDataRevision(){
		_loadRevision = PlayerPrefs.GetInt (MASTER_VERSION_KEY);
		_dataRevision = _loadRevision;
	}
	public static int getDataRevision(){
		return _dataRevision;
	}
	/// <summary>
	/// Only updates memory; the value reaches PlayerPrefs when saveMasterData finishes, which also
	/// makes getLoadDataRevision return it.
	/// </summary>
	public static void setDataRevision(int revision){
		_dataRevision = revision;
	}
	/// <summary>
	/// Revision of the data in the cache file, assigned only by loadDataRevision and at the end of
	/// saveMasterData.
	/// </summary>
	public static int getLoadDataRevision(){
		return _loadRevision;
	}

	// マスタデータ
	public static Dictionary<int, MstLevel> mstLevel = new Dictionary<int, MstLevel> ();
	public static Dictionary<int, MstItem> mstItem = new Dictionary<int, MstItem> ();
	public static Dictionary<int, MstCharacter> mstCharacter = new Dictionary<int, MstCharacter> ();
	public static Dictionary<int, MstCharacterRarity> mstCharacterRarity = new Dictionary<int, MstCharacterRarity> ();
	public static Dictionary<int, MstLevelCharacter> mstLevelCharacter = new Dictionary<int, MstLevelCharacter> ();
	public static Dictionary<int, MstUpGrade> mstUpGrade = new Dictionary<int, MstUpGrade> ();
	public static Dictionary<int, MstKemonoLevelUp> mstKemonoLevelUp = new Dictionary<int, MstKemonoLevelUp> ();
	public static Dictionary<int, MstAccessory> mstAccessory = new Dictionary<int, MstAccessory> ();
	public static Dictionary<int, MstBusLevel> mstBusLevel = new Dictionary<int, MstBusLevel> ();
	public static Dictionary<int, MstBusParts> mstBusParts = new Dictionary<int, MstBusParts> ();
	public static Dictionary<int, MstSkill> mstSkill = new Dictionary<int, MstSkill> ();
	public static Dictionary<int, MstSkillEffect> mstSkillEffect = new Dictionary<int, MstSkillEffect> ();
	public static Dictionary<int, Dictionary<int, Dictionary<int, MstQuest>>> mstQuest = new Dictionary<int, Dictionary<int, Dictionary<int, MstQuest>>> ();
	/// <summary>
	/// Two key levels over a table of records keyed by record Id, matching the doubly nested
	/// count/key sections that saveMasterData writes.
	/// </summary>
	public static Dictionary<int, Dictionary<int, Dictionary<int, MstQuestSymbol>>> mstQuestSymbol = new Dictionary<int, Dictionary<int, Dictionary<int, MstQuestSymbol>>> ();
	public static Dictionary<int, MstArea> mstArea = new Dictionary<int, MstArea>();
	public static Dictionary<int, MstLogin> mstLogIn = new Dictionary<int, MstLogin>();
	public static MstResource mstResource = null;

	public static Dictionary<int, MstGroup> mstGroup = new Dictionary<int, MstGroup>();
	public static Dictionary<int, MstCostume> mstCostume = new Dictionary<int, MstCostume>();

	/// <summary>
	/// Outer key groups inner tables keyed by record Id; each group is saved and loaded as a
	/// key-prefixed section.
	/// </summary>
	public static Dictionary<int, Dictionary<int, MstCharacterStoryQuest>> mstCharacterStoryQuest = new Dictionary<int, Dictionary<int, MstCharacterStoryQuest>>();

	public static Dictionary<int, MstLevelMission> mstLevelMission = new Dictionary<int, MstLevelMission>();

	public static Dictionary<int, MstBus> mstBus = new Dictionary<int, MstBus>();

	public static Dictionary<int, MstSpecificVirtue> mstSpecificVirtue = new Dictionary<int, MstSpecificVirtue>();

	public static Dictionary<int, MstCampaignQuestNotice> mstCampaignQuestNotice = new Dictionary<int, MstCampaignQuestNotice>();

	public static Dictionary<int, MstBanner> mstBanner = new Dictionary<int, MstBanner>();

	public static Dictionary<int, MstSerif> mstSerif = new Dictionary<int, MstSerif>();

	public static Dictionary<int, MstEvent> mstEvent = new Dictionary<int, MstEvent>();
	public static Dictionary<int, MstGacha> mstGacha = new Dictionary<int, MstGacha> ();

	// 保存処理
	public static bool saveFlg = false;
	/// <summary>
	/// saveFlg stays raised for the whole of saveMasterData, and saveEndFlg turns true only once
	/// the file and revision are written; both are reset at the start of each save.
	/// </summary>
	public static bool saveEndFlg = false;

	// ロード処理
	public static bool loadFlg = false;
	/// <summary>
	/// loadEndFlg turns true both after a full load and when no cache file exists, so it marks that
	/// the coroutine finished, not that tables were filled.
	/// </summary>
	public static bool loadEndFlg = false;

	/// <summary>
	/// Accumulates one table's records as JSON strings joined by the separator, together with the
	/// count of records actually written.
	/// </summary>
	class saveRecordJson{
		public int _recordCnt = 0;
		public string _record = string.Empty;
		public static saveRecordJson getSaveData<TKey, TValue>(IDictionary<TKey,TValue> list){
			saveRecordJson output = new saveRecordJson();
			foreach (TValue mstItr in list.Values){
				// Null values are dropped before any separator is added, so _recordCnt matches the
				// number of records in _record.
				if (mstItr == null){
					// mstItrが存在しない場合は無条件に飛ばす?
					continue;
				}
				// The separator goes before every record but the first, so three records give
				// "a<b<c" with no trailing separator.
				if(0 < output._recordCnt){
					output._record += PUNCTUATION_STR;
				}
				Type mstType = mstItr.GetType();
				// Each value's runtime type must have a public parameterless getJsonData returning
				// string; otherwise GetMethod returns null and the Invoke call throws.
				var getJsonMethod = mstType.GetMethod ("getJsonData");
				string record = (string)getJsonMethod.Invoke (mstItr, null);
				if (output._recordCnt == 0){
					LogHelper.Log ("mstType:" + mstType);
					LogHelper.Log ("json:" + record);
				}
				output._record += record;
				output._recordCnt++;
			}
			return output;
		}
	}

	/// <summary>
	/// Produces one table section: count, separator, records, separator. Two records give
	/// "2&lt;r1&lt;r2&lt;". An empty table gives "0&lt;&lt;", and loadMasterData skips its empty
	/// token with the recodeNum == 0 step.
	/// </summary>
	public static string getRecordJson<TKey, TValue>(IDictionary<TKey,TValue> list){
		// 保存するデータ
		string output = string.Empty;

		// ロード対象のマスタデータ数を追加
		saveRecordJson saveData = saveRecordJson.getSaveData (list);
		output += saveData._recordCnt + PUNCTUATION_STR;
		output += saveData._record + PUNCTUATION_STR;
		return output;
	}

	// データ保存
	public static IEnumerator saveMasterData(){

		// 保存するデータ
		string saveDataAll = string.Empty;

		// Builds the whole file in memory table by table, yielding after each one so the work is
		// spread over frames. The order here is the order loadMasterData reads back.
		saveFlg = true;
		saveEndFlg = false;

		// ロード対象のマスタデータ数を追加
		saveDataAll += getRecordJson<int, MstLevel> (mstLevel);
		yield return null;
		saveDataAll += getRecordJson<int, MstItem> (mstItem);
		yield return null;
		saveDataAll += getRecordJson<int, MstCharacter> (mstCharacter);
		yield return null;
		saveDataAll += getRecordJson<int, MstCharacterRarity> (mstCharacterRarity);
		yield return null;
		saveDataAll += getRecordJson<int, MstLevelCharacter> (mstLevelCharacter);
		yield return null;
		saveDataAll += getRecordJson<int, MstUpGrade> (mstUpGrade);
		yield return null;
		saveDataAll += getRecordJson<int, MstKemonoLevelUp> (mstKemonoLevelUp);
		yield return null;
		saveDataAll += getRecordJson<int, MstGroup> (mstGroup);
		yield return null;
		saveDataAll += getRecordJson<int, MstSkill> (mstSkill);
		yield return null;
		saveDataAll += getRecordJson<int, MstSkillEffect> (mstSkillEffect);
		yield return null;
		saveDataAll += getRecordJson<int, MstAccessory> (mstAccessory);
		yield return null;
		// Nested section: a group count, then for each group its key followed by an ordinary table
		// section. For example, keys 5 and 7 holding one and zero levels give "2<5<1<{..}<7<0<<".
		saveDataAll += mstBusLevel.Count + PUNCTUATION_STR;
		foreach (int key in mstBusLevel.Keys) {
			saveDataAll += key + PUNCTUATION_STR;
			saveDataAll += getRecordJson<int, BusLevelList> (mstBusLevel[key].busLevelList);
			yield return null;
		}

		saveDataAll += getRecordJson<int, MstBusParts> (mstBusParts);
		yield return null;
		saveDataAll += getRecordJson<int, MstLogin> (mstLogIn);
		yield return null;
		saveDataAll += getRecordJson<int, MstCostume> (mstCostume);
		yield return null;
		saveDataAll += mstCharacterStoryQuest.Count + PUNCTUATION_STR;
		foreach (int key in mstCharacterStoryQuest.Keys) {
			saveDataAll += key + PUNCTUATION_STR;
			saveDataAll += getRecordJson<int, MstCharacterStoryQuest> (mstCharacterStoryQuest[key]);
			yield return null;
		}
		saveDataAll += getRecordJson<int, MstLevelMission> (mstLevelMission);
		yield return null;
		saveDataAll += getRecordJson<int, MstBus> (mstBus);
		yield return null;
		saveDataAll += getRecordJson<int, MstSpecificVirtue> (mstSpecificVirtue);
		yield return null;
		saveDataAll += mstArea.Count + PUNCTUATION_STR;
		foreach (int key in mstArea.Keys) {
			saveDataAll += key + PUNCTUATION_STR;
			saveDataAll += getRecordJson<int, MstQuestArea> (mstArea [key].mstQuestArea);
			yield return null;
		}
		// Two key levels: the outer count, then for each outer key its inner count, then for each
		// inner key a table section.
		saveDataAll += mstQuestSymbol.Count + PUNCTUATION_STR;
		foreach (int key0 in mstQuestSymbol.Keys) {
			saveDataAll += key0 + PUNCTUATION_STR;
			saveDataAll += mstQuestSymbol [key0].Count + PUNCTUATION_STR;
			foreach (int key1 in mstQuestSymbol[key0].Keys) {
				saveDataAll += key1 + PUNCTUATION_STR;
				saveDataAll += getRecordJson<int, MstQuestSymbol> (mstQuestSymbol [key0][key1]);
				yield return null;
			}
		}

		saveDataAll += getRecordJson<int, MstEvent> (mstEvent);
		yield return null;
		saveDataAll += getRecordJson<int, MstCampaignQuestNotice> (mstCampaignQuestNotice);
		yield return null;
		saveDataAll += getRecordJson<int, MstSerif> (mstSerif);
		LogHelper.Log ("*****************************************");
		LogHelper.Log (saveDataAll);
		yield return null;

		// Sets the AES key before writing. The file is replaced first and the revision is stored
		// only afterwards, so PlayerPrefs records the revision of the data just written and the
		// loaded revision catches up to it.
		string saveMasterDataPath = ResourceManager.SAVE_BASE_PATH () + ResourceManager.SAVE_PATH + "common/common/" + FILE_NAME;
		UtilData.setAesKey (ConnectData.commonData.appDecryptionKey);
		UtilFile.removeFile (saveMasterDataPath);
		UtilFile.saveAES (saveDataAll, saveMasterDataPath);
		PlayerPrefs.SetInt (MASTER_VERSION_KEY, _dataRevision);
		_loadRevision = _dataRevision;
		saveFlg = false;
		saveEndFlg = true;
		yield return null;
	}

	// データロード
	public static IEnumerator loadMasterData(){
		string path = ResourceManager.SAVE_BASE_PATH () + ResourceManager.SAVE_PATH + "common/common/" + FILE_NAME;
		loadFlg = true;
		loadEndFlg = false;
		// A missing cache leaves every table as it was and still raises loadEndFlg.
		if (!UtilFile.FileExists (path)) {
			LogHelper.Log ("file not");
			loadFlg = false;
			loadEndFlg = true;
			yield return null;
		} else {
			UtilData.setAesKey (ConnectData.commonData.appDecryptionKey);
			string loadDataAll = UtilFile.loadAES (path);
			// Splitting on the single separator character turns the file back into the flat token
			// list. count is the read cursor shared by every section below and must advance
			// exactly as saveMasterData wrote.
			string[]splitData = loadDataAll.Split (PUNCTUATION_STR.ToCharArray()[0]);
			int count = 0;
			int recodeNum = 0;
			bool update = false;
			yield return null;
			// Each flat section reads the record count, then either skips the records if the table
			// already has entries or parses each one as JSON into the table, keyed by a record
			// field (Level here). Example: "3<a<b<c<" with mstLevel empty parses a, b and c; with
			// mstLevel filled the cursor jumps three tokens.
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstLevel.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstLevel mst =
						LitJson.JsonMapper.ToObject<MstLevel> (splitData [count++]);
					mstLevel [mst.Level] = mst;
					// Yields on the first record and every hundredth after it, so 250 records
					// yield at i = 0, 100 and 200.
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			// An empty table was written as "0<<", which leaves an empty token after the count;
			// this step skips it so the cursor lands on the next section's count.
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstItem.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstItem mst =
						LitJson.JsonMapper.ToObject<MstItem> (splitData [count++]);
					mstItem [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstCharacter.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstCharacter mst =
						LitJson.JsonMapper.ToObject<MstCharacter> (splitData [count++]);
					mstCharacter [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstCharacterRarity.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstCharacterRarity mst =
						LitJson.JsonMapper.ToObject<MstCharacterRarity> (splitData [count++]);
					mstCharacterRarity [mst.Rarity] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstLevelCharacter.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstLevelCharacter mst =
						LitJson.JsonMapper.ToObject<MstLevelCharacter> (splitData [count++]);
					// Keyed by 1-based position in the file rather than by a record field, so N
					// records land on keys 1 to N in the order they were saved.
					mstLevelCharacter [i + 1] = mst;	//levelが飛び飛びでくるかもなので念のため
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstUpGrade.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstUpGrade mst =
						LitJson.JsonMapper.ToObject<MstUpGrade> (splitData [count++]);
					mstUpGrade [mst.Level] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstKemonoLevelUp.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstKemonoLevelUp mst = LitJson.JsonMapper.ToObject<MstKemonoLevelUp> (splitData [count++]);
					// Same positional keys 1 to N as above.
					mstKemonoLevelUp [i + 1] = mst; //levelが飛び飛びでくるかもなので念のため
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstGroup.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstGroup mst =
						LitJson.JsonMapper.ToObject<MstGroup> (splitData [count++]);
					mstGroup [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstSkill.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstSkill mst =
						LitJson.JsonMapper.ToObject<MstSkill> (splitData [count++]);
					mstSkill [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstSkillEffect.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstSkillEffect mst =
						LitJson.JsonMapper.ToObject<MstSkillEffect> (splitData [count++]);
					mstSkillEffect [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstAccessory.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstAccessory mst =
						LitJson.JsonMapper.ToObject<MstAccessory> (splitData [count++]);
					mstAccessory [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			// Nested section: the skip-or-load choice is made once for all groups, from whether
			// mstBusLevel already has entries. Then each group's key and record count are read,
			// and its records are either skipped or loaded into a new MstBusLevel.
			int listNum = int.Parse (splitData [count++]);
			update = false;
			if (0 != mstBusLevel.Count) {
				update = true;
			}
			for (int i = 0; i < listNum; ++i) {
				int key = int.Parse (splitData [count++]);
				recodeNum = int.Parse (splitData [count++]);
				if (update) {
					count += recodeNum;
				} else {
					mstBusLevel [key] = new MstBusLevel ();
					for (int j = 0; j < recodeNum; ++j) {
						BusLevelList mst =
							LitJson.JsonMapper.ToObject<BusLevelList> (splitData [count++]);
						mstBusLevel [key].busLevelList [mst.Level] = mst;
						if (i % 100 == 0) {
							yield return null;
						}
					}
				}
				// Same empty-token skip as in flat sections, applied per group.
				if(recodeNum == 0){
					count ++;
				}
				yield return null;
			}

			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstBusParts.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstBusParts mst =
						LitJson.JsonMapper.ToObject<MstBusParts> (splitData [count++]);
					mstBusParts [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstLogIn.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstLogin mst =
						LitJson.JsonMapper.ToObject<MstLogin> (splitData [count++]);
					// Also keyed by position, 1 to N, not by a record field.
					mstLogIn [i + 1] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstCostume.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstCostume mst =
						LitJson.JsonMapper.ToObject<MstCostume> (splitData [count++]);
					mstCostume [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			// Same nested layout as the bus levels; each group gets a new inner dictionary keyed
			// by record Id.
			listNum = int.Parse (splitData [count++]);
			update = false;
			if (0 != mstCharacterStoryQuest.Count) {
				update = true;
			}
			for (int i = 0; i < listNum; ++i) {
				int key = int.Parse (splitData [count++]);
				recodeNum = int.Parse (splitData [count++]);
				if (update) {
					count += recodeNum;
				} else {
					mstCharacterStoryQuest [key] = new Dictionary<int, MstCharacterStoryQuest> ();
					for (int j = 0; j < recodeNum; ++j) {
						MstCharacterStoryQuest mst =
							LitJson.JsonMapper.ToObject<MstCharacterStoryQuest> (splitData [count++]);
						mstCharacterStoryQuest [key] [mst.Id] = mst;
						if (i % 100 == 0) {
							yield return null;
						}
					}
				}
				if(recodeNum == 0){
					count ++;
				}
				yield return null;
			}
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstLevelMission.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstLevelMission mst =
						LitJson.JsonMapper.ToObject<MstLevelMission> (splitData [count++]);
					mstLevelMission [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstBus.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstBus mst =
						LitJson.JsonMapper.ToObject<MstBus> (splitData [count++]);
					mstBus [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstSpecificVirtue.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstSpecificVirtue mst =
						LitJson.JsonMapper.ToObject<MstSpecificVirtue> (splitData [count++]);
					mstSpecificVirtue [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			// Same nested layout again, with each group's records stored in a new MstArea's
			// mstQuestArea by Id.
			listNum = int.Parse (splitData [count++]);
			update = false;
			if (0 != mstArea.Count) {
				update = true;
			}
			for (int i = 0; i < listNum; ++i) {
				int key = int.Parse (splitData [count++]);
				recodeNum = int.Parse (splitData [count++]);
				if (update) {
					count += recodeNum;
				} else {
					mstArea [key] = new MstArea ();
					for (int j = 0; j < recodeNum; ++j) {
						MstQuestArea mstQuestArea = LitJson.JsonMapper.ToObject<MstQuestArea> (splitData [count++]);
						mstArea [key].mstQuestArea [mstQuestArea.Id] = mstQuestArea;
						if (i % 100 == 0) {
							yield return null;
						}
					}
				}
				if(recodeNum == 0){
					count ++;
				}
				yield return null;
			}
			// Two-level section: even when skipping, the inner key and count tokens must still be
			// read one by one, because only the record tokens of a table can be skipped in a
			// single jump.
			listNum = int.Parse (splitData [count++]);
			update = false;
			if (0 != mstQuestSymbol.Count) {
				update = true;
			}
			for (int i = 0; i < listNum; ++i) {
				int key0 = int.Parse (splitData [count++]);
				int listNum2 = int.Parse (splitData [count++]);
				// The outer dictionary is created only when loading, since update means the
				// existing entries are kept.
				if (!update) {
					mstQuestSymbol [key0] = new Dictionary<int, Dictionary<int, MstQuestSymbol>> ();
				}
				for (int j = 0; j < listNum2; ++j) {
					int key1 = int.Parse (splitData [count++]);
					recodeNum = int.Parse (splitData [count++]);
					if (update) {
						count += recodeNum;
					} else {
						mstQuestSymbol [key0] [key1] = new Dictionary<int, MstQuestSymbol> ();
						for (int k = 0; k < recodeNum; ++k) {
							MstQuestSymbol mst = LitJson.JsonMapper.ToObject<MstQuestSymbol> (splitData [count++]);
							mstQuestSymbol [key0] [key1] [mst.Id] = mst;
							if (i % 100 == 0) {
								yield return null;
							}
						}
					}
					if(recodeNum == 0){
						count ++;
					}
					yield return null;
				}
			}

			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstEvent.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstEvent mst =
						LitJson.JsonMapper.ToObject<MstEvent> (splitData [count++]);
					mstEvent [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstCampaignQuestNotice.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstCampaignQuestNotice mst =
						LitJson.JsonMapper.ToObject<MstCampaignQuestNotice> (splitData [count++]);
					mstCampaignQuestNotice [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}
			yield return null;
			recodeNum = int.Parse (splitData [count++]);
			if (0 != mstSerif.Count) {
				count += recodeNum;
			} else {
				for (int i = 0; i < recodeNum; ++i) {
					MstSerif mst =
						LitJson.JsonMapper.ToObject<MstSerif> (splitData [count++]);
					mstSerif [mst.Id] = mst;
					if (i % 100 == 0) {
						yield return null;
					}
				}
			}
			if(recodeNum == 0){
				count ++;
			}

			// Reached only after every section has parsed. A token that is not a number makes
			// int.Parse throw before this point, leaving loadFlg true and loadEndFlg false.
			loadFlg = false;
			loadEndFlg = true;
			yield return null;
		}
	}

	// ファイル削除
	public static void deleteFile() {
		// Removes the same file that save and load use, so a later loadMasterData finds no file;
		// the PlayerPrefs revision is left unchanged.
		string path = ResourceManager.SAVE_BASE_PATH () + ResourceManager.SAVE_PATH + "common/common/" + FILE_NAME;
		UtilFile.removeFile (path);
	}
}
