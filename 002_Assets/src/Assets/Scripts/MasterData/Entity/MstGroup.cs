/*
 * Turns one group record from parsed JSON into an object and can write it back out as a JSON
 * string. The constructor reads the scalar fields directly and splits the comma-separated
 * effectValues and members strings into integer lists. getJsonData builds its output by string
 * concatenation, quoting strings with JsonMapper.ToJson and writing the two lists as JSON arrays
 * under PascalCase keys, so its output does not have the shape the constructor reads.
 */
using LitJson;
using System.Collections.Generic;

public class MstGroup {
    public int Id { get; private set;}
    public string Name { get; private set;}
    public string Information { get; private set;}
    public List<int> EffectValues = new List<int>();
    public List<int> Members = new List<int>();
    public string PrefixString { get; private set;}
    public string SuffixString { get; private set;}
    public string EffectInformation { get; private set;}
    public MstGroup() {
    }
    public MstGroup(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Name = jsonData["name"].ToString();
        Information = jsonData["information"].ToString();
        string[] split1;
        // A value such as "3,5,8" becomes [3, 5, 8]; an empty string splits into one empty piece,
        // which int.Parse rejects with a FormatException.
        split1 = jsonData["effectValues"].ToString().Split(',');
        for (int i = 0; i < split1.Length; i++) {
            EffectValues.Add(int.Parse(split1[i]));
        }

        string[] split2;
        split2 = jsonData["members"].ToString().Split(',');
        for (int i = 0; i < split2.Length; i++) {
            Members.Add(int.Parse(split2[i]));
        }

        PrefixString = jsonData["prefixString"].ToString();
        SuffixString = jsonData["suffixString"].ToString();
        EffectInformation = jsonData["effectInformation"].ToString();
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"Name\":{0}", JsonMapper.ToJson(Name));
        returnData += string.Format(",\"Information\":{0}", JsonMapper.ToJson(Information));
        returnData += string.Format(",\"EffectValues\":[");
        // A comma goes before every element except the first, so [3, 5] is written as 3,5 and an
        // empty list as [].
        for (int i =0; i < EffectValues.Count; i++) {
            if (0 < i) {
                returnData += ",";
            }
            returnData += EffectValues[i];
        }
        returnData += string.Format("]");
        returnData += string.Format(",\"Members\":[");
        for (int i =0; i < Members.Count; i++) {
            if (0 < i) {
                returnData += ",";
            }
            returnData += Members[i];
        }
        returnData += string.Format("]");
        returnData += string.Format(",\"PrefixString\":{0}", JsonMapper.ToJson(PrefixString));
        returnData += string.Format(",\"SuffixString\":{0}", JsonMapper.ToJson(SuffixString));
        returnData += string.Format(",\"EffectInformation\":{0}", JsonMapper.ToJson(EffectInformation));
        returnData += "}";
        return returnData;
    }
}
