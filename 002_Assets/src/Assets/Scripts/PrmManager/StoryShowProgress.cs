/*
 * Turns the story-progress reply into nested dictionaries keyed by integer IDs: quests under their
 * area under their map, and character quests under their character. The constructor walks each
 * JSON object's keys, converts each key with int.Parse, and builds one progress object per leaf.
 * Each leaf reads its fields one key at a time, and every integer field must parse from its
 * value's text.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// ストーリー(回想)の開放状況(storyShowProgress)
/// </summary>
public class StoryShowProgress {

	/// <summary>
	/// クエストの進捗
	/// </summary>
	public class QuestProgress {
		public int Id;
		public int Type;
		public string Name;
		public int EventId;
		public string EventName;
		public int StartAdvId;
		public int EndAdvId;
		/// <summary>
		/// 開始ストーリーに出るキャラクターのマスタID(カンマ区切り)
		/// </summary>
		public string StartAdvCharaId;
		public string chapterSubtitle;
		public string episodeSubtitle;
		// 難易度ごとの挑戦・クリア回数
		public int EasyEntryCount;
		public int EasyClearCount;
		public int NormalEntryCount;
		public int NormalClearCount;
		public int HardEntryCount;
		public int HardClearCount;
		public int VeryhardEntryCount;
		public int VeryhardClearCount;
		public int NightmareEntryCount;
		public int NightmareClearCount;

		/// <summary>
		/// Reads each field by its camelCase key. There is one entry and clear count pair per
		/// difficulty, five difficulties in all.
		/// </summary>
		public QuestProgress(JsonData jsonData) {
			Id = int.Parse(jsonData["id"].ToString());
			Type = int.Parse(jsonData["type"].ToString());
			Name = jsonData["name"].ToString();
			EventId = int.Parse(jsonData["eventId"].ToString());
			EventName = jsonData["eventName"].ToString();
			StartAdvId = int.Parse(jsonData["startAdvId"].ToString());
			EndAdvId = int.Parse(jsonData["endAdvId"].ToString());
			StartAdvCharaId = jsonData["startAdvCharaId"].ToString();
			chapterSubtitle = jsonData["chapterSubtitle"].ToString();
			episodeSubtitle = jsonData["episodeSubtitle"].ToString();
			EasyEntryCount = int.Parse(jsonData["easyEntryCount"].ToString());
			EasyClearCount = int.Parse(jsonData["easyClearCount"].ToString());
			NormalEntryCount = int.Parse(jsonData["normalEntryCount"].ToString());
			NormalClearCount = int.Parse(jsonData["normalClearCount"].ToString());
			HardEntryCount = int.Parse(jsonData["hardEntryCount"].ToString());
			HardClearCount = int.Parse(jsonData["hardClearCount"].ToString());
			VeryhardEntryCount = int.Parse(jsonData["veryhardEntryCount"].ToString());
			VeryhardClearCount = int.Parse(jsonData["veryhardClearCount"].ToString());
			NightmareEntryCount = int.Parse(jsonData["nightmareEntryCount"].ToString());
			NightmareClearCount = int.Parse(jsonData["nightmareClearCount"].ToString());
		}
	}

	/// <summary>
	/// キャラクタークエストの進捗
	/// </summary>
	public class CharacterQuestProgress {
		public int Id;
		public int EntryCount;
		public int ClearCount;
		public string chapterSubtitle;
		public string episodeSubtitle;

		/// <summary>
		/// Holds a single entry and clear count pair, with no difficulty split, plus the two
		/// subtitles.
		/// </summary>
		public CharacterQuestProgress(JsonData jsonData) {
			Id = int.Parse(jsonData["id"].ToString());
			EntryCount = int.Parse(jsonData["entryCount"].ToString());
			ClearCount = int.Parse(jsonData["clearCount"].ToString());
			chapterSubtitle = jsonData["chapterSubtitle"].ToString();
			episodeSubtitle = jsonData["episodeSubtitle"].ToString();
		}
	}

	/// <summary>
	/// key:マップID → エリアID → クエストID
	/// </summary>
	public Dictionary<int, Dictionary<int, Dictionary<int, QuestProgress>>> questProgress = new Dictionary<int, Dictionary<int, Dictionary<int, QuestProgress>>>();
	/// <summary>
	/// key:キャラクターのマスタID → クエストID
	/// </summary>
	public Dictionary<int, Dictionary<int, CharacterQuestProgress>> characterQuestProgress = new Dictionary<int, Dictionary<int, CharacterQuestProgress>>();

	public StoryShowProgress(JsonData jsonData) {
		JsonData maps = jsonData["questProgress"];
		// JSON object keys are strings, so each level converts its key with int.Parse. Example:
		// {"1":{"3":{"12":{...}}}} becomes questProgress[1][3][12].
		foreach (string mapId in maps.Keys) {
			var areas = new Dictionary<int, Dictionary<int, QuestProgress>>();
			foreach (string areaId in maps[mapId].Keys) {
				// Each area gets its own new dictionary, so an empty area object still adds an
				// empty entry instead of being skipped.
				var quests = new Dictionary<int, QuestProgress>();
				foreach (string questId in maps[mapId][areaId].Keys) {
					// Keys with the same number after parsing, such as "7" and "07", land in one
					// slot, and the later one replaces the earlier.
					quests[int.Parse(questId)] = new QuestProgress(maps[mapId][areaId][questId]);
				}
				areas[int.Parse(areaId)] = quests;
			}
			questProgress[int.Parse(mapId)] = areas;
		}
		// Uses the same walk two levels deep. Example: {"40":{"900":{...}}} becomes
		// characterQuestProgress[40][900].
		JsonData charas = jsonData["characterQuestProgress"];
		foreach (string charaId in charas.Keys) {
			var quests = new Dictionary<int, CharacterQuestProgress>();
			foreach (string questId in charas[charaId].Keys) {
				quests[int.Parse(questId)] = new CharacterQuestProgress(charas[charaId][questId]);
			}
			characterQuestProgress[int.Parse(charaId)] = quests;
		}
	}
}
