/*
 * Parses one level-mission entry from JSON, from the progress list or from the next-mission reply.
 * Integer fields go through int.Parse on each value's text, and string fields are kept exactly as
 * received.
 */
using LitJson;

/// <summary>
/// レベルミッションの進捗(showProgress.missionList・getMissionReward.nextMission)
/// </summary>
public class LevelMissionData {
	/// <summary>
	/// MstLevelMissionのID
	/// </summary>
	public int id;
	/// <summary>
	/// 0:未達成 1:達成(報酬未受取) 2:受取済み
	/// </summary>
	public int status;
	/// <summary>
	/// 0:通常 1:デイリー
	/// </summary>
	public int daily;
	/// <summary>
	/// sortNo, rewardType and rewardTypeValue are stored as received; nothing in this class
	/// interprets them.
	/// </summary>
	public int sortNo;
	public int rewardType;
	public int rewardTypeValue;
	/// <summary>
	/// 報酬の表示文字列
	/// </summary>
	public string reward;
	public string achievementTitle;
	public string achievementInfo;

	public LevelMissionData(JsonData jsonData) {
		id = int.Parse(jsonData["id"].ToString());
		status = int.Parse(jsonData["status"].ToString());
		daily = int.Parse(jsonData["daily"].ToString());
		sortNo = int.Parse(jsonData["sortNo"].ToString());
		rewardType = int.Parse(jsonData["rewardType"].ToString());
		rewardTypeValue = int.Parse(jsonData["rewardTypeValue"].ToString());
		reward = jsonData["reward"].ToString();
		achievementTitle = jsonData["achievementTitle"].ToString();
		achievementInfo = jsonData["achievementInfo"].ToString();
	}
}
