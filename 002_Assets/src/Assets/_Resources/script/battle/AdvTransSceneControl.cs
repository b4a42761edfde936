using UnityEngine;

/// <summary>
/// AdvTransitionScene（バトルとリザルトの間に挟むシーン）
/// 読み込まれたら NextScene に移動する
/// </summary>
public class AdvTransSceneControl : MonoBehaviour
{
	/// <summary>このシーンの後に移動するシーン名</summary>
	public static string NextScene;

	void Start()
	{
		SceneTransitionManager.LoadLevel(NextScene, true, true, true);
	}
}
