/**==================================================================================================================**/
// フレンド申請承認処理
/**==================================================================================================================**/

using UnityEngine;
using System;
using WWWKit;

/**
 * @class	FriendNoticeApproveButton
 * @brief	フレンド申請承認タブ処理クラス
 */
public class FriendNoticeApproveButton : MonoBehaviour
{
	//UserID
	private int _userId;

	//ドラックフラグ
	private bool _isDragOut;

	//ボタンカウンター
	private int _onPressCounter;

	/**
	 * @brief	開始時初期化
	 * @retval	void
	 */
	private void Start()
	{
		// The user id comes from the parent object's name, which must parse as an int or Start
		// throws.
		this._userId = int.Parse(this.gameObject.transform.parent.name);

		// Fills the maximum-friends label from the shared common data.
		UILabel label = GameObject.Find("UI Root/FriendNum/Max").GetComponent<UILabel>();
		label.text = ConnectData.commonData.maxFriendCount.ToString();
	}

	/**
	 * @brief	更新時処理
	 * @retval	void
	 */
	private void Update()
	{
		// The counter counts down one per frame. OnPress ignores input while it is above zero.
		if( 0 < this._onPressCounter ) {
			this._onPressCounter--;
		}
	}

	/**
	 * @brief	長押し処理
	 * @param	bool isDown
	 * @retval	void
	 */
	private void OnPress(bool isDown)
	{
		//連打防止
		if( 0 < this._onPressCounter ) {
			return;
		}
		// The counter is set on every accepted event, press or release, so a release counts only
		// once TAP_COUNT frames have passed since the accepted press.
		this._onPressCounter = GameSettings.TAP_COUNT;


		// 押下で反応 //
		if (isDown)  
		{  
			// A press clears the drag flag. OnDragOut sets it, so a release acts only if the
			// finger never left the button since the press.
			this._isDragOut = false;
		} else {
			if( !this._isDragOut ) {
				// Setting the flag here means a second release without a new press does nothing.
				this._isDragOut = true;

				//SE再生
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				
				//APIの呼び出し
				Action action = () =>
				{
					// The request is only built inside the action handed to the confirmation
					// dialog, so nothing is sent unless the dialog runs it.
					WWWClient client = new WWWClient(this);
					// After approval the friend list is fetched again, not edited locally.
					client.OnSuccess +=	() =>
					{
						//リストを取得する
						this.getList();
					};
					
					client.OnNormalError += ( NormalError normalError ) => 
					{
						CommonDialog.OpenFromText(normalError.ErrorMessage, "BACK");
					};

					// The approved player's id is posted to FriendApprove.
					client.AddData( "user_id", this._userId.ToString() );
					client.postConnect( GameSettings.ApiType.FriendApprove );
				};
				CommonDialog.OpenFromText( "このプレイヤーのフレンド申請を\n承認しますか？", CommonDialog.CommonButtonText.NO, CommonDialog.CommonButtonText.YES, null, action );
			}
		}
	}
	
	/**
	 * @brief	ドラック動作
	 * @retval	void
	 */
	private void OnDragOut()
	{
		this._isDragOut = true;
	}

	/**
	 * @brief	リストの取得
	 * @retval	void
	 */
	private void getList()
	{
		// Requests FriendList. On success it shows the "New" badge on tab_1, rebuilds the scene
		// and updates the friend count.
		WWWClient client = new WWWClient( this );
		client.OnSuccess += () =>
		{
			
			//通知を行う
			GameObject	tabEl1	= GameObject.Find("UI Root/FriendTabList").transform.FindChild("tab_1/New").gameObject;
			tabEl1.SetActive( true );
			
			//リストの再読み込み
			GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().resetComponent();
			// resetComponent runs before initOrganization so the list is rebuilt from scratch.
			GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().initOrganization(null, true);
			
			//.. マイフレンド数をカウントアップするのだが、トランザクションが返ってくるのが遅い
			GameObject	friendNumEl = GameObject.Find("UI Root/FriendNum/Num").gameObject;
			// The count is read from UserData.trnFriendList after the FriendList response, so it
			// reflects the newly approved friend.
			friendNumEl.GetComponent<UILabel>().text = UserData.trnFriendList.Count.ToString();
		};
		client.OnNormalError += ( NormalError normalError ) => 
		{
			CommonDialog.OpenFromText(normalError.ErrorMessage, "BACK");
		};

		client.postConnect( GameSettings.ApiType.FriendList );
	}

}
