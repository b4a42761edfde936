/*
 * encode and decode undo each other. Applying the same XOR twice restores the bytes, and decode
 * puts back the padding that encode strips.
 */
using System;
using System.Text;

/// <summary>
/// 通信の暗号化(WWWClient.CONECT_CODE)
/// 送信する値はencode、受信した本文はdecodeしてからJSONとして読む。サーバも同じ方式で逆を行う。
/// 方式: UTF-8のバイト列をKEYでXORし、URLで安全なBase64(+→-、/→_、末尾の=なし)にする
/// </summary>
public static class ConnectCode {
	private const string KEY = "JapariPark";

	public static string encode(string text) {
		byte[] data = xor(Encoding.UTF8.GetBytes(text));
		return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
	}

	public static string decode(string text) {
		string base64 = text.Trim().Replace('-', '+').Replace('_', '/');
		// Example: a body of 6 characters gets (4 - 6 % 4) % 4 = 2 padding marks; a body of 8 gets
		// none.
		base64 += new string('=', (4 - base64.Length % 4) % 4);
		return Encoding.UTF8.GetString(xor(Convert.FromBase64String(base64)));
	}

	private static byte[] xor(byte[] data) {
		byte[] key = Encoding.ASCII.GetBytes(KEY);
		for (int i = 0; i < data.Length; i++) {
			// Byte i uses key byte i % key.Length; with the 10-byte key, byte 12 uses key byte 2.
			// The array passed in is changed in place.
			data[i] ^= key[i % key.Length];
		}
		return data;
	}
}
