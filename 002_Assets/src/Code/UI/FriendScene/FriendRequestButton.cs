/*
 * Drives a toggle button on a player row that either sends a friend request to that player or
 * withdraws one, depending on `_isRequest`. The player id is parsed from the parent object's name
 * in `Start`, which also sets the button to its "apply" look. A tap release opens a YES/NO dialog,
 * and YES posts FriendApply or FriendCancel with that id. On success, `changeButton` flips
 * `_isRequest` and the sprites, so the next tap takes the other branch.
 */
using UnityEngine;
using WWWKit;

public class FriendRequestButton : MonoBehaviour {
	private int _userId;
	private bool _isDragOut;
	private bool _isRequest;
	/// <summary>
	/// Tap throttle: any press or release that arrives while this is above zero is ignored, and
	/// each accepted event resets it to `GameSettings.TAP_COUNT`; `Update` counts it down by one
	/// per frame.
	/// </summary>
	private int _onPressCounter;

	// Use this for initialization
	void Start () {
		// The parent's name must be a plain integer such as "1024"; anything else makes
		// `int.Parse` throw and `_userId` stays 0.
		_userId = int.Parse(this.gameObject.transform.parent.name);

		changeButton(false);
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
			// A new press clears the drag flag, so only a release that follows a press without a
			// drag-out acts.
			_isDragOut = false;
		}else{
			if(true != _isDragOut){
				// Set on release so a second release without a new press does nothing.
				_isDragOut = true;

				// SE
				SoundSwitchManager.playSE(SoundManager.SE.DONE);

				// Not yet requested: confirm, then apply.
				if(false == _isRequest){
					System.Action okAction = delegate(){
						WWWClient www = new WWWClient(this);
						
						www.OnSuccess += delegate() {
							System.Action okBack = delegate(){
								getList();

							};
							// Closing this dialog with OK calls `getList`, which posts FriendList.
							CommonDialog.OpenFromText ("フレンド申請を行いました！", "OK" ,okBack);
							
							// Runs right after the dialog is opened, not when it is closed, so the
							// button already shows the cancel look behind the dialog.
							changeButton(true);
						};
						
						// 異常時
						www.OnNormalError +=  delegate(NormalError normalError) {
							CommonDialog.OpenFromText (normalError.ErrorMessage, "BACK");
						};
						
						
						www.AddData("user_id", _userId.ToString());

						www.postConnect(GameSettings.ApiType.FriendApply, true);
					};
					CommonDialog.OpenFromText("このプレイヤーに\nフレンド申請をしますか？",
					                         CommonDialog.CommonButtonText.NO,
					                         CommonDialog.CommonButtonText.YES,
					                         null,	// 戻る
					                         okAction	// 進む
					                         );
				}else{
					// Already requested: confirm, then withdraw, and on success return to the
					// apply look.
					System.Action okAction = delegate(){
						WWWClient www = new WWWClient(this);
						
						www.OnSuccess += delegate() {
							changeButton(false);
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
	}

	void OnDragOut(){
		_isDragOut = true;
	}

	/// <summary>
	/// Records the request state and swaps both the button background and its child "LabelSprite"
	/// text image. It also swaps the `normalSprite2D` of every `UIButton` on this object, matched
	/// by tween target name, so the button returns to the new sprite, not the old one, when its
	/// pressed/hover state ends. `request` false gives btn_small_1 with btn1_txt4, and true gives
	/// btn_small_4 with btn1_txt1.
	/// </summary>
	void changeButton(bool request){
		this._isRequest = request;

		if(false == this._isRequest){
			this.gameObject.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Button/btn_small_1");
			transform.FindChild("LabelSprite").gameObject.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Button/Text/btn1_txt4");

			UIButton[] buttons = this.gameObject.GetComponents<UIButton>();
			foreach( UIButton button in buttons ){
				// Buttons whose tween target has any other name are left unchanged.
				switch( button.tweenTarget.name ){
				case "RequestButton":
					button.normalSprite2D = Resources.Load<Sprite>("Common/Button/btn_small_1");
					break;
				case "LabelSprite":
					button.normalSprite2D = Resources.Load<Sprite>("Common/Button/Text/btn1_txt4");
					break;
				default:
					break;
				}
			}
		}else{
			this.gameObject.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Button/btn_small_4");
			transform.FindChild("LabelSprite").gameObject.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Button/Text/btn1_txt1");

			UIButton[] buttons = this.gameObject.GetComponents<UIButton>();
			foreach( UIButton button in buttons ){
				switch( button.tweenTarget.name ){
				case "RequestButton":
					button.normalSprite2D = Resources.Load<Sprite>("Common/Button/btn_small_4");
					break;
				case "LabelSprite":
					button.normalSprite2D = Resources.Load<Sprite>("Common/Button/Text/btn1_txt1");
					break;
				default:
					break;
				}
			}
		}

	}
	/// <summary>
	/// Posts FriendList with no extra data; only the error path shows anything.
	/// </summary>
	private void getList(){
		WWWClient www = new WWWClient(this);
		
		www.OnSuccess += delegate() {
			
		};
		
		// 異常時
		www.OnNormalError +=  delegate(NormalError normalError) {
			CommonDialog.OpenFromText (normalError.ErrorMessage, "BACK");
		};
		
		
		www.postConnect(GameSettings.ApiType.FriendList, true);
	}
}
