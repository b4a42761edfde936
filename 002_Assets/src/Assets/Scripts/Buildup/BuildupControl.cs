/*
 * Plays a short reveal of the character picked on the buildup screen, then waits for a tap to go
 * back to the previous scene. Update counts frames to switch on the sprite and then the tap
 * prompt.
 */
using UnityEngine;

public class BuildupControl : MonoBehaviour {
	/// <summary>
	/// These are frame counts, not seconds. At 60 fps the character appears after about 0.17 s and
	/// the tap prompt after 1.5 s.
	/// </summary>
	const int DRAW_CHARACTER_FRAME	= 10;
	const int DRAW_TAP_FRAME		= 90;
	
	int _frame;
	
	// Use this for initialization
	void Start () {
		_frame = 0;
		
		// キャラクターのロード
		int mstCharaId = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].mstId;		
		transform.FindChild ("getCharacter").GetComponent<SpriteRenderer> ().sprite = 
			ResourceManager.loadSprite (ResourceManager.FileType.CHARA_PRF,mstCharaId,new Vector2 (0.5f, 0.5f), true);
		transform.FindChild ("getCharacter").localScale = new Vector3 (64.0f, 64.0f, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
		_frame++;
		
		if(_frame == DRAW_CHARACTER_FRAME){
			transform.FindChild("getCharacter").gameObject.SetActive(true);
		}
		if(_frame == DRAW_TAP_FRAME){
			transform.FindChild("tapscreen").gameObject.SetActive(true);
			// The tap only reaches OnMouseUpAsButton through this collider, which is switched on
			// together with the prompt.
			gameObject.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
	
	void OnMouseUpAsButton(){
		SceneTransitionManager.LoadLevel(CharacterBuildupBackButton.beforeScene, true, true);
	}
}
