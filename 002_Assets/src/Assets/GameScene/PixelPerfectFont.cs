/*
 * Rescales a TextMesh so its glyphs match the screen's pixel size under the main orthographic
 * camera.
 */
using UnityEngine;

[RequireComponent (typeof(TextMesh))]
public class PixelPerfectFont : MonoBehaviour {

	// Use this for initialization
	void Start () {
		scalingRun();
	}
	
	// Update is called once per frame
	void Update () {
	}

	[ContextMenu("Scaling Run")]
	void scalingRun(){
		//リセット。（連続した場合の対応）
		transform.localScale = new Vector3(1f, 1f, 1f);
		
		TextMesh temp = this.GetComponent<TextMesh>();

		//テキストのフォントサイズで取得。
		int fontSize = temp.fontSize;

		//実際に表示される幅を取得。
		Bounds textBounds = temp.renderer.bounds;
		float size = textBounds.size.y / fontSize;
		
		float mainCameraSize = Camera.main.orthographicSize * 2f/Screen.height;
		// Example: with orthographicSize 5 and Screen.height 1000, a pixel is 0.01 units. Text 0.5
		// units tall at fontSize 25 gives 0.02, so ratio 0.5 halves the scale.
		float ratio = mainCameraSize / size;
		temp.transform.localScale *= ratio;
	}
	
}
