/*
 * Runs the in-battle tutorial by reacting to scenario step numbers. Start hands a callback built
 * in effect() to the tutorial manager, and each step number it receives is cast to a BattleEffect
 * and handled in one switch. Most steps pause or resume play through Time.timeScale, toggle the
 * TutorialMask child, move one character icon onto this object's layer, and point a single
 * TutorialPanelEvents panel at that character's slot with a completion action. The panel is
 * created on the ShowPanelTapped step and only moved afterwards, so later panel steps depend on
 * that step having run. Hint objects are created on first use and then hidden rather than
 * destroyed, and NextScene passes this GameObject on to TutorialScoutManager.
 */
using UnityEngine;
using System;

public class TutorialBattleManager : MonoBehaviour {
	//レイヤー設定
	private const int LAYER_ICON = 12;
	private const int LAYER_WINDOW = 14;

	//タグ設定
	private const string SERVAL_ICON_NAME = "CharacterIcon0";
	private const string HIGUMA_ICON_NAME = "CharacterIcon1";

	/// <summary>
	/// Start compares this with null through Unity's overloaded equality, so a destroyed first
	/// instance lets a new one initialise again.
	/// </summary>
	protected static TutorialBattleManager _instance;						//チュートリアルバトルマネージャー

	private TutorialManager _manager;										//チュートリアルマネージャー
	private TutorialImageManager _imageManager;								//チュートリアル画像マネージャー
	private Action<int> _effectCallBack;									//エフェクトコールバック
	private GameObject _panelEvents;										//バトルパーツイベント
	private TutorialBattleBase _tutorialBattleBase;							//チュートリアルバトルベース

	private GameObject _instructionUp;										//指示UP
	private GameObject _swipeUp;											//UP方向スワイプ
	private GameObject _swipeDown;											//Down方向スワイプ
	private GameObject _finger;												//矢印

	/// <summary>
	/// _useSkill is set only by the UseSkill completion, so a repeated UseSkill step before that
	/// completion sets the panel up again. _useBossSkill is set as soon as BossSkillStart runs.
	/// </summary>
	private bool _useSkill;													//スキルの使用フラグ
	private bool _useBossSkill;												//ボススキルの使用フラグ

	/// <summary>
	/// Local positions over each character slot. When passed to the Vector3 parameters they get z =
	/// 0, and the swipe hints use only x.
	/// </summary>
	private Vector2 PANEL_POS_0 = new Vector2(-415, -220);					//Serval側のパネル位置
	private Vector2 PANEL_POS_1 = new Vector2(-290, -220);					//Higuma側のパネル位置

	/// <summary>
	/// チュートリアルバトルマネージャー初期化
	/// </summary>
	void Start() {
		if (null == _instance) {
			Debug.Log("------------ Battle Init -----------");
			_instance = (TutorialBattleManager)FindObjectOfType(typeof(TutorialBattleManager));
			initGameObject();
			// Both counters are reset before the battle scenario data is set, so the battle starts
			// at step 0.
			TutorialData.SenarioNo = 0;
			TutorialData.SerifNo = 0;
			effect();
			_imageManager.SetParkGuideImage(TutorialData.guidePath, TutorialData.GuidePos.Right);
			setMaskActive(false);
			gameObject.layer = LAYER_WINDOW;
			// effect() must already have run, or a null delegate would be handed over.
			// initGameObject must run before both calls, because it fetches _manager and
			// _imageManager.
			_manager.setEffectCallBack(_effectCallBack);
			_manager.setSenarioData(TutorialData.battleScenarioData1);
			battleTutorialEnd();
			Debug.Log("------------ Battle Init End-----------");
			_useSkill = false;
			_useBossSkill = false;
		} else {
			// Only this component is removed; the GameObject stays.
			Destroy(this);
		}
	}

