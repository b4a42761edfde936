/*
 * Character master record holding basic stats, level caps, skill and field data, profile text and
 * three child lists, read from one JSON object and written back to a JSON string. The JsonData
 * constructor parses each scalar key, ints with int.Parse and the three floats with invariant
 * culture. It then builds LimitBreakStatus, SpecificVirtue and EvolutionItemList objects from
 * their arrays in order. getJsonData joins the same values by hand with capitalised keys, except
 * tieUpFlg and the three list names, which keep their input case. It hands the first two lists to
 * each element's getJsonData and writes the evolution items inline.
 */
using LitJson;
using System.Collections.Generic;
using System.Globalization;

public class MstCharacter {
    // キャラクターのサイズ
    public enum CharacterSize {
        /// <summary>
        /// Underlying values are 0, 1 and 2 in declaration order; the Size property below is a
        /// plain int and is not checked against this range.
        /// </summary>
        SMALL = 0,
        MEDIUM,
        LARGE,
    }

    public int Id { get; private set;}
    public string Name { get; private set;}
    public int Rarity { get; private set;}
    public int Attribute { get; private set;}
    public int AttackType { get; private set;}
    public int Size { get; private set;}
    public int GroupId { get; private set;}
    public int BaseCharacterId { get; private set;}
    public int EventLimitBreakFlag { get; private set;}
    public int Cost { get; private set;}
    public int MaxLevel { get; private set;}
    public int Hp { get; private set;}
    public int Attack { get; private set;}
    public int MaxHp { get; private set;}
    public int MaxAttack { get; private set;}
    /// <summary>
    /// AttackSpeed and Critical are floats while the other speed and range stats are ints, matching
    /// how the constructor parses each key.
    /// </summary>
    public float AttackSpeed { get; private set;}
    public int MoveSpeed { get; private set;}
    public int KnockBack { get; private set;}
    public int Weight { get; private set;}
    public int Reach { get; private set;}
    public int AttackRange { get; private set;}
    public int SameAttackCount { get; private set;}
    public int SkillChargeSpeed { get; private set;}
    public float Critical { get; private set;}
    public int MstSkillId { get; private set;}
    public int SkillSE { get; private set;}
    public int GoodField { get; private set;}
    public int BadField { get; private set;}
    public int Nocturnal { get; private set;}
    public float MaxLimitBreakReducePercent { get; private set;}
    public int tieUpFlg { get; private set;}
    public string Word { get; private set;}
    public string Profile { get; private set;}
    public string VoiceArtist { get; private set;}
    public string ScientificName { get; private set;}
    public string Genus { get; private set;}
    public int RedlistCode { get; private set;}
    public int EvolutionCharacterId { get; private set;}
    /// <summary>
    /// Public lists start empty, so a record made with the parameterless constructor writes each of
    /// them out as [].
    /// </summary>
    public List<LimitBreakStatus> limitBreakStatus = new List<LimitBreakStatus>();
    public List<SpecificVirtue> specificVirtue = new List<SpecificVirtue>();
    public List<EvolutionItemList> evolutionItemList = new List<EvolutionItemList>();

    /// <summary>
    /// Leaves every property at its default: 0, 0f, or null for the strings.
    /// </summary>
    public MstCharacter() {
    }

