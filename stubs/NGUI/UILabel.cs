// Stand-in for NGUI 3.x UILabel (library not served by a registry): keeps its text, font and layout settings; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ResizeHeight = 3 }

	string mText = "";

	public UIFont bitmapFont;
	public Font trueTypeFont;
	public int fontSize = 16;
	public Color effectColor = Color.black;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public Overflow overflowMethod;
	public int spacingX;
	public int spacingY;

	// As NGUI, a null text reads back empty.
	public string text { get { return mText; } set { mText = value ?? ""; } }
}
