/*
 * Turns taps and vertical flicks on one character slot into battle actions for the tutorial.
 * setParam chooses the slot, the action and a completion callback, and NGUI press and drag events
 * decide what fires. A tap, handled on release in OnPress, runs RankUp, KpUp or Supporter. A flick
 * direction recorded by OnDrag is acted on in OnDragOut for Skill, Advance or Back, and the
 * callback runs only after the battle action.
 */
using UnityEngine;
using System;

public class TutorialPanelEvents : MonoBehaviour {
	/// <summary>
	/// EventType
	/// </summary>
	public enum EventType {
		None = 0,
		RankUp = 1,
		Skill = 2,
		Back = 3,
		Advance = 4,
		KpUp = 5,
		Supporter = 6
	}
	/// <summary>
	/// FrickState
	/// </summary>
	private enum FrickState {
		None = 0,
		Up = 1,
		Down = 2
	}

	/// <summary>
	/// Local y given to the slot object after a Back (downward) or Advance (upward) flick; x and z
	/// are kept.
	/// </summary>
	private const int BACK_POS_Y = -3;
	private const int ADVANCE_POS_Y = 3;
	private bool _onMouse;
	private bool _isFlick;
	/// <summary>
	/// Frame countdown that throttles OnPress.
	/// </summary>
	private int _onPressCounter;
	private FrickState _flickState;

	private BattleManager _battleManager;						//バトルマネージャー
	private GameObject _slideObject;							//スライドオブジェクト
	private EventType _eventType;								//イベントタイプ
	private int _selectIndex;									//選択しているオブジェクトのインデックス番号
	private Action _callback;									//コールバック

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Awake() {
		_isFlick = false;
		_onMouse = false;
		_battleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();

		_slideObject = null;
		_callback = null;
		_selectIndex = -1;
		_eventType = TutorialPanelEvents.EventType.None;
	}

	/// <summary>
	/// イベントパラメーター設定
	/// </summary>
	/// <param name="index"></param>
	/// <param name="eventType"></param>
	public void setParam(int index, TutorialPanelEvents.EventType eventType, Action callback = null) {
		// Must be called before input arrives. index selects the BattleManager.SlideObject entry
		// (0 or 1 from TutorialBattleManager), which also sets its layer to 15 after most of these
		// calls.
		_selectIndex = index;
		_eventType = eventType;
		_callback = callback;
		_slideObject = _battleManager.SlideObject[_selectIndex];
		this.gameObject.layer = 15; 
	}

	/// <summary>
	/// クリック処理制限
	/// </summary>
	private void Update() {
		// Decrements once per frame, so after an accepted press event, TAP_COUNT frames must pass
		// before the next one counts.
		if (0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	/// <summary>
	/// パネル押下時処理
	/// </summary>
	/// <param name="isDown"></param>
	private void OnPress(bool isDown) {
		if (0 < _onPressCounter) {
			return;
		}
		// The counter is set for both press and release, so a release within TAP_COUNT frames of
		// the press is ignored. A press down also clears the flick state left by the previous
		// gesture.
		_onPressCounter = GameSettings.TAP_COUNT;
		if (isDown) {
			_onMouse = true;
			_flickState = FrickState.None;
		}
		else if (_onMouse) {   	//------プレスアップ
			Debug.Log("events tapped  _eventType:" + _eventType);
			Debug.Log("events tapped  _selectIndex:" + _selectIndex);
			// Only tap-type events pass this check. Skill, Back and Advance are handled in
			// OnDragOut.
			if (_eventType == EventType.RankUp || _eventType == EventType.KpUp || _eventType == EventType.Supporter) {
				switch (_eventType) {
					case EventType.None:
						Debug.Log("event type is none!!");
						break;
					case EventType.RankUp:
						Debug.Log("event type is rank up!!");
						_battleManager.Rank_up(_selectIndex);
						break;
					case EventType.KpUp:
						_battleManager.Kp_up_trigger();
						break;
					case EventType.Skill:
						_battleManager.Skill(_selectIndex);
						break;
					case EventType.Back:
						if (_flickState == FrickState.Down) {
							Vector3 position = _battleManager.SlideObject[_selectIndex].transform.localPosition;
							_battleManager.SlideObject[_selectIndex].transform.localPosition = new Vector3(position.x, BACK_POS_Y, position.z);
						}
						break;
					case EventType.Advance:
						if (_flickState == FrickState.Up) {
							Vector3 position = _battleManager.SlideObject[_selectIndex].transform.localPosition;
							_battleManager.SlideObject[_selectIndex].transform.localPosition = new Vector3(position.x, ADVANCE_POS_Y, position.z);
						}
						break;
					case EventType.Supporter:
						_battleManager.SupporterIconClicked();
						break;
					default:
						break;
				}
				Debug.Log("test1");
				// The completion runs after the battle action.
				if (null != _callback) {
					Debug.Log("test2");
					_callback();
				}
			}
		}
	}

	/// <summary>
	/// ドラッグスタート時処理
	/// </summary>
	private void OnDragStart() {
		_isFlick = false;
	}

	/// <summary>
	/// ドラッグ時処理
	/// </summary>
	/// <param name="drag">ドラッグ距離</param>
	private void OnDrag(Vector2 drag) {

		//----------フリック判定----------
		float moveY = Mathf.Abs(drag.y);

		Debug.Log("moveY :" + moveY);
		// Tests the absolute y of each drag delta. For example, -8 gives Down, 12 gives Up, and 3
		// leaves the state unchanged; a later large delta overwrites the direction.
		if (moveY > 5) {
			Debug.Log("frick ok!! :" + moveY);
			Debug.Log("フリックスタート");
			if (drag.y < 0) {
				Debug.Log("frick down!! :" + moveY);
				_flickState = FrickState.Down;
			}
			else {
				Debug.Log("frick up!! :" + moveY);
				_flickState = FrickState.Up;
			}
			_isFlick = true;
		}
		else {                   //フリックでない
			Debug.Log("frick none!! :" + moveY);
		}
	}

	/// <summary>
	/// ドラッグ終了時処理
	/// </summary>
	private void OnDragOut() {
		// A None state returns without action. Only matching pairs set isComplete: Up with Skill
		// or Advance, and Down with Back. A Back panel flicked up runs nothing and skips the
		// callback.
		if (_eventType == EventType.Skill || _eventType == EventType.Back || _eventType == EventType.Advance) {
			bool isComplete = false;
			switch (_flickState) {
				case FrickState.None:
					Debug.Log("frick none!!");
					return;
				case FrickState.Up:
					Debug.Log("frick up!!");
					if (_eventType == EventType.Skill) {
						_battleManager.Skill(_selectIndex);
						isComplete = true;
					}
					else if (_eventType == EventType.Advance) {
						Vector3 position = _battleManager.SlideObject[_selectIndex].transform.localPosition;
						_battleManager.SlideObject[_selectIndex].transform.localPosition = new Vector3(position.x, ADVANCE_POS_Y, position.z);
						isComplete = true;
					}
					break;
				case FrickState.Down:
					Debug.Log("frick down!!");
					if (_eventType == EventType.Back) {
						Vector3 position = _battleManager.SlideObject[_selectIndex].transform.localPosition;
						_battleManager.SlideObject[_selectIndex].transform.localPosition = new Vector3(position.x, BACK_POS_Y, position.z);
						isComplete = true;
					}
					break;
				default:
					break;
			}
			if (null != _callback && isComplete) {
				_callback();
			}
		}
	}
}
