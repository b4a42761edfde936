/*
 * Maps one gacha record from parsed JSON to read-only properties: its identity, two cost groups
 * named Once and Series, an order value, image and URL strings, and an exclusion flag. Each cost
 * group has a point type, an optional item id, a point amount and a first-time flag, and Series
 * also has a count. The class has no method that writes the record back to JSON.
 */
using UnityEngine;
using System.Collections;

public class MstGacha : MonoBehaviour {
    public int Id { get; private set;}
    public int Type { get; private set;}
    public string Name { get; private set;}
    public int OncePointType { get; private set;}
    public int OncePointItemId { get; private set;}
    public int OncePoint { get; private set;}
    public int OnceFirstFlg { get; private set;}
    public int SeriesPointType { get; private set;}
    public int SeriesPointItemId { get; private set;}
    public int SeriesPoint { get; private set;}
    public int SeriesFirstFlg { get; private set;}
    public int SeriesCount { get; private set;}
    public int Order { get; private set;}
    public string Img { get; private set;}
    public string Url { get; private set;}
    public int CharacterExclusionFlg { get; private set;}

    public MstGacha(LitJson.JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Type = int.Parse(jsonData["type"].ToString());
        Name = jsonData["name"].ToString();
        OncePointType = int.Parse(jsonData["oncePointType"].ToString());
        // oncePointItemId and seriesPointItemId are the only optional keys, and when one is absent
        // its property keeps the default of 0; every other key is required.
        if (((IDictionary)jsonData).Contains("oncePointItemId")) {
            OncePointItemId = int.Parse(jsonData["oncePointItemId"].ToString());
        }
        OncePoint = int.Parse(jsonData["oncePoint"].ToString());
        OnceFirstFlg = int.Parse(jsonData["onceFirstFlg"].ToString());
        SeriesPointType = int.Parse(jsonData["seriesPointType"].ToString());
        if (((IDictionary)jsonData).Contains("seriesPointItemId")) {
            SeriesPointItemId = int.Parse(jsonData["seriesPointItemId"].ToString());
        }
        SeriesPoint = int.Parse(jsonData["seriesPoint"].ToString());
        SeriesFirstFlg = int.Parse(jsonData["seriesFirstFlg"].ToString());
        SeriesCount = int.Parse(jsonData["seriesCount"].ToString());
        Order = int.Parse(jsonData["order"].ToString());
        // Img and Url are stored as the raw strings from the record, with no checks.
        Img = jsonData["img"].ToString();
        Url = jsonData["url"].ToString();
        CharacterExclusionFlg = int.Parse(jsonData["characterExclusionFlg"].ToString());
    }

}
