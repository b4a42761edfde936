/*
 * Reads a characterLevelList array of level, experience and limit-break-step rows into
 * CharacterLevelList objects and can write the whole table back to JSON. MstLevelCharacter owns
 * the list. Its getJsonData hands each row to CharacterLevelList.getJsonData and joins the results
 * with commas inside one array.
 */
using LitJson;
using System.Collections.Generic;

public class CharacterLevelList {
      public int Level { get; private set;}
      public int Exp { get; private set;}
      public int LimitBreakStep { get; private set;}
      public CharacterLevelList() { }
      public CharacterLevelList(int level, int exp, int lbs) {
        Level = level;
        Exp = exp;
        LimitBreakStep = lbs;
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Level\":{0}", Level);
        returnData += string.Format(",\"Exp\":{0}", Exp);
        returnData += string.Format(",\"LimitBreakStep\":{0}", LimitBreakStep);
        returnData += "}";
        return returnData;
    }
}

public class MstLevelCharacter {
    public List<CharacterLevelList> characterLevelList = new List<CharacterLevelList>();
    public MstLevelCharacter() { }
    public MstLevelCharacter(JsonData jsonData) {
        // Every element must carry level, exp and limitBreakStep, and rows keep their order from
        // the array.
        JsonData charLevelListJson = jsonData["characterLevelList"];
        for (int i =0; i < charLevelListJson.Count; i++) {
            JsonData jD1 = charLevelListJson[i];
            int l1 = int.Parse(jD1["level"].ToString());
            int e1 = int.Parse(jD1["exp"].ToString());
            int lbs = int.Parse(jD1["limitBreakStep"].ToString());
            
             characterLevelList.Add(new CharacterLevelList(l1, e1, lbs));
        }
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"characterLevelList\":[");
        // An empty list yields {"characterLevelList":[]}, and two rows yield their two objects
        // separated by one comma.
        for (int i =0; i < characterLevelList.Count; i++) {
            if (0 < i) {
                returnData += ",";
            }
            returnData += characterLevelList[i].getJsonData();
        }
        returnData += string.Format("]");
        returnData += "}";
        return returnData;
    }
}
