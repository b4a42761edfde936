/*
 * Shows a countdown to _endTime in a UILabel, coloured by remaining time. init stores the end time
 * and colour table, finds the label and only then enables drawing. Each frame, Update recomputes
 * the remaining seconds and stops for good once they go negative. It formats them as days, hours
 * or mm:ss and picks the colour from the first table key greater than the remaining time.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestPanelCampaignTime : MonoBehaviour
{
	// 期間文字列
	UILabel _label;
	// 終了時間
	long _endTime;

	// フォントカラーリスト
	Dictionary<int, Color> _fontColorList;

	// 更新フラグ
	bool _drawFlag = false;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (false == this._drawFlag || null == this._label)
		{
			return;
		}
		string watText = string.Empty;
		// The colour table must contain key 0, used as the default; otherwise the lookup throws.
		Color selectColor = this._fontColorList[0];
		long nowTime = UtilData.getNowTimeStmp();

		// 残り時間
		long nowWat = this._endTime - nowTime;
		if (0 > nowWat)
		{
			// 終了したので描画しない
			this._drawFlag = false;
			return;
		}

		// 分計算
		long minutes = nowWat / 60;
		// 秒計算
		long seconds = nowWat % 60;
		// 時間計算
		long hours = minutes / 60;
		// 日計算
		long days = hours / 24;

		// Example: 90061 s gives minutes 1501, hours 25, days 1, so "1日間"; 3000 s gives hours 0,
		// so "50:00".
		if (0 < days)
		{
			watText = days + "日間";
		}
		else if (0 < hours)
		{
			watText = hours + "時間";
		}
		else
		{
			watText = string.Format("{0:00}:{1:00}", minutes, seconds);
		}

		// フォントカラーをセット
		foreach (int item in this._fontColorList.Keys)
		{
			if (nowWat < item)
			{
				selectColor = this._fontColorList[item];
				break;
			}
		}

		// The colour is written only when the text changes.
		if (this._label.text != watText)
		{
			this._label.text = watText;
			this._label.color = selectColor;
		}
	}

	// 初期化
	public void init(long endTime, int fontSize, Dictionary<int, Color> fontColorList)
	{
		// キャンペーン終了時間
		this._endTime = endTime;

		// フォントカラーリスト
		this._fontColorList = fontColorList;

		// ラベルを取得
		this._label = this.gameObject.GetComponent<UILabel>();
		
		if (null == _label)
		{
			// ラベルを取得できないので処理しない
			return;
		}

		// 処理を開始
		this._drawFlag = true;

		// フォントサイズ
		this._label.fontSize = fontSize;
	}
}
