/*
 * Holds one record of five integers read from required JSON keys and writes them back as a flat
 * JSON object. The SpecificType enum names the values 1 and 2.
 */
using LitJson;

/// <summary>
/// 特定徳情報
/// </summary>
public class MstSpecificVirtue
{
	/// <summary>
	/// 徳の種類
	/// </summary>
	public enum SpecificType{
		Item = 1,			// 回復アイテム徳
		SpecialtyField = 2,	// 得意場式の徳
	};

	public int Id { get; private set; }
	public int Type { get; private set; }
	public int Value { get; private set; }
	public int TargetId { get; private set; }
	public int ResourceId { get; private set; }

	public MstSpecificVirtue() {}

	public MstSpecificVirtue(JsonData jsonData)
	{
		// None of the keys has a fallback; text that is not an integer makes int.Parse throw.
		Id = int.Parse(jsonData["id"].ToString());
		Type = int.Parse(jsonData["type"].ToString());
		Value = int.Parse(jsonData["value"].ToString());
		TargetId = int.Parse(jsonData["targetId"].ToString());
		ResourceId = int.Parse(jsonData["resourceId"].ToString());
	}

	/// <summary>
	/// JSON文字列を返す
	/// </summary>
	/// <returns>JSON文字列</returns>
	public string getJsonData()
	{
		string retStr = "{";
		// The output uses PascalCase keys, unlike the camelCase keys read by the constructor.
		retStr += string.Format("\"Id\":{0}", Id);
		retStr += string.Format(",\"Type\":{0}", Type);
		retStr += string.Format(",\"Value\":{0}", Value);
		retStr += string.Format(",\"TargetId\":{0}", TargetId);
		retStr += string.Format(",\"ResourceId\":{0}", ResourceId);
		retStr += "}";

		return retStr;
	}
}
