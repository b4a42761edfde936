/*
 * Activates only the child whose index equals num, so a num outside the child range hides every
 * instruction.
 */
using UnityEngine;

/// <summary>
/// チュートリアルバトルの操作指示
/// 子オブジェクトが指示の番号順に並んでいて、指定した番号の指示だけを表示する
/// </summary>
public class TutorialInstruction : MonoBehaviour {

	public void init(int num) {
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(i == num);
		}
	}
}
