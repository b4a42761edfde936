/*
 * Reads a quest symbol's id, type, icon id and x/y position from JSON as required integers, and
 * writes them back as a JSON string with PascalCase keys.
 */
using LitJson;

public class MstQuestSymbol {
    // シンボルの種類(Type)
    public static class SYMBOL_TYPE {
        public const int COMMON = 1;    // 共通
        public const int RANKING = 2;
        public const int SP = 3;        // スペシャル
        public const int EVENT = 4;     // イベント
    }

    public int Id { get; private set;}
    public int Type { get; private set;}
    public int IconId { get; private set;}
    public int X { get; private set;}
    public int Y { get; private set;}

    public MstQuestSymbol() {
    }

    /// <summary>
    /// All five keys are required, and int.Parse throws if any of them is not an integer.
    /// </summary>
    public MstQuestSymbol(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Type = int.Parse(jsonData["type"].ToString());
        IconId = int.Parse(jsonData["iconId"].ToString());
        X = int.Parse(jsonData["x"].ToString());
        Y = int.Parse(jsonData["y"].ToString());
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"Type\":{0}", Type);
        returnData += string.Format(",\"IconId\":{0}", IconId);
        returnData += string.Format(",\"X\":{0}", X);
        returnData += string.Format(",\"Y\":{0}", Y);
        returnData += "}";
        return returnData;
    }
}
