/*
 * Parses one banner record from a JSON object. id, order and scene must be numeric text, while img
 * and url are kept as strings.
 */
using LitJson;

public class MstBanner {
    public int Id { get; private set;}
    public int Order { get; private set;}
    public string Img { get; private set;}
    public int Scene { get; private set;}
    public string Url { get; private set;}

    public MstBanner(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Order = int.Parse(jsonData["order"].ToString());
        Img = jsonData["img"].ToString();
        Scene = int.Parse(jsonData["scene"].ToString());
        Url = jsonData["url"].ToString();
    }
}
