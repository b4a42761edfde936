/*
 * Scout tab buttons switch the scout manager to the status for the pressed tab, then update every
 * tab's mask. A tab acts only on a press followed by a release that does not leave the button
 * first. The tab is identified by its object name. Afterwards every tab except the chosen one
 * shows its "Mask" child. Update counts down a frame counter, and OnPress drops any event that
 * arrives while the counter is positive.
 */
using UnityEngine;

public class ScoutTabControl : MonoBehaviour
{
	/// <summary>
	/// Highest N visited when toggling tab_N masks; checkTabIndex maps only tab_1 to tab_5.
	/// </summary>
	private const int TAB_MAX = 6;

	private bool _onMouse;
	/// <summary>
	/// Frames left in which OnPress ignores events; each accepted event resets it to
	/// GameSettings.TAP_COUNT.
	/// </summary>
	private int _onPressCounter = 0;

	private void Start ()
	{
		this._onMouse = false;
	}

	private void OnDragOut ()
	{
		this._onMouse = false;
	}

	void Update ()
	{
		if (0 < this._onPressCounter) {
			this._onPressCounter--;
		}
	}

	private void OnPress (bool isDown)
	{
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;
		if (isDown) {
			this._onMouse = true;
		} else {
			if (this._onMouse) {
				this._onMouse = false;
				// An unknown name gives -1, which matches no case, so no status changes and every
				// found tab gets its mask shown.
				int tabIndex = this.checkTabIndex (this.transform.name);
				switch (tabIndex) {
				case 1:
					GameObject.Find ("ScoutManager").GetComponent<ScoutSceneManager> ().changeSceneStatus (ScoutSceneManager.ScoutSceneStatus.KIRAKIRA);
					break;

				case 2:
					GameObject.Find ("ScoutManager").GetComponent<ScoutSceneManager> ().changeSceneStatus (ScoutSceneManager.ScoutSceneStatus.GOLD_SP);
					break;

				case 3:
					GameObject.Find ("ScoutManager").GetComponent<ScoutSceneManager> ().changeSceneStatus (ScoutSceneManager.ScoutSceneStatus.GOLD);
					break;

				case 4:
					GameObject.Find ("ScoutManager").GetComponent<ScoutSceneManager> ().changeSceneStatus (ScoutSceneManager.ScoutSceneStatus.EVENT);
					break;

				case 5:
					GameObject.Find ("ScoutManager").GetComponent<ScoutSceneManager> ().changeSceneStatus (ScoutSceneManager.ScoutSceneStatus.TICKET);
					break;
				}
				// Example: releasing on tab_3 hides Mask on tab_3 and shows it on tabs 1, 2, 4, 5
				// and 6; tabs that are not found are skipped.
				for (int i = 1; i <= TAB_MAX; i++) {
					GameObject tabObj = GameObject.Find ("UI Root/Tabs/tab_" + i);
					if (null == tabObj) {
						continue;
					}
					if (tabIndex == i) {
						tabObj.transform.FindChild ("Mask").gameObject.SetActive (false);
					} else {
						tabObj.transform.FindChild ("Mask").gameObject.SetActive (true);
					}
				}
			}
		}
	}

	private int checkTabIndex (string tabName)
	{
		if (tabName == "tab_1") {
			return 1;
		} else if (tabName == "tab_2") {
			return 2;
		} else if (tabName == "tab_3") {
			return 3;
		} else if (tabName == "tab_4") {
			return 4;
		} else if (tabName == "tab_5") {
			return 5;
		}
		return -1;
	}
}
