/**==================================================================================================================**/
// フレンド申請拒否処理
/**==================================================================================================================**/

using UnityEngine;
using System;
using WWWKit;

/**
 * @class	FriendNoticeRejectButton
 * @brief	フレンド申請拒否タブ処理クラス
 */
public class FriendNoticeRejectButton : MonoBehaviour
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
		// The user id is parsed from the parent object's name, so Start throws if the name is not
		// numeric.
		this._userId = int.Parse(this.gameObject.transform.parent.name);
	}

	/**
	 * @brief	更新時処理
	 * @retval	void
	 */
	private void Update()
	{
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
		// The counter is set on both press and release, so a release within TAP_COUNT frames of
		// the press is ignored.
		this._onPressCounter = GameSettings.TAP_COUNT;


		// 押下で反応 //
		if (isDown)  
		{  
			this._isDragOut = false;
		} else {
			if( !this._isDragOut ) {
				// This marks the release as used, so a further release without a new press does
				// nothing.
				this._isDragOut = true;

				//SE再生
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				
				//APIの呼び出し
				Action action = () =>
				{
					// Nothing is sent unless the dialog runs this action.
					WWWClient client = new WWWClient(this);
					client.OnSuccess +=	() =>
					{
						//リストの再読み込み
						GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().resetComponent();
						// Unlike approval, success only rebuilds the scene. No list is fetched and
						// no friend count is updated.
						GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().initOrganization(null, true);
					};
					
					client.OnNormalError += ( NormalError normalError ) => 
					{
						CommonDialog.OpenFromText(normalError.ErrorMessage, "BACK");
					};

					client.AddData( "user_id", this._userId.ToString() );
					// The rejected player's id is posted to FriendReject.
					client.postConnect( GameSettings.ApiType.FriendReject );
				};
				CommonDialog.OpenFromText( "このプレイヤーのフレンド申請を\n拒否しますか？", CommonDialog.CommonButtonText.NO, CommonDialog.CommonButtonText.YES, null, action );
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
}
