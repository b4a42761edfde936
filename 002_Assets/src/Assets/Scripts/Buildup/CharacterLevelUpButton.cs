/*
 * Level-up arrow for the level-up screen. A press raises the target in the After label by one and
 * moves the slider. Holding the press keeps raising the target, faster each frame. isTopLevel
 * greys the arrow and blocks presses at the level cap, or when stock experience can't pay for
 * another level.
 */
using UnityEngine;

public class CharacterLevelUpButton : MonoBehaviour {
	public float _addLevel;
	public float _upSpeed;
	
	// Use this for initialization
	void Start () {
		_addLevel = 0.0f;
		_upSpeed = 0.0f;
		_onMouse = false;
		_sprite = gameObject.GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		int afterLevel = int.Parse(UnityEngine.GameObject.Find ("UI Root/Lv/After").GetComponent <UILabel> ().text);
		
		if(isTopLevel(afterLevel)){
			_addLevel = 0.0f;
			_upSpeed = 0.0f;
			_sprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			return;
		}
		
		if(_onMouse){
			// スライダーの可視化
			_sprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			// レベルを変更
			CharacterBuildupControl parScr = UnityEngine.GameObject.Find("Bg").GetComponent<CharacterBuildupControl>();
			// After n held frames the step is 0.001n, capped at 1. The running total first reaches
			// 1 at frame 45 (45·46/2·0.001 = 1.035), so one extra level is applied and 0.035 is
			// carried over.
			_upSpeed	+= 0.001f;
			_addLevel += System.Math.Min(1.0f, _upSpeed);
			parScr.updateAfterLevel(afterLevel + (int)_addLevel);
			_addLevel -= (int)_addLevel;
		} else {
			_addLevel = 0.0f;
			_upSpeed = 0.0f;
			_sprite.color = new Color(1f, 1f, 1f, 1f);
		}
	}
	
	// マウスがButtonのColliderの上でクリックされた
	void OnMouseDown(){
		// 上限に達しているなら、反応しない
		int afterLevel = int.Parse(UnityEngine.GameObject.Find ("UI Root/Lv/After").GetComponent <UILabel> ().text);
		if(isTopLevel(afterLevel)){
			return;
		}
		
		_onMouse = true;
		
		// レベルを変更
		CharacterBuildupControl parScr = UnityEngine.GameObject.Find("Bg").GetComponent<CharacterBuildupControl>();
		parScr.updateAfterLevel((int)afterLevel + 1);

		UnityEngine.GameObject.Find("LevelUpControl/SlideBtnParent/SlideBtn").GetComponent<LevelUpSlideBar>().moveSlideBar(true);
	}
	
	// 内部専用関数
	// これ以上レベルを上げられないかを返す
	bool isTopLevel(int afterLv){
		// キャラクター情報を取る
		int mstCharacterId = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].mstId;
		int maxLimit = MasterData.mstCharacter[mstCharacterId].MaxLevel;
		int countLimitBreak = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].limitBreakCount;
		// １回以上覚醒していたら、そのステータスを上書き
		if(0 < countLimitBreak){
			maxLimit = MasterData.mstCharacter[mstCharacterId].limitBreakStatus[countLimitBreak - 1].LimitBreakMaxLevel;
		}
		
		// キャップ判定
		if(maxLimit <= afterLv){
			return true;
		}
		
		// ステータス計算
		int rarity	= MasterData.mstCharacter[mstCharacterId].Rarity;
		int currentExp = UserData.trnUserCharacter[CharacterBuildupControl.SelectCharaId].exp;
		// Index afterLv is one past the index the confirm request uses for afterLv, so this is the
		// total for the following level. For example, 1500 needed with 1000 held requires 500 in
		// stock.
		int nextLevelRequiredExp = MasterData.mstLevelCharacter[rarity].characterLevelList[ afterLv ].Exp;
		int setExp = nextLevelRequiredExp - currentExp;
		
		// もし経験値に空きがないなら
		int userExp = UserData.trnUserBasic.stockExp;
		if(userExp < setExp){
			return true;
		}

		return false;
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
