/*
 * Wraps one ID read from JSON key mstSpecificVirtueId. getJsonData writes it back under the
 * property name, for example {"MstSpecificVirtueId":7}.
 */
using LitJson;

// キャラクターが持つ特定徳(MstSpecificVirtueのID)
public class SpecificVirtue {
    public int MstSpecificVirtueId { get; private set;}

    public SpecificVirtue() { }

    public SpecificVirtue(JsonData jsonData) {
        MstSpecificVirtueId = int.Parse(jsonData["mstSpecificVirtueId"].ToString());
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"MstSpecificVirtueId\":{0}", MstSpecificVirtueId);
        returnData += "}";
        return returnData;
    }
}
