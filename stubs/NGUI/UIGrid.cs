// Stand-in for NGUI 3.x UIGrid (library not served by a registry): Reposition lines up the active children one cell apart downwards,
// ordered by their vertical position as NGUI's vertical sorting does (the game places children at descending y, then repositions).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public float cellHeight = 200f;

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		int y = 0;
		foreach (Transform t in list.OrderByDescending(t => t.localPosition.y))
		{
			t.localPosition = new Vector3(0f, 0f - cellHeight * y++, t.localPosition.z);
		}
	}
}
