/*
 * Makes sure a TapAnimeRoot exists. If none is found, it adds one from a prefab under this object.
 * Otherwise it destroys the object named TapAnimeManagerBefore.
 */
using UnityEngine;

public class TapAnimeManager : MonoBehaviour {
	void Start () {
		if (GameObject.Find("TapAnimeRoot") == null) {
			GameObject obj1 = Resources.Load("Common/Prefabs/TapAnimeRoot") as GameObject;
			GameObject obj2 = NGUITools.AddChild(this.gameObject, obj1);
			obj2.name = "TapAnimeRoot";
		}
		else {
			Destroy (GameObject.Find ("TapAnimeManagerBefore"));
		}
	}
}
