using UnityEngine;

/// <summary>
/// Debug switch that flips the static WWWKit.WWWClient.CONECT_CODE flag on each release and shows
/// ON or OFF in its Param label. Awake fills the label from the flag's current value.
/// </summary>
public class DebugMainEncode : MonoBehaviour
{
	private bool _onMouse;
	private UILabel _label;
	private int _onPressCounter;
	
	private void Awake()
	{
		if (!GameSettings.DEBUG_BUILD)
		{
			return;
		}
		_label = this.transform.FindChild("Param").gameObject.GetComponent<UILabel>();
		var nowBool = WWWKit.WWWClient.CONECT_CODE;
		if (nowBool) {
			_label.text = "ON";
		}
		else {
			_label.text = "OFF";
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (0 < _onPressCounter) {
			_onPressCounter--;
        }
    }
	
	private void OnPress(bool isDown)
	{
		if (0 < _onPressCounter)
		{
			return;
		}
		
		_onPressCounter = GameSettings.TAP_COUNT;
		if (isDown) {
			_onMouse = true;
		} else if (_onMouse && GameSettings.DEBUG_BUILD) {
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			// WWWClientObject reads this flag when a response succeeds, to decide whether to pass
			// the text through ConnectCode.decode.
			WWWKit.WWWClient.CONECT_CODE = !WWWKit.WWWClient.CONECT_CODE;
			if (WWWKit.WWWClient.CONECT_CODE) {
				_label.text = "ON";
			}
			else {
				_label.text = "OFF";
			}
		}
	}
	
	private void OnDragOut() {
		_onMouse = false;
	}
}
