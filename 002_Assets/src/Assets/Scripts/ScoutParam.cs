/// <summary>
/// キラキラスカウト演出のパラメータ(kira_scout_param.txtの一項目)
/// </summary>
public class ScoutParam {
	/// <summary>
	/// Name of the animation played when this entry wins the weighted draw.
	/// </summary>
	public string animationName;
	/// <summary>
	/// 抽選の重み
	/// </summary>
	public int weight;
}
