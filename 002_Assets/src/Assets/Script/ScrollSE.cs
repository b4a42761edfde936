/*
 * Plays the slide sound in any frame where the local position crosses a multiple of _scrolSeSpace
 * on x or y. For example, with spacing 100, moving x from 95 to 105 truncates 0 to 1. A spacing of
 * 0 disables it.
 */
using UnityEngine;

public class ScrollSE : MonoBehaviour
{
	[SerializeField]
	float _scrolSeSpace;

	Vector3 _beforePosition;

	// Use this for initialization
	void Start()
	{
		_beforePosition = transform.localPosition;
	}

	// Update is called once per frame
	void Update()
	{
		if (0f == _scrolSeSpace)
		{
			return;
		}

		Vector3 position = transform.localPosition;
		bool isScrollSe = 0 != (int)(_beforePosition.x / _scrolSeSpace) - (int)(position.x / _scrolSeSpace) ||
							0 != (int)(_beforePosition.y / _scrolSeSpace) - (int)(position.y / _scrolSeSpace);

		if (isScrollSe)
		{
			SoundSwitchManager.playSE(SoundManager.SE.SLIDE);
		}

		_beforePosition = position;
	}
}
