/*
 * While PartyData.Scene is "LimitBreak", a tap on this panel either shows the text set through
 * setDialogText, when one is set, or stores the panel's character id in
 * LimitBreakControl.SelectCharaId and loads CharacterLimitBreakScene. It uses the same frame-count
 * debounce and drag-out cancel as the other panels.
 */
using UnityEngine;

public class LimitBreakPanel : MonoBehaviour {
    private PartySceneManager _characterManager;
	private bool _isDragOut;
    private int _onPressCounter;

    private string _dialogText = string.Empty;

    // Use this for initialization
    void Start () {
		_characterManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
    }

    public void setDialogText(string text) {
        _dialogText = text;
    }

    void Update() {
        if (0 < _onPressCounter) {
            _onPressCounter--;
        }
    }

	void OnPress(bool isDown)
	{
		if (PartyData.Scene != "LimitBreak") {
			return;
		}

        if (0 < _onPressCounter) {
            return;
        }

        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
		{
			_isDragOut = false;
		}
		else if (!_isDragOut)
		{
			_isDragOut = true;
			
			SoundSwitchManager.playSE(SoundManager.SE.DONE);

            if (string.Empty != _dialogText) {
                CommonDialog.OpenFromText(_dialogText, "OK", null);
                return ;
            }

			string id = _characterManager.getCharacterId(this.gameObject);

			// int.Parse throws unless the id is a decimal integer string.
			LimitBreakControl.SelectCharaId = int.Parse(id);
			SceneTransitionManager.LoadLevel("CharacterLimitBreakScene", true ,true ,true);
		}
	}

	void OnDragOut() {
		if (PartyData.Scene != "LimitBreak") {
			return;
		}

        _isDragOut = true;
	}
}
