/*
 * A single sort option inside the sort window, whose GameObject name is the sort number. A release
 * without a drag stores that number as the catalog's SortType, runs SortManager.AccessorySort with
 * it, and closes the window. Pressing shows the "on" images, and dragging or re-enabling shows the
 * "off" images. A TAP_COUNT frame counter throttles presses as in the other buttons.
 */
using UnityEngine;

public class AccessorySortPanelBtn : MonoBehaviour
{
    private SortManager _sortManager;
    private bool _isDrag; // dragしたかどうか
    private int _onPressCounter = 0;

    private void Start()
    {
        _sortManager = GameObject.Find("SortPanel").GetComponent<SortManager>();
    }

    private void Update()
    {
        if (0 < _onPressCounter)
        {
            _onPressCounter--;
        }
    }

    /// <summary>
    /// Runs each time the window opens, so a button left pressed earlier shows as off again.
    /// </summary>
    void OnEnable()
    {
        OnPressImage(false);
    }

    private void OnPress(bool isDown)
    {
        if (0 < _onPressCounter)
        {
            return;
        }
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown == true)
        {
            _isDrag = false;
            OnPressImage(true);
        }
        else
        {
            if (_isDrag == false)
            {
                // The object's name must parse as an int, or int.Parse throws before anything
                // changes.
                GameObject.Find("AccessoryCatalogControl").GetComponent<AccessoryCatalogControl>().SortType = int.Parse(gameObject.name.ToString());

                _sortManager.AccessorySort(int.Parse(gameObject.name.ToString()));

                // The grandparent is the window being closed.
                transform.parent.parent.gameObject.SetActive(false);
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
        _isDrag = true;
        OnPressImage(false);
    }

    /// <summary>
    /// Only children named Sprite1 to Sprite9 are swapped; other sprites keep their image. The
    /// button's own sprite always uses image 5.
    /// </summary>
    void OnPressImage(bool btnOn)
    {
        if (gameObject.transform.childCount != 0)
        {
            var childImages = gameObject.transform.GetComponentsInChildren<UI2DSprite>();
            for (var i = 0; i < childImages.Length; i++)
            {
                var spriteFileName = changeSpriteImage(childImages[i].name, btnOn);
                if(spriteFileName != string.Empty)
                {
                    childImages[i].sprite2D = Resources.Load<Sprite>("PartyCommon/Sort/" + spriteFileName);
                }
            }
            if (btnOn)
            {
                gameObject.transform.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("PartyCommon/Sort/party_popup_button_on_5");
            }
            else
            {
                gameObject.transform.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("PartyCommon/Sort/party_popup_button_off_5");
            }
        }
    }

    string changeSpriteImage(string name,bool btnOn)
    {
        // "Sprite3" with btnOn gives "party_popup_button_on_3"; a name that matches none gives the
        // empty string.
        for (var i = 1; i <= 9; i++)
        {
            if ("Sprite" + i.ToString() == name)
            {
                if(btnOn)
                {
                    return "party_popup_button_on_" + i.ToString();
                }
                else
                {
                    return "party_popup_button_off_" + i.ToString();
                }
            }
        }
        return string.Empty;
    }
}
