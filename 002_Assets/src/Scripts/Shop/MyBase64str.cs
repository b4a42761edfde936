/*
 * Base64-encodes a string's bytes in the encoding named to the constructor, where
 * Encoding.GetEncoding throws for an unknown name.
 */
using System;
using System.Text;

/// <summary>
/// 文字列のBase64変換
/// </summary>
public class MyBase64str {
	private Encoding _encoding;

	/// <param name="encodingName">文字コード名("UTF-8"など)</param>
	public MyBase64str(string encodingName) {
		_encoding = Encoding.GetEncoding(encodingName);
	}

	public string Encode(string text) {
		return Convert.ToBase64String(_encoding.GetBytes(text));
	}
}
