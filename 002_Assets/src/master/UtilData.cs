/*
 * Provides AES with a key and IV hashed from one string, and conversions between now, Unix epoch
 * seconds and local time; setAesKey must run before either AES call.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class UtilData
{
	static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	// AES の鍵(文字列から鍵と IV を作る)
	static byte[] _aesKey;
	static byte[] _aesIv;

	public static void setAesKey(string key) {
		byte[] keyBytes = Encoding.UTF8.GetBytes(key);
		// SHA-256 gives the 32-byte AES-256 key and MD5 the 16-byte IV, so the same string always
		// yields the same pair.
		_aesKey = SHA256.Create().ComputeHash(keyBytes);
		_aesIv = MD5.Create().ComputeHash(keyBytes);
	}

	// AES 暗号化
	public static byte[] encryptAES(byte[] data) {
		using (Aes aes = Aes.Create()) {
			return aes.CreateEncryptor(_aesKey, _aesIv).TransformFinalBlock(data, 0, data.Length);
		}
	}

	// AES 復号
	public static byte[] decryptAES(byte[] data) {
		using (Aes aes = Aes.Create()) {
			return aes.CreateDecryptor(_aesKey, _aesIv).TransformFinalBlock(data, 0, data.Length);
		}
	}

	// 現在時刻取得（エポック秒）
	public static long getNowTimeStmp() {
		// The cast truncates fractional seconds toward zero.
		return (long)(DateTime.UtcNow - UNIX_EPOCH).TotalSeconds;
	}

	// エポック秒から日時(端末の時刻)を取得
	public static DateTime getDateTime(long timeStmp) {
		return UNIX_EPOCH.AddSeconds(timeStmp).ToLocalTime();
	}
}
