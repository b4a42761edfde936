/*
 * Reads one login row, a count plus a list of rewards, from JSON and writes it back as a JSON
 * string. MstLogin owns a list of RewardList entries, serializes each one through
 * RewardList.getJsonData, and joins them with commas inside an array.
 */
using LitJson;
using System.Collections.Generic;

public class RewardList {
    public RewardList() { }
    /// <summary>
    /// Takes its values by position in the order type, type value, amount, colour, size; because
    /// the setters are private, the constructors are the only way to set these values from outside
    /// the class.
    /// </summary>
    public RewardList(int type, int typeVal, int amount, int color, int size) {
        Type = type;
        TypeValue = typeVal;
        Amount = amount;
        CostumeColor = color;
        CostumeSize = size;
    }
    public int Type { get; private set;}
    public int TypeValue { get; private set;}
    public int Amount { get; private set;}
    public int CostumeColor { get; private set;}
    public int CostumeSize { get; private set;}

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Type\":{0}", Type);
        returnData += string.Format(",\"TypeValue\":{0}", TypeValue);
        returnData += string.Format(",\"Amount\":{0}", Amount);
        returnData += string.Format(",\"CostumeColor\":{0}", CostumeColor);
        returnData += string.Format(",\"CostumeSize\":{0}", CostumeSize);
        returnData += "}";
        return returnData;
    }
}

public class MstLogin {
    public int Count { get; private set;}
    public List<RewardList> rewardList = new List<RewardList>();

    public MstLogin() { }

    public MstLogin(JsonData jsonData) {
        Count = int.Parse(jsonData["count"].ToString());
        JsonData rewardListJson = jsonData["rewardList"];
        for (int i =0; i < rewardListJson.Count; i++) {
            JsonData jD1 = rewardListJson[i];
            int t1 = int.Parse(jD1["type"].ToString());
            int tv = int.Parse(jD1["typeValue"].ToString());
            int a = int.Parse(jD1["amount"].ToString());
            // Only type, typeValue and amount are read from each reward; colour and size are
            // always 0 here, yet getJsonData still writes both.
            rewardList.Add(new RewardList(t1, tv, a, 0, 0));
        }
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Count\":{0}", Count);
        returnData += string.Format(",\"rewardList\":[");
        for (int i =0; i < rewardList.Count; i++) {
            if (0 < i) {
                returnData += ",";
            }
            returnData += rewardList[i].getJsonData();
        }
        returnData += string.Format("]");
        returnData += "}";
        return returnData;
    }
}
