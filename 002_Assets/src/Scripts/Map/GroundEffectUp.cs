/*
 * Shows or hides the EffectUp child of this object according to the selected quest. Character
 * quests always hide it; otherwise init loads a fixed sprite onto it and activates it only when
 * the quest's FieldEffectUp is 1. getSelectQuest builds the quest key from the static selection
 * fields. When a raid is selected, it takes map, area and quest IDs from the matching raid entry
 * instead.
 */
using UnityEngine;

/// <summary>
/// 猿族EffectUpのスプライトを入れ換える
/// </summary>
public class GroundEffectUp : MonoBehaviour
{
    // 初期化
    // isCharacterQuest：キャラクタークエストフラグ
    public void init(bool isCharacterQuest = false)
    {
        GameObject original = this.gameObject.transform.FindChild("EffectUp").gameObject;

        // キャラクタークエストとそれ以外で、猿族EffectUpが見えるか見えないかを切り替える
        if (isCharacterQuest)
        {
            // Returning here skips the quest lookup, so a character quest needs no valid quest
            // selection.
            original.SetActive(false);
            // キャラクタークエストなら処理を終える
            return;
        }

        // クエストマスタを取得
        MstQuest quest = this.getSelectQuest();

        // The sprite is the same for every quest; only visibility depends on the quest data.
        string sprName = "map/area_map/icn_ground_1.png";
        original.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(sprName);

        // 猿族EffectUpが見えるかどうかを切り替える
        if (quest.FieldEffectUp == 1)
        {
            original.SetActive(true);
        }
        else
        {
            original.SetActive(false);
        }
    }

    // QuestSelectControlから現在選択しているクエストのIDを取ってきて、クエストマスタを返す
    private MstQuest getSelectQuest()
    {
        int mapId = QuestSelectControl.selectMapId;
        int area = QuestSelectControl.selectAreaId;
        int raid = AreaMapPopupControl.selectRaidId;
        int questId = AreaMapPopupControl.selectQuestId;

        // レイドクエスト選択中はユーザーデータのレイドIDを参照
        if (raid != 0)
        {
            int listLength = UserData.trnRaidList.Count;
            // Only the first entry with a matching raidId is used; if none matches, the selection
            // IDs are kept.
            for (int i = 0; i < listLength; i++)
            {
                if (raid == UserData.trnRaidList[i].raidId)
                {
                    mapId = UserData.trnRaidList[i].mstMapId;
                    area = UserData.trnRaidList[i].mstAreaId;
                    questId = UserData.trnRaidList[i].mstQuestId;
                    break;
                }
            }
        }

        MstQuest quest = MasterData.mstQuest[mapId][area][questId];

        return quest;
    }
}
