/*
 * Loads PartyOrganizaationScene when a press is released without a drag-out. Any press event that
 * comes within GameSettings.TAP_COUNT frames of the last accepted one is dropped.
 */
using UnityEngine;

public class KemolutionBackButton : MonoBehaviour {
	private bool _isDragOut;
	private int	_onPressCounter;
	void Start () {
		_isDragOut = false;
	}
	
	void Update () {
		if (0 < this._onPressCounter) {
			this._onPressCounter -= 1;
		}
	}
	void OnPress (bool isDown) {
		
		if (0 < this._onPressCounter) {
			return;
		}
		
		this._onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			this._isDragOut = false;
		} else {
			if (this._isDragOut) {
				return;
			}
			SceneTransitionManager.LoadLevel("PartyOrganizaationScene", true, true);
		}
	}
	
	void OnDragOut() {
		this._isDragOut = true;
	}
}
