/**==================================================================================================================**/
// フレンドポップアップ閉じるボタン
/**==================================================================================================================**/

using UnityEngine;

/**
 * @class	FriendPopupCloseButton
 * @brief	フレンドポップアップ閉じるボタンクラス
 */
public class FriendPopupCloseButton : MonoBehaviour
{
	//ボタンドラッグ判定
	private bool _isDragOut;

	//ボタンカウンター
	private int _onPressCounter;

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
			// The drag flag is not set here, so repeated releases are held back only by the
			// counter.
			if( !this._isDragOut ) {

				//SE再生
				if( "CloseButton" == this.gameObject.name ) {
					// A button object named "CloseButton" plays the close sound, and every other
					// name plays the cancel sound.
					SoundSwitchManager.playSE( SoundManager.SE.CLOSE );
				} else {
					SoundSwitchManager.playSE( SoundManager.SE.CANCEL );
				}

				// 例外判定
				//.. 拠点内のフレンドマップ
				AreaMapPopupControl comp = transform.parent.parent.parent.GetComponent<AreaMapPopupControl>();
				// If the great-grandparent has an AreaMapPopupControl, closing goes through its
				// close(). Otherwise the grandparent object is simply deactivated.
				if( null == comp ) {

					this.transform.parent.parent.gameObject.SetActive( false );

				} else {
					comp.close();
				}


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
