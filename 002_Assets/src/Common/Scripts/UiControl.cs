/*
 * Slides the _outUis objects off screen after a stretch without clicks, and slides the _inUis
 * objects halfway toward the world origin at the same time, reversing both when shown again. Idle
 * time counts only after the tutorial ends, with no web view, no active mask object and no moving
 * quest character. Once the wait passes, uiUpdate moves _uiOutCount up toward UI_OUT_TIME, or back
 * to 0 after uiIn or uiInButton, calling uiRePosition each frame.
 */
using UnityEngine;
using System;

/// <summary>
/// UIのON・OFF状態を管理する
/// </summary>
public class UiControl : MonoBehaviour
{
	/// <summary>UIが自動で消えるのを待機する時間</summary>
	private const float UI_OUT_WAIT_MIN_TIME	= 1.0f;
	/// <summary>ヘッダーとフッターが消える時の移動距離</summary>
	private const float UI_OUT_MIN_X			= 1000.0f;
	/// <summary>左右ボタンが消える時の移動距離</summary>
	private const float UI_OUT_MIN_Y			= 500.0f;
	/// <summary>UIが消える時、移動にかける時間</summary>
	private const float UI_OUT_TIME			= 0.5f;

	/// <summary>UIが自動で消えるのを待機する時間</summary>
	[SerializeField]
	public float	_uiOutWaitTime;
	/// <summary>UIが消えるまでのタイマー</summary>
	private float	_uiTimeCount;
	/// <summary>UI全体がOUTするかどうかの管理</summary>
	private bool	_uiOut;
	/// <summary>OUTアニメの進行状況</summary>
	private float	_uiOutCount;
	/// <summary>イン・アウトする上方向のUI</summary>
	[SerializeField]
	private GameObject[] _outUis;
	/// <summary>常に表示される下方向のUI</summary>
	[SerializeField]
	private GameObject[] _inUis;
	/// <summary>マスクが有効ならUIを自動で消さない</summary>
	[SerializeField]
	private GameObject[] _masks;
	/// <summary>クリックしてONと言う仕様かどうか</summary>
	[SerializeField]
	private bool _onMouseToOpen;
	/// <summary>クエスト移動中はUI全体を消さない</summary>
	private QuestMoveCharacter _moveCharacter;
	/// <summary>上方向UIの初期座標を保持しておく</summary>
	private Vector3[] _outUiDefaultPositions;
	/// <summary>下方向UIの初期座標を保持しておく</summary>
	private Vector3[] _inUiDefaultPositions;

	void Awake()
	{
		_uiTimeCount = 0.0f;
	}

	void Update()
	{
		// 0以下０だとUI消えないので。
		if (UI_OUT_WAIT_MIN_TIME > _uiOutWaitTime)
		{
			return;
		}

		bool isMask = false;
		// Any active mask object pauses the idle timer.
		for (int i = 0; _masks.Length > i; i++)
		{
			if (null != _masks[i] && _masks[i].activeSelf)
			{
				isMask = true;
			}
		}

		if (null != _moveCharacter && _moveCharacter.isMove())
		{
			isMask = true;
		}

		// With _onMouseToOpen set, clicks do not reset the timer.
		if (!_onMouseToOpen && Input.GetMouseButtonDown(0))
		{
			_uiTimeCount = 0;
		}
		else if (TutorialData.TutorialEnd == UserData.trnUserBasic.tutorialProgress && !WebVieData.webViewManager.isWebView() && !isMask)
		{
			_uiTimeCount += Time.deltaTime;
			if (_uiOutWaitTime < _uiTimeCount)
			{
				_uiOut = true;
			}
		}

		uiUpdate();
	}

	/// <summary>
	/// OUTの状態によってUIを動かす
	/// </summary>
	private void uiUpdate()
	{
		if (_uiOut && UI_OUT_TIME > _uiOutCount)
		{
			_uiOutCount += Time.deltaTime;
			uiRePosition();
		}
		else if (!_uiOut && 0 < _uiOutCount)
		{
			// Clamped at 0 so the shown position is reached exactly.
			_uiOutCount = Math.Max(0, _uiOutCount - Time.deltaTime);
			uiRePosition();
		}
	}

