/*
 * A boss speech popup. setParam routes SERIF lines to the base-sprite layout and SERIF_TEXT lines
 * to the label layout, passing on the remaining tokens, and setSerif sets the spoken text.
 */
using UnityEngine;

public class QuestPopupBossSerif : MonoBehaviour {
	[SerializeField]
	private UI2DSprite _spBase;
	[SerializeField]
	private UILabel _text;

	public void setParam(string paramText)
	{
		if( "" == paramText )
		{
			return;
		}
		var splits = paramText.Split( ' ' );
		
		var param = splits[0];
		var value = "";
		for( int i = 1 ; i < splits.Length ; ++i )
		{
			value += splits[ i ] + " ";
		}
		
		switch( param )
		{
		case "SERIF":
			LayoutUtil.setupSprite( _spBase , value );
			break;
		case "SERIF_TEXT":
			LayoutUtil.setupLabel( _text , value );
			break;
		}
	}

	public void setSerif(string characterSerif)
	{
		_text.text = characterSerif;
	}
}
