/*
 * A tab button for the equipment list. On a release that was not dragged out, it plays the confirm
 * sound, hides itself, turns on the "mask" child of the other tabs under UITabList, and calls
 * EquipListControl.Init with the index read from its parent's name. Presses are debounced with a
 * per-frame counter, the same way as the other buttons here.
 */
using UnityEngine;

public class EquipListTabControl : MonoBehaviour
{
    private const int TAB_MAX = 7;

	private bool _isDragOut = false;
	private int _onPressCounter = 0;

	void Start ()
	{
		_isDragOut = false;
	}

	void Update ()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	void OnPress (bool isDown)
	{
        if (0 < _onPressCounter)
        {
            return;
        }
        // Any press or release that arrives while the counter is above zero is dropped. Each
        // accepted event, down or up, restarts the counter at GameSettings.TAP_COUNT frames.
        _onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) {
				return;
			}
			_isDragOut = true;
            SoundSwitchManager.playSE(SoundManager.SE.DONE);

			gameObject.SetActive(false);


			// The parent's name picks the tab. "tab_2" gives 2. A name outside tab_1..tab_7 gives
			// -1, and that value is still cast and passed to Init.
			int state = checkTabIndex(gameObject.transform.parent.name);
			GameObject.Find("EquipListControl").GetComponent<EquipListControl>().Init((EquipListControl.TabState)state);
		}
	}

	void OnDragOut ()
	{
		_isDragOut = true;
	}

    /// <summary>
    /// This returns the first i in 1..TAB_MAX whose "tab_" + i equals the name. It also masks every
    /// other tab as a side effect, so masking happens only when a match is found.
    /// </summary>
    private int checkTabIndex(string tabName)
    {
        for (int i = 1; i <= TAB_MAX; i++)
        {
            if (tabName == ("tab_" + i))
            {
                showMask(i);
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Only existing tabs other than activeIndex get their mask switched on. For example,
    /// activeIndex 3 masks tab_1, tab_2 and tab_4..tab_7. This method never hides the active tab's
    /// own mask.
    /// </summary>
    private void showMask(int activeIndex)
    {
        for (int i = 1; i <= TAB_MAX; i++)
        {
            if (activeIndex != i)
            {
                string tabName = "tab_" + i;
                if (GameObject.Find("UITabList").transform.FindChild(tabName))
                {
                    GameObject
                        .Find("UITabList")
                        .transform.FindChild(tabName).FindChild("mask").gameObject.SetActive(true);
                }
            }
        }
    }
}
