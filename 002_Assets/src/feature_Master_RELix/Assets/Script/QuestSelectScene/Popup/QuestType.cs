// クエストの種類(MstQuest.Type)
public enum QuestType {
	EX = 5,     // エクストラ
}
