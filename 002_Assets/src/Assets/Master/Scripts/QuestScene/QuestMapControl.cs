using UnityEngine;

public class QuestMapControl : MonoBehaviour {
	
	public QuestMapControl() {
	
	}
	
	// Use this for initialization
	void Start () {
		// Logs the active scene name. This class has no other behaviour.
		Debug.Log("シーン名：" + Application.loadedLevelName);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	
}
