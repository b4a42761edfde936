/*
 * Drives the tutorial overlay's visuals through four objects that Start finds once under the
 * TutorialPanel object: the mask, the guide, the guide's face and the pointing finger.
 * SetParkGuideImage, the three state properties, setTutorialFinger and addTutorialObject work on
 * those cached fields, so they depend on Start having run first. SetParkGuideImage swaps the
 * guide's sprite and puts it on one side, and setTutorialFinger places the finger beside a target
 * and hands its final position to FingerAnimation. The remaining methods move scene objects
 * between parents and raise the NGUI depths of their sprites and labels so they draw above their
 * old layer.
 */
using UnityEngine;

public class TutorialImageManager : MonoBehaviour {
	/// <summary>
	/// パートナーの位置ー左
	/// </summary>
	private const int GUIDE_LEFT_POS = -250;
	
	/// <summary>
	/// パートナーの位置ー中央
	/// </summary>
	private const int GUIDE_CENTER_POS = 0;
	
	/// <summary>
	/// パートナーの位置ー右
	/// </summary>
	private const int GUIDE_RIGHT_POS = 250;
	
	/// <summary>
	/// 端末の中央X座標
	/// </summary>
	private const int SCREEN_CENTER = 0;

	/// <summary>
	/// 端末の下端Y座標
	/// </summary>
	private const int SCREEN_BOTTOM = -320;
	
	/// <summary>
	/// 端末の上端Y座標
	/// </summary>
	private const int SCREEN_TOP = 320;
	
	/// <summary>
	/// 端末の右端座標
	/// </summary>
	private const int SCREEN_RIGHT = 420;
	
	/// <summary>
	/// 端末の左端座標
	/// </summary>
	private const int SCREEN_LEFT = -420;
	
	/// <summary>
	/// デプス幅
	/// </summary>
	private const int DEPTH = 100;

	//画像を差し替える対象のオブジェクト
	private GameObject _guideObj;
	private GameObject _faceObj;
	private GameObject _mask;
	private GameObject _finger;

	// Use this for initialization
	void Start () {
		// The lookup chain expects TutorialPanel/TutorialMask with ParkGuide/Face and
		// TutorialFinger beneath it; a missing link throws here and leaves the fields after it
		// unset.
		_mask = GameObject.Find("TutorialPanel").transform.FindChild("TutorialMask").gameObject;
		_guideObj = _mask.transform.FindChild("ParkGuide").gameObject;
		_faceObj = _guideObj.transform.FindChild("Face").gameObject;
		_finger = _mask.transform.FindChild("TutorialFinger").gameObject;

		//指のデプス再設定
		_finger.GetComponent<UIWidget>().depth = 150;
		// A Top pivot makes the finger's transform position its upper edge, so the offsets and
		// 180-degree turn set in setTutorialFinger act around that edge.
		_finger.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Top;
		// FingerAnimation is added here, and setTutorialFinger later calls setPositon on this
		// component.
		_finger.AddComponent<FingerAnimation>();

		// The finger starts hidden and the guide starts on the left with the icon path held by
		// TutorialData.
		FingerState = false;
		SetParkGuideImage(TutorialData.guideIconPath, TutorialData.GuidePos.Left);

		Debug.Log("image manager 設定完了");
	}
	
