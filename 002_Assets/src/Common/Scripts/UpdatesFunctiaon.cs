using UnityEngine;

/// <summary>
/// 更新予定機能の表示を切る
/// </summary>
public class UpdatesFunctiaon : MonoBehaviour
{
	/// <summary>
	/// 初期化。更新予定機能だったら非表示に。
	/// </summary>
	void Awake()
	{
		// When the flag is on, the object is hidden in Awake, so its Start and Update do not run
		// unless it is reactivated.
		if(GameSettings.UPDATES_FUNCTIAON)
			this.gameObject.SetActive(false);
	}
}
