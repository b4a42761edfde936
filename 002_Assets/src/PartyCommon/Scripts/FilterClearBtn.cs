/*
 * Clears every party filter on a full tap: all three PartySceneManager filter states go back to
 * int.MaxValue, the list is refreshed through initFilterChange, a status label under FilterManager
 * reads OFF and the states are saved to PlayerPrefs.
 */
using UnityEngine;
public class FilterClearBtn : MonoBehaviour {
	private bool _isDragOut;
	private PartySceneManager _partyManager;
	private int _onPressCounter = 0;//押下時処理のカウンタ
	
	private void Start () {
		_isDragOut = false;
		_partyManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
		Sprite sprite = ResourceManager.loadSprite("party/filter/btn2_txt36.png");		
		// Without its label sprite the button is hidden and Start stops before setting the label.
		if (null == sprite) {
			gameObject.SetActive(false);
			return ;
		}
		gameObject.transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D =sprite;
	}
	
	private void Update () {
		if(0 < _onPressCounter){
			_onPressCounter--;
		}
	}
		
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter){
			return ;
		}
		
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_isDragOut = false;

		} else if(!_isDragOut){
			_isDragOut = true;
			
			//なにかしらボタン操作がされた場合は全クリア
			SoundSwitchManager.playSE( SoundManager.SE.DONE );
			
			// Nothing happens when no filter is active, so tapping in a clear state neither
			// refreshes the list nor rewrites PlayerPrefs.
			if( int.MaxValue != PartySceneManager.filterStateMain ||
				int.MaxValue != PartySceneManager.filterStateGroup ||
				int.MaxValue != PartySceneManager.filterStateGround){

				
				PartySceneManager.filterStateMain = int.MaxValue;
				PartySceneManager.filterStateGroup = int.MaxValue;
			    PartySceneManager.filterStateGround	= int.MaxValue;
				PartySceneManager._scrollPosX = 0;
				
				_partyManager.initFilterChange(PartySceneManager.filterStateMain, PartySceneManager.filterStateGroup, PartySceneManager.filterStateGround);

				if(GameObject.Find("FilterManager")){
					GameObject.Find("FilterManager").transform.FindChild("status").GetComponent<UILabel>().text = "OFF";
				}
				
				PlayerPrefs.SetInt("filterStateMain",	PartySceneManager.filterStateMain);
			    // The group state is stored under the key filterStateOnlyGroup.
			    PlayerPrefs.SetInt("filterStateOnlyGroup",	PartySceneManager.filterStateGroup);
				PlayerPrefs.SetInt("filterStateGround",	PartySceneManager.filterStateGround);
			}
		}
	}	
}
