/*
 * Holds per-rarity values read from JSON and written back as JSON text by getJsonData. The empty
 * constructor leaves every value zero.
 */
using LitJson;

public class MstCharacterRarity {
    public int Rarity { get; private set;}
    /// <summary>
    /// Reads key maxLimitBreakCount but writes key MaxlimitBreakCount, following the property's own
    /// spelling.
    /// </summary>
    public int MaxlimitBreakCount { get; private set;}
    public int MaxLimitBreakReduceCoin { get; private set;}
    public int StockExp { get; private set;}
    public int SalePrice { get; private set;}

    public MstCharacterRarity() {
    }

    public MstCharacterRarity(JsonData jsonData) {
        Rarity = int.Parse(jsonData["rarity"].ToString());
        MaxlimitBreakCount = int.Parse(jsonData["maxLimitBreakCount"].ToString());
        MaxLimitBreakReduceCoin = int.Parse(jsonData["maxLimitBreakReduceCoin"].ToString());
        StockExp = int.Parse(jsonData["stockExp"].ToString());
        SalePrice = int.Parse(jsonData["salePrice"].ToString());
    }

    /// <summary>
    /// Example: rarity 3 with the rest zero yields
    /// {"Rarity":3,"MaxlimitBreakCount":0,"MaxLimitBreakReduceCoin":0,"StockExp":0,"SalePrice":0}.
    /// </summary>
    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Rarity\":{0}", Rarity);
        returnData += string.Format(",\"MaxlimitBreakCount\":{0}", MaxlimitBreakCount);
        returnData += string.Format(",\"MaxLimitBreakReduceCoin\":{0}", MaxLimitBreakReduceCoin);
        returnData += string.Format(",\"StockExp\":{0}", StockExp);
        returnData += string.Format(",\"SalePrice\":{0}", SalePrice);
        returnData += "}";
        return returnData;
    }
}
