/*
 * Sends a login request with fixed app_uuid and uuid values when this object is tapped.
 */
using UnityEngine;

public class DebugLogin : MonoBehaviour {
	void OnMouseUpAsButton(){
		WWWKit.WWWClient client = new WWWKit.WWWClient (this);
		client.AddData("app_uuid",		"12345678901234567890abcdefghij0717-00001");
		client.AddData ("uuid",			"YOUR_DEBUG_UUID");
		client.postConnect (GameSettings.ApiType.Login,true);
	}
}
