/*
 * One card in the quest party list. init fills up to five slots with each member's icon and
 * attribute- and rarity-based circle sprites, hides empty slots, and shows the summed attack and
 * HP and the party name. Presses set the shared static isPress.
 */
using UnityEngine;
using static ConnectData;

public class QuestPartyScrolButton : MonoBehaviour {

	private int _onPressCounter;
	
	/// <summary>
	/// Shared by every card: true after an accepted press down, false after an accepted release.
	/// </summary>
	public static bool isPress = false;
	
	/// <summary>
	/// Deck number passed to init; QuestPartyFormationButton reads it.
	/// </summary>
	public int _partyId {
		get;
		private set;
	}
	
	/* 初期化 */
	public void init(int partyId) {
		_partyId = partyId;
		
		//渡すパラメーターと配列番号
		string[] deckCharaIds = UserData.trnUserDeck[_partyId].characterIdList.Split(',');
		int i = 0;
		int attackSum = 0;
		int hpSum = 0;
		for (; i < deckCharaIds.Length; i++) {
			if (string.Empty == deckCharaIds[i]) {
				gameObject.transform.FindChild("Party/Character" + (i+1).ToString() + "/Character").gameObject.SetActive(false);
			}else {
				int trnCharaId = int.Parse(deckCharaIds[i]);
				int mstCharaId = UserData.trnUserCharacter[trnCharaId].mstId;
				GameObject party = gameObject.transform.FindChild("Party/Character" + (i+1).ToString() + "/Character").gameObject;

				party.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, mstCharaId, true);
				
				UI2DSprite subSprite = party.transform.FindChild("Base").GetComponent<UI2DSprite>();
				UI2DSprite frameSprite = party.transform.FindChild("Frame").GetComponent<UI2DSprite>();
				UI2DSprite rareSprite = party.transform.FindChild("Rare").GetComponent<UI2DSprite>();
				
				int attribute = MasterData.mstCharacter[mstCharaId].Attribute;
				int rarity = MasterData.mstCharacter[mstCharaId].Rarity;
				int limitBreakFlag = MasterData.mstCharacter[mstCharaId].EventLimitBreakFlag;
				
				subSprite.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attribute, rarity, true);
				frameSprite.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attribute, rarity, true);
				// The rarity badge is keyed by EventLimitBreakFlag and rarity.
				rareSprite.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, limitBreakFlag, rarity, true);

				attackSum += UserData.trnUserCharacter[trnCharaId].attack;
				hpSum += UserData.trnUserCharacter[trnCharaId].hp;
			}
		}
		
		//空っぽを表示
		for (; i < 5; i++) {
			gameObject.transform.FindChild("Party/Character" + (i+1).ToString() + "/Character").gameObject.SetActive(false);
		}
		
		gameObject.transform.FindChild("Status/ATK").GetComponent<UILabel>().text = attackSum.ToString();
		gameObject.transform.FindChild("Status/HP").GetComponent<UILabel>().text = hpSum.ToString();
		// The label reads パーティ followed by the deck number.
		gameObject.transform.FindChild("Name/Label").GetComponent<UILabel>().text = string.Format("パーティ{0:0}", _partyId);
	}
	
	private void Update() {
		// 送り解除カウンタ
		if (_onPressCounter > 0) {
			_onPressCounter--;
		}
	}
	
	private void OnPress (bool isDown) {
		// 送り解除中は処理しない
		if (_onPressCounter > 0) {
			return;
		}
		// Press down and release both reset the lockout, so a release within TAP_COUNT frames
		// leaves isPress true.
		_onPressCounter = GameSettings.TAP_COUNT;
		if (isDown) {
			isPress = true;
		}else {
			isPress = false;
		}
	}
}
