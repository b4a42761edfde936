// クエストの難易度(Stamina などの配列番号は -1)
public enum Difficulty {
	Normal = 1,
	Hard,
	VeryHard,
}
