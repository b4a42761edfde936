/*
 * Helpers for colour-tagged label text. They parse a hex colour and wrap lines, and they count
 * visible length; both the wrapping and the length count skip colour tags through
 * getColorsetLength. They also build a relative time string.
 */
using System;
using System.Text;
using UnityEngine;

public static class TextUtil
{
	// "ffffff" / "ffffffff" 形式のカラー文字列から色を取得
	public static Color getColorFromText(string text) {
		// Each channel is two hex digits scaled to 0..1, so "ff8000" gives r 1, g 128/255 and b 0.
		// Text shorter than six characters makes Substring throw.
		float r = Convert.ToInt32(text.Substring(0, 2), 16) / 255f;
		float g = Convert.ToInt32(text.Substring(2, 2), 16) / 255f;
		float b = Convert.ToInt32(text.Substring(4, 2), 16) / 255f;
		float a = 1f;
		if (8 <= text.Length) {
			a = Convert.ToInt32(text.Substring(6, 2), 16) / 255f;
		}
		return new Color(r, g, b, a);
	}

	// 1行の文字数で改行を入れる(カラーテキストは文字数に含めない)
	public static string enterText(string text, int lineLength) {
		StringBuilder result = new StringBuilder();
		int count = 0;
		for (int i = 0; i < text.Length; i++) {
			int colorLength = getColorsetLength(text, i);
			if (0 < colorLength) {
				result.Append(text, i, colorLength);
				// Copies the whole tag and moves past it, so tags never count toward lineLength;
				// the loop's own increment supplies the last step.
				i += colorLength - 1;
				continue;
			}
			if ('\n' == text[i]) {
				count = 0;
			} else {
				// The break goes in before the character that would overflow the line, so
				// lineLength 3 turns "abcdef" into "abc\ndef". A newline already in the text
				// resets the count.
				if (lineLength <= count) {
					result.Append('\n');
					count = 0;
				}
				count++;
			}
			result.Append(text[i]);
		}
		return result.ToString();
	}

	// 表示文字数 length までに含まれるカラーテキストの文字数
	public static int getColorsetInLength(string text, int length) {
		int colorsetLength = 0;
		int count = 0;
		int i = 0;
		while (i < text.Length) {
			int colorLength = getColorsetLength(text, i);
			if (0 < colorLength) {
				colorsetLength += colorLength;
				i += colorLength;
				continue;
			}
			// Tags are consumed before this check, so a tag directly after the length-th visible
			// character is still counted; "a[-]b" with length 1 returns 3.
			if (length <= count) {
				break;
			}
			count++;
			i++;
		}
		return colorsetLength;
	}

	// 経過時間の表示文字列
	public static string getElapsedTimeText(long nowTime, long time) {
		long elapsed = nowTime - time;
		// The difference is treated as seconds: 5400 gives "1時間前", and anything under 60 gives
		// "0分前".
		if (elapsed < 60 * 60) {
			return (elapsed / 60) + "分前";
		}
		if (elapsed < 60 * 60 * 24) {
			return (elapsed / (60 * 60)) + "時間前";
		}
		return (elapsed / (60 * 60 * 24)) + "日前";
	}

	// index から始まるカラーテキスト([ff]/[ffffff]/[ffffffff] か [-])の文字数、なければ0
	private static int getColorsetLength(string text, int index) {
		if ('[' != text[index]) {
			return 0;
		}
		int close = text.IndexOf(']', index);
		if (close < 0) {
			return 0;
		}
		string inner = text.Substring(index + 1, close - index - 1);
		// "[-]" is accepted as is. Other tags need exactly 2, 6 or 8 hex digits, so "[ab]"
		// measures 4 and "[abc]" measures 0.
		if ("-" != inner) {
			if (2 != inner.Length && 6 != inner.Length && 8 != inner.Length) {
				return 0;
			}
			foreach (char c in inner) {
				if (!Uri.IsHexDigit(c)) {
					return 0;
				}
			}
		}
		return inner.Length + 2;
	}
}
