using UnityEngine;

public class DictionaryScrollControl : MonoBehaviour {
	private const int SPRITE_SIZE = 100;
	private const int BASE_BAR_SIZE = 400;
	private float _barSize;
	private float _basePositionX;
	private float BAR_TOP;
	private float BAR_BOTTOM;
	private float SCROLL_TOP;
	private float SCROLL_BOTTOM;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Calling this changes nothing. No field or object is touched.
	/// </summary>
	public void settingScrollBar(int colmun){
	
	}
}
