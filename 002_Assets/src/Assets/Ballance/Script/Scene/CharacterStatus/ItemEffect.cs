/// <summary>
/// Accessory effect codes share their integer values with CharacterStatus.EquipEffectType, so the
/// two compare directly.
/// </summary>
public static class ItemEffect
{
	// アクセサリの効果(MstAccessory.EffectType)
	public static class EffectType {
		public const int SwitchField = (int)CharacterStatus.EquipEffectType.GoodField;      // 得意地形
		public const int DarkVisibility = (int)CharacterStatus.EquipEffectType.Nocturnal;   // 夜行性
	}
}
