// Stand-in for NGUI 3.x UIPanel (library not served by a registry): keeps depth, alpha and the clip region and offset that scroll views move.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	public Vector2 clipOffset;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

	float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public Vector2 GetViewSize()
	{
		return new Vector2(baseClipRegion.z, baseClipRegion.w);
	}

	public override void SetRect(float x, float y, float width, float height)
	{
		baseClipRegion = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), Mathf.FloorToInt(width + 0.5f), Mathf.FloorToInt(height + 0.5f));
	}
}
