/*
 * Touch handler placed on several targets, told apart by GameObject name. init picks each target's
 * balloon text: the nocturnal label, the accessory's field, or the character's good or bad field.
 * A press shows the shared CharacterStatusBalloon, and a release or drag-out starts its hide
 * timer. Start must have found the balloon and init must have run before a press shows the right
 * text.
 */
using UnityEngine;

public class CharacterStatusCallBalloon : MonoBehaviour {
	private const int ACCESSORY_EFFECT_FIELD = 101;
	private const int UNKNOWN_FIELD_ID = 6;

	private bool _onMouse;
	private CharacterStatusBalloon _balloon;
	private string _text;

	public void Start () {
		_balloon = GameObject.Find("UI Root/Balloon").GetComponent<CharacterStatusBalloon>();
	}

	public void init () {
		// 変数を初期化
		_onMouse = false;

		// A name matching no branch leaves _text unchanged.
		if (gameObject.name == "Nocturnal") {
			_text = "夜行性";
		} else if (gameObject.name == "Affinity1") {
			// 属性を反映するアクセサリーがつけてある場合は
			// アクセサリーの属性変更を優先
			TrnUserCharacter tUserChara = UserData.trnUserCharacter[CharacterStatusControl.SelectCharaId];
			int tUserAccId = tUserChara.equipAccessoryId;
			int mstAccId = 0;
			int field = UNKNOWN_FIELD_ID;
			if ( tUserAccId != 0) {
				mstAccId = UserData.trnUserAccessory[tUserAccId].mstId;
			}
			if (( 0 < mstAccId) &&
			    (MasterData.mstAccessory[mstAccId].EffectType == ACCESSORY_EFFECT_FIELD)) {
				field = MasterData.mstAccessory[mstAccId].EffectValue;
			}
			_text = GameSettings.getFieldName(field);
		} else if (gameObject.name == "Affinity2") {
			int field = UNKNOWN_FIELD_ID;
			int mstCharacterId = 0;
			// From the dictionary there is no owned character, so the master id comes from
			// DictionaryDetailControl instead.
			if (CharacterStatusBackButton.beforeScene == "DictionaryScene") {
				mstCharacterId = DictionaryDetailControl.SelectMstId;
			} else {
				mstCharacterId = UserData.trnUserCharacter[CharacterStatusControl.SelectCharaId].mstId;
			}
			// A negative GoodField keeps UNKNOWN_FIELD_ID.
			if ( 0 <= MasterData.mstCharacter[mstCharacterId].GoodField) {
				field = MasterData.mstCharacter[mstCharacterId].GoodField;
			}
			_text = GameSettings.getFieldName(field);
		} else if (gameObject.name == "Affinity3") {
			int field = UNKNOWN_FIELD_ID;
			int mstCharacterId = 0;
			if (CharacterStatusBackButton.beforeScene == "DictionaryScene") {
				mstCharacterId = DictionaryDetailControl.SelectMstId;
			} else {
				mstCharacterId = UserData.trnUserCharacter[CharacterStatusControl.SelectCharaId].mstId;
			}
			// Same as Affinity2 but reads BadField.
			if ( 0 <= MasterData.mstCharacter[mstCharacterId].BadField) {
				field = MasterData.mstCharacter[mstCharacterId].BadField;
			}
			_text = GameSettings.getFieldName(field);
		}
	}

	private void OnPress (bool isDown) {
		if (0 < CharacterStatusSlideControl._onPressCounter) {
			return;
		}
		CharacterStatusSlideControl._onPressCounter = GameSettings.TAP_COUNT;
		
		// ダウンした瞬間
		if (isDown) {

			// フラグ設定
			_onMouse = true;

			// The radar chart uses the upper balloon, which takes no text.
			if (gameObject.name == "RadarChart") {
				_balloon.onUpBalloon(gameObject.name, transform.localPosition);
			} else {
				onBalloon();
			}

			// ダウンしてキャンセルしていた場合
		} else if (_onMouse) {
			// フラグを下す
			_onMouse = false;
			
			offBalloon ();
		}
	}

	private void OnDragOut () {
		// ボタンを押すモーションのフラグを下す
		_onMouse = false;
		
		// Drag-out always asks to hide; the balloon ignores it unless this target owns it.
		offBalloon ();
	}

	private void onBalloon() {
		_balloon.onBalloon(gameObject.name, _text, transform.localPosition);
	}

	private void offBalloon() {
		_balloon.offBalloon(gameObject.name);
	}
}
