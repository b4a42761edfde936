/*
 * Draws a six-axis radar chart: a filled mesh that grows from the centre toward six stat values,
 * over two fixed line outlines. All three charts sit on this transform at different depths. Update
 * moves each displayed stat toward its target and redraws the mesh.
 */
using UnityEngine;

public class MeshTest : MonoBehaviour {
	// public:
	public int _str { get; set; }
	public int _agi { get; set; }
	public int _vit { get; set; }
	public int _int { get; set; }
	public int _mnd { get; set; }
	public int _luc { get; set; }
	
	// Use this for initialization
	void Start () {
		// メッシュ
		_radarChart = new RadarChart();
		_radarChart.init(transform, 6, RadarChart.ChartType.CHART_MESH, new Vector3(94,-208,-5));
		_radarChart.setLineWidth(5);
		_radarChart.setColor(new Color(0f, 0.7f, 0f, 0.7f));
		
		_str = 6;
		_agi = 7;
		_vit = 6;
		_int = 6;
		_mnd = 6;
		_luc = 3;
		_strDisp = 0.0f;
		_agiDisp = 0.0f;
		_vitDisp = 0.0f;
		_intDisp = 0.0f;
		_mndDisp = 0.0f;
		_lucDisp = 0.0f;
		
		// The mesh starts collapsed at the centre so that Update can animate it outwards.
		_radarChart.setPoint(0, 0);
		_radarChart.setPoint(1, 0);
		_radarChart.setPoint(2, 0);
		_radarChart.setPoint(3, 0);
		_radarChart.setPoint(4, 0);
		_radarChart.setPoint(5, 0);
		
		// 線
		RadarChart a = new RadarChart();
		// The two outlines live only in locals, so their points cannot change after Start.
		a.init(transform, 6, RadarChart.ChartType.CHART_LINE, new Vector3(94,-208,-7));
		a.setLineWidth(2);
		a.setColor(new Color(1f, 1f, 0f, 0.7f));
		a.setPoint(0, 10 * 7);
		a.setPoint(1, 7 * 7);
		a.setPoint(2, 11 * 7);
		a.setPoint(3, 7 * 7);
		a.setPoint(4, 6 * 7);
		a.setPoint(5, 5 * 7);
		
		RadarChart b = new RadarChart();
		b.init(transform, 6, RadarChart.ChartType.CHART_LINE, new Vector3(94,-208,-6));
		b.setLineWidth(2);
		b.setColor(new Color(0f, 0.4f, 0f, 0.7f));
		b.setPoint(0, 4 * 7);
		b.setPoint(1, 6 * 7);
		b.setPoint(2, 4 * 7);
		b.setPoint(3, 5 * 7);
		b.setPoint(4, 5 * 7);
		b.setPoint(5, 2 * 7);
	}
	
	// Update is called once per frame
	void Update () {
		_strDisp = updateState(_str, _strDisp);
		_agiDisp = updateState(_agi, _agiDisp);
		_vitDisp = updateState(_vit, _vitDisp);
		_intDisp = updateState(_int, _intDisp);
		_mndDisp = updateState(_mnd, _mndDisp);
		_lucDisp = updateState(_luc, _lucDisp);
		
		// Each stat is scaled by 7 to give a radius. For example, an _agi of 7 ends near 49.
		_radarChart.setPoint(0, _strDisp * 7);
		_radarChart.setPoint(1, _agiDisp * 7);
		_radarChart.setPoint(2, _vitDisp * 7);
		_radarChart.setPoint(3, _intDisp * 7);
		_radarChart.setPoint(4, _mndDisp * 7);
		_radarChart.setPoint(5, _lucDisp * 7);
	}

	// 内部定義
	float updateState(int param, float dispParam){
		// Moves dispParam 0.1 toward param on each call, so going from 0 to 6 takes about 60
		// frames.
		if(param > dispParam) {
			return dispParam + 0.1f;
		} else if(param < dispParam){
			return dispParam - 0.1f;
		} else {
			return dispParam;
		}
	}
	
	// private:
	RadarChart	_radarChart;
	float		_strDisp;
	float		_agiDisp;
	float		_vitDisp;
	float		_intDisp;
	float		_mndDisp;
	float		_lucDisp;
}
