/*
 * Handles a tap on one deck tab. It reads the deck number from the parent object's name, and has
 * the PartyTabChange on PartyTabList/changeTab refresh tab visibility and masks. It then sets
 * PartySceneManager.DeckNo and asks the PartySceneManager on CharacterManager to rebuild the
 * organization view.
 */
using UnityEngine;
using WWWKit;

public class PartyTabControl : MonoBehaviour {
	//--- const ---
	// 最大数
	private const int TAB_MAX = 6;

	//--- field ---
	private bool _isDragOut;
	private int _onPressCounter;
	private PartyTabChange _partyTabChange;
	private int _deckNum = TAB_MAX;

	//--- property ---

	//--- method ---
	// 初期化処理
	private void Start() {
		_isDragOut = false;
		_deckNum = UserData.trnUserDeck.Count;

		// The changeTab object must exist under PartyTabList when this Start runs.
		_partyTabChange = GameObject.Find("PartyTabList").transform.FindChild("changeTab").gameObject.GetComponent<PartyTabChange>();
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
			_isDragOut = false;
		} else {
			if (_isDragOut) {
				return;
			}
			_isDragOut = true;

			// SE再生
			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			// The parent's name has the form tab_N, and N is the deck number.
			int index=checkTabIndex(gameObject.transform.parent.name);

			// 選択中のデッキデータを設定
			_partyTabChange.showMask(index);
			PartySceneManager.DeckNo = index;
			GameObject.Find("CharacterManager").GetComponent<PartySceneManager>().initOrganization();
		}
	}

	// タップアウト処理
	private void OnDragOut() {
		_isDragOut = true;
	}

	private int checkTabIndex(string tabName) {
		for (int count = 1; count <= _deckNum; count++) {
			// クリックされたタブを検索
			if (tabName == "tab_" + count.ToString ()) {
				return count;
			}
 		}
		// Returns -1 when the name matches no tab from tab_1 up to the deck count. showMask then
		// unmasks no tab.
		return -1;
	}

}
