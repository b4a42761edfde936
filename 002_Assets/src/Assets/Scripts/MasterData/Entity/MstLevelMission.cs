/*
 * Reads a mission's id, name, information text and next mission id from JSON, all of them
 * required, and writes them back as a JSON string with the two text fields quoted by
 * JsonMapper.ToJson.
 */
using LitJson;

public class MstLevelMission  {
    public int Id { get; private set;}
    public string Name { get; private set;}
    public string Information { get; private set;}
    public int NextMissionId { get; private set;}

    public MstLevelMission() {
    }

    public MstLevelMission (JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Name = jsonData["name"].ToString();
        Information = jsonData["information"].ToString();
        // This is parsed as a plain integer, and the constructor does not check it against other
        // mission ids.
        NextMissionId = int.Parse(jsonData["nextMissionId"].ToString());
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"Name\":{0}", JsonMapper.ToJson(Name));
        returnData += string.Format(",\"Information\":{0}", JsonMapper.ToJson(Information));
        returnData += string.Format(",\"NextMissionId\":{0}", NextMissionId);
        returnData += "}";
        return returnData;
    }
}
