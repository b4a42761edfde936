/*
 * Builds the clickable box grid for the login bonus: one panel per box, named by its 1-based
 * position, whose click calls BoxLoginBonusControl.boxSelect with the panel. Boxes already opened
 * get sprite 0 and lose their collider. open shows the window once the dialogue asks for a pick.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BoxSelectWindowControl : MonoBehaviour
{
	private const int PANEL_SPACE_W = 150;
	private const int PANEL_SPACE_H = 100;
	private const int PANEL_SELECT_X_NUM = 5;
	
	[SerializeField] private BoxLoginBonusControl boxLoginBonusControl;
	[SerializeField] private GameObject SelectBoxPref;
	[SerializeField] private GameObject SelectBoxPanelParent;
	List<GameObject> panelList = new List<GameObject>();
	
	/**
	 * OBJECT生成
	 */
	public void setLineup (int allAmount, string selectIdList)
	{
		// ラインナップ重複回避用初期化
		for (int i = 0; panelList.Count > i; i++)
		{
			Destroy (panelList [i]);
		}
		panelList.Clear ();
		
		// Rows of five are centred: with 3 boxes the offset is (3 − 1) % 5 / 2 = 1, giving columns
		// −1, 0 and 1, while a full row gives −2 to 2. With 12 boxes the rows sit at +100, 0 and
		// −100. The sprite type is row + 1, capped at 5.
		for (int i = 0; allAmount > i; i++)
		{
			GameObject panel = NGUITools.AddChild (SelectBoxPanelParent, SelectBoxPref);
			// 左寄せ、右は余る
			int x = i / PANEL_SELECT_X_NUM;
			// 5個以下の時は中央に
			int y = i % PANEL_SELECT_X_NUM - (Math.Min (PANEL_SELECT_X_NUM, allAmount - x * PANEL_SELECT_X_NUM) - 1) % PANEL_SELECT_X_NUM / 2;
			// 一番左が左右対称になる
			int type = (int) Math.Min (x, 4) + 1;
			
			// 上詰め、下は余る
			x = (allAmount - 1) / PANEL_SELECT_X_NUM / 2 - x;
			panel.transform.localPosition = new Vector3 (PANEL_SPACE_W * y, PANEL_SPACE_H * x, 0);
			panel.name = (i + 1).ToString ();
			panelList.Add (panel);
			panel.GetComponent<UI2DSprite> ().sprite2D = ResourceManager.loadSprite (ResourceManager.FileType.LOGIN_BONUS_BOX, type);
			
			EventDelegate pushButton = new EventDelegate (boxLoginBonusControl, "boxSelect");
			EventDelegate.Parameter parameter = pushButton.parameters[0];
			parameter.obj = panel;
			panel.GetComponent<UIButton>().onClick.Add (pushButton);
			}
		
		// 開けた箱の永久凍結
		if (0 < selectIdList.Length)
		{
			string[] selectId = selectIdList.Split (',');
			for (int i = 0; selectId.Length > i; i++)
			{
				// Ids are 1-based; any id past the last panel is skipped.
				int id = int.Parse (selectId [i]) - 1;
				if (panelList.Count <= id) continue;
				panelList [id].GetComponent<UI2DSprite> ().sprite2D = ResourceManager.loadSprite (ResourceManager.FileType.LOGIN_BONUS_BOX, 0);
				Destroy (panelList [id].GetComponent<BoxCollider> ());
			}
		}
	}
	
	public void open ()
	{
		gameObject.SetActive (true);
	}
}
