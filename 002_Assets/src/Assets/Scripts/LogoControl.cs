/*
 * Plays a logo animation by choosing a numbered sprite from elapsed time each frame, then loads
 * TitleScene once LOGO_TIME seconds have passed.
 */
using UnityEngine;
using System;

public class LogoControl : MonoBehaviour {
	private const float LOGO_TIME = 2.0f;
	private const int LOGO_FPS = 30;
	private const int LOGO_MAX = 31;

	private float _logoTime;

	void Start () {
		_logoTime = -0.5f;

		GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(string.Format("LogoScene/CYLETIX_logo{0:00}", 0));
	}
	
	void Update () {
		if (LOGO_TIME > _logoTime) {
			// Starting at -0.5 holds frame 0 for half a second. At 0.5 s the frame is 0.5*30 = 15,
			// and the value is always clamped to 0..31.
			int index = Math.Max(0, Math.Min(LOGO_MAX, (int)(_logoTime * LOGO_FPS)));
			GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(string.Format("LogoScene/CYLETIX_logo{0:00}", index));

			_logoTime += Time.deltaTime;
		} else {
			Application.LoadLevel("TitleScene");
		}
	}
}
