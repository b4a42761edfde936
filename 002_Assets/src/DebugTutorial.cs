public static class DebugTutorial
{
	// チュートリアルを進めるか(レビュー時は false)
	public static bool TutorialFlag = true;
}
