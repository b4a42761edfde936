/*
 * Handles a tab button that sits under a parent named "tab_1" to "tab_4". On a tap release it
 * masks every other tab, hides itself, and switches the scene status for its tab: 1 LIST, 2
 * REQUEST_LIST, 3 NOTICE_LIST, 4 SEARCH.
 */
using UnityEngine;

public class FriendTabControl : MonoBehaviour {

	/// <summary>
	/// Tabs are numbered 1 to `TAB_MAX` inclusive, matching the names "tab_1" to "tab_4".
	/// </summary>
	private const int TAB_MAX = 4;

	private bool _onMouse;

	private int _onPressCounter;


	// Use this for initialization
	void Start () {
	
		_onMouse = false;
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
			this._onMouse = true;
		}else{
			if(true == this._onMouse){
				this._onMouse = false;
				
				// SE
				SoundSwitchManager.playSE(SoundManager.SE.DONE);

				// 場所の特定
				int tapIndex = checkTabIndex(this.gameObject.transform.parent.name);

				// マスクオンオフ
				this.showMask(tapIndex);

				// 自分自身のタブは非表示
				this.gameObject.SetActive(false);

				// Example: a parent named "tab_2" masks tabs 1, 3 and 4 and switches to
				// REQUEST_LIST. An unrecognised name gives -1, which masks all four tabs and
				// changes no status.
				switch(tapIndex){
				case 1:
					GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().changeSceneStatus(FriendSceneManager.FriendSceneStatus.LIST);
					break;
				case 2:
					GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().changeSceneStatus(FriendSceneManager.FriendSceneStatus.REQUEST_LIST);
					break;
				case 3:
					GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().changeSceneStatus(FriendSceneManager.FriendSceneStatus.NOTICE_LIST);
					break;
				case 4:
					GameObject.Find("FriendManager").GetComponent<FriendSceneManager>().changeSceneStatus(FriendSceneManager.FriendSceneStatus.SEARCH);
					break;
				default:
					break;
				}

			}
		}
	}
	
	void OnDragOut(){
		this._onMouse = false;
	}

	// 位置の特定
	private int checkTabIndex(string tabName){
		if(tabName == "tab_1"){
			return 1;
		}
		if(tabName == "tab_2"){
			return 2;
		}
		if(tabName == "tab_3"){
			return 3;
		}
		if(tabName == "tab_4"){
			return 4;
		}

		// error
		return -1;
	}

	/// <summary>
	/// Shows the "mask" child of each tab other than `activeIndex`; it never hides any mask, so a
	/// tab masked earlier stays masked here.
	/// </summary>
	private void showMask(int activeIndex){
		for(int i = 1;i <= TAB_MAX;i ++){
			if(activeIndex != i){
				string tabName = "tab_" + i.ToString();
				Debug.Log(tabName);
				
				// 他のタブをマスクで隠す
				GameObject.Find("UI Root/FriendTabList").transform.FindChild(tabName).FindChild("mask").gameObject.SetActive(true);
			}
		}
	}
}
