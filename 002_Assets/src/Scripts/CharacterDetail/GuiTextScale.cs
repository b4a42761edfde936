/*
 * Scales the GUIText font size and pixel offset by GameSettings.ScreenScale every frame, also in
 * the editor.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class GuiTextScale : MonoBehaviour {
	public int originalFontSize = 13;

	private Vector2? pixelOffset = null;

	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float ratio = GameSettings.ScreenScale;

		GUIText text = GetComponent<GUIText>() as GUIText;

		// The first offset seen is kept as the base, so the scaling does not build up over frames.
		if(!pixelOffset.HasValue){
			pixelOffset = text.pixelOffset;
		}

		Vector2 margin = (Vector2)(pixelOffset * ratio);
		text.pixelOffset = margin;
		text.fontSize = (int)(originalFontSize * ratio);
	}
}
