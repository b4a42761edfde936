/*
 * Caches the child ScrollView in Start and lets callers show or hide it.
 */
using UnityEngine;

public class RaidInfoPopup : MonoBehaviour {

	private GameObject _ScrollView;

	void Start () {
		_ScrollView = transform.FindChild ("ScrollView").gameObject;
	}

	void Update () {
	
	}

	public void setDrawScrollView(bool draw){
		_ScrollView.SetActive (draw);
	}


}
