/*
 * Runs the build-up part of the tutorial as a scene component. On Start it claims a static
 * singleton slot, resets the scenario counters in TutorialData, passes an effect callback and the
 * build-up script to TutorialManager, and asks it for the first step. TutorialManager then calls
 * that callback with effect numbers. A switch on TutorialData.BuildupEffect highlights a target
 * object through TutorialImageManager, waits for a scene load or for an object to appear or
 * vanish, then advances TutorialData.SenarioNo and calls nextTutorial. Server work is chained: the
 * deck is saved without the HIGUMA_MASTER_ID character, that character is sold, the home API is
 * called, and only then does the caller's action run.
 */
using UnityEngine;
using WWWKit;
using System.Collections.Generic;
//using AssemblyCSharp;

/// <summary>
/// Buildup
/// </summary>
public class TutorialBuildupManager : MonoBehaviour
{
	/// <summary>
	/// Static, so it survives across instances. The first component to run Start fills it, and
	/// every later one removes itself. Nothing shown here resets it to null.
	/// </summary>
	protected static TutorialBuildupManager _instance;
	
	/// <summary>
	/// Found on the TutorialPanel object in Start. It is used to step through the script, wait for
	/// scenes and objects, and report progress.
	/// </summary>
	TutorialManager _manager;
	
	/// <summary>
	/// Also found on TutorialPanel. It moves objects above the mask, shows the pointing finger and
	/// sets the guide images.
	/// </summary>
	TutorialImageManager _imageManager;
	 
	/// <summary>
	/// Built in setPartyEffect and handed to the manager in initParam. It is called with a
	/// BuildupEffect value as an int.
	/// </summary>
	System.Action<int> _effectCallBack;

	System.Action _callBack;
	
	/// <summary>
	/// このマスタIDのキャラは、おりたぬのため削除する
	/// </summary>
	private const int HIGUMA_MASTER_ID = 6;

	/*
	 * variable
	 */
	private int nowSenarioType;

    /// <summary>
    /// Start this instance.
    /// </summary>
	void Start()
	{
        // Only the first instance sets up the tutorial. Every setup step below sits inside this
        // branch.
        if (null == _instance)
        {
            Debug.Log("------------ Buildup Init -----------");

            // Stores the scene's TutorialBuildupManager, which is normally this same component.
            _instance = (TutorialBuildupManager)FindObjectOfType(typeof(TutorialBuildupManager));

            // 進行状態で変化
            if (UserData.trnUserBasic.tutorialProgress != 600)
            {
                // SenarioNo is kept only when progress equals 600, the same value reported by
                // progressConnect(600, null) when the build-up done button is pressed. Any other
                // progress value restarts at scenario 1.
                TutorialData.SenarioNo = 1;
            }

            // The line index always restarts at 0, even when SenarioNo was kept.
            TutorialData.SerifNo = 0;

        _manager = GameObject.Find("TutorialPanel").GetComponent<TutorialManager>();
        _imageManager = GameObject.Find("TutorialPanel").GetComponent<TutorialImageManager>();
        
        // Hides the TutorialMask child of this object before the first step.
        setMaskActive(false);
        
        gameObject.layer = 5;

        // Must run before initParam, because initParam passes _effectCallBack to the manager.
        // Reversing the order would register a null callback.
        setPartyEffect();
        initParam();
        initImage();

        // Starts the first line of the build-up script, which was loaded in initParam.
        _manager.nextTutorial();

        }
        else
        {
            // Removes only this component, not its GameObject.
            Destroy(this);
        }

	}

	/// <summary>
	/// Raises the start event.
	/// もろもろ格納した感じ
	/// </summary>
	void initParam()
	{
		// Starts at 0, so the callback ignores a first effect number of 0.
		nowSenarioType = 0;
		
		// From here on, the manager drives this class by calling the delegate built in
		// setPartyEffect.
		_manager.setEffectCallBack(_effectCallBack);
        
        Debug.Log(" --- buildup setscenario data --- ");
        // セリフをSetする
		_manager.setSenarioData(TutorialData.buildupSenarioData);
	}
	
    /// <summary>
    /// 画像関係初期化
    /// </summary>
	void initImage()
	{
		// Hides the park guide image at the start.
		_imageManager.ParkGuideState = false;
	}
	
