/*
 * Confirm button for the level-up screen. It posts the experience needed to reach the level shown
 * in the "UI Root/Lv/After" label. On success it hides the screen and instantiates the buildup
 * prefab. The button is greyed while that label is not above the character's current level, and it
 * darkens while pressed.
 */
using UnityEngine;

public class CharacterBuildupButton : MonoBehaviour {
	public float _alphaSpeed;
	
	// Use this for initialization
	void Start () {
		_contrast = 1.0f;
		_sprite = gameObject.GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// Both levels are read again every frame. The label text must parse as an integer, or
		// int.Parse throws.
		int userLevel = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].lv;
		int afterLevel = int.Parse(UnityEngine.GameObject.Find ("UI Root/Lv/After").GetComponent <UILabel> ().text);
		
		if(userLevel >= afterLevel){
			_contrast = 1.0f;
			_sprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			return;
		}
		
		if(_onMouse){
			// While pressed, contrast falls 0.05 per frame to 0.5, which takes 10 frames from 1.0.
			// After release it rises back to 1.0 the same way.
			_contrast = System.Math.Max(_contrast - 0.05f, 0.5f);
		} else {
			_contrast = System.Math.Min(_contrast + 0.05f, 1.0f);
		}
		_sprite.color = new Color(_contrast, _contrast, _contrast, 1f);
	}
	
	void OnMouseDown(){
		_onMouse = true;
	}
	
	void OnMouseExit(){
		_onMouse = false;
	}

	void OnMouseUpAsButton() {
		int userLevel = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].lv;
		int afterLevel = int.Parse(UnityEngine.GameObject.Find ("UI Root/Lv/After").GetComponent <UILabel> ().text);
		// OnMouseExit clears _onMouse, so a press dragged off the button and released elsewhere
		// sends nothing.
		if(userLevel < afterLevel && _onMouse){
			connect();
		}
		
		_onMouse = false;
	}
	
	void connect(){
		// 接続開始
		int afterLevel = int.Parse(UnityEngine.GameObject.Find ("UI Root/Lv/After").GetComponent <UILabel> ().text);
		_connect = new WWWKit.WWWClient (this);
		_connect.OnSuccess += delegate () {
			// Hides the level-up UI before the prefab is shown over it.
			UnityEngine.GameObject.Find ("UI Root").SetActive (false);
			UnityEngine.GameObject.Find ("Bg").SetActive (false);
			GameObject prefab = (GameObject)Resources.Load(string.Format("PartyCommon/Prefabs/buildup"));
			GameObject prefab_ = (GameObject)Instantiate(prefab);
		};
		
		// リクエスト作成
		int mstCharacterId = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].mstId;
		int rarity	= MasterData.mstCharacter[mstCharacterId].Rarity;
		int currentExp = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].exp;
		int nextLevelRequiredExp = MasterData.mstLevelCharacter[rarity].characterLevelList[ afterLevel - 1].Exp;
		// The table is indexed afterLevel - 1. For example, if the table gives 1200 and the
		// character has 1000, use_stock_exp is sent as 200.
		int setExp = nextLevelRequiredExp - currentExp;
		_connect.AddData ("base_character_id", CharacterBuildupControl.SelectCharaId.ToString ());
		_connect.AddData("use_stock_exp", setExp.ToString());
		_connect.postConnect (GameSettings.ApiType.CharacterBuildup,true);
	}
	
	// 内部専用定義
	bool		_onMouse;
	SpriteRenderer _sprite;
	float		_contrast;
	WWWKit.WWWClient _connect;
}
