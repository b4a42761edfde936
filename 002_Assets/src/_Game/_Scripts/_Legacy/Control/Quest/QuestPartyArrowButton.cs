/*
 * Left or right arrow beside the party list. It dims while held and, on release, plays the slide
 * sound and scrolls the PartyScrollView under its grandparent back or forward.
 */
using UnityEngine;

/**
 * 矢印ボタン制御
 */
public class QuestPartyArrowButton : MonoBehaviour {
	public enum PartyArrowAngle{
		Left,
		Right,
	}
	
	/// <summary>
	/// Left calls slideBack and Right calls slideNext.
	/// </summary>
	public PartyArrowAngle angle;
	
	private bool _onMouse;
	private UI2DSprite _sprite;
	private float _contrast;
	
	private int _onPressCounter;
	
	void Start () {
		_onMouse = false;
		_contrast = 1;
		_sprite  = gameObject.GetComponent<UI2DSprite>();
	}

	/** 画像のコントラストを落とす */
	void Update () {
		if (_onMouse) {
			// Brightness moves 0.05 per frame between 0.5 and 1, so a full fade takes 10 frames.
			_contrast = System.Math.Max(_contrast - 0.05f, 0.5f);
		}else {
			_contrast = System.Math.Min(_contrast + 0.05f, 1f);
		}
		
		_sprite.color = new Color(	_contrast, _contrast, _contrast, 1);
		
		// 送り解除カウンタ
		if (_onPressCounter > 0) {
			_onPressCounter--;
		}
		
	}
	
	/** 送り動作処理 */
	private void OnPress (bool isDown) {
		// 送り解除中は処理しない
		if (_onPressCounter > 0) {
			return;
		}
		// Press down and release both reset the lockout.
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown) {
			_onMouse = true;
		}else if (_onMouse) {
			_onMouse = false;
			_sprite.color = new Color(1, 1, 1, 1);
			_contrast = 1;
			
			SoundSwitchManager.playSE(SoundManager.SE.SLIDE);
			
			QuestPartyScrollControl partyScroll = transform.parent.parent.FindChild("PartyScrollView").GetComponent<QuestPartyScrollControl>();
			
			switch (angle) {
			case PartyArrowAngle.Left:
				partyScroll.slideBack();
				break;
			case PartyArrowAngle.Right:
				partyScroll.slideNext();
				break;
			}			
		}
	}
	
	private void OnDragOut() {
		_onMouse = false;
	}
}