	/// <summary>
	/// 処理内容指定
	/// </summary>
	void setPartyEffect()
	{

        // The manager may report the same effect number more than once. The guard below makes each
        // case run only when the number changes. For example, the calls 2, 2, 3 run case 2 once
        // and then case 3.
        _effectCallBack = delegate(int senarioNo)
										{
											Debug.Log(" ----TutorialBuildUp ---- NowSenario:" 
											+ nowSenarioType + ":senarioNo:" + senarioNo);
											
											// もし変化がなければリターン
			                                if (nowSenarioType == senarioNo) { return; }
			                                
                                            // 変化があったら変更する
											nowSenarioType = senarioNo;
                                            
                                            // The int is cast to BuildupEffect. Most cases end by
                                            // changing SenarioNo and calling nextTutorial. The
                                            // empty serif cases leave the flow to the manager.
                                            switch ((TutorialData.BuildupEffect)senarioNo)
											{

											    // セリフ
											    case TutorialData.BuildupEffect.serif_1:
										        // Only serif_1 advances on its own. The other serif
										        // cases do nothing.
										        _manager.nextTutorial();
											    break;

										    // 編成画面に遷移するタイミングについて
											case TutorialData.BuildupEffect.ShowPartyTab:
												    // This action runs only after the deck is saved, the
												    // character is sold and the home API has answered,
												    // as chained in connectRegistDeck.
												    System.Action action = delegate() {

                                                                    // The button is looked up when the action runs, not
                                                                    // when the case is entered.
                                                                    GameObject partyBtn = GameObject.Find("PartyScene");

                                                    		        // 次のセリフは、ロード完了のタイミングでCompleteが呼ばれてシーンが進行
													                System.Action act = delegate() 
													                        {
														                        // Runs once the PartyScene load is complete. It
														                        // removes the finger and the highlighted button and
														                        // jumps straight to scenario 3.
														                        _imageManager.FingerState = false;
														                        Destroy(partyBtn);
                                                                                TutorialData.SenarioNo = 3;
														                        _manager.nextTutorial();
                                                                    };

                                                                // Moves the button above the tutorial mask so it
                                                                // stays visible and can be tapped.
                                                                _imageManager.changeParent(partyBtn, 1);
                                                                    // ちょこちょこ見た目などを変えて
                                                                _imageManager.setTutorialFinger(partyBtn, TutorialImageManager.TargetObjectPosition.Top,null);
                                                                    // 編成画面に進む処理を実行
											                    StartCoroutine(_manager.isLoadComplete("PartyScene", act));
                                                }; 
                                        		            // Starts the server chain. The highlight above
                                        		            // happens only if every step of the chain succeeds.
                                        		            connectRegistDeck(action);
												                break;
                                                   
                                    //おりたぬ育成画面へ遷移のタイミングについて
											case TutorialData.BuildupEffect.ShowBuildUpBtn:
                                                    // Looked up now so that both the move animation and
                                                    // act2 can use it.
                                                    GameObject buildupBtn = GameObject.Find("buildup");

                                                    System.Action act2 = delegate() {

                                                                        // Runs after PartyOrganizaationScene has loaded. It
                                                                        // shows the guide icon on the right side and sets
                                                                        // scenario 4.
                                                                        _imageManager.FingerState = false;
                                                                        Destroy(buildupBtn);
                                                                        _imageManager.SetParkGuideImage(
                                                                            TutorialData.guideIconPath, TutorialData.GuidePos.Right);
                                                                        TutorialData.SenarioNo = 4;
                                                                        _manager.nextTutorial();
                                                        };

                                                    // 子にして
                                                    _imageManager.changeParent(buildupBtn, 1);
                                                    // 見た目は画面上に出す
                                                    iTween.MoveTo(buildupBtn, iTween.Hash(
                                                        "x", 348, "time", 1f, "islocal", true,
                                                        "oncomplete", "CompleteHandler",
                                                        "oncompletetarget", gameObject,
                                                        "oncompleteparams", buildupBtn));

											        // The tween's oncomplete calls CompleteHandler on
											        // this GameObject with the button as its argument.
											        // The method name must match that string, or the
											        // finger is never shown.
											        StartCoroutine(_manager.isLoadComplete("PartyOrganizaationScene", act2));
												break;
											// おりたぬを繰り上がるキャラクリックで、おりたぬを強化パーツの表示
											case TutorialData.BuildupEffect.ShowPanel:
											        // Only the first BuildUpBtn found under
											        // ScrollView/Character is used. The code expects at
											        // least one to exist.
											        BuildUpBtn[] panels;
											        panels = GameObject.Find("ScrollView/Character").GetComponentsInChildren<BuildUpBtn>();
                                                    // 子の中に、panel[0]を入れて
											        _imageManager.changeParent(panels[0].gameObject, 1);
                                                    // ImageマネージャのTutorialFingerオブジェクトを出現
											        _imageManager.setTutorialFinger(panels[0].gameObject, 
                                                    TutorialImageManager.TargetObjectPosition.Bottom,null);
                                            // StatusBtnの当たり判定を削除してタッチできないようにする
											        Destroy(panels[0].gameObject.transform.FindChild("StatusBtn").GetComponent<BoxCollider>());
											        // After removing the StatusBtn collider and the
											        // drag-scroll component, taps on the panel no longer
											        // reach the status button or scroll the list.
											        Destroy(panels[0].GetComponent<UIDragScrollView>());
                                                    // Runs after CharacterBuildupScene has loaded. It
                                                    // removes the panel and shows the guide on the left
                                                    // side.
                                                    System.Action action3 = delegate()
													        {
														        _imageManager.FingerState = false;
														        Destroy(panels[0].gameObject);
                                                                _imageManager.ParkGuideState = false;
														        _imageManager.SetParkGuideImage(
                                                                    TutorialData.guideIconPath, TutorialData.GuidePos.Left);
														        _manager.nextTutorial();
													        };

											        // The component is added without a callback. Scene
											        // progress here comes from action3.
											        NextSenarioNo nextSenarioNo 
                                                    = panels[0].gameObject.AddComponent<NextSenarioNo>() as NextSenarioNo;
											        // The wait starts right away, in parallel with the
											        // finger prompt.
											        StartCoroutine(_manager.isLoadComplete("CharacterBuildupScene", action3));
											        break;
											
											case TutorialData.BuildupEffect.ShowBuildUpWindow:
											        // Both Exp objects are lifted above the mask.
											        // ShowLevelUpBtn later puts them back under UI Root.
											        _imageManager.changeParent(GameObject.Find("Exp"), 1);
											        _imageManager.changeParent(GameObject.Find("ExpWindow"), 1);

											        // The scenario advances at once, with no waiting for
											        // the player.
											        TutorialData.SenarioNo ++;
											        _manager.nextTutorial();
											        break;
											
											// セリフ
											case TutorialData.BuildupEffect.serif_2:
											        // The dialogue line is handled by the manager, so
											        // nothing is done here.
											        break;

											// 強化用アイテムを使えるようにするフローを記載
											case TutorialData.BuildupEffect.ShowLevelUpBtn:
											        // The first argument of returnParent is the new
											        // parent. The second is the object that is moved
											        // back under it.
											        _imageManager.returnParent(GameObject.Find("UI Root"), 
                                            GameObject.Find("Exp"));
											        _imageManager.returnParent(GameObject.Find("UI Root"), 
                                            GameObject.Find("ExpWindow"));
											        // The right button of the level-up control is the
											        // tap target for this step.
											        GameObject levelupBtn = GameObject.Find("LevelUpControl/rightBtn");
											        _imageManager.changeParent(levelupBtn, 1);
											        _imageManager.setTutorialFinger(levelupBtn, 
                                                    TutorialImageManager.TargetObjectPosition.Top,null);

											        // Registered on NextSenarioNo below, so it runs when
											        // that component fires. It highlights Lv and
											        // LvWindow and puts the button back under
											        // LevelUpControl.
											        System.Action action5 = delegate()
													        {
														        GameObject lv;
														        GameObject lvwindow;

														        lv = GameObject.Find("Lv");
														        lvwindow = GameObject.Find("LvWindow");

														        _imageManager.changeParent(lv,1);
														        _imageManager.changeParent(lvwindow,1);

														        _imageManager.FingerState = false;

														        GameObject levelupcontrol 
                                                                = GameObject.Find("UI Root/LevelUpControl");

														        // Moves the button out of the highlight layer and
														        // back under LevelUpControl.
														        _imageManager.returnParent(levelupcontrol, levelupBtn);

														        _imageManager.ParkGuideState = false;
														        _manager.nextTutorial();
													        };

											        NextSenarioNo nextSerif5 
                                                    = levelupBtn.AddComponent<NextSenarioNo>() as NextSenarioNo;
											        // Progress now depends on the level-up button, not
											        // on a scene load.
											        nextSerif5.setCallBack(action5);

											        break;
											// おりたぬの強化の完了ボタンをタッチした時のシーン遷移
											case TutorialData.BuildupEffect.ShowBuildUpDone:
												{
													// Looked up now, because action6 later puts the done
													// button back under this object.
													GameObject parent = GameObject.Find("UI Root/LevelUpControl");
											        GameObject buildUpDoneBtn = GameObject.Find("UI Root/BuildUpDoneBtn");
											        _imageManager.changeParent(buildUpDoneBtn,1);
											        _imageManager.setTutorialFinger(buildUpDoneBtn, 
                                                    TutorialImageManager.TargetObjectPosition.Top,null);

											        // A static hook on BuildUpDoneBtn. It clears itself
											        // after the first call, so progress 600 is reported
											        // only once per setup.
											        BuildUpDoneBtn._callback = delegate()
													        {
														        _manager.progressConnect(600, null);
														        BuildUpDoneBtn._callback = null;
													        };
											
											        // growup1(Clone)が消えたタイミングで実行する処理
											        System.Action action6 = delegate()
                                                        {
													        // Runs when no object named growup1(Clone) can be
													        // found anymore. The tutorial mask sprite stays off
													        // until TouchArea has been handled.
													        _imageManager.FingerState = false;
													        _imageManager.returnParent(GameObject.Find("UI Root"), buildUpDoneBtn);
													        UI2DSprite child = GameObject.Find("TutorialPanel").transform.
                                                        FindChild("TutorialMask").gameObject.GetComponent<UI2DSprite>();
													        child.enabled = false;
											        
											        // Puts the done button back under LevelUpControl
											        // right after moving it to UI Root.
											        buildUpDoneBtn.transform.parent = parent.transform;
											        
											        // Receives the TouchArea object once it exists. It
											        // removes MainCamera, TouchArea's parent and
											        // TouchArea itself, then turns the mask back on and
											        // advances.
											        System.Action<GameObject> act = delegate(GameObject obj)
                                                        {
                                                            // MainCameraを削除
													        Destroy(GameObject.Find("MainCamera"));
                                                            // GameObject obj の親オブジェクトを削除
													        Destroy(obj.transform.parent.gameObject);
													        Destroy(obj);
													        GameObject.Find("TutorialPanel").transform.
                                                        FindChild("TutorialMask").gameObject.GetComponent<UI2DSprite>().enabled = true;
													        TutorialData.SenarioNo ++;
													        _imageManager.ParkGuideState = true;
													        _manager.nextTutorial();
                                                        };
											        // This is a nested wait. It starts only after
											        // growup1(Clone) has disappeared.
											        StartCoroutine(_manager.findObjectWithName("TouchArea", act));
                                                        };


											        // The wait is started at once, while the finger
											        // points at the done button.
											        StartCoroutine(_manager.isNotFoundGameObject("growup1(Clone)", action6));
													// Set when the case is entered, not inside a
													// callback. It stores the name of the currently
													// loaded scene.
													CharacterBuildupBackButton.beforeScene = Application.loadedLevelName;
                                                }
												break;
											//  セリフ3 おりたぬ強化完了後 おりたぬバラに変身
											case TutorialData.BuildupEffect.serif_3:
												// Dialogue only. Nothing to do here.
												break;
											
											// スライドバーを表示するフロー
											case TutorialData.BuildupEffect.ShowSlideBar:
												{
													// The done button was highlighted in the previous
													// step. It is returned to UI Root here.
													_imageManager.returnParent(GameObject.Find("UI Root"), GameObject.Find("BuildUpDoneBtn"));
													
													GameObject levelUpControl = GameObject.Find("LevelUpControl");
													_imageManager.changeParent(levelUpControl, 1);
													
													GameObject tuto = levelUpControl.transform.
                                                        FindChild("SlideBtnParent/SlideBtn").gameObject;
													// GetComponentsInChildren also includes
													// LevelUpControl's own collider. After the loop,
													// nothing in the control can be tapped.
													BoxCollider[] boxs = levelUpControl.GetComponentsInChildren<BoxCollider>();
													
													foreach (BoxCollider box in boxs)	{
														Destroy(box);
													}


											        // Only SenarioNo changes. nextTutorial is not called
											        // in this case.
											        TutorialData.SenarioNo ++;
												}
												break;
											
											// セリフ
											case TutorialData.BuildupEffect.serif_4:
												// Dialogue only. Nothing to do here.
												break;
											
											// ホーム画面に遷移
											case TutorialData.BuildupEffect.TransHomeScene:
												{
													// Passed to connectRegistDeck, so the HomeScene load
													// starts only after the deck save, the sale and the
													// home API call have all succeeded.
													System.Action act = delegate() {
															// Runs after HomeScene has loaded. It removes the
															// level-up objects that remain and shows the guide
															// on the right.
															System.Action action9 = delegate() {

                                                                Destroy(GameObject.Find("Lv"));
																Destroy(GameObject.Find("LvWindow"));

                                                                Destroy(GameObject.Find("LevelUpControl"));

																_imageManager.SetParkGuideImage(TutorialData.guidePath, TutorialData.GuidePos.Right);
																TutorialData.SenarioNo ++;
                                                                _manager.nextTutorial();

		                                                    };
												    
                                                        // The load is started first, and then the wait for
                                                        // it to finish is queued.
                                                        SceneTransitionManager.LoadLevel("HomeScene",true,true,true);
														StartCoroutine(_manager.isLoadComplete("HomeScene", action9));
													};

													// デッキ情報をサーバーに保存してからホーム画面に戻る
													connectRegistDeck(act);
												}
												break;
											// Serif end 「ヌ」
											case TutorialData.BuildupEffect.serif_5:
												// The final dialogue line is handled by the manager.
												break;
											
											// ホーム画面でプレゼントボックスを表示する
											case TutorialData.BuildupEffect.ShowPresentBox:
												{
													// Lifts the home button above the mask and removes
													// its collider, so it can be seen but not tapped.
													GameObject box = GameObject.Find("HomeButton2");
													_imageManager.changeParent(box,1);
													Destroy(box.GetComponent<BoxCollider>());
													
													// The scenario advances right away, with no
													// nextTutorial call.
													TutorialData.SenarioNo ++;
												}
												break;
											
											// セリフ
											case TutorialData.BuildupEffect.serif_6:
												// Dialogue only. Nothing to do here.
												break;
                                            
                                            // チュートリアル終了
                                            case TutorialData.BuildupEffect.TutorialEnd:
                                            {
                                                // Hides the finger before the manager finishes the
                                                // tutorial.
                                                _imageManager.FingerState = false;
											    _manager.tutorialEnd();
                                            }
                                            break;

											}
                                        };
	}

