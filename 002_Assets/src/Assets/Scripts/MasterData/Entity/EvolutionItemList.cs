/*
 * Holds one evolution item requirement, an item master ID and a count read from JSON; the empty
 * constructor leaves both zero.
 */
using LitJson;

/// <summary>
/// けもリューションに必要なアイテム(MstCharacterClassの一項目)
/// </summary>
public class EvolutionItemList {
    /// <summary>
    /// アイテムのマスタID(0:なし)
    /// </summary>
    public int Id { get; private set;}
    public int Count { get; private set;}

    public EvolutionItemList(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Count = int.Parse(jsonData["count"].ToString());
    }
    public EvolutionItemList() { }
}
