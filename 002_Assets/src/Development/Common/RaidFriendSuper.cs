/*
 * Shows a raid status plate. The static raid type set by setRaidType picks the background, and the
 * DRAW_TYPE passed to init picks the text sprite, so setRaidType has to be called before init.
 */
using UnityEngine;

/// <summary>
/// エリアマップのレイド状況表示（報酬のみ、救援要請中、レイド中、フレンドのレイド）
/// 背景はレイドの種類、文字は表示方式で切り替える
/// </summary>
public class RaidFriendSuper : MonoBehaviour {

	public enum DRAW_TYPE
	{
		DRAW_TYPE_NON,			// 表示なし
		DRAW_TYPE_REWARD_ONLY,	// 報酬の受け取りのみ
		DRAW_TYPE_TO_FRIEND,	// 救援要請済み
		DRAW_TYPE_RAID_NOW,		// 自分が見つけたレイド中
		DRAW_TYPE_FROM_FRIEND,	// フレンドから連れて来たレイド
	}

	private static int _raidType;

	public static void setRaidType(int raidType)
	{
		_raidType = raidType;
	}

	// 現在時刻（UNIX時間、秒）
	public static long getNowTime()
	{
		System.DateTime dateTime = System.DateTime.Now.ToUniversalTime();
		System.DateTime baseTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		// Returns whole seconds of UTC time since the Unix epoch, truncated.
		return (long)(dateTime - baseTime).TotalSeconds;
	}

	public void init(DRAW_TYPE type)
	{
		gameObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.RAID_TEXT_BASE, _raidType, true);
		UI2DSprite text = transform.FindChild("Text").GetComponent<UI2DSprite>();
		// The DRAW_TYPE is passed as an integer, so its position in the enum selects the text
		// sprite.
		text.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.RAID_TEXT, (int)type, true);
		text.MakePixelPerfect();
	}
}
