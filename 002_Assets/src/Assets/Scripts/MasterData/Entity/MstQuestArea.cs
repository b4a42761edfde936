/*
 * Reads a quest area's id and name from a LitJson object under "id" and "name", and getJsonData
 * writes them back under "Id" and "Name".
 */
using LitJson;

public class MstQuestArea {
    public int Id { get; private set;}
    public string Name { get; private set;}

    public MstQuestArea() {
    }

    public MstQuestArea(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Name = jsonData["name"].ToString();
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"Name\":{0}", JsonMapper.ToJson(Name));
        returnData += "}";
        return returnData;
    }
}
