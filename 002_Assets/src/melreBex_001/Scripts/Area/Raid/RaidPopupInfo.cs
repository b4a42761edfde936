/*
 * A tap (press and release without dragging out, ignored during the TAP_COUNT cooldown) plays the
 * confirm sound and asks the AreaMapPopupControl on "UI Root/Popup" to show the raid info popup.
 * Update counts the cooldown down once per frame.
 */
using UnityEngine;

public class RaidPopupInfo : MonoBehaviour {

	private bool _isDragOut;
	private int _onPressCounter;

	/// <summary>
	/// 初期化を行います
	/// </summary>	
	private void Awake()
	{
		
	}
	
	/// <summary>
	/// スタート
	/// </summary>	
	private void Start()
	{
		_isDragOut = false;
	}
	
	/// <summary>
	/// 更新
	/// </summary>	
	private void Update()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	
	// タッチイベント
	private void OnPress(bool isDown)
	{
		if (0 < _onPressCounter) {return;}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;
		} else {
			if (!_isDragOut)
			{
				//OK音
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				
				AreaMapPopupControl areaMapPopup = GameObject.Find("UI Root/Popup").GetComponent<AreaMapPopupControl>();
				areaMapPopup.showRaidInfoPopup();
			}
		}
	}
	
	private void OnDragOut()
	{
		_isDragOut = true;
	}

}
