/*
 * Builds one skill record from a LitJson object and writes it back out as a JSON string through
 * getJsonData. The constructor reads the required keys directly and splits the comma-separated
 * effect id text into a list of ints. It tests each optional key on the object cast to IDictionary
 * and falls back to a fixed default when the key is absent. getJsonData emits PascalCase keys plus
 * skillStartUpCondType, with the effect ids as a JSON array.
 */
using System.Collections.Generic;
using LitJson;
using System.Globalization;

/// <summary>
/// スキルマスタデータ
/// </summary>
public class MstSkill
{
	// スキル発動条件タイプ
	public static int COND_TYPE_CHARGE = 0;
	public static int COND_TYPE_50_25  = 1;

	public int Id { get; private set; }
	public string Name { get; private set; }
	public string Info { get; private set; }
	public string PrefixString { get; private set; }
	public string MiddleString { get; private set; }
	public string SuffixString { get; private set; }
	public List<int> SkillEffectId { get; private set; }
	public float SkillChargeSpeed { get; private set; }
	public int SkillSe { get; private set; }
	public int SkillWait { get; private set; }
	public int ResourceId { get; private set; }
	public int skillStartUpCondType{get; private set;}

	public MstSkill() {}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="jsonData">JSONData</param>
	public MstSkill(JsonData jsonData)
	{
		// The cast gives access to Contains, so optional keys can be tested before they are
		// indexed.
		System.Collections.IDictionary iDic = (System.Collections.IDictionary)jsonData;

		Id = int.Parse(jsonData["id"].ToString());
		Name = jsonData["name"].ToString();
		Info = jsonData["info"].ToString();
		PrefixString = jsonData["prefixString"].ToString();
		MiddleString = jsonData["middleString"].ToString();
		SuffixString = jsonData["suffixString"].ToString();

		// Empty pieces are skipped, so "3,,7," gives [3, 7] and an empty string gives an empty
		// list; a non-numeric piece makes int.Parse throw.
		string[] effectIdStr = jsonData["skillEffectId"].ToString().Split(',');
		SkillEffectId = new List<int>();
		for(int i = 0; i < effectIdStr.Length; i++)
		{
			if (0 < effectIdStr[i].Length)
			{
				SkillEffectId.Add(int.Parse(effectIdStr[i].ToString()));
			}
		}

		// NOTE:2014.02.17 テストプロジェクト用の暫定処理（すべてのデータが揃っていないため）
		if (iDic.Contains("skillChargeSpeed")) {
			// InvariantCulture makes "1.5" read the same on devices whose locale uses a comma
			// decimal separator. Absent keys fall back to 4, 0, 3000, 0 and 0 for charge speed,
			// SE, wait, resource and condition type; the last default equals COND_TYPE_CHARGE.
			SkillChargeSpeed = float.Parse(jsonData["skillChargeSpeed"].ToString(), CultureInfo.InvariantCulture);
		}
		else {
			SkillChargeSpeed = 4f;
		}

		if (iDic.Contains("skillSE")) {
			SkillSe = int.Parse(jsonData["skillSE"].ToString());
		}
		else {
			SkillSe = 0;
		}

		if (iDic.Contains("skillWaitingTime")) {
			SkillWait = int.Parse(jsonData["skillWaitingTime"].ToString());
		}
		else {
			SkillWait = 3000;
		}

		if (iDic.Contains("resourceId")) {
			ResourceId = int.Parse(jsonData["resourceId"].ToString());
		}
		else {
			ResourceId = 0;
		}

		if (iDic.Contains("skillStartUpCondType")) {
			skillStartUpCondType = int.Parse(jsonData["skillStartUpCondType"].ToString());
		}
		else {
			skillStartUpCondType = 0;
		}
	}

	/// <summary>
	/// JSON文字列を返す
	/// </summary>
	/// <returns>JSON文字列</returns>
	public string getJsonData()
	{
		string retStr = "{";
		retStr += string.Format("\"Id\":{0}", Id);
		// JsonMapper.ToJson adds the quotes and escapes each string value, so text containing
		// quotes still yields valid JSON.
		retStr += string.Format(",\"Name\":{0}", JsonMapper.ToJson(Name));
		retStr += string.Format(",\"Info\":{0}", JsonMapper.ToJson(Info));
		retStr += string.Format(",\"PrefixString\":{0}", JsonMapper.ToJson(PrefixString));
		retStr += string.Format(",\"MiddleString\":{0}", JsonMapper.ToJson(MiddleString));
		retStr += string.Format(",\"SuffixString\":{0}", JsonMapper.ToJson(SuffixString));
		// Ids are joined by commas with no spaces, so [3, 7] becomes "SkillEffectId":[3,7] and an
		// empty list becomes [].
		retStr += string.Format(",\"SkillEffectId\":[");
		for (int i=0; i<SkillEffectId.Count; ++i)
		{
			if ( 0 < i ) retStr += ",";
			retStr += SkillEffectId[i];
		}
		retStr += string.Format("]");

		// InvariantCulture keeps the dot decimal separator, so 1.5 is written as 1.5 and not 1,5,
		// which would break the JSON.
		retStr += string.Format(CultureInfo.InvariantCulture, ",\"SkillChargeSpeed\":{0}", SkillChargeSpeed);
		retStr += string.Format(",\"SkillSe\":{0}", SkillSe);
		retStr += string.Format(",\"SkillWait\":{0}", SkillWait);
		retStr += string.Format(",\"ResourceId\":{0}", ResourceId);
		retStr += string.Format(",\"skillStartUpCondType\":{0}", skillStartUpCondType);
		retStr += "}";

		return retStr;
	}
}
