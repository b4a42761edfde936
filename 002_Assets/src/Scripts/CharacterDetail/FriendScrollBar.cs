/*
 * Scrolls a vertical bar in step with the clip offset of the UIPanel on the object named
 * ScrollView. settingScrollBar works out the bar length and the limits for the scroll offset and
 * the bar from the number of 164-unit rows. Update then clamps the offset each frame and maps it
 * in a straight line onto the bar. Awake sizes the bar for zero rows, and it stays that way until
 * settingScrollBar is called again.
 */
using UnityEngine;

public class FriendScrollBar : MonoBehaviour {

	private const int SPRITE_SIZE = 164;
	private float _barSize;
	private float _basePositionY;
	private const int BASE_BAR_SIZE = 408;
	private float	BAR_TOP, BAR_BOTTOM;
	private float	SCROLL_TOP, SCROLL_BOTTOM;

	void Awake () {
		settingScrollBar(0);
	}

	void Update () {
		float scrollPosY = GameObject.Find("ScrollView").GetComponent<UIPanel>().clipOffset.y;
		//上下限値内にクリッピング
		scrollPosY = Mathf.Min(SCROLL_TOP, Mathf.Max(scrollPosY, SCROLL_BOTTOM));

		// Offset SCROLL_TOP maps to BAR_TOP and SCROLL_BOTTOM maps to BAR_BOTTOM. With 5 rows,
		// offset 5 puts the bar at about 106.5 and offset -406 puts it at about -106.5.
		float barPosY = BAR_TOP -
			(BAR_TOP - BAR_BOTTOM) * (scrollPosY - SCROLL_TOP) / (SCROLL_BOTTOM - SCROLL_TOP);

		//バー位置更新
		this.transform.localPosition = new Vector3(0, barPosY, 0);
	}

	public void settingScrollBar(int spriteNum) {
		//ソートしたリストの数
		float listSize = SPRITE_SIZE * spriteNum;

		float clipRangeY = 424f;

		// With zero rows this float division gives infinity, so the bar keeps its full 408 length.
		// With 5 rows the ratio is 424/820, about 0.517, which gives a bar about 211 long.
		float ratio = clipRangeY / listSize;

		if (1 <= ratio) {
			this._barSize = BASE_BAR_SIZE;
		} else {
			this._barSize = BASE_BAR_SIZE * ratio;
		}

		// This top-aligns the bar inside the 424 clip: a 211 bar gets about 106.5, and a full 408
		// bar gets 8.
		this._basePositionY = -(this._barSize / 2 - clipRangeY / 2);
		this.transform.localPosition = new Vector3 (0, this._basePositionY, 0);
		
		this.SCROLL_TOP = 5;
		this.SCROLL_BOTTOM = clipRangeY - spriteNum * SPRITE_SIZE - SCROLL_TOP * 2;
		this.BAR_TOP = this._basePositionY;
		this.BAR_BOTTOM = -this._basePositionY;

		GameObject scrollBar = this.gameObject.transform.FindChild ("Center").gameObject;

		Vector2 prvSpriteSize = scrollBar.GetComponent<UI2DSprite> ().localSize;

		scrollBar.GetComponent<UI2DSprite> ().SetDimensions ((int)prvSpriteSize.x, (int)this._barSize);

		Vector3 prvTopPos = scrollBar.transform.FindChild("Top").GetComponent<UI2DSprite>().transform.position;
		scrollBar.transform.FindChild ("Top").GetComponent<UI2DSprite> ().transform.localPosition = new Vector3 (0, this._barSize / 2, prvTopPos.z);

		Vector3 prvBottomPos = scrollBar.transform.FindChild("Bottom").GetComponent<UI2DSprite>().transform.position;
		scrollBar.transform.FindChild ("Bottom").GetComponent<UI2DSprite> ().transform.localPosition = new Vector3 (0, this._barSize / 2 * -1, prvBottomPos.z);
	}
}
