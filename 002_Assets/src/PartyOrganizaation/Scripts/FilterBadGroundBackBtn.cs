/*
 * Back button of a sub-panel of the filter popup. On an accepted release it shows the popup's
 * Buttons container again and tints the BadGround button white or gray according to
 * PartySceneManager.filterStateGround. It then hides its own parent panel. Start looks up
 * FilterPopUp/Buttons/BadGround, so the popup must exist when this component starts.
 */
using UnityEngine;

public class FilterBadGroundBackBtn : MonoBehaviour {

    private bool _isDragOut;
        
    private GameObject _basePopup;
    private GameObject _baseButton;

    private int _onPressCounter;

	void Start () 
    {
        _isDragOut = false;

        _basePopup = GameObject.Find("FilterPopUp").transform.FindChild("Buttons").gameObject;

        _baseButton = _basePopup.transform.FindChild("BadGround").gameObject;
	}


    void Update()
    {
        // 多連続対策
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }


    void OnPress(bool isDown)
    {
        // 多連続対策
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;
        
        if (isDown)
        {
            _isDragOut = false;
        }

        else
        {
            if (!_isDragOut)
            {
                _isDragOut = true;
                SoundSwitchManager.playSE(SoundManager.SE.DONE);

                _basePopup.SetActive(true);

                // White when filterStateGround ORed with the constant equals int.MaxValue, gray
                // otherwise. The state is only read here, never changed.
                if((PartySceneManager.filterStateGround | 1879064575) == int.MaxValue)
                {
                    setBtnColor(Color.white);
                }
                else
                {
                    setBtnColor(Color.gray);
                }

                // Hidden last, after the base buttons are visible and tinted.
                transform.parent.gameObject.SetActive(false);
            }
        }
    }


    void OnDragOut()
    {
        _isDragOut = true;
    }

    /// <summary>
    /// Applies one color to the button's sprite, its child sprites, and the hover and default
    /// colors of its UIButtons, so the tint stays the same when hovered.
    /// </summary>
    private void setBtnColor(Color color)
    {
        _baseButton.GetComponent<UI2DSprite>().color = color;
        UI2DSprite[] sprites = _baseButton.GetComponentsInChildren<UI2DSprite>();
        foreach(UI2DSprite s in sprites)
        {
            s.color = color;
        }
        UIButton[] buttons = _baseButton.GetComponents<UIButton>();
        foreach(UIButton b in buttons)
        {
            b.hover = color;
            b.defaultColor = color;
        }
    }
}
