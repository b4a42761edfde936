/*
 * Switches the equip screen's tab when this tab button is released. Presses pass through the same
 * frame counter and drag-out filter as the other equip buttons. The parent's name, tab_1 or tab_2,
 * gives the tab index, which is cast to EquipControl.TabState and passed to EquipControl.Init.
 * Before that, the masks of the other tabs under UITabList are shown.
 */
using UnityEngine;

public class EquipTabControl : MonoBehaviour {

	private const int TAB_MAX = 2;

	bool _isDragOut;
	int _onPressCounter;

	// Use this for initialization
	void Start () {
		_isDragOut = false;
	}
	
	// Update is called once per frame
	void Update () {
		if( 0 < _onPressCounter )
		{
			_onPressCounter--;
		}
	}
	

	// OnPressイベント
	void OnPress( bool isDown )
	{
		if( 0 < _onPressCounter )
		{
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if( isDown )
		{
			_isDragOut = false;
		}
		else
		{
			if( _isDragOut )
			{
				return;
			}
			_isDragOut = true;

			SoundSwitchManager.playSE( SoundManager.SE.DONE );

			// The button hides itself even if its parent name is not recognised and no tab change
			// follows.
			gameObject.SetActive( false );

			int tabIndex = checkTabIndex( transform.parent.name );
			// 存在していたらEquipControlを呼び出す
			if( -1 != tabIndex )
			{
				GameObject.Find("EquipControl").GetComponent<EquipControl>().Init( (EquipControl.TabState)tabIndex );
			}

		}
	}
	
	// 外して離したら
	void OnDragOut()
	{
		_isDragOut = true;
	}
	
	/// <summary>
	/// タブ内に存在するかチェックしmaskを表示する
	/// </summary>
	/// <param name="tabName">Tab name.</param>
	private int checkTabIndex( string tabName )
	{
		// Matches names from tab_1 to tab_TAB_MAX, so a match returns 1 or 2, and any other name
		// returns -1.
		for( int i = 1 ; i <= TAB_MAX ; i ++ )
		{
			if( tabName == "tab_" + i.ToString() )
			{
				// mask処理
				showMask( i );
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// UITabListのオブジェクトを取得　activeIndex以外のmaskを有効化
	/// </summary>
	/// <param name="activeIndex">Active index.</param>
	private void showMask( int activeIndex )
	{
		// Only turns masks on for the tabs other than activeIndex. Nothing here hides the active
		// tab's mask or reactivates the other tab buttons.
		for( int i = 1 ; i <= TAB_MAX ; i++ )
		{
			if( activeIndex != i )
			{
				string tabName = "tab_" + i.ToString();
				// maskを有効化
				GameObject.Find( "UITabList" ).transform.FindChild( tabName ).FindChild( "mask" ).gameObject.SetActive(true);
			}
		}
	}
}
