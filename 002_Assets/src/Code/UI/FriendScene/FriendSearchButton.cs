/*
 * Controls the search button, which reads the entered friend ID from a `FriendSearchInput` every
 * frame. It disables its own collider until 9 characters are present and posts FriendSearch on a
 * tap release. While the request is in flight the input control is disabled. It is re-enabled on
 * success, after which the scene switches to SEARCH_LIST, or when the error dialog is closed.
 */
using UnityEngine;

using WWWKit;

/// <summary>
/// ホワイト：フレンド検索
/// </summary>
public class FriendSearchButton : MonoBehaviour {
	private bool _onMouse;
	private string _id;
	private FriendSearchInput _inputControl;

	private int _onPressCounter;

	// Use this for initialization
	void Start () {
		this._onMouse = false;

		// フレンドID入力フィールド
		this._inputControl = GameObject.Find("UI Root").transform.FindChild("SearchInputWindow/FriendID/IDWindow").gameObject.GetComponent<FriendSearchInput>();

		Sprite spt = Resources.Load<Sprite>("Common/Button/btn_large_2");
		this.gameObject.GetComponent<UI2DSprite>().sprite2D = spt;

	}
	
	// Update is called once per frame
	void Update () {
		if(0 < this._onPressCounter){
			this._onPressCounter --;
		}
		// Refreshes every frame from the input field, so the button state follows the typed text.
		this._id = this._inputControl._id;

		// 未入力状態
		if( 9 > this._id.Length ){
			this._id = string.Empty;

			// ボタンは、グレー表示とする
			if(true == this.gameObject.GetComponent<BoxCollider>().enabled){
				this.gameObject.GetComponent<BoxCollider>().enabled = false;

				// Toggling active off and on reruns the components' OnDisable/OnEnable so they
				// show the new collider state; it runs only on the transition, not every frame.
				this.gameObject.SetActive(false);
				this.gameObject.SetActive(true);
			}

		}else{

			// ボタンは、グレー表示解除とする
			if(false == this.gameObject.GetComponent<BoxCollider>().enabled){
				this.gameObject.GetComponent<BoxCollider>().enabled = true;

				this.gameObject.SetActive(false);
				this.gameObject.SetActive(true);

			}

		}

		// Example: 11 entered characters leave the first 9; exactly 9 passes through as is.
		if(9 < this._id.Length){
			// 10文字以上の場合は、強制的に9文字とする
			this._id = this._id.Substring(0, 9);
		}

	}

	void OnPress(bool isDown){
		if(0 < this._onPressCounter){
			return;
		}
		// 連打対策
		this._onPressCounter = GameSettings.TAP_COUNT;

		if(isDown){
			this._onMouse = true;
		}else{
			if(true == this._onMouse){
				if(string.Empty != this._id){

					this._onMouse = false;
					
					// SE
					SoundSwitchManager.playSE(SoundManager.SE.DONE);
	
					// 二重対策
					this._inputControl.enabled = false;

					WWWClient www = new WWWClient(this);

					www.OnSuccess += delegate() {
						GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().changeSceneStatus(FriendSceneManager.FriendSceneStatus.SEARCH_LIST);
						this._inputControl.enabled = true;

						// タブを「戻る」表示とする
						GameObject.Find("FriendTabList").transform.FindChild("tab_4").FindChild("mask").gameObject.SetActive(true);

						CommonDialog.OpenFromText ("フレンドが見つかりました！", "OK");
					};

					// 異常時
					www.OnNormalError +=  delegate(NormalError normalError) {
						System.Action onCloseAction = delegate() {
								this._inputControl.enabled = true;
						};

						CommonDialog.OpenFromText(normalError.ErrorMessage, "OK", onCloseAction);
					};


					// The server key here is "user", unlike "user_id" in the request buttons.
					www.AddData("user", this._id);

					www.postConnect(GameSettings.ApiType.FriendSearch, true);

				}

			}
		}
	}

	void OnDragOut(){
		this._onMouse = false;
	}

}
