/*
 * Toggles one bit of a shared PartySceneManager filter state each time it is tapped. filterType
 * picks the state, the object name gives the bit, and a cleared bit means the item is selected and
 * shown with onColor, while a set bit shows defaultColor. Start reads the current bit so the look
 * matches the state that FilterBtn and the back buttons also read.
 */
using UnityEngine;
public class FilterPanelBtn : MonoBehaviour {
	public enum FilterType {
		MAIN,
		GROUP,
		GROUND
	};
	
	/// <summary>
	/// Starts true, so a release with no earlier press-down on this button is ignored.
	/// </summary>
	private bool _isDragOut;
	public FilterType filterType;
	private bool _isSet;
	public Color defaultColor = Color.white;
	public Color onColor = Color.gray;
	private int _flagNumber;
	private int _onPressCounter;//押下時処理のカウンタ
			
	private void Start () {
		_isDragOut = true;
		// The object name must be an integer bit number, or int.Parse throws.
		_flagNumber = int.Parse(gameObject.name);
		
		int filterState = int.MaxValue;
		switch(filterType){
			case FilterType.MAIN: 
				filterState = PartySceneManager.filterStateMain; 
				break;
			case FilterType.GROUP: 
				filterState = PartySceneManager.filterStateGroup; 
				break;
			case FilterType.GROUND: 
				filterState = PartySceneManager.filterStateGround; 
				break;
		}
		if(0 == (filterState & (1 << _flagNumber))){
			_isSet = true;
			setBtnColor(onColor);
		}else{
			_isSet = false;
			setBtnColor(defaultColor);
		}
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
			
			SoundSwitchManager.playSE( SoundManager.SE.DONE );
			_isSet = !_isSet;
			
			if(_isSet){
				switch(filterType){
					case FilterType.MAIN: 
						// XOR with int.MaxValue keeps every bit but the chosen one, and & 31 keeps
						// the shift within 0 to 31. Example: name 22 on MAIN clears bit 22 of
						// filterStateMain, and the next tap ORs it back.
						PartySceneManager.filterStateMain &= int.MaxValue ^ (1 << (_flagNumber & (31)));
						break;
					case FilterType.GROUP: 
						PartySceneManager.filterStateGroup &= int.MaxValue ^ (1 << (_flagNumber & (31)));
						break;
					case FilterType.GROUND: 
						PartySceneManager.filterStateGround &= int.MaxValue ^ (1 << (_flagNumber & (31)));
						break;
				}

				setBtnColor(onColor);
			}else{
				switch(filterType){
					case FilterType.MAIN: 
						PartySceneManager.filterStateMain |= (1 << (_flagNumber & (31)));
						break;
					case FilterType.GROUP: 
						PartySceneManager.filterStateGroup |= (1 << (_flagNumber & (31)));
						break;
					case FilterType.GROUND: 
						PartySceneManager.filterStateGround |= (1 << (_flagNumber & (31)));
						break;
				}
				setBtnColor(defaultColor);
			}
		}
	}
	
	private void OnDragOut() {
		_isDragOut = true;
	}
	
	//ボタンを光らせる
	private void setBtnColor(Color color){
		gameObject.GetComponent<UI2DSprite>().color = color;
		UI2DSprite[] btnSprites =  gameObject.GetComponentsInChildren<UI2DSprite>();
		foreach(UI2DSprite sprite in btnSprites) {
			sprite.color = color;
		}
		
		//ボタンの通常時と押下時のカラー変更
		UIButton[] btns =  gameObject.GetComponents<UIButton>();
		foreach(UIButton btn in btns) {
			btn.hover = color;
			btn.defaultColor = color;
		}
	}
}