	/// <summary>
	/// UIの座標変更。
	/// </summary>
	private void uiRePosition()
	{
		// Rest positions are captured at the first reposition call.
		if (null == _outUiDefaultPositions)
		{
			_outUiDefaultPositions = new Vector3[_outUis.Length];
			for (int i = 0; _outUis.Length > i; i++)
			{
				_outUiDefaultPositions[i] = _outUis[i].transform.position;
			}

			_inUiDefaultPositions = new Vector3[_inUis.Length];
			for (int i = 0; _inUis.Length > i; i++)
			{
				_inUiDefaultPositions[i] = _inUis[i].transform.position;
			}
		}

		// 0～1
		float rate = _uiOutCount / UI_OUT_TIME;
		// rate is squared and inverseRate becomes 1 - (1 - rate)^2. For example, a count of 0.25
		// gives rate 0.25 and inverseRate 0.75.
		float inverseRate = Math.Max(0.0f, 1.0f - rate);
		// オーバーシュート風にする。
		rate *= rate;
		inverseRate = 1.0f - (inverseRate * inverseRate);

		for (int i = 0; _outUis.Length > i; i++)
		{
			Transform tf = _outUis[i].transform;
			// Walks up to the root, whose scale converts the fixed 1000 and 500 distances into
			// world units.
			for ( ; null != tf.parent; tf = tf.parent)
				;
			// 親の座標移動の没入をキャンセルするため
			float width		= UI_OUT_MIN_X * tf.lossyScale.x;
			float height	= UI_OUT_MIN_Y * tf.lossyScale.y;

			float moveX = _outUiDefaultPositions[i].x;
			float moveY = _outUiDefaultPositions[i].y;

			// The footer always leaves vertically.
			if ("UIFooter" == _outUis[i].name)
			{
				moveX = 0.0f;
			}

			// Exits horizontally when |x| is more than twice |y|. With root scale 1 and rest
			// position (300, 100), 300 > 200, so moveX = max(300, 1000-300) = 700 and x reaches
			// 1000 at rate 1.
			if (Mathf.Abs(moveX) > Mathf.Abs(moveY * 2.0f))
			{
				if (0.0f > moveX)
				{
					moveX = Math.Min(moveX, -width - _outUiDefaultPositions[i].x);
				}
				else
				{
					moveX = Math.Max(moveX, width - _outUiDefaultPositions[i].x);
				}
			}
			else
			{
				if (0.0f > moveY)
				{
					moveY = Math.Min(moveY, -height - _outUiDefaultPositions[i].y);
				}
				else
				{
					moveY = Math.Max(moveY, height - _outUiDefaultPositions[i].y);
				}
			}

			_outUis[i].transform.position = new Vector3(	_outUiDefaultPositions[i].x + moveX * rate,
															_outUiDefaultPositions[i].y + moveY * rate,
															_outUiDefaultPositions[i].z );
		}

		for (int i = 0; _inUis.Length > i; i++)
		{
			float moveX = -_inUiDefaultPositions[i].x / 2.0f;
			float moveY = -_inUiDefaultPositions[i].y / 2.0f;
			_inUis[i].transform.position = new Vector3(	_inUiDefaultPositions[i].x + moveX * inverseRate,
														_inUiDefaultPositions[i].y + moveY * inverseRate,
														_inUiDefaultPositions[i].z );
		}
	}

	/// <summary>
	/// UI表示ボタン(下のボタン)が押された通知
	/// </summary>
	public void uiInButton()
	{			
		SoundSwitchManager.playSE(SoundManager.SE.CLOSE);

		_uiTimeCount = 0;
		// The timer restarts, so hiding again needs another full wait.
		_uiOut = false;
	}

	/// <summary>
	/// UIを表示する要求
	/// </summary>
	/// <param name="quick">一瞬で移動するか</param>
	public void uiIn(bool quick)
	{	
		_uiTimeCount = 0;
		_uiOut = false;
		if (quick)
		{
			// Quick mode jumps straight to the shown positions.
			_uiOutCount = 0;
			uiRePosition();
		}
	}

	public void setCharacter(QuestMoveCharacter moveCharacter)
	{
		_moveCharacter = moveCharacter;
	}
}