    public MstCharacter(JsonData jsonData) {
        Id = int.Parse(jsonData["id"].ToString());
        Name = jsonData["name"].ToString();
        Rarity = int.Parse(jsonData["rarity"].ToString());
        Attribute = int.Parse(jsonData["attribute"].ToString());
        AttackType = int.Parse(jsonData["attackType"].ToString());
        Size = int.Parse(jsonData["size"].ToString());
        GroupId = int.Parse(jsonData["groupId"].ToString());
        BaseCharacterId = int.Parse(jsonData["baseCharacterId"].ToString());
        EventLimitBreakFlag = int.Parse(jsonData["eventLimitBreakFlag"].ToString());
        Cost = int.Parse(jsonData["cost"].ToString());
        MaxLevel = int.Parse(jsonData["maxLevel"].ToString());
        Hp = int.Parse(jsonData["hp"].ToString());
        Attack = int.Parse(jsonData["attack"].ToString());
        MaxHp = int.Parse(jsonData["maxHp"].ToString());
        MaxAttack = int.Parse(jsonData["maxAttack"].ToString());
        // Float keys use InvariantCulture, so "0.8" parses as 0.8 even where the device locale
        // uses a decimal comma.
        AttackSpeed = float.Parse(jsonData["attackSpeed"].ToString(), CultureInfo.InvariantCulture);
        // moveSpeed, knockBack, weight, reach, attackRange and skillChargeSpeed use int.Parse, so
        // a value written with a decimal point, such as "1.5", throws here.
        MoveSpeed = int.Parse(jsonData["moveSpeed"].ToString());
        KnockBack = int.Parse(jsonData["knockBack"].ToString());
        Weight = int.Parse(jsonData["weight"].ToString());
        Reach = int.Parse(jsonData["reach"].ToString());
        AttackRange = int.Parse(jsonData["attackRange"].ToString());
        SameAttackCount = int.Parse(jsonData["sameAttackCount"].ToString());
        SkillChargeSpeed = int.Parse(jsonData["skillChargeSpeed"].ToString());
        Critical = float.Parse(jsonData["critical"].ToString(), CultureInfo.InvariantCulture);
        MstSkillId = int.Parse(jsonData["mstSkillId"].ToString());
        SkillSE = int.Parse(jsonData["skillSE"].ToString());
        GoodField = int.Parse(jsonData["goodField"].ToString());
        BadField = int.Parse(jsonData["badField"].ToString());
        Nocturnal = int.Parse(jsonData["nocturnal"].ToString());
        MaxLimitBreakReducePercent = float.Parse(jsonData["maxLimitBreakReducePercent"].ToString(), CultureInfo.InvariantCulture);
        tieUpFlg = int.Parse(jsonData["tieUpFlg"].ToString());
        Word = jsonData["word"].ToString();
        Profile = jsonData["profile"].ToString();
        VoiceArtist = jsonData["voiceArtist"].ToString();
        ScientificName = jsonData["scientificName"].ToString();
        Genus = jsonData["genus"].ToString();
        RedlistCode = int.Parse(jsonData["redlistCode"].ToString());
        EvolutionCharacterId = int.Parse(jsonData["evolutionCharacterId"].ToString());
        // Each child array keeps its JSON order, an empty array gives an empty list, and each
        // element is handed whole to the child type's constructor.
        JsonData limitBreakStatusJson = jsonData["limitBreakStatus"];
        for (int i =0; i < limitBreakStatusJson.Count; i++) {
            limitBreakStatus.Add(new LimitBreakStatus(limitBreakStatusJson[i]));
        }
        JsonData specificVirtueJson = jsonData["specificVirtue"];
        for (int i =0; i < specificVirtueJson.Count; i++) {
            specificVirtue.Add(new SpecificVirtue(specificVirtueJson[i]));
        }
        JsonData evolutionItemListJson = jsonData["evolutionItemList"];
        for (int i =0; i < evolutionItemListJson.Count; i++) {
            evolutionItemList.Add(new EvolutionItemList(evolutionItemListJson[i]));
        }
    }

