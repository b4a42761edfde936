/*
 * Handles one of the friend-list sort buttons. It passes sort type 0, or 1 when the object is
 * named "DegreeSortButton", to `FriendSceneManager.sortChange` on a tap release.
 */
using UnityEngine;

public class FriendSortPanelButton : MonoBehaviour {
	private bool _isDragOut;
	private int _onPressCounter;
	private int type;

	// Use this for initialization
	void Start () {
		// Starts true so a release with no prior press does nothing.
		_isDragOut = true;
		Sprite spt = Resources.Load<Sprite>("Common/Button/btn_large_3");
		this.gameObject.GetComponent<UI2DSprite>().sprite2D = spt;

		type = 0;
		if("DegreeSortButton" == this.name){
			type = 1;
		}

	}

	// Update is called once per frame
	void Update () {
		if(0 < this._onPressCounter){
			this._onPressCounter --;
		}
	}

	void OnPress(bool isDown){
		if(0 < this._onPressCounter){
			return;
		}
		// 連打対策
		this._onPressCounter = GameSettings.TAP_COUNT;

		if(isDown){
			_isDragOut = false;
		}else{
			if(true != _isDragOut){
				_isDragOut = true;

				// SE
				SoundSwitchManager.playSE(SoundManager.SE.DONE);

				GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().sortChange(type);
			}
		}
	}

	/// <summary>
	/// Any drag movement, not just leaving the button, cancels the pending tap.
	/// </summary>
	void OnDrag(Vector2 delta){
		_isDragOut = true;
	}

}
