public static class EnemyBossComp
{
	// 敵のボス種別(クエスト開始時の敵の BossFlg)
	public enum FLAG {
		THROW = 1,          // 敵スキル演出を出すボス
		CHARACTER = 2,      // フレンズのユニットのボス
	}
}
