/*
 * Popup balloon with two child panels, "Balloon" with text and "UpBalloon" without. Only one is
 * shown at a time, and each is shown or hidden by scaling its y between 1 and 0. _label records
 * which caller owns the balloon. offBalloon only starts a countdown, and Update hides the panel
 * after ACTIVE_TIME seconds unless a new on-call resets it.
 */
using UnityEngine;

public class CharacterStatusBalloon : MonoBehaviour {
	private const float ACTIVE_TIME = 5.0f;
	private const float SCALE_TIME = 0.1f;

	private string _label;
	private float _scale;
	private UILabel _textLabel;
	private bool _isBalloonOff;
	private float _offTime;
	private string _target;

	private void Start () {
		_label = string.Empty;
		_scale = 0.0f;
		_isBalloonOff = false;
		_offTime = ACTIVE_TIME;
		_textLabel = transform.FindChild("Balloon/Text").GetComponent<UILabel>();
		_target = "Balloon";
	}

	private void Update () {
		if (_isBalloonOff) {
			_offTime -= Time.deltaTime;

			if (_offTime < 0.0f) {
				_isBalloonOff = false;
				_offTime = ACTIVE_TIME;
				_label = string.Empty;
				// Hides whichever panel _target names, scaling y to 0 over 0.1 seconds.
				iTween.ScaleTo(transform.FindChild(_target).gameObject, iTween.Hash("x", 1, "y", 0, "time", SCALE_TIME, "isLocal", true));
			}
		}
	}

	public void onBalloon (string label, string text, Vector3 position) {
		_offTime = ACTIVE_TIME;
		_isBalloonOff = false;

		// The same caller again only resets the timer and cancels a pending hide; the balloon is
		// not moved or animated again.
		if (_label == label) {
			return;
		}

		_target = "Balloon";
		transform.FindChild("UpBalloon").localScale = new Vector3(1.0f, 0.0f, 1.0f);

		_label = label;
		iTween.ScaleTo(transform.FindChild(_target).gameObject, iTween.Hash("x", 1, "y", 1, "time", SCALE_TIME, "isLocal", true));

		// Shifted 110 units left of the caller's position.
		transform.localPosition = new Vector3(position.x - 110.0f, position.y, position.z);

		_textLabel.text = text;
	}

	public void offBalloon (string label) {
		// Only the current owner can start hiding, so a late release from another target is
		// ignored.
		if (_label != label) {
			return;
		}

		if (_isBalloonOff) {
			return;
		}

		_isBalloonOff = true;
	}

	public void onUpBalloon (string label, Vector3 position) {
		_offTime = ACTIVE_TIME;
		_isBalloonOff = false;
		
		if (_label == label) {
			return;
		}

		_target = "UpBalloon";
		transform.FindChild("Balloon").localScale = new Vector3(1.0f, 0.0f, 1.0f);
		
		_label = label;
		iTween.ScaleTo(transform.FindChild(_target).gameObject, iTween.Hash("x", 1, "y", 1, "time", SCALE_TIME, "isLocal", true));

		// Placed 200 units above the caller; no text is set for this panel.
		transform.localPosition = new Vector3(position.x, position.y + 200.0f, position.z);
	}

	public void stopBalloon () {
		_label = string.Empty;
		_scale = 0.0f;
		_isBalloonOff = false;
		_offTime = ACTIVE_TIME;
		
		transform.FindChild("Balloon").localScale = new Vector3(1.0f, 0.0f, 1.0f);
		transform.FindChild("UpBalloon").localScale = new Vector3(1.0f, 0.0f, 1.0f);
	}
}
