/*
 * Spawns the TapAnime prefab under this object when a single-finger touch begins, and again during
 * a drag each time the accumulated movement passes 200 pixels. Update routes touch phases to
 * OnMouseDown, OnMouseDrag and OnMouseUp, which read their positions from Input.mousePosition.
 */
using UnityEngine;

public class TapAnimeController : MonoBehaviour {

		bool isClicked;
		bool isPress;
		Vector3 _tapPos;
		float _move;

			Vector3 currentPoint = new Vector3 (0,0, 0);
			Vector3 _beforePoint = new Vector3 (0,0, 0);
			float _IntervalX = 200;
			float _IntervalY = 200;
			float _Interval = 200;
			public bool[] _isTapAnime = new bool[20];
			// Use this for initialization
			void Start () {
			// The scene must contain TapAnimeManagerBefore and TapSpineCamera, and the renamed
			// object is kept across scene loads.
			GameObject.Find ("TapAnimeManagerBefore").name = "TapAnimeManager";
			DontDestroyOnLoad(GameObject.Find ("TapAnimeManager"));
			Camera CAMERA= GameObject.Find("TapSpineCamera").GetComponent<Camera>();
			CAMERA.aspect = 1.5f;//
			}
	
			// Update is called once per frame
			void Update () {
		if(Input.touchCount == 1){
			Touch touch = Input.GetTouch(0);

			if(touch.phase == TouchPhase.Began){
				isPress = true;
				isClicked = true;
				_tapPos = new Vector3(touch.position.x,touch.position.y,0);
				OnMouseDown();
			}

			if(touch.phase == TouchPhase.Moved){
				if(!isClicked){ return; }
				_tapPos = new Vector3(touch.position.x,touch.position.y,0);
				OnMouseDrag();
			}

			if(touch.phase == TouchPhase.Ended){
				_tapPos = new Vector3(touch.position.x,touch.position.y,0);
				OnMouseUp();
			}
		}
	}

	void OnMouseDown()
	{
		Debug.Log ("OnMouseDown");
			_tapPos = Input.mousePosition;
				isClicked = true;
		 addTapAnime(_tapPos);
	}

	void OnMouseDrag()
	{
		if(!isClicked){ return; }

		_tapPos = Input.mousePosition;
		// Adds the x and y distance since the last drag sample. _beforePoint is not reset on
		// press, so a drag's first sample counts from where the previous drag ended.
		_move += (Mathf.Abs(_beforePoint.x-_tapPos.x) + Mathf.Abs(_beforePoint.y-_tapPos.y)); 
		if(_move>_Interval){
			_move =0;
			currentPoint =  new Vector3(Mathf.Abs(_tapPos.x), Mathf.Abs(_tapPos.y),Mathf.Abs(_tapPos.y));
			addTapAnime(_tapPos);
		}
		_beforePoint = _tapPos;
	}

	void OnMouseUp()
	{
		isClicked = false;
		isPress = false;
	}

	private void addTapAnime(Vector3 pos) {

		// Maps screen pixels to a 960x640 layout centred on 0. On 1920x1080, the point (1920, 540)
		// gives (1920*0.5-480, 540*0.593-320) = (480, 0).
		float imageWRate = 960f/Screen.width;
		float imageHRate = 640f/Screen.height;
		float posX = pos.x*imageWRate - 480;
		float posY = pos.y*imageHRate - 320;
		GameObject tay_anim_obj = (GameObject)Resources.Load("Common/Prefabs/TapAnime");
		GameObject temp2 = NGUITools.AddChild(this.gameObject, tay_anim_obj);
		temp2.name="TAP_ANIME";
		temp2.layer = this.gameObject.layer;
		temp2.transform.localPosition = new Vector3(posX,posY,0);
	}
}
