/*
 * Provides file helpers, including saving and loading UTF-8 text encrypted through UtilData, whose
 * AES key must be set first.
 */
using System.IO;
using System.Text;

public static class UtilFile
{
	public static bool FileExists(string path) {
		return File.Exists(path);
	}

	public static void removeFile(string path) {
		if (File.Exists(path)) {
			File.Delete(path);
		}
	}

	// 文字列を AES で暗号化して保存(鍵は UtilData.setAesKey)
	public static void saveAES(string text, string path) {
		// Creates any missing parent folders first; an existing folder is left as is.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, UtilData.encryptAES(Encoding.UTF8.GetBytes(text)));
	}

	// AES で暗号化したファイルを読み込む
	public static string loadAES(string path) {
		return Encoding.UTF8.GetString(UtilData.decryptAES(File.ReadAllBytes(path)));
	}
}
