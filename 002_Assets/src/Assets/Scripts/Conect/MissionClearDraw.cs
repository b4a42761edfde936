/*
 * Queues mission names from a JSON array and shows them one at a time for DRAW_TIME seconds each.
 * The object destroys itself once the queue is empty. init must run before the first name is
 * shown, because it fetches the label.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 通信でミッションを達成した時の通知
/// 通信結果の clearMission（達成したミッションの配列、name を持つ）を受け取り、
/// 「ミッションクリア！」とミッション名を1つずつ表示する。全部表示したら消える
/// </summary>
public class MissionClearDraw : MonoBehaviour
{
	private const float DRAW_TIME = 2.0f;	// 1件の表示時間（秒）

	private List<string> _missionNames = new List<string>();
	private float _drawTime;
	private UILabel _label;

	public void init()
	{
		// シーンを移動しても表示し続ける
		DontDestroyOnLoad(gameObject);
		_label = transform.FindChild("Label").GetComponent<UILabel>();
		_drawTime = 0f;
	}

	public void setJsonData(JsonData jsonData)
	{
		for (int i = 0; i < jsonData.Count; i++) {
			_missionNames.Add(jsonData[i]["name"].ToString());
		}
	}

	void Update()
	{
		// The timer starts at zero, so the first name appears on the first frame. Names added
		// later wait at the end of the queue.
		_drawTime -= Time.deltaTime;
		if (0f < _drawTime) {
			return;
		}
		if (0 == _missionNames.Count) {
			Destroy(gameObject);
			return;
		}
		_label.text = "ミッションクリア！\n" + _missionNames[0];
		_missionNames.RemoveAt(0);
		_drawTime = DRAW_TIME;
	}
}
