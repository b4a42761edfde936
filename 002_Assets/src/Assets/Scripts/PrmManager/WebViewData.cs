/// <summary>
/// Shares one WebViewManager instance, created at class initialization, with every caller.
/// </summary>
public static class WebVieData
{
	public static WebViewManager webViewManager = new WebViewManager();

}
