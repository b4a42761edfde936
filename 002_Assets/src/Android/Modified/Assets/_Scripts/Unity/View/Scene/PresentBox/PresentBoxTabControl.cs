using UnityEngine;

/// <summary>
/// Present box tab control.
/// </summary>
public class PresentBoxTabControl : MonoBehaviour {
	
	/// <summary>
	/// The tab max.
	/// </summary>
    private const int TAB_MAX = 3;
	
	/// <summary>
	/// The on mouse.
	/// </summary>
	bool _onMouse;
	/// <summary>
	/// The on press counter.
	/// </summary>
	int _onPressCounter;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
    void Start () {
		_onMouse = false;
    }
	
	/// <summary>
	/// Update this instance.
	/// </summary>
    void Update () {
		// Debounce: OnPress is ignored until this reaches 0. Both press and release restart it, so
		// a release within TAP_COUNT frames of the press is dropped.
		if(0 < _onPressCounter)
		{
			_onPressCounter--;
		}
    }
	
	/// <summary>
	/// Raises the press event.
	/// </summary>
	/// <param name="isDown">If set to <c>true</c> is down.</param>
	void OnPress(bool isDown)
	{
		if(0 < _onPressCounter)
		{
			return;
		}
		
		_onPressCounter = GameSettings.TAP_COUNT;
		
		
		// ボタンを押した
		if(isDown)
		{
			_onMouse = true;
		}
		// ボタンに触っていてボタンを離した
		else if(_onMouse)
		{
			_onMouse = false;
			
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			
			// The tab is chosen by the parent's name, tab_1 to tab_3. Any other name gives -1: all
			// three tabs get masked and the filter is left unchanged.
			int tabIndex = checkTabIndex(gameObject.transform.parent.name);
			showMask(tabIndex);
			// Hiding this object stops the active tab from being pressed again. The other two tabs
			// are masked.
			gameObject.SetActive(false);
			
			switch(tabIndex)
			{
				case 1:
					GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().chaneTag(PresentBoxManager.PresentTagType.All);
					break;
				case 2:
					GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().chaneTag(PresentBoxManager.PresentTagType.Character);
					break;
				case 3:
					GameObject.Find("PresentBoxManager").GetComponent<PresentBoxManager>().chaneTag(PresentBoxManager.PresentTagType.Item);
					break;
			}
		}
	}
	
	void OnDragOut()
	{
		_onMouse = false;
	}
	
	private int checkTabIndex(string tabName)
	{
		if (tabName == "tab_1") return 1;
		if (tabName == "tab_2") return 2;
		if (tabName == "tab_3") return 3;
		
		return -1;
	}
	
	private void showMask(int activeIndex)
	{
		for(int i = 1 ; i <= 3 ; i++)
		{
			if(activeIndex != i)
			{
				string tabName = "tab_" + i;
				GameObject.Find("UI Root/Tabs").transform.FindChild(tabName).FindChild("mask").gameObject.SetActive(true);
			}
		}
	}
}
