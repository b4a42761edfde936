/*
 * Reads a level's number, required experience and maximum stamina from JSON as three required
 * integers, and writes them back as a flat JSON object with PascalCase keys.
 */
using LitJson;

public class MstLevel {
    public int Level { get; private set;}
    public int Exp { get; private set;}
    public int MaxStamina { get; private set;}

    public MstLevel(JsonData jsonData) {
        Level = int.Parse(jsonData["level"].ToString());
        Exp = int.Parse(jsonData["exp"].ToString());
        MaxStamina = int.Parse(jsonData["maxStamina"].ToString());
    }
    public MstLevel() { }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Level\":{0}", Level);
        returnData += string.Format(",\"Exp\":{0}", Exp);
        returnData += string.Format(",\"MaxStamina\":{0}", MaxStamina);
        returnData += "}";
        return returnData;
    }
}
