/*
 * At Start, shows the profile image of the first character in the active deck, starts the BGM, and
 * slides the MenuButton object back to local x 0 over one second.
 */
using UnityEngine;
using SimpleJSON;
using WWWKit;

public class PMCharaControl : MonoBehaviour {

	//--- method ---
	// 初期化処理
	private void Start () {
		int deckNo = UserData.trnUserBasic.activeDeckNo;
		
		// デッキの一番目の要素取得
		string[] charaIds = UserData.trnUserDeck[deckNo].characterIdList.Split(',');
		// The deck's list must start with a numeric user character key. An empty list splits into
		// one empty string, and int.Parse throws on it.
		int getChara = int.Parse(charaIds[0]);
		
		// キャラ取得
		int mstCharaId = UserData.trnUserCharacter[getChara].mstId;
		
		// キャラ画像設定
		UI2DSprite charaSprite = gameObject.GetComponent<UI2DSprite>();
		charaSprite.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF,mstCharaId,true);
		
		// BGM再生
		SoundSwitchManager.playBGM ("bgm02",this,true);

		// メニュー戻るボタンを表示させる
		GameObject menuButton = GameObject.Find("MenuButton");
		iTween.MoveTo(menuButton, iTween.Hash("x", 0, "time", 1.0f, "islocal", true)); // 左へ戻る
	}
}