    /// <summary>
    /// Fields go out in the same order the constructor reads them, with the three lists last.
    /// </summary>
    public string getJsonData() {
        // Built by string concatenation rather than JsonMapper, so key names and order are fixed
        // here; for example Id 5 and Name "A" start the text as {"Id":5,"Name":"A".
        string returnData = "{";
        returnData += string.Format("\"Id\":{0}", Id);
        returnData += string.Format(",\"Name\":{0}", JsonMapper.ToJson(Name));
        returnData += string.Format(",\"Rarity\":{0}", Rarity);
        returnData += string.Format(",\"Attribute\":{0}", Attribute);
        returnData += string.Format(",\"AttackType\":{0}", AttackType);
        returnData += string.Format(",\"Size\":{0}", Size);
        returnData += string.Format(",\"GroupId\":{0}", GroupId);
        returnData += string.Format(",\"BaseCharacterId\":{0}", BaseCharacterId);
        returnData += string.Format(",\"EventLimitBreakFlag\":{0}", EventLimitBreakFlag);
        returnData += string.Format(",\"Cost\":{0}", Cost);
        returnData += string.Format(",\"MaxLevel\":{0}", MaxLevel);
        returnData += string.Format(",\"Hp\":{0}", Hp);
        returnData += string.Format(",\"Attack\":{0}", Attack);
        returnData += string.Format(",\"MaxHp\":{0}", MaxHp);
        returnData += string.Format(",\"MaxAttack\":{0}", MaxAttack);
        // InvariantCulture keeps a '.' decimal point, so 1.5 is written as 1.5 and not 1,5, which
        // would break the JSON.
        returnData += string.Format(CultureInfo.InvariantCulture, ",\"AttackSpeed\":{0}", AttackSpeed);
        returnData += string.Format(",\"MoveSpeed\":{0}", MoveSpeed);
        returnData += string.Format(",\"KnockBack\":{0}", KnockBack);
        returnData += string.Format(",\"Weight\":{0}", Weight);
        returnData += string.Format(",\"Reach\":{0}", Reach);
        returnData += string.Format(",\"AttackRange\":{0}", AttackRange);
        returnData += string.Format(",\"SameAttackCount\":{0}", SameAttackCount);
        returnData += string.Format(",\"SkillChargeSpeed\":{0}", SkillChargeSpeed);
        returnData += string.Format(CultureInfo.InvariantCulture, ",\"Critical\":{0}", Critical);
        returnData += string.Format(",\"MstSkillId\":{0}", MstSkillId);
        returnData += string.Format(",\"SkillSE\":{0}", SkillSE);
        returnData += string.Format(",\"GoodField\":{0}", GoodField);
        returnData += string.Format(",\"BadField\":{0}", BadField);
        returnData += string.Format(",\"Nocturnal\":{0}", Nocturnal);
        returnData += string.Format(CultureInfo.InvariantCulture, ",\"MaxLimitBreakReducePercent\":{0}", MaxLimitBreakReducePercent);
        returnData += string.Format(",\"tieUpFlg\":{0}", tieUpFlg);
        // JsonMapper.ToJson adds the surrounding quotes and escapes quotes and line breaks inside
        // each string.
        returnData += string.Format(",\"Word\":{0}", JsonMapper.ToJson(Word));
        returnData += string.Format(",\"Profile\":{0}", JsonMapper.ToJson(Profile));
        returnData += string.Format(",\"VoiceArtist\":{0}", JsonMapper.ToJson(VoiceArtist));
        returnData += string.Format(",\"ScientificName\":{0}", JsonMapper.ToJson(ScientificName));
        returnData += string.Format(",\"Genus\":{0}", JsonMapper.ToJson(Genus));
        returnData += string.Format(",\"RedlistCode\":{0}", RedlistCode);
        returnData += string.Format(",\"EvolutionCharacterId\":{0}", EvolutionCharacterId);
        returnData += string.Format(",\"limitBreakStatus\":[");
        for (int i =0; i < limitBreakStatus.Count; i++) {
            // A comma goes before every element except the first, so two elements give [a,b] and
            // none gives [].
            if (0 < i) {
                returnData += ",";
            }
            // Each limit-break entry writes its own JSON object through its getJsonData.
            returnData += limitBreakStatus[i].getJsonData();
        }
        // string.Format with no arguments just returns the literal text here.
        returnData += string.Format("]");
        returnData += string.Format(",\"specificVirtue\":[");
        for (int i =0; i < specificVirtue.Count; i++) {
            if (0 < i) {
                returnData += ",";
            }
            returnData += specificVirtue[i].getJsonData();
        }
        returnData += string.Format("]");
        returnData += string.Format(",\"evolutionItemList\":[");
        for (int i =0; i < evolutionItemList.Count; i++) {
            if (0 < i) {
                returnData += ",";
            }
            // Evolution items are written inline, and the doubled braces are string.Format escapes
            // for literal { and }. Only Id and Count are written, so Id 101 with Count 3 gives
            // {"Id":101,"Count":3}.
            returnData += string.Format("{{\"Id\":{0},\"Count\":{1}}}", evolutionItemList[i].Id, evolutionItemList[i].Count);
        }
        returnData += string.Format("]");
        returnData += "}";
        return returnData;
    }
}
