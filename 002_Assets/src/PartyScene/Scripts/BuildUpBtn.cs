/*
 * Opens the character buildup scene for this button's character, and only when PartyData.Scene is
 * BuildUp. A full tap asks PartySceneManager for this object's character id, stores it in
 * CharacterBuildupControl.SelectCharaId and loads CharacterBuildupScene.
 */
using UnityEngine;
public class BuildUpBtn : MonoBehaviour {
	private PartySceneManager _characterManager;
	private bool _isDragOut;
	private int _onPressCounter;//押下時処理のカウンタ

	
	private void Start () {
		_characterManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
	}
	
	private void Update () {
		if(0 < _onPressCounter){
			_onPressCounter--;
		}
	}

	private void OnPress(bool isDown) {
		//パーティ情報を取得できない環境ではフィルターを機能しない
		if ("BuildUp" != PartyData.Scene) {
			return ;
		}
		
		if(0 < _onPressCounter){
			return ;
		}
		
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;

		} else if (!_isDragOut) {
			_isDragOut = true;

			//サウンドを再生
			SoundSwitchManager.playSE( SoundManager.SE.DONE );

			//キャラの強化ステータスを取得
			string strCharaId = _characterManager.getCharacterId(gameObject);
			// The id string must parse as an integer, or int.Parse throws before the scene load.
			CharacterBuildupControl.SelectCharaId = int.Parse(strCharaId);
			
			//強化画面へ移動
	        SceneTransitionManager.LoadLevel("CharacterBuildupScene", true, true, true);
		}
	}	
	
	private void OnDragOut() {
		//パーティ情報を取得できない環境ではフィルターを機能しない
		if ("BuildUp" != PartyData.Scene) {
			return ;
		}
		
		_isDragOut = true;
	}
}