    /// <summary>
    /// Conn the mypage.
    /// 
    /// </summary>
    /// <param name="callback">Callback.</param>
	void connectMypage(System.Action callback)
    {
            // A new client is created for each call. Only a successful response calls callback. No
            // error handler is attached here.
            WWWClient www = new WWWClient(this);
            // システム側より用意されているコネクトパッケージにSetされているSuccessEventを呼んでいる
            www.OnSuccess += delegate() {

            callback();
		};
		
            // The callback runs only after the server's success event fires.
            www.postConnect(GameSettings.ApiType.Home,true);
        }

    /// <summary>
    /// Conn the regist deck.
    /// 
    /// </summary>
    /// <param name="callback">Callback.</param>
	void connectRegistDeck(System.Action callback)
	{
		// Called before the request is built. It also rewrites deck 1 in local UserData.
		string deckdata = getDeckData();
		
		WWWClient www = new WWWClient(this);
		
		// deck_list holds every deck, separated by "|". active is the current deck number.
		www.AddData("deck_list",deckdata);
		www.AddData("active",UserData.trnUserBasic.activeDeckNo.ToString());
		
		www.OnSuccess += delegate() {

				// The order on success is: sell the character, then call the home API, then run
				// the caller's action.
				System.Action action = delegate() 
                        {
					
					        System.Action act = delegate() {
																					
										callback();
									};
					
					        connectMypage(act);
								};
							
				connectFarewell(action);
								
			};

			// On a normal error a dialog shows the server message, and callback is never called.
			www.OnNormalError +=  delegate(NormalError normalError) {
                                        // エラー分
										CommonDialog.OpenFromText(normalError.ErrorMessage, "はい", null);
                                    };

		// Nothing is sent until this call.
		www.postConnect(GameSettings.ApiType.CharacterRegisterDeck,true);
	}

