/*
 * A completed press on this object, in debug builds only, parses the two ID labels and passes them
 * to SceneStart with the chosen type and the current scene name, then loads StoryScene.
 */
using UnityEngine;

/*
 * デバッグ: 入力した ADV ID・エリア ID と選んだ種類のシナリオを StoryScene で再生し、終わったら今のシーンに戻る
 */
public class DebugPrologueTapped : MonoBehaviour
{
	// デバッグで選んだ ADV の種類
	public static SceneStart.advType type;

	private bool _onMouse;

	private void OnPress(bool isDown)
	{
		if (isDown) {
			_onMouse = true;
		} else if (_onMouse && GameSettings.DEBUG_BUILD) {
			_onMouse = false;
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			int advId = int.Parse(GameObject.Find("AdvID/Label").GetComponent<UILabel>().text);
			int areaId = int.Parse(GameObject.Find("AreaID/Label").GetComponent<UILabel>().text);
			SceneStart.setAdvData(advId, areaId, Application.loadedLevelName, type);
			SceneTransitionManager.LoadLevel("StoryScene", true, true, true);
		}
	}

	private void OnDragOut() {
		_onMouse = false;
	}
}
