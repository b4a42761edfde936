// Stand-in for NGUI 3.x UIWidget (library not served by a registry): keeps colour, alpha, size, pivot, depth, texture and shader; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft = 0, Top = 1, TopRight = 2, Left = 3, Center = 4, Right = 5 }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;
	public bool autoResizeBoxCollider;

	public virtual Texture mainTexture { get; set; }
	public virtual Shader shader { get; set; }

	public override float alpha { get { return color.a; } set { color.a = value; } }

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// As NGUI: (x, y) is the bottom-left corner; the transform sits on the pivot.
	public override void SetRect(float x, float y, float width, float height)
	{
		int p = (int)pivot;
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Floor(x + width * (p % 3) * 0.5f + 0.5f);
		pos.y = Mathf.Floor(y + height * (1f - (p / 3) * 0.5f) + 0.5f);
		transform.localPosition = pos;
		this.width = Mathf.FloorToInt(width + 0.5f);
		this.height = Mathf.FloorToInt(height + 0.5f);
	}

	public virtual void MakePixelPerfect() { }
}