    /// <summary>
    /// おりたぬの除いたデッキデータをAPIに適応
    /// </summary>
    /// <returns>The deck data.</returns>
	public string getDeckData()
	{
		// Stays 0 when no owned character has master ID HIGUMA_MASTER_ID. If there are several,
		// the last one in dictionary order wins.
		int higumaCharacterId = 0;
		
		foreach(KeyValuePair<int,TrnUserCharacter> ct in UserData.trnUserCharacter)
		{
			if(ct.Value.mstId == HIGUMA_MASTER_ID)
			{
				higumaCharacterId = ct.Key;
			}
		}
		
		Debug.Log("---- higumaCharacterId" + higumaCharacterId);
		
		Dictionary<int, string> deckDict = new Dictionary<int, string>();
		// Expects the decks to be keyed 1 through Count.
		for (int i = 1; i <= UserData.trnUserDeck.Count; i++)
		{
			deckDict[i] = UserData.trnUserDeck[i].characterIdList;
		}
		
		string newsingleDeckdata = string.Empty;
		// Only deck 1 is cleaned. It must hold at least five comma-separated entries.
		string[] deckdatas = deckDict[1].Split(',');
		
		for (int i = 0; i < 5; i++)
		{
			string characterId = deckdatas[i].ToString(); 
			
			// A matching slot becomes empty, but its comma is kept, so the slot count stays at
			// five. For example, id 12 turns "3,12,7,9,4" into "3,,7,9,4".
			if(higumaCharacterId.ToString() != characterId)
			{
				newsingleDeckdata = newsingleDeckdata + characterId;
			}
			
			// A comma goes after every slot except the fifth.
			if(i != 5 - 1)
			{
				newsingleDeckdata = newsingleDeckdata + ",";
			}
		}
		
		deckDict[1] = newsingleDeckdata;
		
        // Keeps the local deck the same as the one sent to the server.
        UserData.trnUserDeck[1].characterIdList = newsingleDeckdata;
        
        string deckdata = string.Empty;
		
		// Joins all decks with "|", for example "3,,7,9,4|5,8,1,2,6".
		for (int i = 1; i <= deckDict.Count; i++)
		{
			deckdata += deckDict[i];
			
			if (i != deckDict.Count) {
				deckdata += "|";
			}
		}
		
		Debug.Log ("---- newDeckData" + deckdata);

        return deckdata;

    }

