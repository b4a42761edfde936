using UnityEngine;

/// <summary>
/// 規約・メンテナンス文などのテキスト用スクロールバー
/// 表示行数と全行数からバーの長さを、スクロール位置からバーの位置を決める
/// </summary>
public class AgreementScrollBar : MonoBehaviour {
	private const float BAR_AREA = 400f;	// バーが動ける範囲の高さ

	/// <summary>
	/// バーを更新する
	/// </summary>
	/// <param name="scrollMin">スクロール位置の最小</param>
	/// <param name="scrollMax">スクロール位置の最大</param>
	/// <param name="position">今のスクロール位置</param>
	/// <param name="lineNum">全行数</param>
	/// <param name="viewLineNum">表示できる行数</param>
	public void updateBar(float scrollMin, float scrollMax, float position, int lineNum, int viewLineNum) {
		float barSize = BAR_AREA * Mathf.Min(1f, (float)viewLineNum / lineNum);
		float rate = (scrollMax > scrollMin) ? (position - scrollMin) / (scrollMax - scrollMin) : 0f;
		gameObject.GetComponent<UI2DSprite>().height = (int)barSize;
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x, (BAR_AREA - barSize) * (0.5f - rate), pos.z);
	}
}
