/*
 * Returns from the good-ground buttons to the filter popup's tab row. On a full tap it shows the
 * Buttons object of FilterPopUp, re-tints its Ground tab from filterStateGround and hides its own
 * parent. Start looks FilterPopUp up by name, so the popup must already exist and be active by
 * then.
 */
using UnityEngine;
public class FilterGroundBackBtn : MonoBehaviour {
	private bool _isDragOut;

	private GameObject _basePopup;
	private GameObject _baseButton;
	private int _onPressCounter = 0;//押下時処理のカウンタ

	private void Start () {
		_isDragOut = false;
		
		//親のフィルターを取得
		_basePopup =  GameObject.Find("FilterPopUp").transform.FindChild("Buttons").gameObject;
		_baseButton = _basePopup.transform.FindChild("Ground").gameObject;
	}
	
	private void Update () {
		if(0 < _onPressCounter){
			_onPressCounter--;
		}
	}
		
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter){
			return ;
		}
		
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;

		} else if(!_isDragOut){
			_isDragOut = true;
			
			//ポップアップ表示
			SoundSwitchManager.playSE( SoundManager.SE.DONE );
			_basePopup.SetActive(true);
			
			//Buttonの値を復元
			if( ( PartySceneManager.filterStateGround | (int.MaxValue & (~((1 << 14) - 1)))) == int.MaxValue){
				setBtnColor(Color.white);
			}else{
				setBtnColor(Color.gray);
			}
			
			//BackBtournを削除
			transform.parent.gameObject.SetActive(false);
		}
	}	
	
	private void OnDragOut() {
		_isDragOut = true;
	}
	
	private void setBtnColor(Color color){
		//良好な地形ボタン
		_baseButton.GetComponent<UI2DSprite>().color = color;
		UI2DSprite[] switchButtonSprites =  _baseButton.GetComponentsInChildren<UI2DSprite>();
		foreach(UI2DSprite sprite in switchButtonSprites) {
			sprite.color = color;
		}
		
		//ボタンの通常時と押下時のカラー変更
		UIButton[] btns =  _baseButton.GetComponents<UIButton>();
		foreach(UIButton btn in btns) {
			btn.hover = color;
			btn.defaultColor = color;
		}
	}	
}
