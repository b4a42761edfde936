/*
 * Each time the object is enabled, it clears the shared MigrationId and posts a GetDeviceId
 * request. On success it copies whatever MigrationId then holds into the TakeoverID/ID label.
 */
using UnityEngine;
using SimpleJSON;
using WWWKit;

public class TakeoverControl : MonoBehaviour {
	/// <summary>
	/// Static, so other scripts, such as the copy and done buttons, read the same ID.
	/// </summary>
	public static string MigrationId;

	void OnEnable () {
		MigrationId = string.Empty;
		connect();
	}

	void Update () {
	}

	private void connect() {
		WWWClient client = new WWWClient(this);

		client.OnSuccess += delegate () {
			setId();
		};
		client.postConnect(GameSettings.ApiType.GetDeviceId, true);
	}

	private void setId() {
		GameObject.Find("TakeoverID/ID").GetComponent<UILabel>().text = MigrationId;
	}
}
