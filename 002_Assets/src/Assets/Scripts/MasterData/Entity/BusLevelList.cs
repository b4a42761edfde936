using LitJson;

/// <summary>
/// ジャパリバス パーツのレベルごとの値(MstBusLevelの一行)
/// </summary>
public class BusLevelList {
    public int Level { get; private set;}
    /// <summary>
    /// このレベルまでに必要なゴールドの累計
    /// </summary>
    public int Gold { get; private set;}
    // 上昇率(%)
    public int DefaultKp { get; private set;}
    public float Hp { get; private set;}
    public float Attack { get; private set;}
    public float AddKp { get; private set;}

    public BusLevelList(JsonData jsonData) {
        Level = int.Parse(jsonData["level"].ToString());
        Gold = int.Parse(jsonData["gold"].ToString());
        DefaultKp = int.Parse(jsonData["defaultKp"].ToString());
        Hp = float.Parse(jsonData["hp"].ToString());
        Attack = float.Parse(jsonData["attack"].ToString());
        AddKp = float.Parse(jsonData["addKp"].ToString());
    }
    public BusLevelList() { }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Level\":{0}", Level);
        returnData += string.Format(",\"Gold\":{0}", Gold);
        returnData += string.Format(",\"DefaultKp\":{0}", DefaultKp);
        returnData += string.Format(",\"Hp\":{0}", Hp);
        returnData += string.Format(",\"Attack\":{0}", Attack);
        returnData += string.Format(",\"AddKp\":{0}", AddKp);
        returnData += "}";
        return returnData;
    }
}
