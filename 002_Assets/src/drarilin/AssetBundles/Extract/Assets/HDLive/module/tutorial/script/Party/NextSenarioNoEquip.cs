/*
 * For the tutorial's equip button, sets the selected character, the scene to return to and the
 * accessory slot in shared statics, then requests the accessory equip scene.
 */
using UnityEngine;

/// <summary>
/// チュートリアルのアクセサリ装備ボタン用
/// チュートリアル中は EquipOpenButton がタップを受けないので、代わりにアクセサリ装備画面を開いてからシナリオを進める
/// </summary>
public class NextSenarioNoEquip : NextSenarioNo {

	protected override void next() {
		SoundSwitchManager.playSE(SoundManager.SE.DONE);
		EquipControl.selectedCharacterId = CharacterStatusControl.SelectCharaId;
		PartyData.equipPreScene = Application.loadedLevelName;
		PartyData.SelectEquip = EquipButton.equipType.Accessory;
		SceneTransitionManager.LoadLevel("EquipAccessoryScene", true, true, true);
		// The scenario number and callback come after the scene load request.
		base.next();
	}
}
