/*
 * Handles the tap that ends the limit-break cut-in. Once LimitBreakAnimation reports isAnimEnd, a
 * release loads the scene stored in CancelBtn.beforeScene when the character has used every
 * limitBreakStatus entry. Otherwise it swaps back to the UI Root and reruns LimitBreakControl's
 * item and info setup for the next stage.
 */
using UnityEngine;

public class LimitBreakTouchControl : MonoBehaviour {

    private LimitBreakAnimation _limitBreakAnimation;
	private int _onPressCounter;

	void Start()
	{
		GameObject animRoot = GameObject.Find("AnimationRoot");
		GameObject animObjects = animRoot.transform.FindChild("Objects").gameObject;
		_limitBreakAnimation = animObjects.GetComponent<LimitBreakAnimation>();
	}

	void Update()
	{
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	/// <summary>
	/// アニメーションが終わったら上位の画面へ戻る
	/// </summary>
	void OnPress(bool isDown)
	{
		if (0 < _onPressCounter) return;
		_onPressCounter = GameSettings.TAP_COUNT;

		if(!isDown && _limitBreakAnimation.isAnimEnd){

			_limitBreakAnimation.isAnimEnd = false;

			// 演出タッチで次の段階へ進む
			if (MasterData.mstCharacter[_limitBreakAnimation.mstCharaId].limitBreakStatus.Count <= UserData.trnUserCharacter[LimitBreakControl.SelectCharaId].limitBreakCount) {
				SceneTransitionManager.LoadLevel (CancelBtn.beforeScene, true, true, true);
			} else{
				_limitBreakAnimation._animObjects.SetActive(false);
				_limitBreakAnimation._defaultRoot.SetActive(true);
				
				LimitBreakControl limitBreakControl = GameObject.Find("LimitBreakControl").GetComponent<LimitBreakControl>();
				limitBreakControl.initLimitBreakItem();
				limitBreakControl.setLimitBreakInfo();
			}
		}
	}
}
