/*
 * Handles a tap on a candidate panel while PartyData.Scene is "Change": it puts this panel's
 * character into the current deck slot, or empties the slot when the panel is named "RemovePanel",
 * and then rebuilds the organization view. A drag-out between press and release cancels the
 * action, and _onPressCounter ignores presses for GameSettings.TAP_COUNT frames after each
 * accepted one.
 */
using UnityEngine;

public class CharacterChangeBtn : MonoBehaviour {
    private bool _isDragOut;
    private PartySceneManager _characterManager;
    private int _onPressCounter;
    void Start () {
        _isDragOut = false;
        _characterManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
    }
	
    void Update() {
        if (0 < _onPressCounter) {
            _onPressCounter--;
        }
    }

	void OnPress(bool isDown)
	{
		if (PartyData.Scene != "Change") {
			return;
		}

        if (0 < _onPressCounter) {
            return;
        }

        // The counter is also set by the press-down, so a release that arrives within TAP_COUNT
        // frames of it is dropped as well.
        _onPressCounter = GameSettings.TAP_COUNT;

		if (isDown)
		{
			_isDragOut = false;

			Debug.Log("changePanelIsDown");
		}
		else if (!isDown && !_isDragOut)
		{
			_isDragOut = true;
			
			SoundSwitchManager.playSE(SoundManager.SE.DONE);


            Debug.Log("PanelName:" + this.gameObject.name);
            // PartySceneManager.DeckNo picks the slot; an empty id clears it.
            if (this.gameObject.name == "RemovePanel")
			{
                _characterManager.changePartyCharacter(PartySceneManager.DeckNo, string.Empty);
			}
			else
			{
				string id = _characterManager.getCharacterId(this.gameObject);

                _characterManager.changePartyCharacter(PartySceneManager.DeckNo, id.ToString());
			}

            _characterManager.initOrganization();
		}
	}
	
	void OnDragOut() {
		if (PartyData.Scene != "Change") {
			return;
		}

        _isDragOut = true;
	}
}
