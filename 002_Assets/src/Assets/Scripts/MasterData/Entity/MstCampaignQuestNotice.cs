/*
 * Campaign notice master record: a period given as two long values, an image name and three on/off
 * flags. The constructor turns each integer flag into a bool, where any non-zero value is true.
 * getJsonData writes the record back out with capitalised keys and JSON true/false.
 */
using LitJson;

// クエストのキャンペーン告知(AP割引・レイド出現UP・ゲリラ)
public class MstCampaignQuestNotice {
    public int Id { get; private set;}
    /// <summary>
    /// Kept as raw longs; nothing here converts them to times or compares them.
    /// </summary>
    public long StartDatetime { get; private set;}
    public long EndDatetime { get; private set;}
    public string DisplayImageName { get; private set;}
    public bool _APService { get; private set;}
    public bool _RaidUp { get; private set;}
    public bool _Guerrilla { get; private set;}

    public MstCampaignQuestNotice() {
    }

    public MstCampaignQuestNotice(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        StartDatetime = long.Parse(jsonData["startDatetime"].ToString());
        EndDatetime = long.Parse(jsonData["endDatetime"].ToString());
        DisplayImageName = jsonData["displayImageName"].ToString();
        // For example apService 2 gives true and 0 gives false; a non-numeric value throws.
        _APService = 0 != int.Parse(jsonData["apService"].ToString());
        _RaidUp = 0 != int.Parse(jsonData["raidUp"].ToString());
        _Guerrilla = 0 != int.Parse(jsonData["guerrilla"].ToString());
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"StartDatetime\":{0}", StartDatetime);
        returnData += string.Format(",\"EndDatetime\":{0}", EndDatetime);
        returnData += string.Format(",\"DisplayImageName\":{0}", JsonMapper.ToJson(DisplayImageName));
        // Bools are written as the literals true and false, not bool.ToString's "True", which JSON
        // would reject.
        returnData += string.Format(",\"_APService\":{0}", _APService ? "true" : "false");
        returnData += string.Format(",\"_RaidUp\":{0}", _RaidUp ? "true" : "false");
        returnData += string.Format(",\"_Guerrilla\":{0}", _Guerrilla ? "true" : "false");
        returnData += "}";
        return returnData;
    }
}
