/**==================================================================================================================**/
// フレンド解除ボタン処理
/**==================================================================================================================**/

using UnityEngine;
using System;
using System.Collections.Generic;
using WWWKit;


/**
 * @class	FriendRemoveButton
 * @brief	フレンド解除ボタン処理クラス
 */
public class FriendRemoveButton : MonoBehaviour
{
	//UserID
	public int _userId;

	//ボタンドラッグ判定
	private bool _isDragOut;

	//ボタンカウンター
	private int _onPressCounter;

	/**
	 * @brief	開始時初期化
	 * @retval	void
	 */
	private void Start()
	{
		// The flag starts true, so a release with no prior press on this button does nothing.
		this._isDragOut = true;

		//スプライトを変更
		Sprite sprit = Resources.Load<Sprite>( "Common/Button/btn_small_4" );
		// The button sprite is replaced from Resources when the button starts.
		this.gameObject.GetComponent<UI2DSprite>().sprite2D = sprit;

	}

	/**
	 * @brief	更新処理
	 * @retval	void
	 */
	private void Update()
	{
		if( 0 < this._onPressCounter ) {
			this._onPressCounter--;
		}
	}

	/**
	 * @brief	ボタン長押し処理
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
						//フレンドリストから除外
						if( UserData.trnFriendList.ContainsKey(this._userId) ) {
							UserData.trnFriendList.Remove( this._userId );
						}

						//リストの再読み込み
						GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().resetComponent();
						GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().initOrganization(null, true);

						// The grandparent, the popup window, is hidden after the list is rebuilt.
						this.transform.parent.parent.gameObject.SetActive(false);

					};

				
					client.OnNormalError += ( NormalError normalError ) => 
					{
						CommonDialog.OpenFromText(normalError.ErrorMessage, "BACK");
					};

					client.AddData("user_id", this._userId.ToString());
					// The removed player's id is posted to FriendRemove.
					client.postConnect( GameSettings.ApiType.FriendRemove );
				};
				CommonDialog.OpenFromText( "このプレイヤーとのフレンドを\n解除しますか？", "いいえ", "はい", null, action );
			}
		}
	}

	/**
	 * @brief	ドラック時動作
	 * @retval	void
	 */
	private void OnDragOut()
	{
		this._isDragOut = true;
	}
}
