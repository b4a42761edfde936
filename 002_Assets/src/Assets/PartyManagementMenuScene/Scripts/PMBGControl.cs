/*
 * Sets the home background sprite at Awake, and keeps the current sprite if loading returns null.
 */
using UnityEngine;

public class PMBGControl : MonoBehaviour {
	//--- method ---
	private void Awake(){
		Sprite sprite = ResourceManager.loadSprite("home/home_bg/home_bg.png");
		if (null != sprite) {
			gameObject.GetComponent<UI2DSprite> ().sprite2D = sprite;
		}
	}
}
