/*
 * Indexes a map's quest areas by each area's own Id and ignores the JSON object keys. An area with
 * a repeated Id replaces the earlier one.
 */
using LitJson;
using System.Collections.Generic;

// マップ毎のエリア一覧
public class MstArea {
    public Dictionary<int, MstQuestArea> mstQuestArea = new Dictionary<int, MstQuestArea>();

    public MstArea() {
    }

    public MstArea(JsonData jsonData) {
        foreach (string tmpId in jsonData.Keys) {
            MstQuestArea area = new MstQuestArea(jsonData[tmpId]);
            mstQuestArea[area.Id] = area;
        }
    }
}
