using System.Collections.Generic;

/// <summary>
/// 通信で受け取ったデータ・接続先の保持
/// </summary>
public static class ConnectData {
	/// <summary>
	/// reviewFlgがこの値なら審査中
	/// </summary>
	public const int REVIEW = 1;
	/// <summary>
	/// 表示フラグ(serialCodeDrawFlg・friendInvitesDrawFlg)がこの値なら表示
	/// </summary>
	public const int DRAW_FRG = 1;

	// 接続先(InspectionCheckで受け取る。空ならGameSettingsの接続先)
	public static string urlApp = string.Empty;
	public static string urlResource = string.Empty;
	public static string urlStore = string.Empty;
	public static string urlWebView = string.Empty;

	public static int reviewFlg;
	public static int friendInvitesDrawFlg;
	public static int serialCodeDrawFlg;
	/// <summary>
	/// 1ならレスポンスをGZIPで受け取る
	/// </summary>
	public static int zipFlg;

	public static CommonData commonData;
	/// <summary>
	/// クエスト開始で受け取ったデータ
	/// </summary>
	public static StartQuestData StartQuest;
	/// <summary>
	/// クエスト開始で送ったパラメータ(クエスト終了で再送する)
	/// </summary>
	public static StartQuestRequest StartQuestRequest;

	public static ShopLineupList shopLineupList;
	public static ShopProductList shopProductList;

	/// <summary>
	/// レイド参加者 key:userId
	/// </summary>
	public static Dictionary<int, RaidInfo> raidInfo = new Dictionary<int, RaidInfo>();
	/// <summary>
	/// レイド報酬 key:受取順
	/// </summary>
	public static Dictionary<int, RaidRewardList> raidRewardList = new Dictionary<int, RaidRewardList>();
}
