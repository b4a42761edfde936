/*
 * Master record for a bus entry, built from JSON and turned back into JSON text by getJsonData.
 * The output keys are capitalised, unlike the lower-case keys the JsonData constructor reads.
 */
using LitJson;

public class MstBus {
    public int Id { get; private set;}
    public string Name { get; private set;}
    public string Info { get; private set;}
    public int ItemId { get; private set;}

    /// <summary>
    /// Leaves every property at its default, 0 or null.
    /// </summary>
    public MstBus() {
    }

    public MstBus(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Name = jsonData["name"].ToString();
        Info = jsonData["info"].ToString();
        ItemId = int.Parse(jsonData["itemId"].ToString());
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"Name\":{0}", JsonMapper.ToJson(Name));
        returnData += string.Format(",\"Info\":{0}", JsonMapper.ToJson(Info));
        returnData += string.Format(",\"ItemId\":{0}", ItemId);
        returnData += "}";
        return returnData;
    }
}
