/*
 * Sets the name input scene's pictures on Start: the background image and the navigator
 * character's body and face sprites, loaded through ResourceManager with fixed ids.
 */
using UnityEngine;

public class NameInputSceneControl : MonoBehaviour
{
	void Start ()
	{
		GameObject.Find ("Bg").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ADV_BG, 7, new Vector2(0.5f, 0.5f), true);
		GameObject.Find ("Navi").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ADV_GUEST, 10001, 1, 1, Vector2.zero, true);
		GameObject.Find ("Navi/Face").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSpriteFace(ResourceManager.FileTypeSlice.ADV_GUEST, 10001, 1, 1, Vector2.zero);
    }
	
	void Update ()
	{
	}
}
