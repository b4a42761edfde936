using UnityEngine;

public class AdvTouchArea : MonoBehaviour {
	/// <summary>
	/// Set in the Inspector; Start and Update do nothing.
	/// </summary>
	public RectOffset disableArea;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
