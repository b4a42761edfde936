using LitJson;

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
		Level = int.Parse(jsonData["level"].ToString());
		Cost = float.Parse(jsonData["cost"].ToString());
		Hp = float.Parse(jsonData["hp"].ToString());
		Attack = float.Parse(jsonData["attack"].ToString());
		KnockBack = float.Parse(jsonData["knockBack"].ToString());
		Weight = float.Parse(jsonData["weight"].ToString());
		HpRecover = float.Parse(jsonData["hpRecover"].ToString());
	}

	/// <summary>
	/// JSON文字列を返す
	/// </summary>
	/// <returns>JSON文字列</returns>
	public string getJsonData()
	{
		string retStr = "{";
		retStr += string.Format("\"Level\":{0}", Level);
		retStr += string.Format(",\"Cost\":{0}", Cost);
		retStr += string.Format(",\"Hp\":{0}", Hp);
		retStr += string.Format(",\"Attack\":{0}", Attack);
		retStr += string.Format(",\"KnockBack\":{0}", KnockBack);
		retStr += string.Format(",\"Weight\":{0}", Weight);
		retStr += string.Format(",\"HpRecover\":{0}", HpRecover);
		retStr += "}";

		return retStr;
	}
}
