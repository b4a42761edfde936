/*
 * Shows text typewriter-style. Tags are stripped as text is added, and Update reveals showSpeed
 * more characters each frame. pack pushes the visible prefix and the colour, with alpha scaled by
 * opacity, to a UILabel that Awake adds. complete fires showTextComplete once per reveal; addText
 * rearms it, and showAllCharacter jumps straight to the end.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

/*
 * ADVのテキスト表示（文字送り）
 * [a=left] [c=#ffffff] などのタグを除いた文字列を showSpeed 文字/フレームで表示していき、
 * 最後まで表示したら showTextComplete を呼ぶ。表示中の文字列は同じオブジェクトの UILabel に反映する
 */
public class TextView : MonoBehaviour
{
	public enum TextAlign
	{
		TextAlignLeft,
		TextAlignCenter,
		TextAlignRight,
	}

	/// <summary>
	/// Matches [a], [c], their closing forms and any =value, so "[c=#ffffff]hi[/c]" leaves "hi";
	/// other bracketed text is kept.
	/// </summary>
	private static readonly Regex TAG = new Regex(@"\[/?[ac](=[^\]]*)?\]");

	public Color fontColor = Color.white;
	public int lineSpace;
	public bool showLengthEnabled = true;	// 文字送りするか
	public int showSpeed = 1;				// 1フレームに表示する文字数
	public int showLength;					// 表示済みの文字数
	public bool isLog;
	public TextAlign textAlign;
	public Action showTextComplete;			// 最後まで表示した時

	public string plainText { get; private set; }

	private UILabel _label;
	private float _opacity = 1f;
	private bool _isComplete;

	void Awake()
	{
		plainText = string.Empty;
		_label = gameObject.AddComponent<UILabel>();
	}

	void Update()
	{
		if (!showLengthEnabled || _isComplete) {
			return;
		}
		// Clamped so showLength never passes the text length; an empty text completes on the first
		// enabled frame.
		showLength = Math.Min(showLength + showSpeed, getContentLength());
		if (showLength >= getContentLength()) {
			complete();
		}
		pack();
	}

	public void setText(string text)
	{
		clearText();
		addText(text);
	}

	public void addText(string text)
	{
		plainText += TAG.Replace(text, string.Empty);
		_isComplete = false;
		pack();
	}

	public void clearText()
	{
		plainText = string.Empty;
		showLength = 0;
		pack();
	}

	public int getContentLength()
	{
		return plainText.Length;
	}

	// 残りの文字を全部表示する
	public void showAllCharacter()
	{
		showLength = getContentLength();
		complete();
		pack();
	}

	public void setTextOpacity(float opacity)
	{
		_opacity = opacity;
		pack();
	}

	// 表示内容をラベルに反映する
	public void pack()
	{
		// Math.Min keeps Substring in range when a caller has set the public showLength beyond the
		// text.
		_label.text = showLengthEnabled ? plainText.Substring(0, Math.Min(showLength, plainText.Length)) : plainText;
		_label.color = new Color(fontColor.r, fontColor.g, fontColor.b, fontColor.a * _opacity);
	}

	private void complete()
	{
		if (_isComplete) {
			return;
		}
		_isComplete = true;
		if (null != showTextComplete) {
			showTextComplete();
		}
	}
}
