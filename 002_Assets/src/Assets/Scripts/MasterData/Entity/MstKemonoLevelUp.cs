using LitJson;

public class MstKemonoLevelUp {

    public float GetUp { get; private set;}
    public float RecoverSpeed { get; private set;}
    public int NeedKp { get; private set;}

    public MstKemonoLevelUp() {
    }

    public MstKemonoLevelUp(JsonData jsonData) {
        GetUp = float.Parse(jsonData["getUp"].ToString());
        RecoverSpeed = float.Parse(jsonData["recoverSpeed"].ToString());
        NeedKp = int.Parse(jsonData["needKp"].ToString());
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"GetUp\":{0}", GetUp);
        returnData += string.Format(",\"RecoverSpeed\":{0}", RecoverSpeed);
        returnData += string.Format(",\"NeedKp\":{0}", NeedKp);
        returnData += "}";
        return returnData;
    }
}
