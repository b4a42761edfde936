/*
 * A tab button whose parent's name, "Equip" or "Sale", picks the tab. A release that did not drag
 * out hides this button, calls the catalog's tabBridge with that tab, and shows the other tab's
 * Mask. Presses are throttled by a TAP_COUNT frame counter that Update counts down.
 */
using UnityEngine;

public class AccessoryTabControl : MonoBehaviour {
    private bool _isDragOut = false;
    private int _onPressCounter = 0;

    private void Start()
    {
        _isDragOut = false;
    }

    void Update()
    {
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
        if (isDown == true)
        {
            _isDragOut = false;
        }
        else
        {
            if (true == _isDragOut)
            {
                return;
            }

            // Hiding this object also stops it from getting further touches until another tab
            // press shows it again.
            gameObject.SetActive(false);
           
            string tabName = transform.parent.gameObject.name;
            if(tabName == "Equip"){
                GameObject.Find("AccessoryCatalogControl").GetComponent<AccessoryCatalogControl>().tabBridge("Equip");
                GameObject.Find("Tab").transform.FindChild("Sale/Mask").gameObject.SetActive(true);
            }
            else if(tabName =="Sale"){
                GameObject.Find("AccessoryCatalogControl").GetComponent<AccessoryCatalogControl>().tabBridge("Sale");
                GameObject.Find("Tab").transform.FindChild("Equip/Mask").gameObject.SetActive(true);
            }
        }
    }

    private void OnDragOut()
    {
        _isDragOut = true;
    }
}
