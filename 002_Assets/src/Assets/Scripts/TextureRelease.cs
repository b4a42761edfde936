/*
 * When the object is destroyed, destroys the texture behind its SpriteRenderer or UI2DSprite
 * sprite, if either component is present.
 */
using UnityEngine;

public class TextureRelease : MonoBehaviour {
    
	void OnDestroy () {

		if(gameObject.GetComponent<SpriteRenderer>()  &&
		    	gameObject.GetComponent<SpriteRenderer>().sprite.texture != null){
			
			Destroy(gameObject.GetComponent<SpriteRenderer>().sprite.texture);
		
		}

		if (gameObject.GetComponent<UI2DSprite>() &&
		    	gameObject.GetComponent<UI2DSprite>().sprite2D.texture != null){
			
			Destroy(gameObject.GetComponent<UI2DSprite>().sprite2D.texture);
		}
	}
}
