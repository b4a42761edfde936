/*
 * Helpers for 2D screens: a solid-colour sprite made by stretching one pixel, and the visible
 * world size of the main orthographic camera, where height is orthographicSize × 2 and width is
 * height × aspect.
 */
using UnityEngine;

public static class GUIUtils
{
	// 1ピクセルの色画像を size の大きさに伸ばした SpriteRenderer を作る
	public static SpriteRenderer createColorSprite(Color color, Vector3 size) {
		Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		texture.SetPixel(0, 0, color);
		texture.Apply();

		GameObject obj = new GameObject("ColorSprite");
		SpriteRenderer render = obj.AddComponent<SpriteRenderer>();
		// With 1 pixel per unit the sprite is one world unit square, so the scale set below equals
		// size in world units.
		render.sprite = Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 1);
		obj.transform.localScale = new Vector3(size.x, size.y, 1);
		return render;
	}

	// メインカメラに映る範囲の大きさ(ワールド座標)
	public static Vector3 getMainCameraViewSize() {
		Camera camera = Camera.main;
		float height = camera.orthographicSize * 2f;
		return new Vector3(height * camera.aspect, height, 0);
	}
}
