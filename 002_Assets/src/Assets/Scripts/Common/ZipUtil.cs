using System.IO.Compression;

/// <summary>
/// ZIPの展開(ダウンロードしたリソース)
/// </summary>
public static class ZipUtil {
	/// <summary>
	/// zipFilePathのZIPをlocationへ展開する(同名のファイルは上書き)
	/// </summary>
	public static void Unzip(string zipFilePath, string location) {
		ZipFile.ExtractToDirectory(zipFilePath, location, true);
	}
}
