/*
 * Hides itself when the character has no story quests. Otherwise init picks a quest, and a
 * completed tap stores that quest's linked map, area and quest ids in UserData and loads
 * AreaMapScene.
 */
using UnityEngine;

/// <summary>
/// キャラステータス画面のキャラクエストボタン
/// そのキャラのキャラクエストがあれば表示し、押すと次に遊ぶキャラクエストのマップへ移動する
/// </summary>
public class CharacterStatusQuestButton : MonoBehaviour
{
	private bool _onMouse;
	private int _charaId;
	private int _questId;

	public void init(int mstCharaId)
	{
		_onMouse = false;
		_charaId = mstCharaId;
		if (!MasterData.mstCharacterStoryQuest.ContainsKey(mstCharaId)) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		// 未クリアの最初のクエスト（全てクリア済みなら最後のクエスト）
		foreach (int questId in MasterData.mstCharacterStoryQuest[mstCharaId].Keys) {
			// Assigning before the check leaves the last key in _questId when every quest has been
			// cleared.
			_questId = questId;
			// A quest counts as uncleared when there is no clear record for the character or the
			// quest, or when its ClearCount is 0.
			if (!UserData.trnUserClearCharacterStoryQuest.ContainsKey(mstCharaId) ||
				!UserData.trnUserClearCharacterStoryQuest[mstCharaId].ContainsKey(questId) ||
				0 == UserData.trnUserClearCharacterStoryQuest[mstCharaId][questId].ClearCount) {
				break;
			}
		}
	}

	private void OnPress(bool isDown)
	{
		// The counter is shared with CharacterStatusSlideControl, which decrements it every frame.
		if (0 < CharacterStatusSlideControl._onPressCounter) {
			return;
		}
		CharacterStatusSlideControl._onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_onMouse = true;
		} else if (_onMouse) {
			_onMouse = false;

			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			MstCharacterStoryQuest quest = MasterData.mstCharacterStoryQuest[_charaId][_questId];
			UserData.mapId = quest.LinkMapId;
			UserData.areaId = quest.LinkAreaId;
			UserData.questId = _questId;
			UserData.questCharaId = _charaId;
			SceneTransitionManager.LoadLevel("AreaMapScene", true, true, true);
		}
	}

	private void OnDragOut()
	{
		_onMouse = false;
	}
}
