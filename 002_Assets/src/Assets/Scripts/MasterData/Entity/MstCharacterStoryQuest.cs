/*
 * Character story quest master record holding a name, link ids for map, area and symbol, field and
 * night settings, stamina, wave count, a reward item and two subtitle strings. The constructor
 * reads twelve keys from one JSON object: nine as ints and three as strings. getJsonData writes
 * them back in the same order using the property names as keys. Those keys differ in case from the
 * input keys for every field except the two subtitles.
 */
using LitJson;

public class MstCharacterStoryQuest {
    public int Id { get; private set;}
    public string Name { get; private set;}
    public int LinkMapId { get; private set;}
    public int LinkAreaId { get; private set;}
    public int LinkSymbolId { get; private set;}
    public int FieldId { get; private set;}
    public int Night { get; private set;}
    public int Stamina { get; private set;}
    public int WaveCount { get; private set;}
    public int RewardItemId { get; private set;}
    public string chapterSubtitle { get; private set;}
    public string episodeSubtitle { get; private set;}

    /// <summary>
    /// Leaves ints at 0 and strings null.
    /// </summary>
    public MstCharacterStoryQuest() {
    }

    public MstCharacterStoryQuest(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Name = jsonData["name"].ToString();
        LinkMapId = int.Parse(jsonData["linkMapId"].ToString());
        LinkAreaId = int.Parse(jsonData["linkAreaId"].ToString());
        LinkSymbolId = int.Parse(jsonData["linkSymbolId"].ToString());
        FieldId = int.Parse(jsonData["fieldId"].ToString());
        Night = int.Parse(jsonData["night"].ToString());
        // Stamina and WaveCount are plain ints; nothing here checks that they are positive.
        Stamina = int.Parse(jsonData["stamina"].ToString());
        WaveCount = int.Parse(jsonData["waveCount"].ToString());
        RewardItemId = int.Parse(jsonData["rewardItemId"].ToString());
        chapterSubtitle = jsonData["chapterSubtitle"].ToString();
        episodeSubtitle = jsonData["episodeSubtitle"].ToString();
    }

    public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"Name\":{0}", JsonMapper.ToJson(Name));
        returnData += string.Format(",\"LinkMapId\":{0}", LinkMapId);
        returnData += string.Format(",\"LinkAreaId\":{0}", LinkAreaId);
        returnData += string.Format(",\"LinkSymbolId\":{0}", LinkSymbolId);
        returnData += string.Format(",\"FieldId\":{0}", FieldId);
        returnData += string.Format(",\"Night\":{0}", Night);
        returnData += string.Format(",\"Stamina\":{0}", Stamina);
        returnData += string.Format(",\"WaveCount\":{0}", WaveCount);
        returnData += string.Format(",\"RewardItemId\":{0}", RewardItemId);
        // The subtitle keys keep their lower-case first letter, matching both the property names
        // and the input keys.
        returnData += string.Format(",\"chapterSubtitle\":{0}", JsonMapper.ToJson(chapterSubtitle));
        returnData += string.Format(",\"episodeSubtitle\":{0}", JsonMapper.ToJson(episodeSubtitle));
        returnData += "}";
        return returnData;
    }
}
