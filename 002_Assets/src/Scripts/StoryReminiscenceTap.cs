/*
 * Handles a tap on a story entry. On release it reads the adv type, chapter and story numbers from
 * its hyphenated object name. It stores them with SceneStart, which is given
 * StoryReminiscenceScene as the scene to return to, and then loads StoryScene.
 */
using UnityEngine;
using System;

public class PlayAdv : MonoBehaviour
{
	private enum tabType
	{
		STORY = 1,
		CHARACTER,
		GROUP,
		EVENT
	}

	private bool _isDragOut;
	private int _onPressCounter;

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
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			// A name like "1-3-2" gives adv type 1, chapter 3 and story 2, and a name with fewer
			// than three parts throws.
			var objectName = base.gameObject.name.Split(new char[] { '-' });
			var storyNumber = Int32.Parse(objectName[2]);
			var chapterNumber = Int32.Parse(objectName[1]);
			var advType = (SceneStart.advType)(Int32.Parse(objectName[0]));
			SceneStart.setAdvData(storyNumber, chapterNumber, "StoryReminiscenceScene", advType);
			SceneTransitionManager.LoadLevel("StoryScene", true, true, true);
		}
	}

	private void OnDragOut()
	{
		this._isDragOut = true;
	}

}
