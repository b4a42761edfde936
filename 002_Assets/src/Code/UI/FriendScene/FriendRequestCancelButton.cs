/*
 * Cancels a friend request for the player whose id is the parent object's name. A tap release asks
 * for confirmation, and YES posts FriendCancel. On success the scene manager found by the name
 * "FriendManager" is reset and then rebuilt via `initOrganization(null, true)`, while failures
 * show the server's message.
 */
using UnityEngine;
using WWWKit;

public class FriendRequestCancelButton : MonoBehaviour {
	private int _userId;
	private bool _isDragOut;
	private int _onPressCounter;

	// Use this for initialization
	void Start () {
		// Same contract as the request button: the parent name must parse as an integer.
		_userId = int.Parse(this.gameObject.transform.parent.name);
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
			// A release counts only if no drag-out happened since the press.
			if(true != _isDragOut){
				_isDragOut = true;
				
				// SE
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				
				System.Action okAction = delegate(){
					WWWClient www = new WWWClient(this);
					
					www.OnSuccess += delegate() {
						// Reset comes before rebuild so the list is rebuilt from a cleared state.
						GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().resetComponent();
						GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().initOrganization(null, true);
					};

					
					// 異常時
					www.OnNormalError +=  delegate(NormalError normalError) {
						CommonDialog.OpenFromText (normalError.ErrorMessage, "BACK");
					};
					
					
					www.AddData("user_id", _userId.ToString());
					
					www.postConnect(GameSettings.ApiType.FriendCancel, true);
				};
				
				CommonDialog.OpenFromText("このプレイヤーへのフレンド申請を\n取消しますか？",
				                         CommonDialog.CommonButtonText.NO,
				                         CommonDialog.CommonButtonText.YES,
				                         null,	// 戻る
				                         okAction	// 進む
				                         );
			}
		}
	}
	
	void OnDragOut(){
		_isDragOut = true;
	}
}
