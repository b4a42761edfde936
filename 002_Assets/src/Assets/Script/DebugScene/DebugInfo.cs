using UnityEngine;

/// <summary>
/// Debug toggle that cycles GameSettings.InfoDrawType through the indices of LABEL_TEXT on each
/// release and shows the matching name in its Param child label.
/// </summary>
public class DebugInfo : MonoBehaviour
{
	static readonly string[] LABEL_TEXT = new string[] {"NEW", "OLD"};

	private bool _onMouse;
	private Transform _onButton;
	private UILabel _label;
	private int _onPressCounter;
	
	private void Awake()
	{
		if (!GameSettings.DEBUG_BUILD)
		{
			return;
		}
		_onMouse = false;
		_onButton = this.transform;
		_label = this.transform.FindChild("Param").gameObject.GetComponent<UILabel>();
	}

	// Update is called once per frame
	void Update () {
		if (0 < _onPressCounter)
		{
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
			// With two labels the value alternates between 0 and 1: for example, 1 becomes (1+1)%2
			// = 0, which is shown as NEW.
			GameSettings.InfoDrawType = (GameSettings.InfoDrawType + 1) % LABEL_TEXT.Length;
			_label.text = LABEL_TEXT[GameSettings.InfoDrawType];
		}
	}

	private void OnDragOut() {
		_onMouse = false;
	}
}
