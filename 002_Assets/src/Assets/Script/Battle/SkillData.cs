// スキルの表示データ
public class SkillData {
	// ダメージ数字の色(BattleManager.getDamegeFontのフォント番号)
	public enum COLOR {
		/// <summary>
		/// STRONG is the only colour defined here, with font number 0.
		/// </summary>
		STRONG = 0,
	}
}
