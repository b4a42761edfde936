/*
 * Makes a dictionary list icon tappable and opens the status view for the character it stands for.
 * Start adds the collider, button and scale effect at runtime. A release that was not dragged out
 * stores the icon's name as SelectMstId and loads CharacterStatusScene.
 */
using UnityEngine;

public class DictionaryIcon : MonoBehaviour {

    private bool			_isDragOut;
	/// <summary>
	/// Frames left during which further OnPress events are ignored; it is counted down in Update.
	/// </summary>
	private int				_onPressCounter;

    // Use this for initialization
    void Start()
    {
        gameObject.AddComponent<BoxCollider>();
        gameObject.GetComponent<BoxCollider>().size
			= gameObject.GetComponent<UIWidget>().localSize;
        gameObject.AddComponent<UIButton>();
        gameObject.AddComponent<UIButtonScale>();
        gameObject.GetComponent<UIButtonScale>().hover = new Vector3(1f, 1f, 1f);
        gameObject.GetComponent<UIButtonScale>().pressed = new Vector3(1.1f, 1.1f, 1.1f);

        _isDragOut = false;
    }

	void Update() {
		if ( 0 < _onPressCounter ) {
			_onPressCounter--;
		}
	}

    void OnPress(bool isDown)
    {
		// The throttle applies to both press and release, so a release within TAP_COUNT frames of
		// the press is dropped.
		if ( 0 < _onPressCounter ) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
        if (isDown)
        {
            _isDragOut = false;
        }
        else if (!isDown && !_isDragOut)
        {
            _isDragOut = true;
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
            // The GameObject name must be the numeric master ID; int.Parse throws FormatException
            // otherwise.
            DictionaryDetailControl.SelectMstId = int.Parse(gameObject.name);
            CharacterStatusBackButton.beforeScene = Application.loadedLevelName;
            SceneTransitionManager.LoadLevel("CharacterStatusScene", true, true, true);
            Debug.Log("IconTouch!!" + this.name);
        }
    }

    void OnDragOut()
    {
        _isDragOut = true;
    }
}
