/*
 * Turns press and release events on this object into a tap callback, passing the button and its
 * identifier to the delegate. A release counts as a tap only if no drag-out happened since the
 * press. A short frame cooldown limits how often presses and releases are handled.
 */
using UnityEngine;

//Colliderをベースにするように設計する。
[RequireComponent (typeof(BoxCollider))]
public class ButtonController : MonoBehaviour {

	private SpriteRenderer sprite;
	public System.Action<ButtonController, int> tappedButton;
	public Camera targetCamera;
	public bool changeColor = true;
	private bool tap = false;
	bool _isDragOut = false;
	int _onPressCounter;
	public int identifier { get; set; }
	void Start () {
		_isDragOut = false;
	}

	void Update(){
		if(0<_onPressCounter){
			_onPressCounter--;
		}
	}
	
	/// <summary>
	/// Each handled event sets a cooldown that Update lowers by one per frame, so any event within
	/// GameSettings.TAP_COUNT frames of the last one returns early. This applies to down and up
	/// alike.
	/// </summary>
	void OnPress(bool isDown){
		if(0<_onPressCounter){
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		if(isDown){
			Debug.Log("OnMouseDown");
			_isDragOut = false;
			hold();
		}else{
			if(_isDragOut){
				_isDragOut = false;
				Debug.Log("OnMouseExit");
				cancel ();
			}else{
				Debug.Log("OnMouseUp");
				pressed ();
			}
		}

	}

	void OnDragOut(){
		_isDragOut = true;
	}
	
	void hold(){
		tap = true;
	}

	void cancel(){
		tap = false;
	}
	
	void pressed(){
		tap = false;
		
		if(tappedButton != null) {
			Debug.Log("タップボタンは存在した。");
			tappedButton(this, identifier);
		}else{
			Debug.Log("タップボタンは存在していない。");
		}
	}
	

	public void setDelegate(System.Action<ButtonController, int> funcion){
		tappedButton = funcion;
	}
}
