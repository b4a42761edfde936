/*
 * Shared mission constants: a panel count of 9, reward dialog templates whose {0} takes a reward
 * name, and state names in order 0, 1, 2. A helper finds a sprite by name in a Resources atlas.
 */
using UnityEngine;

public static class MissionSettings {

    /// ミッション管理数
    public const int MISSION_NUM = 9;
    
    /// ミッション達成時メッセージ
    public const string MSG_ACHIVE_MISSION = "ミッションを達成しました！\n報酬として{0}を\nプレゼントボックスに送りました！";
    /// すべてのミッション達成時メッセージ
    public const string MSG_ACHIVE_ALL_MISSION = "すべてのミッションを達成しました！\n報酬として{0}を\nプレゼントボックスに送りました！";
    /// ミッションが存在しないときのメッセージ
    public const string MSG_DONT_EXIST_MISSION = "ミッションが存在しません。\nホームへ戻ります。";

    public enum MissionState {
        UNACHIVED,
        ACHIVED,
        RECEIVED,
    }

    public static Sprite getSpriteFromResource(string atlasPath, string spriteName) {

        // Loads every sprite under atlasPath and returns the first whose name matches exactly, or
        // null when none does.
        var sprites = Resources.LoadAll<Sprite>(atlasPath);
        foreach (var sprite in sprites) {
            if(sprite.name == spriteName) {
                return sprite;
            }
        }

        return null;
    }
}
