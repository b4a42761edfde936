/*
 * Reads the busLevelList array into a dictionary keyed by each entry's Level. When a level
 * repeats, the last array entry wins.
 */
using LitJson;
using System.Collections.Generic;

// バスパーツ毎のレベル一覧
public class MstBusLevel {
    public Dictionary<int, BusLevelList> busLevelList = new Dictionary<int, BusLevelList>();

    public MstBusLevel() {
    }

    public MstBusLevel(JsonData jsonData) {
        JsonData busLevelListJson = jsonData["busLevelList"];
        for (int i =0; i < busLevelListJson.Count; i++) {
            BusLevelList busLevel = new BusLevelList(busLevelListJson[i]);
            busLevelList[busLevel.Level] = busLevel;
        }
    }
}
