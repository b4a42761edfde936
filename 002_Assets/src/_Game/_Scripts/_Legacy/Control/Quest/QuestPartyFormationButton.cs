/*
 * Opens party organization for the card it sits on. On release it sets
 * AreaMapPopupControl.onFomation, passes the parent card's deck number to PartySceneManager with
 * the scroll reset, and copies the current quest selection into UserData. It then records the
 * current scene as preScene and loads PartyOrganizaationScene.
 */
using UnityEngine;

public class QuestPartyFormationButton : MonoBehaviour {

	private bool _onMouse;
	private UI2DSprite _sprite;
	private float _contrast;
	
	private int _onPressCounter;
	
	void Start () {
		_onMouse = false;
		_contrast = 1;
		_sprite  = gameObject.GetComponent<UI2DSprite>();
	}
	
	/** 画像のコントラストを落とす */
	void Update () {
		// Brightness steps 0.05 per frame within 0.5 to 1.
		if (_onMouse) {
			_contrast = System.Math.Max(_contrast - 0.05f, 0.5f);
		}else {
			_contrast = System.Math.Min(_contrast + 0.05f, 1f);
		}
		
		_sprite.color = new Color(	_contrast, _contrast, _contrast, 1);
		
		// 送り解除カウンタ
		if (_onPressCounter > 0) {
			_onPressCounter--;
		}
		
	}
	
	/** 送り動作処理 */
	private void OnPress (bool isDown) {
		// 送り解除中は処理しない
		if (_onPressCounter > 0) {
			return;
		}
		// Press down and release both reset the lockout.
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_onMouse = true;
		}else if (_onMouse) {
			_onMouse = false;
			_sprite.color = new Color(1, 1, 1, 1);
			_contrast = 1;
			AreaMapPopupControl.onFomation = true;
			
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			// The parent QuestPartyScrolButton holds the deck number set by its init.
			int selectDeckNo = transform.parent.GetComponent<QuestPartyScrolButton>()._partyId;
			PartySceneManager.DeckNo = selectDeckNo;
			PartySceneManager._scrollPosX = 0;
			
			UserData.mapId = QuestSelectControl.selectMapId;
			UserData.areaId = QuestSelectControl.selectAreaId;
			UserData.questId = AreaMapPopupControl.selectQuestId;
			UserData.questCharaId = AreaMapPopupControl.selectCharaId;
			
			PartyData.Scene = "Organization";
			PartyData.preScene = Application.loadedLevelName;
			SceneTransitionManager.LoadLevel("PartyOrganizaationScene", true, true, true);
		}
	}
	
	/// <summary>
	/// A click also clears the held state.
	/// </summary>
	private void OnClick() {
		_onMouse = false;
	}
	
	private void OnDragOut() {
		_onMouse = false;
	}
}
