using UnityEngine;

/// <summary>
/// Debug button that uses its own GameObject name to pick an adventure scene type. On release in a
/// debug build, it stores that type in the static DebugPrologueTapped.type and confirms the choice
/// in a dialog.
/// </summary>
public class DebugAdvTypeSelect : MonoBehaviour {

	private bool _onMouse;
	/// <summary>
	/// Cooldown in frames, set to TAP_COUNT on each accepted press event and counted down in
	/// Update.
	/// </summary>
	private int _onPressCounter;

	// Use this for initialization
	void Start () {
		_onMouse = false;
		var sprite = Resources.Load<Sprite>("Common/Button/btn_large_3");
		this.gameObject.GetComponent<UI2DSprite>().sprite2D = sprite;
	}

	// Update is called once per frame
	void Update () {
		if (0 < _onPressCounter)
		{
			 _onPressCounter--;
		}
	}

	private void OnPress(bool isDown) {
		if (0 < _onPressCounter)
		{
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		if (isDown) {
			_onMouse = true;
		} else if (_onMouse && GameSettings.DEBUG_BUILD) {
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			// A name that matches none of the five cases leaves the earlier type unchanged, and
			// the dialog still reports that earlier type.
			if(this.name == "MainStart")
			{
				DebugPrologueTapped.type = SceneStart.advType.MAIN_BATTLE_START;
			}
			else if(this.name == "MainEnd")
			{
				DebugPrologueTapped.type = SceneStart.advType.MAIN_BATTLE_END;
			}
			else if(this.name == "SubStart")
			{
				DebugPrologueTapped.type = SceneStart.advType.SUB_BATTLE_START;
			} 
			else if(this.name == "SubEnd")
			{
				DebugPrologueTapped.type = SceneStart.advType.SUB_BATTLE_END;
			}
			else if(this.name == "prologue")
			{
				DebugPrologueTapped.type = SceneStart.advType.SAMPLE_PROLOGUE;
			}
			CommonDialog.OpenFromText("タイプに " + DebugPrologueTapped.type + " を設定しました","はい",null);
		}
	}

	private void OnDragOut() {
		_onMouse = false;
	}
}
