public static class LogHelper
{
	// Log (GameSettings.DEBUG_LOG の時だけ出力する Debug に任せる)
	public static void Log(object message) {
		Debug.Log(message);
	}
}
