/*
 * Parses one event mission's progress from JSON. This covers the mission's own fields, its reward
 * description, and a dictionary of child missions keyed by panel number. Each child is parsed by
 * the nested class from its own JSON object.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// イベントミッションの進捗(showProgress)
/// </summary>
public class MissionData {

	/// <summary>
	/// 子ミッション(パネル1枚)
	/// </summary>
	public class ChildMissionData {
		public int id;
		/// <summary>
		/// 0:未達成 1:達成 2:受取済み
		/// </summary>
		public int status;
		public string info;
		/// <summary>
		/// 進捗の表示文字列(空ならgoSceneNoの画面へ移動)
		/// </summary>
		public string progressText;
		public int goSceneNo;

		public ChildMissionData(JsonData jsonData) {
			// Numeric fields are parsed from their text, so they may arrive as JSON numbers or
			// numeric strings; status is stored as given, and nothing checks that it lies in 0 to
			// 2.
			id = int.Parse(jsonData["id"].ToString());
			status = int.Parse(jsonData["status"].ToString());
			info = jsonData["info"].ToString();
			progressText = jsonData["progressText"].ToString();
			goSceneNo = int.Parse(jsonData["goSceneNo"].ToString());
		}
	}

	public int id;
	public int eventId;
	public int level;
	public string name;
	/// <summary>
	/// 0:未達成 1:達成 2:受取済み
	/// </summary>
	public int status;
	public int rewardType;
	public int rewardTypeValue;
	public string rewardItemName;
	/// <summary>
	/// key:パネルの番号
	/// </summary>
	public Dictionary<int, ChildMissionData> childrenMission = new Dictionary<int, ChildMissionData>();

	public MissionData(JsonData jsonData) {
		id = int.Parse(jsonData["id"].ToString());
		eventId = int.Parse(jsonData["eventId"].ToString());
		level = int.Parse(jsonData["level"].ToString());
		name = jsonData["name"].ToString();
		status = int.Parse(jsonData["status"].ToString());
		rewardType = int.Parse(jsonData["rewardType"].ToString());
		rewardTypeValue = int.Parse(jsonData["rewardTypeValue"].ToString());
		rewardItemName = jsonData["rewardItemName"].ToString();
		// Panel numbers arrive as object keys in text; an empty object leaves the dictionary
		// empty, and keys that parse to the same number keep the last.
		foreach (string no in jsonData["childrenMission"].Keys) {
			childrenMission[int.Parse(no)] = new ChildMissionData(jsonData["childrenMission"][no]);
		}
	}
}
