/*
 * Holds one quest's settings parsed from JSON and turns its entry-condition string into a nested
 * list and into messages for the player. The constructor reads required keys directly and gives
 * optional keys defaults, mostly 0 or an empty string. getEnterConditionals parses
 * EnterConditional into AND groups of OR alternatives, each an integer list. The two message
 * methods run that parse again on the quest chosen through the QuestSelectControl and
 * AreaMapPopupControl statics in MasterData.mstQuest and build text from the first condition only.
 * They swap in a per-quest text file from ResourceManager when there is more than one condition or
 * the type is Friends_Id or Friends_Only.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class MstQuest {

    /// <summary>
    /// None has no explicit values after it, so FourGods is 1 and FormidableEnemy is 2.
    /// </summary>
    public enum EndContentType {
        None = 0,
        FourGods,
        FormidableEnemy,
    }

    public int Id { get; private set;}
    public int Type { get; private set;}
    public string Name { get; private set;}
    public int WeekType { get; private set;}
    /// <summary>
    /// Stamina, NextIds and raidTrigerId are kept as raw strings, and the constructor does not
    /// split or parse them.
    /// </summary>
    public string Stamina { get; private set;}
    public int FieldId { get; private set;}
    public int FieldEffectUp { get; private set;}
    public int Night { get; private set;}
    public int WinCond { get; private set;}
    public int WaveCount { get; private set;}
    public int VeryHardFlg { get; private set;}
    public int LinkSymbolId { get; private set;}
    public string NextIds { get; private set;}
    public string raidTrigerId { get; private set;}
    public int X { get; private set;}
    public int Y { get; private set;}
    /// <summary>
    /// From here on the setters are public, so these values can be changed after construction,
    /// unlike the read-only ones above.
    /// </summary>
    public string EnterConditional { get; set;}
    public int LimitTime { get; set;}
    public int Continue { get; set;}
    public int RaidType { get; set;}
    public int SupporterFlg { get; set;}
    public int LevelUpDifficulty { get; set;}
    public string Reward { get; set;}
    public int RewardType { get; set;}
    public int RewardTypeValue { get; set;}
    public int RaidFriendStamina { get; set;}
    public int CampaignNoticeId { get; set;}
    public int RaidDetailType { get; set;}
    public int FieldGimmick { get; set;}
    public int NotShareFlg { get; set;}
    public int EventId { get; set;}

    
    /// <summary>
    /// Starts at -1 after construction.
    /// </summary>
    public int trigerContentId;

    public MstQuest(JsonData jsonData) {
        // JsonData implements IDictionary, so this view supplies Contains for the optional-key
        // checks below while the indexer does the reads.
        System.Collections.IDictionary dictionary = jsonData;
        // Required keys are read without a check, and int.Parse throws if a value is not an
        // integer.
        Id = int.Parse(jsonData["id"].ToString());
        Type = int.Parse(jsonData["type"].ToString());
        Name = jsonData["name"].ToString();
        WeekType = int.Parse(jsonData["weekType"].ToString());
        Stamina = jsonData["stamina"].ToString();
        FieldId = int.Parse(jsonData["fieldId"].ToString());
        if (dictionary.Contains("fieldEffectUp")) {
            FieldEffectUp = int.Parse(jsonData["fieldEffectUp"].ToString());
        }
        else
        {
            FieldEffectUp = 0;
        }
        Night = int.Parse(jsonData["night"].ToString());
        WinCond = int.Parse(jsonData["winCond"].ToString());
        WaveCount = int.Parse(jsonData["waveCount"].ToString());
        VeryHardFlg = int.Parse(jsonData["veryHardFlg"].ToString());
        LinkSymbolId = int.Parse(jsonData["linkSymbolId"].ToString());
        NextIds = jsonData["nextIds"].ToString();
        
        if (dictionary.Contains("raidTrigerId"))
        {
            raidTrigerId = jsonData["raidTrigerId"].ToString();
        }
        else
        {
            raidTrigerId = string.Empty;
        }
        X = int.Parse(jsonData["x"].ToString());
        Y = int.Parse(jsonData["y"].ToString());
        if (dictionary.Contains("enterConditional")) {
            EnterConditional = jsonData["enterConditional"].ToString();
        } else {
            EnterConditional = string.Empty;
        }
        if (dictionary.Contains("limitTime")) {
            LimitTime = int.Parse(jsonData["limitTime"].ToString());
        } else {
            LimitTime = 0;
        }
        if (dictionary.Contains("continue")) {
            Continue = int.Parse(jsonData["continue"].ToString());
        } else {
            Continue = 0;
        }
        if (dictionary.Contains("raidType")) {
            RaidType = int.Parse(jsonData["raidType"].ToString());
        } else {
            RaidType = 0;
        }
        // SupporterFlg is the one optional integer here that defaults to 1 rather than 0 when it
        // is absent.
        if (dictionary.Contains("supporterFlg")) {
            SupporterFlg = int.Parse(jsonData["supporterFlg"].ToString());
        } else {
            SupporterFlg = 1;
        }
        if (dictionary.Contains("levelUpDifficulty")) {
            LevelUpDifficulty = int.Parse(jsonData["levelUpDifficulty"].ToString());
        } else {
            LevelUpDifficulty = 0;
        }
        if (dictionary.Contains("reward")) {
            Reward = jsonData["reward"].ToString();
        } else {
            Reward = string.Empty;
        }
        if (dictionary.Contains("rewardType")) {
            RewardType = int.Parse(jsonData["rewardType"].ToString());
        } else {
            RewardType = 0;
        }
        if (dictionary.Contains("rewardTypeValue")) {
            RewardTypeValue = int.Parse(jsonData["rewardTypeValue"].ToString());
        } else {
            RewardTypeValue = 0;
        }
        if (dictionary.Contains("raidFriendStamina")) {
            RaidFriendStamina = int.Parse(jsonData["raidFriendStamina"].ToString());
        } else {
            RaidFriendStamina = 0;
        }
        if (dictionary.Contains("campaignNoticeId")) {
            CampaignNoticeId = int.Parse(jsonData["campaignNoticeId"].ToString());
        } else {
            CampaignNoticeId = 0;
        }
        if (dictionary.Contains("raidDetailType")) {
            RaidDetailType = int.Parse(jsonData["raidDetailType"].ToString());
        } else {
            RaidDetailType = 0;
        }
        if (dictionary.Contains("fieldGimmick")) {
            FieldGimmick = int.Parse(jsonData["fieldGimmick"].ToString());
        } else {
            FieldGimmick = 0;
        }
        if (dictionary.Contains("notShareFlg")) {
            NotShareFlg = int.Parse(jsonData["notShareFlg"].ToString());
        } else {
            NotShareFlg = 0;
        }
        // The source key is storyEventId, and its value is stored under EventId.
        if (dictionary.Contains("storyEventId")) {
            EventId = int.Parse(jsonData["storyEventId"].ToString());
        } else {
            EventId = 0;
        }

        trigerContentId = -1;

    }

    /// <summary>
    /// Parses EnterConditional: '&amp;' splits AND groups, '|' splits the alternatives within a
    /// group, and '-' splits each alternative into a type number followed by its values. For
    /// example "10-5,6|11-7&amp;10-8" gives [[[10,5,6],[11,7]],[[10,8]]]. Returns null, not an
    /// empty list, when the string is empty.
    /// </summary>
    public List<List<List<int>>> getEnterConditionals() {
        if (EnterConditional.Equals(string.Empty)) {
            return null;
        }
        List<List<List<int>>> conditional = new List<List<List<int>>>();
        // Logs the raw string on every call.
        Debug.Log("EnterConditional:" + EnterConditional);
        string[] ands = EnterConditional.Split('&');
        for (int i =0; i < ands.Length; i++) {
            conditional.Add (new List<List<int>>());
            string[] ors = ands[i].Split('|');
            for (int j =0; j < ors.Length; j++) {
                string[] datas = ors[j].Split('-');
                // An empty alternative, such as one left by a trailing '|' or '&', adds no list,
                // though its AND group has already been added and may stay empty.
                if (string.Empty.Equals(datas[0])) {
                    continue;
                }
                conditional[i].Add (new List<int>());
                // For these two types only the part after the first dash is read, and it is split
                // on commas; any further dash-separated pieces are ignored.
                if (int.Parse(datas[0]) == 10 || int.Parse(datas[0])==11) {
                    conditional[i][j].Add (int.Parse(datas[0]));
                    string[] soloFriends = datas[1].Split(',');
                    for (int k =0; k < soloFriends.Length; k++) {
                        conditional[i][j].Add (int.Parse(soloFriends[k]));
                    }
                } else {
                    // Other types keep every dash-separated number in order, so "type-v1-v2"
                    // becomes [type, v1, v2].
                    for (int k =0; k < datas.Length; k++) {
                        conditional[i][j].Add (int.Parse(datas[k]));
                    }
                    // Rarity_Value is rewritten as Rarity_Scope, so both forms go through the same
                    // scope handling below and in the message methods.
                    if (conditional[i][j][0] == (int)ConditionalType.Rarity_Value) {
                        conditional[i][j][0] = (int)ConditionalType.Rarity_Scope;
                    }
                    // ★指定と他の条件が2つあるので、追加要素は追加
                    if (conditional[i][j][0] == (int)ConditionalType.Rarity_Scope && 2 == conditional[i][j].Count) {
                        // A scope given with one value v becomes [type, v, v], a range from v to
                        // v; with two values it stays [type, low, high].
                        conditional[i][j].Add(conditional[i][j][1]);
                    }
                }
            }
        }
        return conditional;
    }

    /// <summary>
    /// Builds the short entry-condition label and returns an empty string when this quest has no
    /// condition. Only conditional[0][0], the first alternative of the first AND group, is
    /// described, and only when it has at least a type and one value. When there is more than one
    /// group or alternative, or the type is Friends_Id or Friends_Only, the quest's
    /// enter_conditional text file replaces the text if that file is non-empty.
    /// </summary>
    public string getEnterConditionalMessage() {
        if (EnterConditional.Equals(string.Empty)) {
            return string.Empty;
        }
        string message = string.Empty;
        // The conditions come from the quest selected through the QuestSelectControl and
        // AreaMapPopupControl statics in MasterData.mstQuest, not from this instance's own string.
        List<List<List<int>>> conditional = MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][AreaMapPopupControl.selectQuestId].getEnterConditionals();
        bool overMessage = false;
        if (0 < conditional.Count && 0 < conditional[0].Count && 1 < conditional[0][0].Count) {
            if (1 < conditional.Count || 1 < conditional[0].Count) {
                overMessage = true;
            }
            switch((ConditionalType)conditional[0][0][0]) {
            case ConditionalType.Rarity_Scope:
                // A lower bound of 1 shows only the upper limit, so [scope,1,3] reads as ★3 or
                // below; equal bounds such as [scope,4,4] name one rarity; otherwise both ends are
                // shown, as in ★2 to 4.
                if (1 == conditional[0][0][1]) {
                    message += string.Format("★{0:0}以下のフレンズ限定", conditional[0][0][2]);
                } else if (conditional[0][0][1] == conditional[0][0][2])  {
                    message += string.Format("★{0:0}のフレンズ限定", conditional[0][0][1]);
                } else {
                    message += string.Format("★{0:0}〜{1:0}のフレンズ限定", conditional[0][0][1], conditional[0][0][2]);
                }
                break;
            case ConditionalType.Rarity_TotalCost:
                message += string.Format("★合計{0:0}以下", conditional[0][0][1]);
                break;
            case ConditionalType.Group:
                // The value is used as a key into MasterData.mstGroup, and that group's Name is
                // shown.
                string tempMessage = MasterData.mstGroup[conditional[0][0][1]].Name;
                message += tempMessage + "のフレンズ限定";
                break;
            case ConditionalType.Attribute:
                string tempMessage2 = GameSettings.attributeNames[conditional[0][0][1]];
                message += tempMessage2 + "属性のフレンズ限定";
                break;
            case ConditionalType.Nocturnal:
                // A value of 0 picks the negative wording, and any other value picks the positive
                // one.
                if (0 == conditional[0][0][1]) {
                    message += "夜行性ではないフレンズ限定";
                } else {
                    message += "夜行性のフレンズ限定";
                }
                break;
            case ConditionalType.GoodField:
                string tempMessage3 = GameSettings.getFieldName(conditional[0][0][1]);
                message += "得意地形が" + tempMessage3 + "のフレンズ限定";
                break;
            case ConditionalType.GroupNum:
                // Reads two values: the group key at index 1 and the required head count at index
                // 2.
                string tempMessage4 = MasterData.mstGroup[conditional[0][0][1]].Name;
                string tempMessage5 = conditional[0][0][2].ToString();
                message += tempMessage4 + "のフレンズ" + tempMessage5 + "人以上限定";
                break;
            case ConditionalType.RecallNum:
                // The count defaults to 1; only a count above 1 is put into the text, and
                // otherwise the wording without a number is used.
                int recallnum = 1;
                if (1 < conditional[0][0].Count) {
                    recallnum = conditional[0][0][1];
                }
                if (1 < recallnum) {
                    message += recallnum + "回ダウン後、再出撃不可";
                } else {
                    message += "ダウン後、再出撃不可";
                }
                break;
            case ConditionalType.Friends_Id:
            // These two types add no text of their own and force the text-file lookup, so if that
            // file is empty the result is an empty string.
            case ConditionalType.Friends_Only:
                overMessage = true;
                break;
            }
        }
        if (overMessage) {
            // For map 1, area 2, quest 3 the file read is quest/enter_conditional/1_2_3.txt.
            string filePath = QuestSelectControl.selectMapId + "_" + QuestSelectControl.selectAreaId + "_" + AreaMapPopupControl.selectQuestId + ".txt";
            string tempMessage = ResourceManager.loadSenarioScript("quest/enter_conditional/" + filePath);
            // An empty file leaves in place the message built above.
            if (0 < tempMessage.Length) {
                message = tempMessage;
            }
        }

        

        return message;
    }
        /// <summary>
        /// Follows the same selection, parsing and fallback rules as getEnterConditionalMessage.
        /// Each case instead produces a longer sentence with line breaks stating that the quest is
        /// limited to such a party, and the fallback file name ends in _bad.txt.
        /// </summary>
        public string getEnterConditionalBadMessage() {
        if (EnterConditional.Equals(string.Empty)) {
            return string.Empty;
        }
        string message = string.Empty;
        List<List<List<int>>> conditional = MasterData.mstQuest[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][AreaMapPopupControl.selectQuestId].getEnterConditionals();
        bool overMessage = false;
        if (0 < conditional.Count && 0 < conditional[0].Count && 1 < conditional[0][0].Count) {
            if (1 < conditional.Count || 1 < conditional[0].Count) {
                overMessage = true;
            }
            switch((ConditionalType)conditional[0][0][0]) {
            case ConditionalType.Rarity_Scope:
                if (1 == conditional[0][0][1]) {
                    message += string.Format("★{0:0}以下のフレンズだけで\n構成されたパーティ限定のクエストです。", conditional[0][0][2]);
                } else if (conditional[0][0][1] == conditional[0][0][2])  {
                    message += string.Format("★{0:0}のフレンズだけで\n構成されたパーティ限定のクエストです。", conditional[0][0][1]);
                } else {
                    message += string.Format("★{0:0}〜{1:0}のフレンズだけで\n構成されたパーティ限定のクエストです。", conditional[0][0][1], conditional[0][0][2]);
                }
                break;
            case ConditionalType.Rarity_TotalCost:
                 message += string.Format("フレンズの★合計が{0:0}以下で\n構成されたパーティ限定のクエストです。", conditional[0][0][1]);
                break;
            case ConditionalType.Group:
                string tempMessage = MasterData.mstGroup[conditional[0][0][1]].Name;
                message += tempMessage + "のフレンズだけで\n構成されたパーティ限定のクエストです。";
                break;
            case ConditionalType.Attribute:
                string tempMessage2 = GameSettings.attributeNames[conditional[0][0][1]];
                message += tempMessage2 + "属性のフレンズだけで\n構成されたパーティ限定のクエストです。";
                break;
            case ConditionalType.Nocturnal:
                if (0 == conditional[0][0][1]) {
                    message += "夜行性ではないフレンズだけで\n構成されたパーティ限定のクエストです。";
                } else {
                    message += "夜行性のフレンズだけで\n構成されたパーティ限定のクエストです。";
                }
                break;
            case ConditionalType.GoodField:
                string tempMessage3 = GameSettings.getFieldName(conditional[0][0][1]);
                message += "得意地形が" + tempMessage3 + "のフレンズだけで\n構成されたパーティ限定のクエストです。";
                break;
            case ConditionalType.GroupNum:
                string tempMessage4 = MasterData.mstGroup[conditional[0][0][1]].Name;
                string tempMessage5 = conditional[0][0][2].ToString();
                message += tempMessage4 + "のフレンズ\n" + tempMessage5 + "人以上で\n構成されたパーティ限定のクエストです。";
                break;
            case ConditionalType.RecallNum:
                int recallnum = 1;
                if (1 < conditional[0][0].Count) {
                    recallnum = conditional[0][0][1];
                }
                if (1 < recallnum) {
                    message += recallnum + "回ダウンすると、再出撃ができないクエストです";
                } else {
                    message += "ダウンすると、再出撃ができないクエストです";
                }
                break;
            case ConditionalType.Friends_Id:
            case ConditionalType.Friends_Only:
                overMessage = true;
                break;
            }
        }
        if (overMessage) {
            // For map 1, area 2, quest 3 this reads quest/enter_conditional/1_2_3_bad.txt.
            string filePath = QuestSelectControl.selectMapId + "_" + QuestSelectControl.selectAreaId + "_" + AreaMapPopupControl.selectQuestId + "_bad.txt";
            string tempMessage = ResourceManager.loadSenarioScript("quest/enter_conditional/" + filePath);
            if (0 < tempMessage.Length) {
                message = tempMessage;
            }
        }

        

        return message;
    }

    
}
