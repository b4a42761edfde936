// クエストの入場条件の種類(MstQuest.EnterConditional の各条件の先頭の数値)
public enum ConditionalType {
	Rarity_Value = 1,       // ★指定
	Rarity_Scope,           // ★の範囲
	Rarity_TotalCost,       // ★合計
	Group,                  // グループ
	Attribute,              // 属性
	Nocturnal,              // 夜行性
	GoodField,              // 得意地形
	GroupNum,               // グループの人数
	RecallNum,              // 再出撃
	Friends_Id,             // フレンズ指定(10)
	Friends_Only,           // フレンズ限定(11)
}
