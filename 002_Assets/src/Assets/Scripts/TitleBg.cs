/*
 * Sets the title background sprite from loaded resources. It switches to the second image when the
 * PlayerPrefs value MainStoryCler is 1, and a null load leaves the current sprite.
 */
using UnityEngine;

public class TitleBg : MonoBehaviour {
	void Start () {
		// ボタン画像
		Sprite btnImg = ResourceManager.loadSprite("common/title/titleBg.png");
		
		if(null != btnImg) {
			this.gameObject.GetComponent<UI2DSprite>().sprite2D = btnImg;
		}

		// A missing key reads as 0, which keeps the first background.
		int cler = PlayerPrefs.GetInt("MainStoryCler", 0);
		if ( cler == 1 ) {
			btnImg = ResourceManager.loadSprite("common/title/titleBg_2.png");
            if( null != btnImg ) {
                this.gameObject.GetComponent<UI2DSprite>().sprite2D = btnImg;
            }
		}
	
	}
}
