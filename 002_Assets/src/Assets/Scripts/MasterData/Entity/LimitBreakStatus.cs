/*
 * Holds three limit-break maximums, for level, HP and attack. They are parsed from camelCase JSON
 * keys and written back under the property names by getJsonData.
 */
using LitJson;

public class LimitBreakStatus {
    public int LimitBreakMaxLevel { get; private set;}
    public int LimitBreakMaxHp { get; private set;}
    public int LimitBreakMaxAttack { get; private set;}

    public LimitBreakStatus() { }

    public LimitBreakStatus(JsonData jsonData) {
        LimitBreakMaxLevel = int.Parse(jsonData["limitBreakMaxLevel"].ToString());
        LimitBreakMaxHp = int.Parse(jsonData["limitBreakMaxHp"].ToString());
        LimitBreakMaxAttack = int.Parse(jsonData["limitBreakMaxAttack"].ToString());
    }

    /// <summary>
    /// Writes the values in a fixed order with no escaping, since all of them are integers.
    /// Example: {"LimitBreakMaxLevel":80,"LimitBreakMaxHp":500,"LimitBreakMaxAttack":300}.
    /// </summary>
    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"LimitBreakMaxLevel\":{0}", LimitBreakMaxLevel);
        returnData += string.Format(",\"LimitBreakMaxHp\":{0}", LimitBreakMaxHp);
        returnData += string.Format(",\"LimitBreakMaxAttack\":{0}", LimitBreakMaxAttack);
        returnData += "}";
        return returnData;
    }
}
