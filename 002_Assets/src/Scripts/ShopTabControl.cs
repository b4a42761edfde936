/*
 * Handles a tap on a shop tab. On release it hides its own object and reads the tab number from
 * its parent's name, which also masks the other tabs. It then either opens the costume equip scene
 * or passes the tab to ShopControl. Press, release and drag-out share one flag and one frame
 * countdown.
 */
using UnityEngine;

public class ShopTabControl : MonoBehaviour
{
	private bool _isDragOut;
	private int _onPressCounter;

	/// <summary>
	/// Defines the TAB_MAX 
	/// </summary>
	private const int TAB_MAX = 5;

	private void Start()
	{
		this._isDragOut = false;
	}

	private void Update()
	{
		if (0 < this._onPressCounter)
		{
			this._onPressCounter--;
		}
	}

	private void OnPress(bool isDown)
	{
		if (0 < this._onPressCounter)
		{
			return;
		}

		// Press and release both restart this countdown, which Update lowers once per frame, so
		// events within GameSettings.TAP_COUNT frames of the last accepted one are dropped.
		this._onPressCounter = GameSettings.TAP_COUNT;

		if (isDown)
		{
			this._isDragOut = false;
		}
		else
		{
			if (this._isDragOut)
			{
				return;
			}

			this._isDragOut = true;
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			base.gameObject.SetActive(false);
			// A parent named "tab_4" gives 4 (Costume), while any name outside tab_1 to tab_5
			// gives -1 and masks nothing.
			int index = this.checkTabIndex(base.gameObject.transform.parent.name);
			if (index == (int)ShopData.TabState.Costume)
			{
				PartyData.SelectEquip = EquipButton.equipType.Costume;
				// Reads deck entry 1 and takes the first comma-separated id in its list as the
				// selected character.
				string[] userDeck = UserData.trnUserDeck[1].characterIdList.Split(new char[] { ',' });
				int characterId = int.Parse(userDeck[0]);
				EquipControl.selectedCharacterId = characterId;
				SceneTransitionManager.LoadLevel("EquipCostumeScene", true, true, true);
			}
			else
			{
				if (index != -1)
				{
					GameObject.Find("ShopControl").GetComponent<ShopControl>().tabBridge((ShopData.TabState)index);
				}
			}
		}

	}

	private void OnDragOut()
	{
		this._isDragOut = true;
	}

	private int checkTabIndex(string tabName)
	{
		for (int index = 1; index <= 5; index++)
		{
			if (tabName == "tab_" + index)
			{
				this.showMask(index);
				return index;
			}
		}
		return -1;
	}

	private void showMask(int activeIndex)
	{
		for (int index = 1; index <= 5; index++)
		{
			if (activeIndex != index)
			{
				string tabName = "tab_" + index;
				//show the other tabs' mask object
				GameObject.Find("UITabList").transform.FindChild(tabName).FindChild("mask").gameObject.SetActive(true);
			}
		}
	}
}
