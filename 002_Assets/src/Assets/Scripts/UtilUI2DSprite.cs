/*
 * Creates UI2DSprite objects under a parent and later changes their depth or sprite, resizing them
 * to the sprite's pixel size.
 */
using UnityEngine;

public static class UtilUI2DSprite
{
	// parent の子に画像を置いた UI2DSprite を作る
	public static GameObject getUI2DSpriteObject(Transform parent, Sprite sprite, Vector3 position) {
		GameObject obj = new GameObject("UI2DSprite");
		// Copying the parent's layer lets the same cameras draw the child, and unit scale keeps
		// the pixel-perfect size exact.
		obj.layer = parent.gameObject.layer;
		obj.transform.parent = parent;
		obj.transform.localPosition = position;
		obj.transform.localScale = Vector3.one;
		UI2DSprite sp = obj.AddComponent<UI2DSprite>();
		sp.sprite2D = sprite;
		sp.MakePixelPerfect();
		return obj;
	}

	public static void setUI2DSpriteDepth(GameObject obj, int depth) {
		obj.GetComponent<UI2DSprite>().depth = depth;
	}

	// 画像の差し替え
	public static void setUI2DSpriteDepth(GameObject obj, Sprite sprite) {
		UI2DSprite sp = obj.GetComponent<UI2DSprite>();
		sp.sprite2D = sprite;
		sp.MakePixelPerfect();
	}
}
