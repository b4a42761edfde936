/*
 * Reads one text record tied to a character id, together with its type, display order and edit
 * type, from JSON and writes it back as a JSON string.
 */
using UnityEngine;
using LitJson;

public class MstSerif {
    /// <summary>
    /// Members are numbered from 1, so LOGIN is 1 and LOVE_SERIF is 8; the constructor stores Type
    /// as a plain int and does not check it against this enum.
    /// </summary>
    public enum SERIF_TYPE {
		LOGIN = 1,
		QUEST,
		MYPAGE,
		BUILDUP,
		LIMIT_BREAK,
		PARTY_MENU,
		LOGIN_BONUS,
		LOVE_SERIF
	}

    public int Id { get; private set;}
    public int Type { get; private set;}
    public int MstCharacterId { get; private set;}
    public int DisplaySeq { get; private set;}
    public int EditType { get; private set;}
    public string Serif { get; private set;}

    public MstSerif() {
    }

    public MstSerif(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Type = int.Parse(jsonData["type"].ToString());
        MstCharacterId = int.Parse(jsonData["mstCharacterId"].ToString());
        DisplaySeq = int.Parse(jsonData["displaySeq"].ToString());
        EditType = int.Parse(jsonData["editType"].ToString());
        Serif = jsonData["serif"].ToString();
    }

        /// <summary>
        /// Only the Serif text goes through JsonMapper.ToJson; the other fields are written as bare
        /// integers.
        /// </summary>
        public string getJsonData() {
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"Type\":{0}", Type);
        returnData += string.Format(",\"MstCharacterId\":{0}", MstCharacterId);
        returnData += string.Format(",\"DisplaySeq\":{0}", DisplaySeq);
        returnData += string.Format(",\"EditType\":{0}", EditType);
        returnData += string.Format(",\"Serif\":{0}", JsonMapper.ToJson(Serif));
        returnData += "}";
        return returnData;
    }

}
