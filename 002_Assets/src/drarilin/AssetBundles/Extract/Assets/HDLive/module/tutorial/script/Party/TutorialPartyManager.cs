/*
 * Runs the party part of the tutorial as a singleton component. Start resets the TutorialData
 * counters, gets TutorialManager and TutorialImageManager from "TutorialPanel", builds the int
 * effect callback and hands it with the party scenario data to TutorialManager, then starts the
 * first step. setPartyEffect must run before initParam, because initParam passes _effectCallBack
 * on. For each new scenario number, the callback moves the target UI object, shows the finger and
 * attaches NextSenarioNo or NextSenarioNoEquip with a delegate that moves the tutorial on. Many
 * steps first wait in a coroutine for a scene, an object or enough buttons.
 */
using System.Collections;
using UnityEngine;
using WWWKit;

public class TutorialPartyManager : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by every copy. Once set, a later TutorialPartyManager's Start takes
	/// the else branch and removes itself.
	/// </summary>
	protected static TutorialPartyManager _instance;
	private TutorialManager _manager;
	private TutorialImageManager _imageManager;
	/// <summary>
	/// Built by setPartyEffect and passed to TutorialManager in initParam. Left null if the order
	/// of those two calls is swapped.
	/// </summary>
	System.Action<int> _effectCallBack;
	/// <summary>
	/// Last scenario number the callback handled. It starts at 0, so a first callback with 0 counts
	/// as a repeat and does nothing.
	/// </summary>
	int nowSenarioType;

	// Use this for initialization
	void Start() {

		//自身のクローンが出来ないようにシングルトン。建物追加前にインスタンスがあった場合は自信を破棄。
		if (null == _instance) {

			//これ以降自身を特定する場合はこの_instanceで行う
			_instance = (TutorialPartyManager)FindObjectOfType(typeof(TutorialPartyManager));
			
			TutorialData.SenarioNo = 1;
			TutorialData.SerifNo = 0;

			_manager = GameObject.Find("TutorialPanel").GetComponent<TutorialManager>();
			_imageManager = GameObject.Find("TutorialPanel").GetComponent<TutorialImageManager>();

			setPartyEffect();
			initParam();
			initImage();

			// Layer 5 is Unity's built-in UI layer.
			gameObject.layer = 5;

			//いよいよチュートリアル開始！
			_manager.nextTutorial();

		} else {
			// Only this component is destroyed; its GameObject and that object's other components
			// stay.
			Destroy (this);
		}
	}

	//チュートリアルの情報の初期化
	void initParam() {
		// Reset so that any nonzero scenario number counts as new on the first callback.
		nowSenarioType = 0;

		_manager.setEffectCallBack(_effectCallBack);
		_manager.setSenarioData (TutorialData.partySenarioData);
	}

	void initImage() {
		_imageManager.SetParkGuideImage(TutorialData.guidePath, TutorialData.GuidePos.Left);
	}

	void setPartyEffect() {
		// The effect callback. Values with no matching case, and the serif_ cases, only update
		// nowSenarioType.
		_effectCallBack = delegate(int senarioNo) {

			Debug.Log ("NowSenario:"+nowSenarioType + ":senarioNo:"+senarioNo);

			// Repeat guard: the same scenario number twice in a row is handled once.
			if(nowSenarioType == senarioNo) {
				return;
			}
			nowSenarioType = senarioNo;

			switch((TutorialData.PartySenarioEffect)senarioNo) {
			case TutorialData.PartySenarioEffect.serif_1:
				break;
			case TutorialData.PartySenarioEffect.PartyTabTapped:
				//パーティータブを押下するまで画面を暗くする
				//コライダーを効かすためか最前面に配置
				GameObject partyBtn = GameObject.Find("PartyScene");
				_imageManager.changeParent(partyBtn, 1);
				_imageManager.setTutorialFinger(partyBtn, TutorialImageManager.TargetObjectPosition.Top);
				System.Action action = delegate() {
					_imageManager.FingerState = false;
					_manager.nextTutorial();
				};
				// The NextSenarioNo added here gets no callback. This step moves on only when
				// isLoadComplete sees "PartyScene" and runs action.
				partyBtn.AddComponent<NextSenarioNo>();
				StartCoroutine(_manager.isLoadComplete("PartyScene", action));
				break;
			case TutorialData.PartySenarioEffect.PartyOrganizationTapped://オーガナイゼーションボタン押下までマスク表示
				_imageManager.returnParent(GameObject.Find ("UIFooter"), GameObject.Find ("PartyScene")); 
				
				//チュートリアル経過
				_imageManager.SetParkGuideImage(TutorialData.guidePath, TutorialData.GuidePos.Left);

				GameObject orgBtn = GameObject.Find("organization");
				_imageManager.changeParent(orgBtn, 1);

				// Slides the button to local x = 100 over 1 second. iTween then calls
				// CompleteHandler by name on this gameObject with orgBtn, so the finger appears
				// only after the move.
				iTween.MoveTo(orgBtn,iTween.Hash("x", 100, "time", 1f,"islocal", true, "oncomplete", "CompleteHandler", "oncompletetarget", gameObject, "oncompleteparams", orgBtn));

				System.Action action2 = delegate(){
					//指を消す
					_imageManager.FingerState = false;
						
					// The button is destroyed only once the organization scene has loaded.
					Destroy (orgBtn);

					_imageManager.ParkGuideState = false;
					_manager.nextTutorial();
				};

				orgBtn.AddComponent<NextSenarioNo>();

				StartCoroutine(_manager.isLoadComplete("PartyOrganizaationScene", action2));
				break;
			case TutorialData.PartySenarioEffect.SecondPanelTapped:
				//パーティ情報を押下したら次へ。
				//2番目のステータスを引く
				System.Action action3 = delegate() {
					GameObject secondPanel = GameObject.FindWithTag("PanelIndex1");
					//指を表示
					_imageManager.changeParent(secondPanel, 1);
					_imageManager.setTutorialFinger(secondPanel, TutorialImageManager.TargetObjectPosition.Bottom);
					secondPanel.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("PartyCommon/" + "status_black_tutorial");

					// Guard so a panel that already has NextSenarioNo does not get a second one
					// and a second callback.
					if(!secondPanel.GetComponent<NextSenarioNo>()) {
						System.Action action4 = delegate() {
							//指を消す
							_imageManager.FingerState = false;
							_manager.nextTutorial();
						};
						secondPanel.AddComponent<NextSenarioNo>().setCallBack(action4);
					}
				};
				// Waits through findObjectWithTag on "PanelIndex4", but action3 then works on the
				// object tagged "PanelIndex1".
				StartCoroutine (_manager.findObjectWithTag("PanelIndex4", action3));

				break;
			case TutorialData.PartySenarioEffect.SecondCharaTapped:
				//ページ下部の三つの小窓を押下するまで暗くする
				const int SECOND_CHARA = 2;

				System.Action action5 = delegate() {
					CharacterChangeBtn[] aLength = GameObject.Find("ScrollView/Character").GetComponentsInChildren<CharacterChangeBtn>();
					GameObject go = aLength[SECOND_CHARA].gameObject;

					//コライダーを効かすためか最前面に配置
					_imageManager.changeParent(go, 1);

					//指を表示
					_imageManager.setTutorialFinger(go, TutorialImageManager.TargetObjectPosition.Bottom);

					//すでに押下された時の対応
					Destroy (go.transform.FindChild("StatusBtn").GetComponent<BoxCollider>());
					Destroy (go.GetComponent<UIDragScrollView>());

					System.Action action6 = delegate() {
						//指を消す
						_imageManager.FingerState = false;

						_manager.nextTutorial();
					};

					if(!go.GetComponent<NextSenarioNo> ()) {
						go.AddComponent<NextSenarioNo>().setCallBack(action6);
					}
				};

				StartCoroutine(isLength(SECOND_CHARA+1, action5));

				break;
			case TutorialData.PartySenarioEffect.ShowSecondCharacter:
				//パーティ情報を押下したら次へ。
				System.Action action7 = delegate() {
					GameObject go = GameObject.FindWithTag("PanelIndex1").gameObject;

					_imageManager.changeParent(go, 1);

					// Strips every BoxCollider under the panel, then its UIButtons, so the shown
					// character panel stays on screen but takes no taps.
					destroyCollider(go);

					UIButton[] button = go.transform.FindChild("StatusBtn").GetComponents<UIButton>();
					foreach (UIButton b in button) {
						Destroy(b);
					}
						
					Destroy (go.transform.FindChild("StatusBtn").GetComponent<BoxCollider>());

					//チュートリアル経過
					_imageManager.SetParkGuideImage(TutorialData.guidePath, TutorialData.GuidePos.Right);

					// Adds one to the scenario counter on top of the step that nextTutorial takes.
					TutorialData.SenarioNo++;

					_manager.nextTutorial();
				};
				StartCoroutine (_manager.findObjectWithTag("PanelIndex4", action7));

				break;
			case TutorialData.PartySenarioEffect.serif_2:
				break;
			case TutorialData.PartySenarioEffect.ThirdPanelTapped:
				//3ボタン押下待ち
				//3番目のステータスを引く
				System.Action action8 = delegate() {
					//マスクを親に戻す
					GameObject panel1 = GameObject.FindWithTag("PanelIndex1").gameObject;
					GameObject root = GameObject.Find("UI Root").gameObject;
					// Moves panel1 back under "UI Root". The off/on toggle makes Unity run
					// OnDisable/OnEnable again on its components under the new parent.
					panel1.transform.SetParent(root.transform);
					panel1.SetActive(false);
					panel1.SetActive(true);

					GameObject thirdPanel = GameObject.FindWithTag("PanelIndex2").gameObject;
					//コライダーを効かすためか最前面に配置
					_imageManager.changeParent(thirdPanel, 1);
					//指を表示
					thirdPanel.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("PartyCommon/" + "status_black_tutorial");
					_imageManager.setTutorialFinger(thirdPanel, TutorialImageManager.TargetObjectPosition.Bottom);

					if(!thirdPanel.GetComponent<NextSenarioNo>()) {
						System.Action action9 = delegate() {
							//指を消す
							_imageManager.FingerState = false;

							Destroy (thirdPanel);

							//チュートリアル経過
							_imageManager.ParkGuideState = false;

							_manager.nextTutorial();
						};
						thirdPanel.AddComponent<NextSenarioNo>().setCallBack(action9);
					}
				};
				StartCoroutine (_manager.findObjectWithTag("PanelIndex4", action8));
				break;
			case TutorialData.PartySenarioEffect.ThirdCharaTapped:
				//ページ下部の三つの小窓を押下するまで暗くする
				const int THIRD_CHARA = 1;

				System.Action action10 = delegate() {
					CharacterChangeBtn[] aLength = GameObject.Find("ScrollView/Character").GetComponentsInChildren<CharacterChangeBtn>();
					GameObject go = aLength[THIRD_CHARA].gameObject;

					//コライダーを効かすためか最前面に配置
					_imageManager.changeParent(go, 1);

					//指を表示
					_imageManager.setTutorialFinger(go, TutorialImageManager.TargetObjectPosition.Bottom);

					//すでに押下された時の対応
					Destroy (go.transform.FindChild("StatusBtn").GetComponent<BoxCollider>());
					Destroy (go.GetComponent<UIDragScrollView>());

					System.Action action11 = delegate() {
						//指を消す
						_imageManager.FingerState = false;

						_manager.nextTutorial();
					};

					if(!go.GetComponent<NextSenarioNo> ()) {
						go.AddComponent<NextSenarioNo>().setCallBack(action11);
					}
				};
				StartCoroutine(isLength(THIRD_CHARA+1, action10));

				break;
			case TutorialData.PartySenarioEffect.ShowThirdCharacter:
				//ステータスボタンを押下したら次へ。
				System.Action action12 = delegate() {
					GameObject go = GameObject.FindWithTag("PanelIndex2").gameObject;
					_imageManager.changeParent(go, 1);
					destroyCollider(go);
					UIButton[] button = go.transform.FindChild("StatusBtn").GetComponents<UIButton>();
					foreach (UIButton b in button) {
						Destroy(b);
					}
					Destroy (go.transform.FindChild("StatusBtn").GetComponent<BoxCollider>());

					//チュートリアル経過
					_imageManager.SetParkGuideImage(TutorialData.guidePath, TutorialData.GuidePos.Right);

					TutorialData.SenarioNo++;

					_manager.nextTutorial();
				};
				StartCoroutine (_manager.findObjectWithTag("PanelIndex4", action12));

				break;
			case TutorialData.PartySenarioEffect.serif_3:
				break;
			case TutorialData.PartySenarioEffect.ShowStatusBtn://パーティ情報を押下したら次へ。
				// The deck is saved to the server first. This delegate runs only after
				// connectRegistDeck succeeds.
				System.Action actionLoadCharacter = delegate(){
					System.Action action13 = delegate() {

							//パーティ情報機能の親を戻す
							GameObject panel1 = GameObject.FindWithTag("PanelIndex2").gameObject;
							GameObject root = GameObject.Find("UI Root").gameObject;
							panel1.transform.parent = root.transform;
							panel1.SetActive(false);
							panel1.SetActive(true);

							//ステータス機能の親をマスク機能にずらす
							GameObject showPanel = GameObject.FindWithTag("PanelIndex0");
							// Requires this GameObject to have a child named "TutorialMask".
							GameObject maskRoot = transform.FindChild("TutorialMask").gameObject;

							//暗くなるのをさきに配置
							showPanel.transform.parent = maskRoot.transform;

							GameObject statusBtn = GameObject.FindWithTag("PanelIndex0").transform.FindChild("StatusBtn").gameObject;
							//最前面に持ってくることでイベントを受け取れるようにする。
							statusBtn.SetActive(false);
							statusBtn.SetActive(true);

							//指表示
							_imageManager.setTutorialFinger(statusBtn, TutorialImageManager.TargetObjectPosition.Top);

							System.Action action14 = delegate() {
								_imageManager.FingerState = false;
								
								//見えないMask削除
								Destroy(showPanel);
								
								//チュートリアル経過
								_imageManager.ParkGuideState = false;

								//次のボタンを押したことの確認
								System.Action test = delegate() {
									_manager.nextTutorial();
								};
								// A tap on the status button alone does not advance. nextTutorial
								// runs once "CharacterStatusScene" has loaded.
								StartCoroutine(_manager.isLoadComplete("CharacterStatusScene", test));
							};

							NextSenarioNo nextsenario = statusBtn.AddComponent<NextSenarioNo>();
							nextsenario.setCallBack(action14);
					};

					StartCoroutine (_manager.findObjectWithTag("PanelIndex4", action13));
				};

				connectRegistDeck(actionLoadCharacter);
				break;
			case TutorialData.PartySenarioEffect.ShowAccessoryEquipBtn:	//装備タブを表示。
				//CharacterStatusのタブ表示はパーティ機能の親に置く
				GameObject equipPanel = GameObject.Find("UI Root/Root/CharacterStatus/Equip");
				_imageManager.changeParent(equipPanel, 1);

				//指表示
				_imageManager.setTutorialFinger(equipPanel.transform.FindChild("Accessory").gameObject, TutorialImageManager.TargetObjectPosition.Top);

				//装備の下のコライダー外す
				Destroy (equipPanel.transform.FindChild("Body").GetComponent<BoxCollider>());

				GameObject equipObjBtn = equipPanel.transform.FindChild("Accessory").gameObject;

				System.Action action15 = delegate(){
					//指を消す
					_imageManager.FingerState = false;

					//マスクの親を元に戻す。
					GameObject statusRoot = GameObject.Find("UI Root/Root/CharacterStatus").gameObject;
					equipPanel.transform.parent = statusRoot.transform;
					equipPanel.SetActive(false);
					equipPanel.SetActive(true);

					_manager.nextTutorial();
					// Removed after nextTutorial so a later tap on the accessory button does not
					// fire action15 again.
					Destroy (equipObjBtn.GetComponent<NextSenarioNoEquip>());
				};

				equipObjBtn.AddComponent<NextSenarioNoEquip>().setCallBack(action15);

				break;
			case TutorialData.PartySenarioEffect.ShowFungAccessory:	//テスクチャからおすすめ装備表示

				System.Action<GameObject> actionOracleReceive = delegate(GameObject obj){

					GameObject scroll = GameObject.Find("UI Root/EquipListRoot/ScrollView").gameObject;

					GameObject icon = GameObject.Find("UI Root/EquipListRoot/ScrollView/6").gameObject;

					//ドラッグイベントを受け取れるようにする

						UIPanel[] panels = scroll.GetComponentsInChildren<UIPanel>();
						// Raises every UIPanel under the scroll view by 100 depth, so it draws and
						// takes input above the other tutorial panels.
						foreach (UIPanel p in panels) {
							p.depth+=100;
						}

					//指を表示
					_imageManager.setTutorialFinger(icon, TutorialImageManager.TargetObjectPosition.Top, scroll);

					System.Action actionFungAccessory = delegate() {
						//指を消す
						_imageManager.FingerState = false;

						_manager.nextTutorial();
						Destroy (icon.GetComponent<NextSenarioNo>());

					};

					NextSenarioNo nextsenario = icon.AddComponent<NextSenarioNo>();
					nextsenario.setCallBack(actionFungAccessory);
				};

				StartCoroutine(_manager.findObjectWithName("UI Root/EquipListRoot/ScrollView/6", actionOracleReceive));

				break;
			case TutorialData.PartySenarioEffect.SelectFungAccessory:	//おすすなめ装備を決定する

				System.Action<GameObject> actionEquipAccessoryDialog = delegate(GameObject obj){

					GameObject dialog = GameObject.Find("UI Root/EquipAccessoryDialog");
					Destroy (dialog.transform.FindChild ("Base/BackButton").GetComponent<BoxCollider> ());
					Destroy (dialog.transform.FindChild ("Base/CloseButton").GetComponent<BoxCollider> ());

					//指を表示
					GameObject doneButton = dialog.transform.FindChild ("Base/DoneButton").gameObject;
					
					// Extra panel for the finger, registered with the image manager, so the finger
					// can be drawn above the dialog.
					GameObject fingerPanelOb = new GameObject("FingerPanel");
					
					_imageManager.addTutorialObject(fingerPanelOb);
					
					UIPanel fingerPanel = fingerPanelOb.AddComponent<UIPanel>();
					
					_imageManager.setTutorialFinger(doneButton, TutorialImageManager.TargetObjectPosition.Top, fingerPanelOb);


					UIPanel[] panels = dialog.GetComponentsInChildren<UIPanel>();
					int depth = 0;
					// Raises each dialog panel by 100 and tracks the highest depth. With panels at
					// 0 and 3 they become 100 and 103, and the finger panel gets 104. With no
					// panels the finger panel gets 1.
					foreach (UIPanel p in panels) {
						p.depth+=100;
						depth = Mathf.Max(depth, p.depth);
					}

					fingerPanel.depth = depth + 1;

					System.Action action16 = delegate() {
						//指を消す
						_imageManager.FingerState = false;

						// This only hides the finger and removes the tap hook. The scenario moves
						// on through actionCallback below.
						Destroy (doneButton.GetComponent<NextSenarioNo>());
					};
					
					NextSenarioNo nextsenario = doneButton.AddComponent<NextSenarioNo>();
					nextsenario.setCallBack(action16);

					System.Action actionCallback = delegate(){
						Debug.Log("SelectFungAccessory :: connectCallback");

						System.Action actionAds = delegate(){
							Debug.Log ("SelectFungAccessory :: connectCallback :: connectSuccess");
							// Sets the scenario number outright instead of incrementing it.
							TutorialData.SenarioNo = 16;
							_manager.nextTutorial();
						};

						_manager.progressConnect(400, actionAds);

						// Clears the static callback once this step has used it.
						EquipWindowPanel.connectCallback = null;
					};

					StartCoroutine(_manager.isLoadComplete("CharacterStatusScene", actionCallback));
				};

				StartCoroutine(_manager.findObjectWithName("UI Root/EquipAccessoryDialog", actionEquipAccessoryDialog));

				break;
			case TutorialData.PartySenarioEffect.EquipFungAccessory:	//装備ボタンを押下
				//チュートリアル経過
				_imageManager.SetParkGuideImage(TutorialData.guidePath, TutorialData.GuidePos.Left);

				GameObject equipPanel2 = GameObject.Find("UI Root/Root/CharacterStatus/Equip");
				_imageManager.changeParent(equipPanel2, 1);

				//指表示
				_imageManager.setTutorialFinger(equipPanel2.transform.FindChild("Accessory/Icon").gameObject, TutorialImageManager.TargetObjectPosition.Top);

				// Advances straight away without waiting for a tap; the finger only points at the
				// icon.
				TutorialData.SenarioNo++;
				destroyCollider(equipPanel2);
				_manager.nextTutorial();
				break;
			case TutorialData.PartySenarioEffect.serif_4:
				break;

			case TutorialData.PartySenarioEffect.TransHomeScene:
				_imageManager.FingerState = false;

				System.Action actionFinish = delegate(){
					Destroy (GameObject.Find("Equip"));
					//次のチュートリアルのスクリプトを生成
					gameObject.AddComponent<TutorialQuestManager>();
					Destroy (gameObject.GetComponent<TutorialPartyManager>());
				};

				// Started before LoadLevel, so it is already waiting when HomeScene begins
				// loading. actionFinish then hands control to TutorialQuestManager on the same
				// GameObject and removes this component.
				StartCoroutine(_manager.isLoadComplete("HomeScene", actionFinish));

				SceneTransitionManager.LoadLevel("HomeScene", true, true, true);
				break;
			}
		};
	}



	//自身と子のコライダーをすべて削除する。
	void destroyCollider(GameObject go){
		// Includes go itself and only its active children, since inactive ones are not returned by
		// default. Only BoxColliders are removed.
		Transform[] r = go.GetComponentsInChildren<Transform>();
		foreach (Transform t in r) {
			if(t.GetComponent<BoxCollider>()) {
				Destroy (t.GetComponent<BoxCollider>());
			}
		}
	}

	/// <summary>
	/// Stores the current deck in TutorialData and posts it with the active deck number to
	/// CharacterRegisterDeck. On success it applies the deck, saves new character ids, then runs
	/// callback. On a normal error it shows the message in a dialog and callback does not run, so
	/// the tutorial stays on this step.
	/// </summary>
	private void connectRegistDeck(System.Action callback) {
		PartySceneManager _characterManager = GameObject.Find("CharacterManager").GetComponent<PartySceneManager>();
		TutorialData.tutorialDeckData = _characterManager.getDeckData();
		WWWKit.WWWClient wwwclient = new WWWKit.WWWClient(this);
		wwwclient.AddData("deck_list", TutorialData.tutorialDeckData);
		wwwclient.AddData("active", UserData.trnUserBasic.activeDeckNo.ToString());

		wwwclient.OnSuccess += delegate() {
			_characterManager.setDeckData();
			_characterManager.saveNewCharaId();
			//保存が出来たら合宿画面遷移
			callback();
		};
		
		wwwclient.OnNormalError += delegate(NormalError normalError) {
			CommonDialog.OpenFromText(normalError.ErrorMessage, "はい");
		};
		
		wwwclient.postConnect(GameSettings.ApiType.CharacterRegisterDeck, true);
	}

	/// <summary>
	/// Called by name through iTween's oncomplete from the PartyOrganizationTapped step, so
	/// renaming it breaks that step.
	/// </summary>
	private void CompleteHandler(GameObject orgBtn) {
		_imageManager.setTutorialFinger(orgBtn, TutorialImageManager.TargetObjectPosition.Bottom);
	}

	//ゲーム開始直後はコロコロ変わるのでinvokeでは対応しきれない。これなら対応出来た。
	public IEnumerator isLength(int goalLength, System.Action success){

		int nowLength = 0;
		Debug.Log ("is length ");

		while (nowLength < goalLength) {

			nowLength = GameObject.Find("ScrollView/Character").GetComponentsInChildren<CharacterChangeBtn>().Length;

			Debug.Log ("is length yield return null :nowLength:" + nowLength + ":goalLength:" + goalLength);

			yield return null;

		}
		Debug.Log ("is length ok!!");

		success();

	}
}
