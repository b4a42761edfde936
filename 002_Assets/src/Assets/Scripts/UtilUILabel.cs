/*
 * Creates a UILabel under a parent, with the parent's layer, unit scale and the given local
 * position. The setters then change its depth, font, size, pivot, position and text. Every setter
 * except setUILabelPos expects a UILabel on the object.
 */
using UnityEngine;

public static class UtilUILabel
{
	// parent の子に文字を置いた UILabel を作る
	public static GameObject getUILabelObject(Transform parent, string text, Vector3 position) {
		GameObject obj = new GameObject("UILabel");
		obj.layer = parent.gameObject.layer;
		obj.transform.parent = parent;
		obj.transform.localPosition = position;
		obj.transform.localScale = Vector3.one;
		UILabel label = obj.AddComponent<UILabel>();
		label.text = text;
		return obj;
	}

	public static void setUILabelDepth(GameObject obj, int depth) {
		obj.GetComponent<UILabel>().depth = depth;
	}

	// フォントのプレハブから UIFont を設定
	public static void setUILabelFont(GameObject obj, GameObject font) {
		// The font object must carry a UIFont component, which becomes the label's bitmap font.
		obj.GetComponent<UILabel>().bitmapFont = font.GetComponent<UIFont>();
	}

	public static void setUILabelFontSize(GameObject obj, int fontSize) {
		obj.GetComponent<UILabel>().fontSize = fontSize;
	}

	public static void setUILabelPivot(GameObject obj, UIWidget.Pivot pivot) {
		obj.GetComponent<UILabel>().pivot = pivot;
	}

	public static void setUILabelPos(GameObject obj, Vector3 position) {
		obj.transform.localPosition = position;
	}

	public static void setUILabelText(GameObject obj, string text) {
		obj.GetComponent<UILabel>().text = text;
	}
}