	/// <summary>
	/// パートナー画像をセットする関数
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="pos">Position.</param>
	public void SetParkGuideImage(string path, TutorialData.GuidePos pos){

		//画像切り替えのためdestroy
		string[] paths = path.Split(':');

		// Both old sprites are removed on every call, but a face sprite is added back only in the
		// two-part case, so every other path form shows the guide without a face.
		GameObject.Destroy (_guideObj.GetComponent<UI2DSprite> ());
		GameObject.Destroy (_faceObj.GetComponent<UI2DSprite> ());
        // 392 by 724 is only a starting size that each branch below sets again.
        UI2DSprite sprite = _guideObj.AddComponent<UI2DSprite>();
        sprite.SetDimensions(392, 724);
        // The part count after splitting on ':' picks the format: 'a:b:300:500' loads every sprite
        // of sheet a, takes the one named b and sizes it 300 by 500, while 'a:300:500' loads
        // sprite a and sizes it 300 by 500.
        if ( 4 == paths.Length ){
			Sprite[] sprites = Resources.LoadAll<Sprite>( paths[0]);
			// Array.Find gives null when no sprite in the sheet has that name, leaving the widget
			// without a sprite.
			sprite.sprite2D = System.Array.Find(sprites, (sp) => sp.name.Equals(paths[1]));
			sprite.SetDimensions( int.Parse( paths[2]), int.Parse( paths[3]) );
            
		} else if ( 3 == paths.Length ){
			sprite.sprite2D = Resources.Load<Sprite>( paths[0] );
			sprite.SetDimensions( int.Parse( paths[1]), int.Parse( paths[2]) );

		} else if ( 2 == paths.Length ){
			// 姫川-通常-左向き顔差分デフォルト（リストのid順で一番左端）の画像IDを取得し表示する
			sprite.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ADV_GUEST, 10001, 1, 1, Vector2.zero);
			sprite.SetDimensions(392, 724);

			// 表情セット
			UI2DSprite faceSprite = _faceObj.AddComponent<UI2DSprite>();
			faceSprite.sprite2D = ResourceManager.loadSpriteFace(ResourceManager.FileTypeSlice.ADV_GUEST, 10001, 1, 1, Vector2.zero);
			faceSprite.SetDimensions(206, 156);

		} else {
			// Any other count loads the whole string as one resource path and takes the size from
			// the sprite's bounds, truncated to whole numbers.
			sprite.sprite2D = Resources.Load<Sprite>( path);
			Vector3 size = sprite.sprite2D.bounds.size;
			sprite.SetDimensions( (int)size.x, (int)size.y );
		}

		// The balloon is a child of the guide, so it inherits the guide's scale.
		GameObject guideBalloon = _guideObj.transform.FindChild ("Balloon").gameObject;

