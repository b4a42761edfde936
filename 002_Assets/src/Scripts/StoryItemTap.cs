/*
 * Handles a tap on a chapter item. On release it parses its object name as a chapter id, resets
 * the list in StoryReminiscenceControl and then shows that chapter's detail.
 */
using UnityEngine;

public class ChapterTap : MonoBehaviour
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

		// Press and release both restart the countdown that Update lowers once per frame.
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

			var selectId = int.Parse(base.gameObject.name);

			var infoControl = GameObject.Find("StoryReminiscenceControl").GetComponent<StoryReminiscenceControl>();
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			infoControl.initListManager();
			infoControl.initDetailChapter(selectId);
		}
	}

	private void OnDragOut()
	{
		this._isDragOut = true;
	}

}
