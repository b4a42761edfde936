/*
 * Formats GameSettings.APP_VER by splitting off its last two characters as separate parts, e.g.
 * "1203" gives "Ver.12.0.3"; versions under three characters show a blank label.
 */
using UnityEngine;

public class TitleSetVer : MonoBehaviour
{
	/// <summary>Use this for initialization</summary>
	void Start ()
	{
		string ver = GameSettings.APP_VER;
		
		if (3 > ver.Length) {
			GetComponent<UILabel> ().text = string.Empty;
		} else {
			int point = ver.Length - 3;
			
			GetComponent<UILabel> ().text = "Ver." + ver.Substring (0, point + 1) + "." + ver.Substring (point + 1, 1) + "." + ver.Substring (point + 2, 1);
		}
	}
}
