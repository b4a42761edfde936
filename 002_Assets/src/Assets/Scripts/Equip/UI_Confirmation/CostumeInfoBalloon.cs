/*
 * Shows a speech balloon over a given transform. onBalloon opens it by tweening its y scale from 0
 * to 1. offBalloon starts a countdown that shrinks it after ACTIVE_TIME seconds, and stopBalloon
 * hides it at once without a tween. Calling onBalloon again while a close is pending cancels the
 * close.
 */
using UnityEngine;

public class CostumeInfoBalloon : MonoBehaviour {
    /// <summary>
    /// Seconds the balloon stays up after offBalloon before it shrinks.
    /// </summary>
    const float ACTIVE_TIME = 5f;
    /// <summary>
    /// Duration in seconds of the open and close scale tweens.
    /// </summary>
    const float SCALE_TIME = 0.1f;

	[SerializeField] UILabel _textLabel;

    /// <summary>
    /// ふきだしを表示
    /// </summary>
    /// <param name="text">表示する文字列</param>
    public void onBalloon(Transform parent, string text)
    {
        // Resets the countdown and cancels any pending close, even when the parent is unchanged.
        _offTime = ACTIVE_TIME;
        _isBalloonOff = false;

        // Same parent as now: position and text stay as they are, and the text argument is not
        // used.
        if(parent == _targetParent)
        {
            return;
        }
        _targetParent = parent;


        transform.localPosition = parent.localPosition;
        // Collapses the y scale so the tween grows it to full height in 0.1 s.
        transform.localScale = new Vector3(1, 0, 1);
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "time", SCALE_TIME, "isLocal", true));
        _textLabel.text = text;
    }

    /// <summary>
    /// ふきだしを消す
    /// </summary>
    /// <param name="parent">Close指示したオブジェクトのトランスフォーム</param>
    public void offBalloon(Transform parent)
    {
        // Only the current owner, or any caller when there is no owner, can start the close
        // countdown.
        if ((parent == _targetParent)||
            (null == _targetParent))
        {
            _isBalloonOff = true;
        }
    }

    public void stopBalloon()
    {
        // Hides instantly and clears the owner, so the next onBalloon opens it again with its
        // tween.
        _targetParent = null;
        _isBalloonOff = false;
        _offTime = ACTIVE_TIME;
        transform.localScale = new Vector3(1, 0, 1);
    }

    bool _isBalloonOff;

    Transform _targetParent;

    float _offTime = ACTIVE_TIME;

	void Update () {
        if (_isBalloonOff)
        {
            // The timer runs only while a close is pending. For example, it reaches zero 5 seconds
            // after offBalloon.
            _offTime -= Time.deltaTime;

            if (0 > _offTime)
            {
                _isBalloonOff = false;
                _offTime = ACTIVE_TIME;
                // Clears the owner so the same parent can open the balloon again with its
                // animation.
                _targetParent = null;

                iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 0, "time", SCALE_TIME, "isLocal", true));
            }
        }
	}
}
