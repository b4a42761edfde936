/*
 * Level-down arrow for the level-up screen. A press lowers the target in the After label by one
 * and moves the slider. Holding the press keeps lowering the target, faster each frame. Once the
 * target is no higher than the current level, the arrow is greyed and ignores presses.
 */
using UnityEngine;

public class CharacterLevelDownButton : MonoBehaviour {
	public float _addLevel;
	public float _downSpeed;
	
	// Use this for initialization
	void Start () {
		_addLevel = 0.0f;
		_downSpeed = 0.0f;
		_onMouse = false;
		_sprite = gameObject.GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		int userLevel = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].lv;
		int afterLevel = int.Parse(UnityEngine.GameObject.Find ("UI Root/Lv/After").GetComponent <UILabel> ().text);
		
		if(userLevel >= afterLevel){
			_addLevel = 0.0f;
			_downSpeed = 0.0f;
			_sprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			return;
		}
		
		if(_onMouse){
			// スライダーの可視化
			_sprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			// レベルを変更
			CharacterBuildupControl parScr = UnityEngine.GameObject.Find("Bg").GetComponent<CharacterBuildupControl>();
			// The step grows by 0.001 each held frame and is capped at one level per frame. Only
			// the whole part is applied and the fraction is kept. (int) truncates toward zero, so
			// after 45 frames the total is -1.035, which applies -1 and keeps -0.035.
			_downSpeed	-= 0.001f;
			_addLevel += System.Math.Max(-1.0f, _downSpeed);
			parScr.updateAfterLevel(afterLevel + (int)_addLevel);
			_addLevel -= (int)_addLevel;
		} else {
			_addLevel = 0.0f;
			_downSpeed = 0.0f;
			_sprite.color = new Color(1f, 1f, 1f, 1f);
		}
	}
	
	// マウスがButtonのColliderの上でクリックされた
	void OnMouseDown(){
		// 初期値の場合は反応しない
		int userLevel = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].lv;
		int afterLevel = int.Parse(UnityEngine.GameObject.Find ("UI Root/Lv/After").GetComponent <UILabel> ().text);
		if(userLevel >= afterLevel){
			return;
		}
	
		_onMouse = true;
		
		// レベルを変更
		CharacterBuildupControl parScr = UnityEngine.GameObject.Find("Bg").GetComponent<CharacterBuildupControl>();
		parScr.updateAfterLevel((int)afterLevel - 1);

		UnityEngine.GameObject.Find("LevelUpControl/SlideBtnParent/SlideBtn").GetComponent<LevelUpSlideBar>().moveSlideBar(false);
	}
	
	// マウスがButtonと離れた
	void OnMouseExit(){
		_onMouse = false;
	}
	
	// マウスがクリック可能な状態でクリックが完了した
	void OnMouseUpAsButton(){
		_onMouse = false;
	}

	// 内部専用定義
	bool		_onMouse;
	SpriteRenderer _sprite;
}
