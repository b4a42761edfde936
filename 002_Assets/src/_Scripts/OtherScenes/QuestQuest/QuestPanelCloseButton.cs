/*
 * Close button for a quest panel. A press followed by a release on the button plays the cancel
 * sound, asks the QuestPanelControl two levels up to destroy the quest, refreshes the raid button
 * and hides the backdrop mask, which fades in while the button is enabled.
 */
using UnityEngine;
using System;

public class QuestPanelCloseButton : MonoBehaviour {

	// マウスが上に乗っかってるかどうか.
	private bool _onMouse;

	// パネル操作親.
	private QuestPanelControl _control;

	// パネル後の背景.
	[SerializeField]
	private UI2DSprite _mask;

	// 背景表示からの経過時間.
	private float _TimeRate;

	// ボタンカウンター.
	private int _onPressCounter;

	// Use this for initialization
	private void Start () {

		_onMouse = false;
		// Looked up once from the grandparent transform, so the button must stay two levels below
		// QuestPanelControl.
		_control = transform.parent.parent.GetComponent<QuestPanelControl>();
	
	}
	
	// マウスが触れたとき.
	private void OnPress(bool isDown) {
		
		// Both press and release events reset the counter, and any event that arrives while the
		// counter is above zero is dropped; Update counts it down by one per frame.
		if (0 < _onPressCounter) {
			return;
		}
		
		// 数回タップを受け流す
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_onMouse = true;
		}else {
			
			// A release only counts if the press began on this button and the finger did not drag
			// out.
			if (_onMouse == false) {
				return;
			}
			_onMouse = false;

			// キャンセル音
			SoundSwitchManager.playSE(SoundManager.SE.CANCEL);

			// パネルを削除する
			_control.destroyQuest();
			// レイドのボタンを更新する
			QuestSelectControl questSelectControl = GameObject.Find("UI Root/Map/Objects").GetComponent<QuestSelectControl>();
			questSelectControl._RaidUpdate.GetComponent<RaidUpdate>().checkDraw(false);

			// 背景を消す
			_mask.gameObject.SetActive(false);

		}
		
	}
	
	// 指がボタンから外れたとき
	private void OnDragOut () {
		_onMouse = false;
	}

	private void OnEnable() {
		_TimeRate = 0;	
		_mask.color = new Color(0,0,0,0);
	}


	private void Update() {

		_TimeRate += Time.fixedDeltaTime;

		// Alpha grows by 1.5 per second and caps at 0.75, reached after 0.5 s worth of steps. Each
		// frame adds the fixed timestep, not that frame's own time.
		float mask = Math.Min(0.75f, _TimeRate * 1.5f);
		_mask.gameObject.SetActive(true);

		_mask.color = new Color(0, 0, 0, mask);

		if (0 < _onPressCounter) {
			_onPressCounter--;
		}


	}

	public void OnDisable() {
		_mask.gameObject.SetActive(false);
	}

}
