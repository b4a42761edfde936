/*
 * Holds one level-up row with two float values and a required integer KP cost, read from JSON and
 * written back as a JSON string.
 */
using LitJson;
using System.Globalization;

public class MstKemonoLevelUp {

    public float GetUp { get; private set;}
    public float RecoverSpeed { get; private set;}
    public int NeedKp { get; private set;}

    public MstKemonoLevelUp() {
    }

    public MstKemonoLevelUp(JsonData jsonData) {
        // InvariantCulture keeps '.' as the decimal point, so "1.5" parses to 1.5 and is written
        // back as 1.5 even on a device whose locale uses a comma.
        GetUp = float.Parse(jsonData["getUp"].ToString(), CultureInfo.InvariantCulture);
        RecoverSpeed = float.Parse(jsonData["recoverSpeed"].ToString(), CultureInfo.InvariantCulture);
        NeedKp = int.Parse(jsonData["needKp"].ToString(), CultureInfo.InvariantCulture);
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format(CultureInfo.InvariantCulture, "\"GetUp\":{0}", GetUp);
        returnData += string.Format(CultureInfo.InvariantCulture, ",\"RecoverSpeed\":{0}", RecoverSpeed);
        returnData += string.Format(CultureInfo.InvariantCulture, ",\"NeedKp\":{0}", NeedKp);
        returnData += "}";
        return returnData;
    }
}
