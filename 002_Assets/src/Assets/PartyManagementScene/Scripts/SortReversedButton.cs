/*
 * Toggles ascending or descending order for the party character list. An accepted release flips
 * PartyData.SelectSortReversed, resets the scroll, re-sorts through the SortManager, and saves the
 * flag to PlayerPrefs as 1 or 0. It then swaps the label image, which Start also sets to match the
 * current flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using WWWKit;

public class SortReversedButton : MonoBehaviour {
	//--- fields ---
	private bool _onMouse;
	private SortManager _sortManager;
	private int _onPressCounter;

	//--- property ---

	//--- methods ---
	// 初期化処理
	private void Start() {
		_onMouse = false;

		_sortManager = GameObject.Find("SortManager").GetComponent<SortManager>();
		this.setButtonSprite();
	}

	// 更新処理
	private void Update() {
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	// タップ処理
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			// _onMouse is set on press and cleared on drag-out, so only a release that follows a
			// press with no drag-out toggles the order.
			_onMouse = true;
		}
		else {
			if (_onMouse) {
				_onMouse = false;

				// SE再生
				SoundSwitchManager.playSE(SoundManager.SE.DONE);

				// 降順のフラグを切り替え
				PartyData.SelectSortReversed = !PartyData.SelectSortReversed;

				// スクロール位置を0にする
				PartySceneManager._scrollPosX = 0;
				// ソート実行
				_sortManager.partyCharaSort((int)PartyData.SelectSortType,PartyData.SelectSortReversed);

				// Saved as 1 for descending and 0 for ascending under the key SelectSortReversed.
				PlayerPrefs.SetInt("SelectSortReversed",PartyData.SelectSortReversed ?1 : 0);
				// ボタン画像切り替え
				this.setButtonSprite();
			}
		}
	}

	// ドラッグアウト処理
	private void OnDragOut() {
		_onMouse = false;
	}

	private void setButtonSprite() {
		// ソート順で設定
		Sprite buttonSprite;
		if(false == PartyData.SelectSortReversed){
			buttonSprite = Resources.Load<Sprite>( "Common/Button/Text/btn2_txt1" );
		}else{
			buttonSprite = Resources.Load<Sprite>( "Common/Button/Text/btn2_txt2" );
		}
		transform.FindChild( "Label" ).gameObject.GetComponent<UI2DSprite>().sprite2D = buttonSprite;

		// Also updates the normal sprite of each UIButton here whose tween target is named Label,
		// so the button's normal state shows the new image rather than the old one.
		UIButton[] uiButtons = this.gameObject.GetComponents<UIButton>();
		foreach(UIButton button in uiButtons){
			GameObject tweenTarget = button.tweenTarget;
			if("Label" == tweenTarget.name){
				button.normalSprite2D = buttonSprite;
			}
		}
	}

}
