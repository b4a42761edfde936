/*
 * Holds one bus-part level's stats. The constructor reads them from lowercase JSON keys, and
 * getJsonData writes them back as JSON text. The empty constructor leaves every value zero.
 */
using LitJson;

public class BusLevelList {
    public int Level { get; private set;}
    public int Gold { get; private set;}
    public int DefaultKp { get; private set;}
    public int Hp { get; private set;}
    public int Attack { get; private set;}
    public int AddKp { get; private set;}

    public BusLevelList() { }

    public BusLevelList(JsonData jsonData) {
        Level = int.Parse(jsonData["level"].ToString());
        Gold = int.Parse(jsonData["gold"].ToString());
        DefaultKp = int.Parse(jsonData["defaultKp"].ToString());
        Hp = int.Parse(jsonData["hp"].ToString());
        Attack = int.Parse(jsonData["attack"].ToString());
        AddKp = int.Parse(jsonData["addKp"].ToString());
    }

    /// <summary>
    /// Keys use the capitalised property names, not the lowercase input keys. Example: Level 2,
    /// Gold 100 and the rest zero give
    /// {"Level":2,"Gold":100,"DefaultKp":0,"Hp":0,"Attack":0,"AddKp":0}.
    /// </summary>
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
