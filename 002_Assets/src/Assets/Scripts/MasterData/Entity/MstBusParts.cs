/*
 * Holds one bus part's ID, read from JSON key id and written by getJsonData as {"Id":n}.
 */
using LitJson;

public class MstBusParts {
    public int Id { get; private set;}

    public MstBusParts() {
    }

    public MstBusParts(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += "}";
        return returnData;
    }
}
