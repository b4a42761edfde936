/// <summary>
/// ADVの揺れ演出（1ページ分、対象ごと）
/// </summary>
public class ObjectEffect
{
	/// <summary>
	/// An entry covers one target on one page, so shaking two targets needs two entries.
	/// </summary>
	public string objectName;	// 対象（BG、またはキャラ位置 C0～）
	public int pageNo;			// ページ番号
	public float x;				// 横の揺れ幅
	public float y;				// 縦の揺れ幅
	public int duration;		// 長さ（0で停止）
	public int repeatCount;		// 繰り返し回数（-1で無限）
}