		switch (pos) {
		case TutorialData.GuidePos.Left:
			_guideObj.transform.localPosition = new Vector3 (GUIDE_LEFT_POS, _guideObj.transform.localPosition.y, _guideObj.transform.localPosition.z);
			// Mirroring the guide with x scale -1 would also mirror its balloon; giving the
			// balloon its own -1 makes the two scales multiply to +1, so the balloon reads
			// normally while the guide faces the other way.
			_guideObj.transform.localScale = new Vector3 (-1, 1, 1);
			guideBalloon.transform.localScale = new Vector3 (-1, 1, 1);
			break;
			
		case TutorialData.GuidePos.Center:
			// Center only moves the guide and keeps whatever facing the previous Left or Right
			// call left.
			_guideObj.transform.localPosition = new Vector3 (GUIDE_CENTER_POS, _guideObj.transform.localPosition.y, _guideObj.transform.localPosition.z);
			break;
			
		case TutorialData.GuidePos.Right:
			_guideObj.transform.localPosition = new Vector3 (GUIDE_RIGHT_POS, _guideObj.transform.localPosition.y, _guideObj.transform.localPosition.z);
			_guideObj.transform.localScale = new Vector3 (1, 1, 1);
			guideBalloon.transform.localScale = new Vector3 (1, 1, 1);
			break;
		}
	}

	/// <summary>
	/// マスク表示状態の設定
	/// </summary>
	/// <value><c>true</c> if tutorial mask state; otherwise, <c>false</c>.</value>
	public bool TutorialMaskState{
		// Each of these three properties reads or writes activeSelf on one cached object, so the
		// getters report the object's own flag even when a parent is inactive.
		set{_mask.SetActive(value);}
		get{return _mask.activeSelf;}
	}

	/// <summary>
	/// パートナー表示状態の設定
	/// </summary>
	/// <value><c>true</c> if park guide state; otherwise, <c>false</c>.</value>
	public bool ParkGuideState{
		set{_guideObj.SetActive(value);}
		get{return _guideObj.activeSelf;}
	}

	/// <summary>
	/// 指表示状態の設定
	/// </summary>
	/// <value><c>true</c> if finger state; otherwise, <c>false</c>.</value>
	public bool FingerState{
		set{_finger.SetActive(value);}
		get{return _finger.activeSelf;}
	}

	/// <summary>
	/// Reparents child and toggles it off and on so its widgets are refreshed under the new parent;
	/// tutorialEnd uses it to return HomeButton2 to UI Root/Buttons.
	/// </summary>
	public void returnParent(GameObject parent, GameObject child){
		child.transform.parent = parent.transform;
		child.SetActive (false);
		child.SetActive (true);
	}

	/// <summary>
	/// オブジェクトの親とdepthを変更する
	/// </summary>
	/// <param name="child">Child.</param>
	/// <param name="depth">Depth.</param>
	public void changeParent(GameObject child, int depth = 1){
		if (child == null) {
			Debug.Log ("child is null!!!!");
			return;
		}

		//チュートリアル画像オブジェクトの取得
		GameObject tutorialMask = transform.FindChild ("TutorialMask").gameObject;
		//子オブジェクトの親を切り替え
		child.transform.parent = tutorialMask.transform;

		//depth再描画
		child.SetActive (false);
		// TutorialMask is looked up under this component's own transform, so this method needs it
		// to be a direct child of the object carrying this script.
		child.SetActive (true);

		//子のオブジェクトのデプスを全部取得
		Transform[] tuToolChildren = child.GetComponentsInChildren<Transform> ();

		//子オブジェクトのデプスを変更
		foreach (Transform tuToolChild in tuToolChildren) {
			// GetComponentsInChildren includes child itself and its active descendants; each
			// sprite and label among them is raised by depth, e.g. a label at 3 with the default 1
			// ends at 4.
			if (tuToolChild.GetComponent<UI2DSprite> ()) {
				tuToolChild.GetComponent<UI2DSprite> ().depth += depth;
			}
			if (tuToolChild.GetComponent<UILabel> ()) {
				tuToolChild.GetComponent<UILabel> ().depth += depth;
			}
		}
	}

	/// <summary>
	/// ターゲットとポジションでTutorialFingerを調整する
	/// </summary>
	/// <param name="target">target object</param>
	/// <param name="position">Positon.[Top|Bottom|left|right]</param>
	public enum TargetObjectPosition{Top, Bottom, Right, Left};
	/// <summary>
	/// A null parent defaults to the mask; a null target returns before anything changes, leaving
	/// the finger where and as it was.
	/// </summary>
	public void setTutorialFinger(GameObject target, TargetObjectPosition setPosition, GameObject parent = null){
		if (parent == null) {
			parent = _mask;
		}
		if (target == null) {
			return;
		}

		Debug.Log (" ---- finger is:" + target.name);

		_finger.transform.parent = target.transform;

		//変更のための変数
		int colorAngle = 0;
		// Top gives a 180-degree turn and an x offset of +28, Bottom no turn and -28; Right and
		// Left fall to default and keep angle 0, offset 0 and scale 1.
		int scaleNum = 1;
		int posAdjust = 0;
		//指の位置を調整
		switch(setPosition){
		case TargetObjectPosition.Top:
			colorAngle = 180;
			posAdjust = 28;
			scaleNum = 1;
			break;
		case TargetObjectPosition.Bottom:
			colorAngle = 0;
			posAdjust = -28;
			scaleNum = 1;
			break;
		default:
			break;
		}

		//ターゲットのピボット設定を取得
		UIWidget.Pivot preGobjPivot = UIWidget.Pivot.Center;

		// The target's pivot is set to Center while the finger is placed under it and restored
		// afterwards, so the finger is measured from the widget's center and the target keeps its
		// own pivot.
		if (target.GetComponent<UIWidget>()) {
			preGobjPivot = target.GetComponent<UIWidget>().pivot;
			target.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		}

		//指の値を再設定
		_finger.transform.localPosition = new Vector3 (posAdjust, 0, -5);
		_finger.transform.localScale = new Vector3 (scaleNum, 1, 1);
		// eulerAngles sets world rotation, so the finger's angle does not depend on the target's
		// rotation.
		_finger.transform.eulerAngles = new Vector3 (0, 0, colorAngle);
		// Setting Transform.parent keeps the world position, so the finger stays where it was
		// placed next to the target while moving under the mask or given parent.
		_finger.transform.parent = parent.transform;

		if (target.GetComponent<UIWidget>()) {
			target.GetComponent<UIWidget> ().pivot = preGobjPivot;
		}

		// The position passed is local to the new parent, since it is read after the reparent.
		_finger.GetComponent<FingerAnimation> ().setPositon (_finger.transform.localPosition, setPosition);
		FingerState = true;
	}

	/// <summary>
	/// 親オブジェクトとスプライトの切り替え
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="sp">Sp.</param>
	public void changeUi2dSprite(GameObject parent, Sprite sp){
		//画像が存在するならば
		if (sp != null) {

			//depthの値を記憶
			int depth = parent.GetComponent<UI2DSprite> ().depth;
			Vector2 anchor = parent.gameObject.transform.localPosition;
			
			//画像切り替えのためdestroy
			Object.Destroy (parent.GetComponent<UI2DSprite>());
			
			// The sprite component is replaced rather than edited; the new one takes the sprite's
			// bounds as its size and sits DEPTH above the old depth, e.g. 5 becomes 105; a null
			// sprite skips all of this.
			UI2DSprite selfSprite = parent.AddComponent<UI2DSprite> ();
			selfSprite.sprite2D = sp;
			Vector3 size = sp.bounds.size;
			Debug.Log ("オブジェクト名:" + parent.name + "画像サイズ<sp.bounds.size>" +size);
			selfSprite.SetDimensions ((int)size.x, (int)size.y);
			selfSprite.depth = depth + DEPTH;
			
			// Children are raised next so they keep drawing above the raised parent.
			childSpriteReCover (parent);
		}
	}

	
	/// <summary>
	/// 子のオブジェクトを再設定
	/// </summary>
	/// <param name="parent">Parent.</param>
	private void childSpriteReCover(GameObject parent){
		// GetComponentsInChildren includes parent itself, so the name check skips it along with
		// any descendant sharing its name; labels gain DEPTH and child sprites go through
		// changeUi2dSprite, which repeats this for their own children.
		int childCount = parent.transform.childCount;
		Debug.Log ("子供の数:" + childCount + ":名前:" + parent.name);
		if (0 != childCount) {
			Transform[] children = parent.transform.GetComponentsInChildren<Transform> ();
			foreach (Transform ch in children) {
				if (ch.name != parent.name) {
					//uilabel
					if (ch.GetComponent<UILabel> ()) {
						ch.gameObject.SetActive (false);
						ch.gameObject.SetActive (true);
						UILabel label = ch.GetComponent<UILabel> ();
						label.depth += DEPTH;
					}
					//ui2dsprite
					if (ch.GetComponent<UI2DSprite> ()) {
						Sprite sp = ch.GetComponent<UI2DSprite> ().sprite2D;
						changeUi2dSprite(ch.gameObject, sp);
					}
				}
			}
		} else {
			return;
		}
	}

	/// <summary>
	/// Null is ignored; SetParent keeps the world position, while the layer is copied from the mask
	/// and the scale reset to one.
	/// </summary>
	public void addTutorialObject(GameObject addObject){
		if (addObject == null) {
			return;
		}

		addObject.transform.SetParent (_mask.transform);
		addObject.layer = _mask.layer;
		addObject.transform.localScale = Vector3.one;
	}
}
