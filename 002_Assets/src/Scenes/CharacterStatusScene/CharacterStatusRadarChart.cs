/*
 * Awake builds three six-axis charts: a filled one for current values, plus line charts for the
 * master maximum and initial values. init takes hp and attack from master data when the screen was
 * opened from the dictionary scene, and from the selected user character otherwise, then plots all
 * three charts. Each axis is capped and scaled so that its cap lands at 70.
 */
using UnityEngine;

/// <summary>
/// キャラステータス画面のレーダーチャート（6軸：体力、攻撃、移動速度、攻撃速度、ノックバック、リーチ）
/// 現在値を面で、最大値と初期値を線で描く
/// </summary>
public class CharacterStatusRadarChart : MonoBehaviour
{
	private RadarChart _radarChart;
	private RadarChart _radarChartMax;
	private RadarChart _radarChartMin;

	void Awake()
	{
		_radarChart = new RadarChart();
		// The three charts sit at separate depths of z -5, -7 and -6.
		_radarChart.init(transform, 6, RadarChart.ChartType.CHART_MESH, new Vector3(0, 0, -5));
		_radarChartMax = new RadarChart();
		_radarChartMax.init(transform, 6, RadarChart.ChartType.CHART_LINE, new Vector3(0, 0, -7));
		_radarChartMin = new RadarChart();
		_radarChartMin.init(transform, 6, RadarChart.ChartType.CHART_LINE, new Vector3(0, 0, -6));
	}

	public void init()
	{
		int mstId;
		int hp;
		int attack;
		if ("DictionaryScene" == CharacterStatusBackButton.beforeScene) {
			// 図鑑からは初期値
			mstId = DictionaryDetailControl.SelectMstId;
			hp = MasterData.mstCharacter[mstId].Hp;
			attack = MasterData.mstCharacter[mstId].Attack;
		} else {
			TrnUserCharacter chara = UserData.trnUserCharacter[CharacterStatusControl.SelectCharaId];
			mstId = chara.mstId;
			hp = chara.hp;
			attack = chara.attack;
		}
		MstCharacter mst = MasterData.mstCharacter[mstId];

		_radarChart.setColor(new Color(0.3f, 0.43f, 0.54f, 0.83f));
		setPoints(_radarChart, hp, attack, mst);

		_radarChartMax.setLineWidth(2);
		_radarChartMax.setColor(new Color(1.0f, 1, 0, 0.7f));
		setPoints(_radarChartMax, mst.MaxHp, mst.MaxAttack, mst);

		_radarChartMin.setLineWidth(2);
		_radarChartMin.setColor(new Color(0.16f, 0.28f, 0.39f, 1.0f));
		setPoints(_radarChartMin, mst.Hp, mst.Attack, mst);
	}

	private void setPoints(RadarChart chart, int hp, int attack, MstCharacter mst)
	{
		// 8000 times 0.00875 is 70, so hp 4000 plots at 35 and any value above 8000 stays at 70.
		chart.setPoint(0, Mathf.Min(8000, hp) * 0.00875f);
		chart.setPoint(1, Mathf.Min(8000, attack) * 0.00875f);
		chart.setPoint(2, Mathf.Min(120, mst.MoveSpeed) * (70f / 120f));
		// Attack speed is multiplied by 100 and truncated before the cap, so 0.5 becomes 50 and
		// plots at 43.75.
		chart.setPoint(3, Mathf.Min(80, (int)(mst.AttackSpeed * 100)) * (70f / 80f));
		chart.setPoint(4, Mathf.Min(80, mst.KnockBack) * (70f / 80f));
		// Reach is capped at 300, so a reach of 150 plots at 35.
		chart.setPoint(5, Mathf.Min(300, mst.Reach) * (70f / 300f));
	}
}
