/// <summary>
/// クエスト開始で送るパラメータ(クエスト終了でも同じ値を送る)
/// </summary>
public class StartQuestRequest {
	/// <summary>
	/// The setters are private, so the values set at construction are the same ones read back when
	/// the quest ends.
	/// </summary>
	public int PtNo { get; private set; }
	public int MapId { get; private set; }
	public int AreaId { get; private set; }
	public int QuestId { get; private set; }
	public int CharacterId { get; private set; }
	public string SupporterIds { get; private set; }
	public int Difficulty { get; private set; }

	/// <summary>
	/// Stores the arguments in order with no checks; supporterIds stays a single string.
	/// </summary>
	public StartQuestRequest(int ptNo, int mapId, int areaId, int questId, int characterId, string supporterIds, int difficulty) {
		PtNo = ptNo;
		MapId = mapId;
		AreaId = areaId;
		QuestId = questId;
		CharacterId = characterId;
		SupporterIds = supporterIds;
		Difficulty = difficulty;
	}
}
