using UnityEngine;

/// <summary>
/// Debug button that steps GameSettings.CONNECT_TYPE through TypeList in order, wrapping at the
/// end, and shows the chosen type in its Pass label. Switching works only on TitleScene; elsewhere
/// a release just plays the close sound and opens a notice dialog.
/// </summary>
public class DebugMainConnectPass : MonoBehaviour
{
	static readonly GameSettings.ConnectType[] TypeList = new GameSettings.ConnectType[] {
		GameSettings.ConnectType.Beta,
		GameSettings.ConnectType.Beta1,
		GameSettings.ConnectType.Beta2,
		GameSettings.ConnectType.PreDebug,
		GameSettings.ConnectType.DataTest,
		GameSettings.ConnectType.Staging,
		GameSettings.ConnectType.Release,
	};
	private bool _onMouse;
	private UILabel _label;
	private int _onPressCounter;
	/// <summary>
	/// Index of the current CONNECT_TYPE in TypeList, or -1 when the type is not listed; in that
	/// case the first press gives (−1+1)%7 = 0, which is Beta.
	/// </summary>
	private int _target = -1;
	
	private void Awake()
	{
		if (!GameSettings.DEBUG_BUILD)
		{
			return;
		}
		_label = this.transform.FindChild("Pass").gameObject.GetComponent<UILabel>();
		_label.text = GameSettings.CONNECT_TYPE + "環境接続";
		for (int i = 0; i < TypeList.Length; i++) {
			if (TypeList[i] == GameSettings.CONNECT_TYPE) {
				_target = i;
				break;
			}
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
			if (Application.loadedLevelName != "TitleScene") {
				SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
				CommonDialog.OpenFromText("この機能はタイトル画面でのみ使用可能です" , "OK", null);
			}
			else {
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				// For example, from Release at index 6, (6+1)%7 = 0 wraps back to Beta.
				_target = (_target + 1) % TypeList.Length;
				GameSettings.CONNECT_TYPE = TypeList[_target];
				_label.text = GameSettings.CONNECT_TYPE + "環境接続";
	        }
        }
    }

	private void OnDragOut() {
		_onMouse = false;
	}
}
