/*
 * Maps one item record from parsed JSON to public fields and serializes those fields back to a
 * JSON string. Most keys are required and parsed at once; effectRarity and sortNo are optional and
 * fall back to 1 when the record lacks them.
 */
using UnityEngine;
using LitJson;

public class MstItem {
    public int Id;
    public string Name;
    public string Information;
    public string unit;
    public int ItemType;
    public int itemTypeValue;
    public int possessionLimitCount;
    public int effectRarity;
    public int sortNo;

    public MstItem() {
    }

    public MstItem(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Name = jsonData["name"].ToString();
        // The source key is info, while getJsonData writes the value under the key Information.
        Information = jsonData["info"].ToString();
        unit = jsonData["unit"].ToString();
        ItemType = int.Parse(jsonData["itemType"].ToString());
        itemTypeValue = int.Parse(jsonData["itemTypeValue"].ToString());
        possessionLimitCount = int.Parse(jsonData["possessionLimitCount"].ToString());
        // Casting to IDictionary exposes Contains, so a missing key can be tested before the
        // indexer is used.
        if (((System.Collections.IDictionary)jsonData).Contains("effectRarity")) {
            effectRarity = int.Parse(jsonData["effectRarity"].ToString());
        } else {
            effectRarity = 1;
        }
        if (((System.Collections.IDictionary)jsonData).Contains("sortNo")) {
            sortNo = int.Parse(jsonData["sortNo"].ToString());
        } else {
            sortNo = 1;
        }
    }

    /// <summary>
    /// Numbers are written unquoted, and strings go through JsonMapper.ToJson for quoting and
    /// escaping.
    /// </summary>
    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"Name\":{0}", JsonMapper.ToJson(Name));
        returnData += string.Format(",\"Information\":{0}", JsonMapper.ToJson(Information));
        returnData += string.Format(",\"unit\":{0}", JsonMapper.ToJson(unit));
        returnData += string.Format(",\"ItemType\":{0}", ItemType);
        returnData += string.Format(",\"itemTypeValue\":{0}", itemTypeValue);
        returnData += string.Format(",\"possessionLimitCount\":{0}", possessionLimitCount);
        returnData += string.Format(",\"effectRarity\":{0}", effectRarity);
        returnData += string.Format(",\"sortNo\":{0}", sortNo);
        returnData += "}";
        return returnData;
    }
}
