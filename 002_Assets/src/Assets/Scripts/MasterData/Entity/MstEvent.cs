/*
 * Holds an event ID and CountMstItemId, read from JSON keys id and countMstItemId. getJsonData
 * writes them back, so ID 5 with item 20 gives {"Id":5,"CountMstItemId":20}.
 */
using LitJson;

public class MstEvent {
    public int Id { get; private set;}
    public int CountMstItemId { get; private set;}

    public MstEvent() {
    }

    public MstEvent(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        CountMstItemId = int.Parse(jsonData["countMstItemId"].ToString());
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"CountMstItemId\":{0}", CountMstItemId);
        returnData += "}";
        return returnData;
    }
}
