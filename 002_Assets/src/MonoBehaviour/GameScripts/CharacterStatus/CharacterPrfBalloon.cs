/*
 * Toggles an info balloon on tap. _offTime is a countdown in seconds, and -1 means hidden. A
 * completed tap opens the Info child by scaling its y to 1 if it was hidden, then restarts the
 * 5-second timer. Update collapses it back to y 0 once the timer drops below zero, and stopBalloon
 * collapses it early.
 */
using UnityEngine;

public class CharacterPrfBalloon : MonoBehaviour {

	private const float ACTIVE_TIME = 5.0f;
	private const float SCALE_TIME = 0.1f;
	
	private bool _isDragOut;
	
	private GameObject _Info;
	private float _offTime;
	private int _onPressCounter;

	void Awake()
	{

	}

	void Start()
	{
		_Info = gameObject.transform.FindChild("Info").gameObject;
		_isDragOut = false;
		_offTime = -1.0f;
	}

	void Update()
	{
		if (0.0f < _offTime) {
			_offTime -= Time.deltaTime;
			if (_offTime < 0.0f) {
				iTween.ScaleTo(_Info, iTween.Hash("x", 1, "y", 0, "time", SCALE_TIME, "isLocal", true));
			}
		}
		
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}
	
	/// <summary>
	/// 押したとき
	/// </summary>
	void OnPress(bool isDown)
	{
		if (0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;
		}
		else if (!_isDragOut) {
			_isDragOut = true;
			// A tap while the balloon is already open skips the open tween and only restarts the
			// timer.
			if (0.0f > _offTime) {
				iTween.ScaleTo(_Info, iTween.Hash("x", 1, "y", 1, "time", SCALE_TIME, "isLocal", true));
			}
			_offTime = ACTIVE_TIME;
		}
	}
	
	void OnDragOut()
	{
		_isDragOut = true;
	}
	
	/// <summary>
	/// 強制停止
	/// </summary>
	public void stopBalloon()
	{
		if (0.0f < _offTime) {
			_offTime = -1.0f;
			iTween.ScaleTo(_Info, iTween.Hash("x", 1, "y", 0, "time", SCALE_TIME, "isLocal", true));
		}
	}
	
	/// <summary>
	/// 描画してるかどうか
	/// </summary>
	public bool isDraw()
	{
		return (0.0f < _offTime);
	}
}
