// Stand-in for NGUI 3.x UI2DSprite (library not served by a registry): keeps the Unity sprite it shows; pixel-perfect takes the sprite's size.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;

	public override Texture mainTexture { get { return sprite2D != null ? sprite2D.texture : null; } }

	public override void MakePixelPerfect()
	{
		if (sprite2D == null) return;
		width = Mathf.RoundToInt(sprite2D.rect.width);
		height = Mathf.RoundToInt(sprite2D.rect.height);
	}
}
