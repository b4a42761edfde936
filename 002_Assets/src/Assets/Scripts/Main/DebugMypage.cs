/*
 * Sends a home request with no parameters when tapped.
 */
using UnityEngine;

public class DebugMypage : MonoBehaviour {
	void OnMouseUpAsButton(){
		WWWKit.WWWClient client = new WWWKit.WWWClient (this);
		client.postConnect (GameSettings.ApiType.Home,true);
	}
}
