using UnityEngine;

/// <summary>
/// Shows GameSettings.DeviceToken on this object's UILabel at Start, and refreshes and logs it each
/// time the object is re-enabled.
/// </summary>
public class DebugDeviceToken : MonoBehaviour {

	private UILabel _deviceTokenLabel;

	void Start (){
		_deviceTokenLabel = this.transform.GetComponent<UILabel>();
		_deviceTokenLabel.text = GameSettings.DeviceToken;
	}

	void OnEnable(){
		if (_deviceTokenLabel != null){
			_deviceTokenLabel.text = GameSettings.DeviceToken;
			string deviceToken = GameSettings.DeviceToken;
			Debug.Log("deviceToken:" + deviceToken);

		}
	}
}
