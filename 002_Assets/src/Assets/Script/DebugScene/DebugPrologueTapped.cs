public static class DebugPrologueTapped
{
	// デバッグで選んだ ADV の種類
	public static SceneStart.advType type;
}
