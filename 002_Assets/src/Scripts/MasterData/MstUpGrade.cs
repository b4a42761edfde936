/*
 * Holds one level's row of upgrade values read from JSON and writes them back as a JSON object.
 * Level is an integer, and the other six fields are floats. The floats are parsed and formatted
 * with the invariant culture, so decimal points are handled the same under any device locale.
 */
using LitJson;
using System.Globalization;

/// <summary>
/// アップグレードマスタデータ
/// </summary>
public class MstUpGrade
{
	public int Level { get; private set; }
	public float Cost { get; private set; }
	public float Hp { get; private set; }
	public float Attack { get; private set; }
	public float KnockBack { get; private set; }
	public float Weight { get; private set; }
	public float HpRecover { get; private set; }

	public MstUpGrade() {}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="jsonData">JSONData</param>
	public MstUpGrade(JsonData jsonData)
	{
		// Level goes through int.Parse, so "2.0" here throws, while the float fields below accept
		// both "2" and "2.5".
		Level = int.Parse(jsonData["level"].ToString());
		Cost = float.Parse(jsonData["cost"].ToString(), CultureInfo.InvariantCulture);
		Hp = float.Parse(jsonData["hp"].ToString(), CultureInfo.InvariantCulture);
		Attack = float.Parse(jsonData["attack"].ToString(), CultureInfo.InvariantCulture);
		KnockBack = float.Parse(jsonData["knockBack"].ToString(), CultureInfo.InvariantCulture);
		Weight = float.Parse(jsonData["weight"].ToString(), CultureInfo.InvariantCulture);
		HpRecover = float.Parse(jsonData["hpRecover"].ToString(), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// JSON文字列を返す
	/// </summary>
	/// <returns>JSON文字列</returns>
	public string getJsonData()
	{
		string retStr = "{";
		retStr += string.Format("\"Level\":{0}", Level);
		// Without InvariantCulture, a locale with a comma decimal separator would write 1.5 as 1,5
		// and break the JSON.
		retStr += string.Format(CultureInfo.InvariantCulture, ",\"Cost\":{0}", Cost);
		retStr += string.Format(CultureInfo.InvariantCulture, ",\"Hp\":{0}", Hp);
		retStr += string.Format(CultureInfo.InvariantCulture, ",\"Attack\":{0}", Attack);
		retStr += string.Format(CultureInfo.InvariantCulture, ",\"KnockBack\":{0}", KnockBack);
		retStr += string.Format(CultureInfo.InvariantCulture, ",\"Weight\":{0}", Weight);
		retStr += string.Format(CultureInfo.InvariantCulture, ",\"HpRecover\":{0}", HpRecover);
		retStr += "}";

		return retStr;
	}
}
