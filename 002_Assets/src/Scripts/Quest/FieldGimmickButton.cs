/*
 * A field gimmick hint button configured from space-separated parameter lines. GIMMICK lines
 * register a title and a hint per gimmick id, and the PARAM lines lay out the button sprite and
 * the optional label. init shows the button, or its parent when a label is assigned, only for
 * registered ids. A clean tap then opens the hint in a dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldGimmickButton : MonoBehaviour {
	private string _popupText = "";

	[SerializeField]
	private UI2DSprite _spButton;
	[SerializeField]
	private UILabel _text;

	private bool _onMouse;
	private int _onPressCounter;

	private Dictionary<int,GIMMICK> _gimmickList = new Dictionary<int, GIMMICK>();
	private class GIMMICK {
		public GIMMICK(string title , string hint)
		{
			_title = title;
			_hint = hint;
		}
		public string _title{private set; get;}
		public string _hint{private set; get;}
	}
	public void setGimmick(string paramText)
	{
		if( "" == paramText )
		{
			return;
		}
		var splits = paramText.Split( ' ' );
		
		var param = splits[0];
		// value is the rest of the line after the keyword, rejoined with single spaces plus a
		// trailing space, and is passed to the layout helpers.
		var value = "";
		for( int i = 1 ; i < splits.Length ; ++i )
		{
			value += splits[ i ] + " ";
		}
		
		switch( param )
		{
		case "GIMMICK":
			// A GIMMICK line reads "GIMMICK id title hint", so the title and hint are single
			// tokens without spaces. The two characters backslash and n inside them become a line
			// break.
			_gimmickList[int.Parse(splits[1])] = new GIMMICK( splits[2].Replace("\\n", "\n") , splits[3].Replace("\\n", "\n"));
			break;
		case "GIMMICK_PARAM_PARTY":	//画像の座標は
		case "GIMMICK_PARAM":
			LayoutUtil.setupSprite( _spButton , value );
			break;
		case "GIMMICK_TEXT_PARAM":
			if(null != _text) {
				LayoutUtil.setupLabel( _text , value );
			}
			break;
		}
	}

	public void init(int fieldGimmickId)
	{
		if(_gimmickList.ContainsKey(fieldGimmickId)) {
			_popupText = _gimmickList[fieldGimmickId]._hint;
			if(null == _text) {
				gameObject.SetActive(true);
			}else {
				_text.text = _gimmickList[fieldGimmickId]._title;
				gameObject.transform.parent.gameObject.SetActive(true);
			}
		}else {
			_popupText = "";
			if(null == _text) {
				gameObject.SetActive(false);
			}else {
				_text.text = "";
				gameObject.transform.parent.gameObject.SetActive(false);
			}
		}
	}

	void Update()
	{
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	private void OnPress( bool isDown )
	{
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if ( isDown )
		{
			_onMouse = true;
		}
		else if( _onMouse )
		{
			_onMouse = false;
			//SE
			SoundSwitchManager.playSE( SoundManager.SE.DONE );
			//Alert
			CommonDialog.OpenFromText( _popupText , "OK" , null );
		}
	}
	private void OnDragOut()
	{
		_onMouse = false;
	}
}
