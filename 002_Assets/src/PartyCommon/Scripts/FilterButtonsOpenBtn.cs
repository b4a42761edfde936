/*
 * On a full tap, plays a sound, shows the assigned _buttons object and hides this button's parent;
 * Start disables the button when _buttons was never assigned in the Inspector.
 */
using UnityEngine;
public class FilterButtonsOpenBtn : MonoBehaviour {
	private bool _isDragOut;
	[SerializeField]
	private GameObject _buttons;
	private int _onPressCounter;//押下時処理のカウンタ
	
	
	private void Start () {
		_isDragOut = false;
		//ボタン設定必須チェック
		if(null == _buttons){
			gameObject.SetActive(false);
		}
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
		
		// Press-down arms the tap, and the release acts only if no drag-out happened in between.
		if (isDown) {
			_isDragOut = false;

		} else if(!_isDragOut){
			_isDragOut = true;
			
			//OnClickの最終位置にドラッグできる間隔があるため、押下されたと明確にわかる音声を再生する。
			SoundSwitchManager.playSE( SoundManager.SE.DONE );
			_buttons.SetActive(true);
			transform.parent.gameObject.SetActive(false);
		}
	}	
	
	private void OnDragOut() {
		_isDragOut = true;
	}
}
