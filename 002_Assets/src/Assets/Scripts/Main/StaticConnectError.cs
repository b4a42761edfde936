/// <summary>
/// Holds the last connection error's code and message as shared static fields.
/// </summary>
public static class ConnectError {
	// エラーを取得する
	public static int code;
	public static string message;
	
	
	public static int ERROR_CODE_NG_WORD = 2002;
}
