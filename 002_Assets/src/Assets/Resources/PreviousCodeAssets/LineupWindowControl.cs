/*
 * Rebuilds the reward lineup panels, four to a row, and fills the two total labels. It returns the
 * sum of AllAmount, which BoxLoginBonusControl uses as the number of boxes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LineupWindowControl : MonoBehaviour
{
	private const int PANEL_SPACE_W = 149;
	private const int PANEL_SPACE_H = -91;
	private const int PANEL_SELECT_X_NUM = 4;
	
	[SerializeField] private GameObject LineupPanelPref;
	[SerializeField] private GameObject LineupPanelParent;
	[SerializeField] private UILabel Amount; // 残り
	[SerializeField] private UILabel AllAmount; // 所持数
	List<GameObject> panelList = new List<GameObject>();
	
	/**
	 * OBJECT生成
	 */
	public int setLineup (List<MstLoginReward> reward)
	{
		// ラインナップ重複回避用初期化
		for (int i = 0; panelList.Count > i; i++)
		{
			Destroy (panelList [i]);
			
		}
		panelList.Clear ();
		
		// 残り数、所持数
		int amount = 0;
		int allAmount = 0;
		
		for (int i = 0; reward.Count > i; i++)
		{
			GameObject panel = NGUITools.AddChild (LineupPanelParent, LineupPanelPref);
			panel.GetComponent<LineupPanel> ().setLineup (reward [i]);
			
			// 左寄せ座標
			int x = i % PANEL_SELECT_X_NUM;
			int y = i / PANEL_SELECT_X_NUM;
			// Columns sit 149 apart, and each row is 91 below the previous one.
			panel.transform.localPosition = new Vector3 (PANEL_SPACE_W * x, PANEL_SPACE_H * y, 0);
			panelList.Add (panel);
			
			allAmount += reward [i].AllAmount;
			// Example: rewards (Amount 1, AllAmount 3) and (Amount 5, AllAmount 2) put 5 in
			// AllAmount and 2 + 0 = 2 in Amount, since negatives are floored at 0.
			amount += Math.Max (0, reward [i].AllAmount - reward [i].Amount);
		}
		
		Amount.text = amount.ToString ();
		AllAmount.text = allAmount.ToString ();
		
		return allAmount;
	}
	
	public void close ()
	{
		gameObject.SetActive (false);
	}
}
