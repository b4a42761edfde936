using LitJson;

public class MstQuestSymbol {
    public int Id { get; private set;}
    public int Type { get; private set;}
    public int IconId { get; private set;}
    public int X { get; private set;}
    public int Y { get; private set;}

    public MstQuestSymbol() {
    }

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
