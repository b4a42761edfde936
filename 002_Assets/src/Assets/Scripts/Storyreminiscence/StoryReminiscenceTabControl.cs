using UnityEngine;
using SimpleJSON;

/// <summary>
/// Clickable cover over one tab in the story reminiscence tab list; the parent's name is the tab
/// number, "1" to "4". Start hides this cover on the active tab, and hides tab 3 when
/// GameSettings.UPDATES_FUNCTIAON2 is set. A clean release hides this cover, turns on the mask of
/// every other tab and passes the tab number to StoryReminiscenceControl.tabBridge.
/// </summary>
public class StoryReminiscenceTabControl : MonoBehaviour {
	private const int TAB_MAX = 4;

	private bool	_isDragOut;

	private GameObject _tab3;

	private int		_onPressCounter;

	void Start () {
		_isDragOut = false;

		_tab3 = GameObject.Find("UI Root/TabList/3");
		// Hiding tab 3 needs the object to exist at UI Root/TabList/3; if it is missing, the step
		// is skipped.
		if (_tab3 && GameSettings.UPDATES_FUNCTIAON2) {
			_tab3.SetActive(false);
		}

		// For example, when the active tab is 2, the cover whose parent is named "2" turns itself
		// off, so the current tab cannot be pressed again.
		if (StoryReminiscenceControl.activeTab.ToString()  == this.gameObject.transform.parent.name) {
			this.gameObject.SetActive(false);
		}
	}

	void Update () {
		if (0 < _onPressCounter) _onPressCounter--;
	}

	private void OnPress (bool isDown) {
		if (0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;
		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) return;

			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			this.gameObject.SetActive(false);

			// checkTabIndex also shows the other tabs' masks, so this one call updates the masks
			// and picks the index.
			int tabIndex = checkTabIndex(this.gameObject.transform.parent.name);
			GameObject.Find("StoryReminiscenceControl").GetComponent<StoryReminiscenceControl>().tabBridge(tabIndex);
		}
	}

	private void OnDragOut () {
		_isDragOut = true;
	}

	public int checkTabIndex(string tabName) {
		for (int i = 1; i <= TAB_MAX; i++) {
			if (tabName == i.ToString()) {
					showMask(i);
				return i;
			}
		}
		// A parent name outside "1" to "4" sets no masks and returns -1, and OnPress still passes
		// that to tabBridge.
		return -1;
	}

	private void showMask(int activeIndex) {
		for (int i = 1; i <= TAB_MAX; i++) {
			if (activeIndex != i) {
				string idx = i.ToString();
				// The existence check skips tab numbers missing from TabList; any tab that is
				// found must have a child named mask.
				if (GameObject.Find("TabList").transform.FindChild(idx)) {
					GameObject.Find("TabList").transform.FindChild(idx).FindChild("mask").gameObject.SetActive(true);
				}
			}
		}
	}
}
