/*
 * Turns a costume master row held in a LitJson object into a read-only record, and turns the
 * record back into JSON text. The JsonData constructor reads lower-case keys, while getJsonData
 * writes capitalised ones. effectRarity is the one exception and keeps its lower-case name both
 * ways.
 */
using LitJson;

public class MstCostume {
    public int Id { get; private set;}
    public string Name { get; private set;}
    public string Info { get; private set;}
    public int SalePrice { get; private set;}
    public int EffectType { get; private set;}
    public int effectRarity { get; private set;}
    public int UseCondSize { get; private set;}
    public int DisplayGroup { get; private set;}
    public string ColorVariation { get; private set;}

    /// <summary>
    /// Leaves every property at its default of 0 or null, and only this class's own code can set
    /// them afterwards.
    /// </summary>
    public MstCostume() {
    }

    /// <summary>
    /// Every key must be present, and a value whose text is not an integer makes int.Parse throw.
    /// </summary>
    public MstCostume(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Name = jsonData["name"].ToString();
        Info = jsonData["info"].ToString();
        SalePrice = int.Parse(jsonData["salePrice"].ToString());
        EffectType = int.Parse(jsonData["effectType"].ToString());
        effectRarity = int.Parse(jsonData["effectRarity"].ToString());
        UseCondSize = int.Parse(jsonData["useCondSize"].ToString());
        DisplayGroup = int.Parse(jsonData["displayGroup"].ToString());
        ColorVariation = jsonData["colorVariation"].ToString();
    }

    /// <summary>
    /// Numbers are written as they are, while strings pass through JsonMapper.ToJson so they come
    /// out quoted and escaped; for example, Name ab gives "Name":"ab".
    /// </summary>
    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"Name\":{0}", JsonMapper.ToJson(Name));
        returnData += string.Format(",\"Info\":{0}", JsonMapper.ToJson(Info));
        returnData += string.Format(",\"SalePrice\":{0}", SalePrice);
        returnData += string.Format(",\"EffectType\":{0}", EffectType);
        returnData += string.Format(",\"effectRarity\":{0}", effectRarity);
        returnData += string.Format(",\"UseCondSize\":{0}", UseCondSize);
        returnData += string.Format(",\"DisplayGroup\":{0}", DisplayGroup);
        returnData += string.Format(",\"ColorVariation\":{0}", JsonMapper.ToJson(ColorVariation));
        returnData += "}";
        return returnData;
    }
}