    /// <summary>
    /// Conns the farewell.
    /// APIを通してサーバーに対して消去の命令(該当キャラクターを)
    /// ※ローカルデータとサーバーデータの不一致は少なくとも起こさないように実装
    /// こちらのAPI通信時には、カウントは追加しない
    /// </summary>
    /// <param name="callback">Callback.</param>
	void connectFarewell(System.Action callback)
	{
		// higumaCharacterId is captured by the success handler. It is filled in below, before the
		// request is sent, so Remove uses the id that was found.
		WWWClient www = new WWWClient(this);
		int higumaCharacterId = 0;
		
		www.OnSuccess += delegate() {
								
                    // UserDataも消してサーバーデータとの齟齬を解消
					UserData.trnUserCharacter.Remove(higumaCharacterId);
					
					// Runs after the local entry has been removed, so later code sees the
					// character as gone.
					callback();
								
			};
		
		// This is the same search as in getDeckData. It ends with 0 when no matching character is
		// found.
		foreach(KeyValuePair<int,TrnUserCharacter> ct in UserData.trnUserCharacter)
		{
			if(ct.Value.mstId == HIGUMA_MASTER_ID)
			{
				higumaCharacterId = ct.Key;
			}
		}
		
		// With no matching character, no request is made and callback runs at once.
		if(higumaCharacterId == 0)
		{
            // 該当キャラがいない場合はそのままCallbackを呼ぶ
			callback();
		}
		else
		{
			www.AddData("character_ids",higumaCharacterId.ToString());

			// The callback runs in OnSuccess after the sale succeeds.
			www.postConnect(GameSettings.ApiType.CharacterSale,true);
		
		}
	}



    /// <summary>
    /// 移動完了時に指ナビを表示
    /// </summary>
    /// <param name="buildupBtn">Buildup button.</param>
	void CompleteHandler(GameObject buildupBtn)
	{
		// Called by the tween's oncomplete after the button has moved. It shows the finger below
		// the button.
		_imageManager.setTutorialFinger(buildupBtn, TutorialImageManager.TargetObjectPosition.Bottom,null);
	}
	
    /// <summary>
    /// Sets the mask active.
    /// </summary>
    /// <param name="isActive">If set to <c>true</c> is active.</param>
	void setMaskActive(bool isActive)
	{
		// Looks for a child named TutorialMask directly under this object.
		GameObject mask = this.gameObject.transform.FindChild("TutorialMask").gameObject;
		
		if(null != mask)
		{
			mask.SetActive(isActive);
		}
	}


}
