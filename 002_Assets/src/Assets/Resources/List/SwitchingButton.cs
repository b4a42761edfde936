/*
 * Toggle button on the charging window. It flips ChargingWindowControl._drawPanel between the item
 * and kirakira views, swaps its own sprite to match and asks the window to redraw.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchingButton : MonoBehaviour {

    //ドラッグアウトフラグ管理変数
    private bool _isDragOut;
	private int _onPressCounter;

	private ChargingWindowControl _chargingWindowControl;

	//ボタンのスプライト管理用リスト
	private List<Sprite> _buttonImage;

	// Use this for initialization
	void Start () {
		// Starting true means a release with no press recorded on this button is ignored.
		_isDragOut = true;	//最初はtrue〜
		// The window control is taken from the grandparent object, so the button must sit two
		// levels below it.
		GameObject SHOPWINDOW = gameObject.transform.parent.parent.gameObject;
		_chargingWindowControl = SHOPWINDOW.GetComponent<ChargingWindowControl>();

		_buttonImage = new List<Sprite> ();
		//スプライト読み込み
		string pathHeader = "ShopScene/kirakira/";
		// Index 0 is the item sprite and index 1 the kirakira sprite. The lookup below casts
		// _drawPanel to int, so this order must follow the DRAW_TYPE values.
		_buttonImage.Add (Resources.Load<Sprite> (pathHeader + "shop_button_item"));
		_buttonImage.Add (Resources.Load<Sprite> (pathHeader + "shop_button_kira"));
	}
	
	void Update () {
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	void OnPress(bool isDown) {
		if (0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {			
			if (!_isDragOut) {
				//決定音
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
	            _isDragOut = true;
				//false=>true , true=>false
				if (_chargingWindowControl._drawPanel == ChargingWindowControl.DRAW_TYPE.TYPE_ITEM) {
					_chargingWindowControl._drawPanel = ChargingWindowControl.DRAW_TYPE.TYPE_KIRAKIRA;
				} else {
					_chargingWindowControl._drawPanel = ChargingWindowControl.DRAW_TYPE.TYPE_ITEM;
				}

				gameObject.GetComponent<UI2DSprite>().sprite2D = _buttonImage[(int)_chargingWindowControl._drawPanel];
				// switchView runs after _drawPanel is set, so it sees the new value.
				_chargingWindowControl.switchView();
			}
		}
	}

	void OnDragOut() {
    	_isDragOut = true;
	}
}
