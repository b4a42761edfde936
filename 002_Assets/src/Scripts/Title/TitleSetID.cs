/*
 * Shows the saved searchId split into three-character groups, e.g. "123456789" becomes "ID
 * 123,456,789", or a blank label if none is stored.
 */
using UnityEngine;

public class TitleSetID : MonoBehaviour {

	// Use this for initialization
	void Start () {
		string id = PlayerPrefs.GetString ("searchId");
		
		if (string.Empty == id) {
			GetComponent<UILabel>().text = string.Empty;
		} else {
			GetComponent<UILabel>().text = "ID " + id.Substring (0, 3) + "," + id.Substring (3, 3) + "," + id.Substring(6, 3);
		}
	}
}