	/// <summary>
	/// ゲームスタート画面の初期化
	/// </summary>
	private void initGameObject() {
		// Both managers come from the same static _tutorialPanel object. The TutorialBattleBase
		// instance is used here only for resetTime on SkillGaugeMax.
		_manager = TutorialManager._tutorialPanel.GetComponent<TutorialManager>();
		_imageManager = TutorialManager._tutorialPanel.GetComponent<TutorialImageManager>();
		_tutorialBattleBase = new TutorialBattleBase();
	}

	private void effect() {
		// The delegate captures this instance, so it works on whatever _panelEvents and flags hold
		// when the manager calls it. For example, an int equal to BattleEffect.Serif2 runs the
		// Serif2 branch, and steps with only a break leave the screen unchanged.
		_effectCallBack = delegate(int senarioNo) {
			Debug.Log("pase is" + (TutorialData.BattleEffect)senarioNo);
			switch ((TutorialData.BattleEffect)senarioNo) {
				case TutorialData.BattleEffect.Wait:
					break;
				case TutorialData.BattleEffect.Serif1:
					break;
				case TutorialData.BattleEffect.ShowPanelTapped:
					// This guard means the events panel is built once. A repeated ShowPanelTapped
					// step does nothing.
					if (_panelEvents != null) {
						return;
					}
					// Runs when the player taps the panel, because RankUp fires on release in
					// TutorialPanelEvents. It sets timeScale to 1, hides the mask, panel, finger
					// and instruction, and drops the Serval icon back to LAYER_ICON with its
					// collider still off.
					Action showPanelActionComplete = delegate() {
						timeStart(true);
						setMaskActive(false);
						_panelEvents.SetActive(false);
						fingerChange(false, PANEL_POS_0, 180);
						InstructionChange(false, 0);
						iconLayerChange(SERVAL_ICON_NAME, LAYER_ICON);
					};
					// AddChild parents the prefab under this object. setParam follows and ties the
					// panel to slot 0.
					_panelEvents = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("Tutorial/Battle_0/TutorialBattleEvents"));
					_panelEvents.name = "TutorialBattleEvents";
					_panelEvents.GetComponent<TutorialPanelEvents>().setParam(0, TutorialPanelEvents.EventType.RankUp, showPanelActionComplete);
					_panelEvents.transform.localPosition = PANEL_POS_0;
					iconLayerChange(SERVAL_ICON_NAME, LAYER_WINDOW);
					fingerChange(true, PANEL_POS_0, 180);
					InstructionChange(true, 0);
					break;
				case TutorialData.BattleEffect.Serif2:
					// Reuses the panel made in ShowPanelTapped. The Serval icon goes down, the
					// Higuma icon goes up, and the panel moves to slot 1.
					Action serifComplete = delegate() {
						timeStart(true);
						setMaskActive(false);
						_panelEvents.SetActive(false);
						fingerChange(false, PANEL_POS_0, 180);
						InstructionChange(false, 1);
						iconLayerChange(HIGUMA_ICON_NAME, LAYER_ICON);
					};
					setMaskActive(true);
					iconLayerChange(SERVAL_ICON_NAME, LAYER_ICON);
					iconLayerChange(HIGUMA_ICON_NAME, LAYER_WINDOW);
					_panelEvents.SetActive(true);
					_panelEvents.transform.localPosition = PANEL_POS_1;
					_panelEvents.GetComponent<TutorialPanelEvents>().setParam(1, TutorialPanelEvents.EventType.RankUp, serifComplete);
					_panelEvents.layer = LAYER_WINDOW;
					fingerChange(true, PANEL_POS_1, 180);
					InstructionChange(true, 1);
					break;
				case TutorialData.BattleEffect.ShowPanelTapped2:
					break;
				case TutorialData.BattleEffect.Serif3:
					break;
				case TutorialData.BattleEffect.ShowPanelTapped3:
					// This completion leaves the time scale and the mask from the next lines as
					// they are. It advances the scenario itself by incrementing SenarioNo before
					// nextTutorial.
					Action showSerifPanelComplete3 = delegate() {
						_panelEvents.SetActive(false);
						fingerChange(false, PANEL_POS_0, 180);
						InstructionChange(false, 2);
						TutorialData.SenarioNo++;
						_manager.nextTutorial();
					};
					setMaskActive(true);
					iconLayerChange(SERVAL_ICON_NAME, LAYER_WINDOW);
					_panelEvents.SetActive(true);
					_panelEvents.transform.localPosition = PANEL_POS_0;
					_panelEvents.GetComponent<TutorialPanelEvents>().setParam(0, TutorialPanelEvents.EventType.RankUp, showSerifPanelComplete3);
					_panelEvents.layer = LAYER_WINDOW;
					fingerChange(true, PANEL_POS_0, 180);
					InstructionChange(true, 2);
					break;
				case TutorialData.BattleEffect.Serif4:
					break;
				case TutorialData.BattleEffect.ShowKemonoPoint:
					// Advances straight away with no input. Kp_all is lifted here and lowered
					// again on Serif5.
					iconLayerChange(SERVAL_ICON_NAME, LAYER_ICON);
					_imageManager.SetParkGuideImage(TutorialData.guidePath, TutorialData.GuidePos.Left);
					iconLayerChange("Kp_all", LAYER_WINDOW);
					TutorialData.SenarioNo++;
					_manager.nextTutorial();
					break;
				case TutorialData.BattleEffect.Serif5:
					iconLayerChange("Kp_all", LAYER_ICON);
					break;
				case TutorialData.BattleEffect.SkillGaugeMax:
					// Acts only while the mask is showing, so with the mask already off this step
					// changes nothing.
					if (gameObject.transform.FindChild("TutorialMask").gameObject.activeSelf) {
						setMaskActive(false);
						timeStart(true);
						_tutorialBattleBase.resetTime();
					}
					break;
				case TutorialData.BattleEffect.ShowSkillGauge:
					break;
				case TutorialData.BattleEffect.Serif6:
					break;
				case TutorialData.BattleEffect.UseSkill:
					// Once the completion has run, any later UseSkill step returns here.
					if (_useSkill) {
						return;
					}
					// EventType.Skill fires only on an upward flick in
					// TutorialPanelEvents.OnDragOut, which is why a swipe-up hint is shown instead
					// of the finger.
					Action useSkillComplete = delegate() {
						_useSkill = true;
						timeStart(true);
						setMaskActive(false);
						_panelEvents.SetActive(false);
						iconLayerChange(SERVAL_ICON_NAME, LAYER_ICON);
						swipeUpChange(false, Vector3.zero);
						InstructionChange(false, 3);
					};
					iconLayerChange(SERVAL_ICON_NAME, LAYER_WINDOW);
					_panelEvents.SetActive(true);
					_panelEvents.transform.localPosition = PANEL_POS_0;
					_panelEvents.GetComponent<TutorialPanelEvents>().setParam(0, TutorialPanelEvents.EventType.Skill, useSkillComplete);
					_panelEvents.layer = LAYER_WINDOW;
					swipeUpChange(true, PANEL_POS_0);
					InstructionChange(true, 3);
					break;
				case TutorialData.BattleEffect.Wave1Clear:
					break;
				case TutorialData.BattleEffect.Wave1ClearWait:
					timeStart(true);
					setMaskActive(false);
					break;
				case TutorialData.BattleEffect.Serif7:
					break;
				case TutorialData.BattleEffect.UseServalSkill:
					// This completion leaves the time scale and mask untouched and advances by
					// incrementing SenarioNo.
					Action useServalSkillComplete = delegate() {
						iconLayerChange(SERVAL_ICON_NAME, LAYER_ICON);
						_panelEvents.SetActive(false);
						TutorialData.SenarioNo++;
						_manager.nextTutorial();
						swipeUpChange(false, Vector3.zero);
						InstructionChange(false, 4);
					};
					iconLayerChange(SERVAL_ICON_NAME, LAYER_WINDOW);
					_panelEvents.SetActive(true);
					_panelEvents.transform.localPosition = PANEL_POS_0;
					_panelEvents.GetComponent<TutorialPanelEvents>().setParam(0, TutorialPanelEvents.EventType.Skill, useServalSkillComplete);
					_panelEvents.layer = LAYER_WINDOW;
					swipeUpChange(true, PANEL_POS_0);
					InstructionChange(true, 4);
					break;
				case TutorialData.BattleEffect.Serif8:
					break;
				case TutorialData.BattleEffect.UseHigumaSkill:
					Action useHigumaSkillComplete = delegate() {
						setMaskActive(false);
						timeStart(true);
						iconLayerChange(HIGUMA_ICON_NAME, LAYER_ICON);
						_panelEvents.SetActive(false);
						// Sets the fixed step number 20 rather than incrementing. ServalAvoid,
						// HigumaAvoid, ServalAdvance and Wave3Clear below do the same with their
						// own numbers.
						TutorialData.SenarioNo = 20;
						_manager.nextTutorial();
						swipeUpChange(false, Vector3.zero);
						InstructionChange(false, 5);
					};
					iconLayerChange(HIGUMA_ICON_NAME, LAYER_WINDOW);
					_panelEvents.SetActive(true);
					_panelEvents.transform.localPosition = PANEL_POS_1;
					_panelEvents.GetComponent<TutorialPanelEvents>().setParam(1, TutorialPanelEvents.EventType.Skill, useHigumaSkillComplete);
					_panelEvents.layer = LAYER_WINDOW;
					swipeUpChange(true, PANEL_POS_1);
					InstructionChange(true, 5);
					break;
				case TutorialData.BattleEffect.UseKemolink:
					break;
				case TutorialData.BattleEffect.Serif9:
					break;
				case TutorialData.BattleEffect.Wave2Clear:
					timeStart(true);
					setMaskActive(false);
					break;
				case TutorialData.BattleEffect.Serif10:
					timeStart(false);
					setMaskActive(true);
					break;
				case TutorialData.BattleEffect.BossSkill:
					Debug.Log("BossSkill");
					timeStart(true);
					setMaskActive(false);
					break;
				case TutorialData.BattleEffect.Serif11:
					Debug.Log("serif 11");
					break;
				case TutorialData.BattleEffect.BossSkillStart:
					if (_useBossSkill) {
						return;
					}
					// The flag is set before startBossSkill, so later BossSkillStart steps return
					// early and the boss skill starts once per instance.
					_useBossSkill = true;
					Debug.Log("BossSkillStart");
					timeStart(true);
					setMaskActive(false);
					GameObject.Find("BattleManager").GetComponent<BattleManager>().startBossSkill();
					break;
				case TutorialData.BattleEffect.Serif12:
					Debug.Log("Serif12");
					timeStart(false);
					setMaskActive(true);
					break;
				case TutorialData.BattleEffect.ServalAvoid:
					// Play is frozen and the mask shown before the Back panel appears. Back fires
					// on a downward flick, hence the swipe-down hint.
					timeStart(false);
					setMaskActive(true);
					// The swipe-down hint and instruction 6 stay visible. HigumaAvoid moves them
					// to slot 1, and its completion hides them.
					Action servalAvoidComplete = delegate() {
						iconLayerChange(SERVAL_ICON_NAME, LAYER_ICON);
						_panelEvents.SetActive(false);
						TutorialData.SenarioNo = 29;
						_manager.nextTutorial();
					};
					iconLayerChange(SERVAL_ICON_NAME, LAYER_WINDOW);
					_panelEvents.SetActive(true);
					_panelEvents.transform.localPosition = PANEL_POS_0;
					_panelEvents.GetComponent<TutorialPanelEvents>().setParam(0, TutorialPanelEvents.EventType.Back, servalAvoidComplete);
					_panelEvents.layer = LAYER_WINDOW;
					swipeDownChange(true, PANEL_POS_0);
					InstructionChange(true, 6);
					break;
				case TutorialData.BattleEffect.HigumaAvoid:
					timeStart(false);
					setMaskActive(true);
					Action higumaAvoidComplete = delegate() {
						timeStart(true);
						setMaskActive(false);
						iconLayerChange(HIGUMA_ICON_NAME, LAYER_ICON);
						_panelEvents.SetActive(false);
						TutorialData.SenarioNo = 30;
						_manager.nextTutorial();
						swipeDownChange(false, Vector3.zero);
						InstructionChange(false, 7);
					};
					iconLayerChange(HIGUMA_ICON_NAME, LAYER_WINDOW);
					_panelEvents.SetActive(true);
					_panelEvents.transform.localPosition = PANEL_POS_1;
					_panelEvents.GetComponent<TutorialPanelEvents>().setParam(1, TutorialPanelEvents.EventType.Back, higumaAvoidComplete);
					_panelEvents.layer = LAYER_WINDOW;
					swipeDownChange(true, PANEL_POS_1);
					InstructionChange(true, 7);
					break;
				case TutorialData.BattleEffect.Avoid:
					break;
				case TutorialData.BattleEffect.Serif13:
					break;
				case TutorialData.BattleEffect.ServalAdvance:
					// Same pattern as the avoid steps, using an upward flick. The swipe-up hint
					// left on after this completion is moved by HigumaAdvance and hidden in its
					// completion.
					timeStart(false);
					setMaskActive(true);
					Action servalAdvanceComplete = delegate() {
						iconLayerChange(SERVAL_ICON_NAME, LAYER_ICON);
						_panelEvents.SetActive(false);
						TutorialData.SenarioNo = 33;
						_manager.nextTutorial();
					};
					iconLayerChange(SERVAL_ICON_NAME, LAYER_WINDOW);
					_panelEvents.SetActive(true);
					_panelEvents.transform.localPosition = PANEL_POS_0;
					_panelEvents.GetComponent<TutorialPanelEvents>().setParam(0, TutorialPanelEvents.EventType.Advance, servalAdvanceComplete);
					_panelEvents.layer = LAYER_WINDOW;
					swipeUpChange(true, PANEL_POS_0);
					InstructionChange(true, 8);
					break;
				case TutorialData.BattleEffect.HigumaAdvance:
					timeStart(false);
					setMaskActive(true);
					Action higumaAdvanceComplete = delegate() {
						timeStart(true);
						setMaskActive(false);
						// setColActive(false) turns off the stop and dash button colliders and
						// hides TutorialCollider. Every iconLayerChange call disables the icon
						// colliders, and they are turned back on only here.
						setColActive(false);
						iconLayerChange(HIGUMA_ICON_NAME, LAYER_ICON);
						_panelEvents.SetActive(false);
						GameObject.Find(SERVAL_ICON_NAME).GetComponent<BoxCollider>().enabled = true;
						GameObject.Find(HIGUMA_ICON_NAME).GetComponent<BoxCollider>().enabled = true;
						swipeUpChange(false, Vector3.zero);
						InstructionChange(false, 9);
					};
					iconLayerChange(HIGUMA_ICON_NAME, LAYER_WINDOW);
					_panelEvents.SetActive(true);
					_panelEvents.transform.localPosition = PANEL_POS_1;
					_panelEvents.GetComponent<TutorialPanelEvents>().setParam(1, TutorialPanelEvents.EventType.Advance, higumaAdvanceComplete);
					_panelEvents.layer = LAYER_WINDOW;
					swipeUpChange(true, PANEL_POS_1);
					InstructionChange(true, 9);
					break;
				case TutorialData.BattleEffect.Serif14:
					Debug.Log("[Tutorial] Serif14");
					break;
				case TutorialData.BattleEffect.WinObjectDestroy:
					Debug.Log("[Tutorial] WinObjectDestroy 表示優先度を上げる");
					// Raises this panel's draw depth to 500.
					gameObject.GetComponent<UIPanel>().depth = 500;
					break;
				case TutorialData.BattleEffect.GetAccessory:
					Debug.Log("[Tutorial] TS.GetAccessory");
					timeStart(true);
					setMaskActive(false);
					break;
				case TutorialData.BattleEffect.Serif15:
					Debug.Log("TS.Serif15");
					break;
				case TutorialData.BattleEffect.Wave3Clear:
					Debug.Log("TS.Wave3Clear");
					setMaskActive(false);
					// TutorialCollider is shown again, but the stop and dash colliders are
					// disabled again by this same call. Step 39 is set without calling
					// nextTutorial.
					setColActive(true);
					timeStart(true);
					TutorialData.SenarioNo = 39;
					break;
				case TutorialData.BattleEffect.NextScene:
					// The battle roots, voice and animation data are released before StoryScene
					// loads. setAdvData receives HomeScene along with 2 and 0.
					NGUITools.Destroy(GameObject.Find("UI Root"));
					NGUITools.Destroy(GameObject.Find("Icon Root"));
					NGUITools.Destroy(GameObject.Find("FrontSpine Root"));
					NGUITools.Destroy(GameObject.Find("TutorialWave"));
					SoundSwitchManager.stopVoiceSingle();
					ResourceManager.supporterAnimeDataRelease();
					ResourceManager.otherAnimeDataRelease();
					setColActive(false);
					SceneStart.setAdvData(2, 0, "HomeScene", SceneStart.advType.SAMPLE_PROLOGUE);
					SceneTransitionManager.LoadLevel("StoryScene", true, true, true);
					// Handed to the manager's isLoadComplete coroutine together with HomeScene. It
					// resets the manager panel to depth 80 and layer 5, adds TutorialScoutManager
					// to this GameObject and removes this component.
					Action showScoutActionComplete = delegate() {
						_manager.gameObject.GetComponent<UIPanel>().depth = 80;
						_manager.gameObject.layer = 5;
						setColActive(true);
						setMaskActive(true);
						gameObject.AddComponent<TutorialScoutManager>();
						Destroy(gameObject.GetComponent<TutorialBattleManager>());
					};
					StartCoroutine(_manager.isLoadComplete("HomeScene", showScoutActionComplete));
					break;
			}
		};
	}

	/// <summary>
	/// マスク処理設定
	/// </summary>
	/// <param name="isActive">true:マスク有効</param>
	private void setMaskActive(bool isActive) {
		// The TutorialMask child of this object is looked up on every call.
		GameObject maskObject = gameObject.transform.FindChild("TutorialMask").gameObject;
		if (null != maskObject) {
			maskObject.SetActive(isActive);
		}
	}

	/// <summary>
	/// コライダー処理
	/// </summary>
	/// <param name="isActive">false:コライダー無効</param>
	private void setColActive(bool isActive) {
		//ポーズボタンのコライダーを切る
		GameObject pushObj = GameObject.Find("UI Root/StopButton");
		if (null != pushObj && pushObj.GetComponent<BoxCollider>()) {
			pushObj.GetComponent<BoxCollider>().enabled = false;
		}
		//ダッシュボタンのコライダーを切る
		GameObject dashObj = GameObject.Find("UI Root/Dash");
		if (null != dashObj && dashObj.GetComponent<BoxCollider>()) {
			dashObj.GetComponent<BoxCollider>().enabled = false;
		}
		//本家のゲージコライダー処理
		GameObject colObj = gameObject.transform.FindChild("TutorialCollider").gameObject;
		// Only this child follows isActive. The stop and dash colliders above are switched off
		// whatever value is passed.
		colObj.SetActive(isActive);
	}

	/// <summary>
	/// レイヤー変更処理
	/// </summary>
	/// <param name="objName">オブジェクト名</param>
	/// <param name="layer">レイヤー番号</param>
	private void iconLayerChange(string objName, int layer) {
		// Finds an active object by name. Its BoxCollider is disabled on every call, whether the
		// icon is raised or lowered, so input on the icon itself stays off.
		GameObject obj = GameObject.Find(objName);
		obj.layer = layer;
		if (obj.GetComponent<BoxCollider>()) {
			obj.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Hiding does nothing if the instruction was never created. It is created once under
	/// TutorialPanel with its local scale reset to 1 after parenting, and init(num) selects
	/// instruction 0 to 9 as used in effect().
	/// </summary>
	private void InstructionChange(bool flg, int num) {
		if (!flg) {
			if (null != _instructionUp) {
				_instructionUp.SetActive(false);
			}
			return;
		}
		if (null == _instructionUp) {
			GameObject yajirusi = Resources.Load<GameObject>("Tutorial/Animation/TutorialInstruction");
			_instructionUp = Instantiate(yajirusi, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
			_instructionUp.transform.parent = GameObject.Find("TutorialPanel").transform;
			_instructionUp.transform.localScale = new Vector3(1, 1, 1);
		}
		_instructionUp.GetComponent<TutorialInstruction>().init(num);
		_instructionUp.SetActive(true);
	}

	private void swipeUpChange(bool flg, Vector3 pos) {
		if (!flg) {
			if (null != _swipeUp) {
				_swipeUp.SetActive(false);
			}
			return;
		}
		if (null == _swipeUp) {
			GameObject swipeup = Resources.Load<GameObject>("Tutorial/Animation/TutorialSwipeUp");
			_swipeUp = Instantiate(swipeup, new Vector3(-290, -302, 0), Quaternion.Euler(0, 0, 0)) as GameObject;	// localエラー対応
			_swipeUp.transform.parent = GameObject.Find("TutorialPanel").transform;
			_swipeUp.transform.localScale = new Vector3(1, 1, 1);
		}
		_swipeUp.SetActive(true);
		// Only pos.x is kept; for example, PANEL_POS_1 gives (-290, 0, 0).
		_swipeUp.transform.localPosition = new Vector3(pos.x, 0, 0);
	}

	private void swipeDownChange(bool flg, Vector3 pos) {
		if (!flg) {
			if (null != _swipeDown) {
				_swipeDown.SetActive(false);
			}
			return;
		}
		if (null == _swipeDown) {
			GameObject swipedown = Resources.Load<GameObject>("Tutorial/Animation/TutorialSwipeDown");
			_swipeDown = Instantiate(swipedown, new Vector3(-290, -444, 0), Quaternion.Euler(0, 0, 0)) as GameObject; // localエラー対応
			_swipeDown.transform.parent = GameObject.Find("TutorialPanel").transform;
			_swipeDown.transform.localScale = new Vector3(1, 1, 1);
		}
		_swipeDown.SetActive(true);
		// y is fixed at -444; for example, PANEL_POS_0 gives (-415, -444, 0).
		_swipeDown.transform.localPosition = new Vector3(pos.x, -444, 0);
	}

	private void timeStart(bool isPlay) {
		if (isPlay) {
			// At 0, time-scaled motion stops, but Update still runs, so TutorialPanelEvents keeps
			// counting down between presses.
			Time.timeScale = 1f;
		}
		else {
			Time.timeScale = 0f;
		}
	}
	/// <summary>
	/// バトルチュートリアルEnd時のコールバック登録 
	/// </summary>
	public void battleTutorialEnd() {
		// Registered statically on BattleManager from Start. When the battle tutorial ends, the
		// manager's progressConnect is called with 200 and null.
		Action action = delegate() {
			_manager.progressConnect(200, null);
		};
		BattleManager.setTutorialEndCallBack(action);
	}

	private void fingerChange(bool flg, Vector2 pos, int rotate) {
		if (!flg) {
			if (null != _finger) {
				_finger.SetActive(false);
			}
			return;
		}
		if (null == _finger) {
			GameObject yazirusi = Resources.Load<GameObject>("Tutorial/Animation/TutorialFinger");
			// rotate is applied only when the finger is first created, and later values are
			// ignored. Every caller passes 180.
			_finger = Instantiate(yazirusi, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, rotate)) as GameObject;
			_finger.transform.parent = GameObject.Find("TutorialPanel").transform;
			_finger.transform.localScale = new Vector3(1, 1, 1);
		}
		_finger.SetActive(true);
		// Places the finger at pos with z forced to 0.
		_finger.transform.localPosition = new Vector3(pos.x, pos.y, 0);
	}
}
