// レイドの参加種類(TrnRaid.joinType)
public static class JoinType {
	public const int Friend = 1;    // 救援フレンド
}
