/*
 * Button that opens the party organization scene in its Organization mode. On an accepted release
 * it selects the player's active deck, resets the scroll to 0, plays the confirm sound, stores
 * Organization and the current scene name in PartyData, and loads PartyOrganizaationScene.
 */
using UnityEngine;
using WWWKit;
using SimpleJSON;

public class OrganizationButton : MonoBehaviour {
	//--- field ---
	private bool _isDragOut;
	private int _onPressCounter;
	
	//--- method ---
	// 初期化処理
	private void Start() {
		_isDragOut = false;
		
		Sprite btnbasa = Resources.Load<Sprite>("PartyMenuScene/MenuButton/party_menu_button_basa_min");
		
		gameObject.GetComponent<UI2DSprite>().sprite2D = btnbasa;
	}
	
	// 更新処理
	private void Update() {
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	
	// タップ処理
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) {
				return;
			}
			_isDragOut = true;
			
			// Starts on the player's active deck, where the Farewell, LimitBreak and BuildUp
			// buttons use slot 1.
			PartySceneManager.DeckNo = UserData.trnUserBasic.activeDeckNo;
			// スクロール位置を0にする
			PartySceneManager._scrollPosX = 0;
			
			// SE再生
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			
			PartyData.Scene = "Organization";
			PartyData.preScene = Application.loadedLevelName;
			SceneTransitionManager.LoadLevel("PartyOrganizaationScene",true,true,true);
		}
	}
	
	// ドラッグアウト処理
	private void OnDragOut() {
		_isDragOut = true;
	}
}
