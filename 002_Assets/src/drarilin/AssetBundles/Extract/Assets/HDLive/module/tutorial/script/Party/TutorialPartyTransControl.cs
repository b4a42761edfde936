/*
 * Turns taps on a tutorial button into scene changes. A release with no drag-out loads PartyScene
 * from HomeScene, or loads the organization scene asynchronously from PartyScene. Update runs down
 * the tap cooldown, and once the async load is done it advances the scenario, hides the guide
 * image and destroys this object.
 */
using UnityEngine;

public class TutorialPartyTransControl : MonoBehaviour {
	
	bool _isDragOut;
	AsyncOperation _ao;
	bool _isLoad;

	private int _onPressCounter = 0;

	// Use this for initialization
	void Start () {
		_isDragOut = false;
	}

	void OnPress(bool isDown) {
		
		// スパムクリック防止
		if (0 < _onPressCounter) {
			return;
		}
		// 次にクリックできるようになるフレーム
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if(isDown) {
			_isDragOut = false;
		}else {
			
			//中でドラッグしていたのなら除外
			if(_isDragOut) {
				return;
			}
			
			//ホームシーンから引く時はパーティシーン一択
			if(Application.loadedLevelName == "HomeScene") {

				SceneTransitionManager.LoadLevel("PartyScene", true, true, true);

				TutorialData.SenarioNo++;
			}
			else if(Application.loadedLevelName == "PartyScene") {
				
				PartyData.Scene = "Organization";
				PartyData.preScene = Application.loadedLevelName;
				_ao = Application.LoadLevelAsync("PartyOrganizaationScene");
				_ao.priority = 0;
				_isLoad = false;
			}
		}
	}
	
	void OnDragOut() {
		_isDragOut = true;
	}
	
	void Update() {
		

		// スパムクリック防止
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
		
		// _isLoad makes sure the finish steps run only once.
		if(null != _ao && _ao.isDone && !_isLoad) {
			_isLoad = true;
			TutorialData.SenarioNo++;
			GameObject.Find("TutorialPanel").GetComponent<TutorialImageManager>().ParkGuideState = false;
			Destroy (gameObject);
		}
	}
}
