/*
 * Toggles a reward info window on tap: releasing the button grows or shrinks the child window's
 * vertical scale with iTween, and Update's countdown shrinks an opened window again after five
 * seconds.
 */
using UnityEngine;

public class RewardItemButton : MonoBehaviour
{
	private const float ACTIVE_TIME = 5.0f;
	private bool _isDrogOut = false;
	private GameObject _infoWindow;
    private float _offtime = -1.0f;

    private int _onPressCounter = 0;

    void Start ()
	{
		_infoWindow = transform.FindChild ("Info/Window").gameObject;
	}
	
	void Update ()
	{
        if (0 < _onPressCounter) { _onPressCounter--; }

        if (_offtime > 0.0f)
        {
            _offtime -= Time.deltaTime;
            if (_offtime < 0.0f)
            {
                iTween.ScaleTo(_infoWindow, iTween.Hash("y", 0, "time", 0.2f, "isLocal", true));
            }
        }
	}

    
    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter) { return; }
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
        {
            _isDrogOut = false;
        }
        else if (!_isDrogOut)
        {
            _isDrogOut = true;
            _offtime = ACTIVE_TIME;
            // Tests for exactly zero, so a tap while the window is part-way through an animation
            // takes the close branch.
            if (_infoWindow.transform.localScale.y == 0)
            {
                iTween.ScaleTo(_infoWindow, iTween.Hash("y", 1, "time", 0.2f, "isLocal", true));
            } 
            else 
            {   
                iTween.ScaleTo(_infoWindow, iTween.Hash("y", 0, "time", 0.2f, "isLocal", true));
                // Zero stops the countdown, since Update only runs it while _offtime is above
                // zero.
                _offtime = 0.0f;
            }
			Debug.Log ("Now you Click the Reward Button!!");
        }
    }
    

    void OnDrogOut()
    {
        _isDrogOut = true;
    }
}
