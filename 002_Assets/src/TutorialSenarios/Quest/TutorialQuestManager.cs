/*
 * Runs the quest part of the tutorial on top of the TutorialManager and TutorialImageManager
 * attached to the object named "TutorialPanel". Start lets only the first instance set up. It
 * resets TutorialData's scenario and line counters, builds the effect callback, registers it with
 * the quest scenario data on the manager, shows the guide image and asks the manager for the first
 * step. The manager then calls the callback with a scenario number, and each QuestEffect case
 * raises a UI element above the mask, points the finger at it and attaches a callback that later
 * calls nextTutorial again. setPartyEffect must run before initParam, which passes the callback
 * field to the manager.
 */
using System;
using UnityEngine;
using WWWKit;

/// <summary>
/// クエストチュートリアル。
/// </summary>
public class TutorialQuestManager : MonoBehaviour {

	private const int TUTORIAL_LAYER = 8;

	/// <summary>
	/// Static, so it is shared by every copy of this component and decides which one is allowed to
	/// run setup.
	/// </summary>
	protected static TutorialQuestManager _instance;

	/// <summary>
	/// Set to this component in Start.
	/// </summary>
	protected static MonoBehaviour _mono;

	/**
	 * TutorialManagerのインスタンス
	 */
	private TutorialManager _manager;

	/**
	 * TutorialImageManagerのインスタンス
	 */
	private TutorialImageManager _imageManager;

	/**
	 * エフェクトのコールバック
	 */
	private System.Action<int> _effectCallBack;

	/**
	 * 今選んでいるシナリオのタイプ
	 */
	private int nowSenarioType;

	/**
	 * とりあえずパネルを使いたくて作りました
	 */
	private Transform _parentPanel;
	
	/**
	 * 最初に開かれるスクリプト
	 */
	void Start () {
		// Only the first manager to start sets up; any later one removes only its own script
		// component, not its GameObject.
		if(_instance == null){

			Debug.Log ("------------ Quesr Init -----------");
			_instance = (TutorialQuestManager)FindObjectOfType (typeof(TutorialQuestManager));
			_mono = this;
			// Scenario numbering starts at 1 and the line counter at 0, so this tutorial always
			// begins from its own first step.
			TutorialData.SenarioNo = 1;
			TutorialData.SerifNo = 0;

			_manager = GameObject.Find ("TutorialPanel").GetComponent<TutorialManager>();
			_imageManager = GameObject.Find("TutorialPanel").GetComponent<TutorialImageManager>();

			// 5 is Unity's built-in UI layer, the same value TutorialTapped names LAYER_UI.
			gameObject.layer = 5;

			// Must come before initParam, which hands _effectCallBack to the manager; called
			// earlier, it would pass null.
			setPartyEffect();
			initParam();
			this.initImage();

			//マネージャーにシナリオ開始を伝える
			_manager.nextTutorial();

		}else{
			Destroy(this);
		}
	}


	/// <summary>
	/// Resetting nowSenarioType to 0 means the first callback with any nonzero number runs, while a
	/// call with 0 would be ignored by the repeat guard.
	/// </summary>
	private void initParam(){
		//現在のクエストシナリオのタイプを置いておく
		this.nowSenarioType = 0;

		//エフェクトのコールバックを設定
		this._manager.setEffectCallBack( this._effectCallBack );

		Debug.Log(" --- quest setscenario data --- ");
		this._manager.setSenarioData(TutorialData.questSenarioData);

		// Cached because the ShowQuestIcon callback must reactivate TutorialMask and
		// TutorialCollider, and GameObject.Find cannot locate inactive objects while
		// Transform.FindChild can.
		this._parentPanel = GameObject.Find("TutorialPanel").transform;
	}

	private void initImage(){
		this._imageManager.SetParkGuideImage(TutorialData.guidePath,TutorialData.GuidePos.Right);
	}
	
	/**
	 * チュートリアルのエフェクトを設定する。
	 */
	private void setPartyEffect(){

		// Drops repeated calls for the same number. A case that finds its UI not ready decrements
		// nowSenarioType and returns, so the next call with the same number passes the guard and
		// retries: with 7 arriving and no panels yet, the stored value becomes 6 and the next call
		// with 7 runs the case again.
		this._effectCallBack = (int senarioNo)=>{

			Debug.Log (" ---- QuestTutorial ---- NowSenario:"+this.nowSenarioType+":senarioNo:"+senarioNo);
			if(this.nowSenarioType == senarioNo) return;

			this.nowSenarioType = senarioNo;

			// The serif cases only record the new type and change nothing on screen.
			switch((TutorialData.QuestEffect)senarioNo){
				case TutorialData.QuestEffect.serif_1:
				break;
				case TutorialData.QuestEffect.ShowQuestTab:{

					Action QuestTab_ChangeCallBack	= ()=>{

						this._imageManager.FingerState = false;

						Destroy(GameObject.Find("AreaMapScene"));
						this._imageManager.SetParkGuideImage(TutorialData.guideIconPath, TutorialData.GuidePos.Right);
	
						//チュートリアルを次に移行させる
						TutorialData.SenarioNo = 3;

						this._manager.nextTutorial();
					};

					GameObject parentPanel = GameObject.Find("AreaMapScene");

					// Moves the AreaMapScene object to the tutorial layer so it shows above the
					// mask, then points the finger at its top.
					this._imageManager.changeParent(parentPanel, 1);
					this._imageManager.setTutorialFinger(parentPanel, TutorialImageManager.TargetObjectPosition.Top);

					// The tab callback is handed to the manager's isLoadComplete coroutine
					// together with the name "AreaMapScene".
					StartCoroutine(this._manager.isLoadComplete("AreaMapScene",QuestTab_ChangeCallBack));

				}
				break;
				case TutorialData.QuestEffect.serif_2:
				break;
				case TutorialData.QuestEffect.ShowQuestPanel:{
					QuestSelectButton[] panels = GameObject.Find("Panels/ScrollView").GetComponentsInChildren< QuestSelectButton >();

					Debug.Log("panel length:" + panels.Length);

					// No quest panels yet in the scroll view: undo the recorded type and retry on
					// the next call.
					if(panels.Length <= 0){

					Debug.Log("panel length:" + panels.Length);
						this.nowSenarioType--;
						return;

					}
				
					float fXSize = 0f;
					Vector3 localPosition = panels[ 0 ].transform.localPosition;

					// fXSize is 0, so any positive x retries: a first panel at x = 40 returns,
					// while one at 0 or -10 goes on.
					if( fXSize < localPosition.x ){

						this.nowSenarioType--;
						return;
						
					}
				
					GameObject panel = panels[ 0 ].gameObject;

					// Removing NGUI's UIDragScrollView stops drags on the highlighted panel from
					// scrolling the list underneath.
					Destroy( panel.GetComponent< UIDragScrollView >() );

					this._imageManager.changeParent( panel, 1 );

					Action ShowQuestPanel_ChangeCallBack	= ()=>{

						Destroy( panel );
				
						this._manager.nextTutorial();

					};
				
					// NextSenarioNo holds the callback that destroys the panel and advances the
					// tutorial.
					NextSenarioNo nextSenarioNo = panel.AddComponent< NextSenarioNo >();

					nextSenarioNo.setCallBack( ShowQuestPanel_ChangeCallBack );
				}
				break;
				case TutorialData.QuestEffect.ShowQuestIcon:{
					// Both objects are hidden here and turned back on in the icon callback through
					// _parentPanel.
					GameObject.Find("TutorialMask").SetActive(false);
					GameObject.Find("TutorialCollider").SetActive(false);

					GameObject TutorialObjOnCa	= NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("Tutorial/Camera"));
					GameObject mask				= TutorialObjOnCa.transform.FindChild("Mask").gameObject;
					GameObject winMapPanel		= GameObject.Find("Map/Objects");
					GameObject mapCharacterPanel	= GameObject.Find("Map/Character");
					
					Vector3 prevMapPos	= winMapPanel.transform.localPosition;
					Vector3 prevCharPos	= mapCharacterPanel.transform.localPosition;
					
					// Only z changes; x and y of the map objects and characters are kept, and the
					// camera prefab and its Mask child get opposite z offsets.
					winMapPanel.transform.localPosition			= new Vector3(prevMapPos.x, prevMapPos.y, -320);
					mapCharacterPanel.transform.localPosition	= new Vector3(prevCharPos.x, prevCharPos.y, -320);
					TutorialObjOnCa.transform.localPosition		= new Vector3(0, 0, -3201);
					mask.transform.localPosition				= new Vector3(0, 0, 3201);

					Action ShowQuestIcon_ChangeCallBack	= ()=>{

						this._imageManager.FingerState = false;
						
						Destroy(winMapPanel);
				
						this._parentPanel.FindChild("TutorialMask").gameObject.SetActive(true);
						this._parentPanel.FindChild("TutorialCollider").gameObject.SetActive(true);

						this._manager.nextTutorial();

					};
				
					// The finger targets the child named "1" of Map/Objects, drawn through the
					// added tutorial camera object.
					GameObject obj = winMapPanel.transform.FindChild("1").gameObject;

					this._imageManager.setTutorialFinger(obj, TutorialImageManager.TargetObjectPosition.Bottom, TutorialObjOnCa);
				
					// Uses the string overload of AddComponent and casts the result to
					// NextSenarioNo.
					NextSenarioNo nextSenario = ( NextSenarioNo )obj.AddComponent( "NextSenarioNo" );

					nextSenario.setCallBack( ShowQuestIcon_ChangeCallBack );
				}
				break;
				case TutorialData.QuestEffect.serif_3:
				break;
				case TutorialData.QuestEffect.ShowQuestInfo:{
					// Ends the popup's dialog animation, then raises its QuestInfo node above the
					// mask.
					GameObject.Find("Popup/Main").GetComponent<CommonDialogAnimation>().end();

					GameObject difficultObj = GameObject.Find("Popup/Main/Difficulty/QuestInfo");

					this._imageManager.changeParent(difficultObj,1);		

					//チュートリアルを次に移行させる
					TutorialData.SenarioNo++;
				}
				break;
				case TutorialData.QuestEffect.serif_4:
				break;
				case TutorialData.QuestEffect.ShowDifficult:{
                    // Moves the guide image to the left, then calls returnParent with the
                    // Difficulty node and the QuestInfo object.
                    this._imageManager.SetParkGuideImage(TutorialData.guideIconPath, TutorialData.GuidePos.Left);

		    		GameObject questInfo_Parent = GameObject.Find("QuestInfo");

					GameObject target = GameObject.Find("Popup/Main/Difficulty");

					this._imageManager.returnParent(target, questInfo_Parent);

					GameObject buttons = GameObject.Find("Popup/Main/Difficulty/Buttons");

					BoxCollider[] boxColliders = buttons.GetComponentsInChildren< BoxCollider >();

					// Strips every BoxCollider under Buttons, so none of the difficulty buttons
					// takes NGUI input while they are highlighted.
					foreach( BoxCollider boxCollider in boxColliders ){

						Destroy( boxCollider );

					}

					this._imageManager.changeParent(buttons,1);		

					//チュートリアルを次に移行させる
					TutorialData.SenarioNo++;

				}
				break;
				case TutorialData.QuestEffect.serif_5:
				break;
				case TutorialData.QuestEffect.ShowNormal:{
					Vector3 scale = GameObject.Find("Buttons").transform.localScale;

					// The Buttons group is not yet at full width, for example at 0.8 while
					// animating: force its scale to 1 and retry on the next call.
					if(scale.x < 1){

						this.nowSenarioType--;
						GameObject.Find("Buttons").transform.localScale = new Vector2(1,1);
						return;

					}
				
					GameObject obj = GameObject.Find("Buttons");

					QuestDifficultyButton[] difficulties = obj.GetComponentsInChildren< QuestDifficultyButton >();

					Action ShowNormal_ChangeCallBack	= ()=>{

						Destroy(GameObject.Find("SelectNormalButton"));
						this._imageManager.FingerState = false;
						this._manager.nextTutorial();

					};
				
					foreach(QuestDifficultyButton difficultyBut in difficulties){

						// Only SelectNormalButton is made tappable again. It gets a new collider,
						// the advance callback and the finger, while each other difficulty button
						// goes through returnParent with the Difficulty node.
						if(difficultyBut.gameObject.name == "SelectNormalButton"){

							// A collider is needed because all were removed in ShowDifficult; it
							// is sized from the sprite's localSize.
							difficultyBut.gameObject.AddComponent < BoxCollider >().size = difficultyBut.GetComponent< UI2DSprite >().localSize;

							NextSenarioNo nextSenarioNo = difficultyBut.gameObject.AddComponent< NextSenarioNo >();

							nextSenarioNo.setCallBack( ShowNormal_ChangeCallBack );

							this._imageManager.setTutorialFinger( difficultyBut.gameObject, TutorialImageManager.TargetObjectPosition.Bottom );

						}else{

							this._imageManager.returnParent( GameObject.Find("Popup/Main/Difficulty"), difficultyBut.gameObject );

						}

					}
				}
				break;
				case TutorialData.QuestEffect.serif_6:
				break;
				case TutorialData.QuestEffect.serif_7:
				break;
				case TutorialData.QuestEffect.ShowFrinendList:{

					// Hides the guide image and highlights only the first supporter entry in the
					// friend scroll view.
					this._imageManager.ParkGuideState = false;
				    
					SupporterSelectButton[] friends = GameObject.Find("Popup/Main/Friend/ScrollView").GetComponentsInChildren< SupporterSelectButton >();

					this._imageManager.changeParent(friends[0].gameObject, 1);

					this._imageManager.setTutorialFinger(friends[0].gameObject, TutorialImageManager.TargetObjectPosition.Bottom);

					// Removing the colliders on the icon's Base and Frame children leaves those
					// children unable to receive NGUI presses.
					Destroy(friends[0].transform.FindChild("Icon/Base").GetComponent<BoxCollider>());

					Destroy(friends[0].transform.FindChild("Icon/Frame").GetComponent<BoxCollider>());

					Action ShowFrinendList_ChangeCallBack	= ()=>{

						this._imageManager.FingerState = false;

						// The callback destroys the whole supporter entry before advancing.
						Destroy(friends[0].gameObject);

						this._manager.nextTutorial();

					};

					Destroy(friends[0].GetComponent<UIDragScrollView>());

					NextSenarioNo nextSenarioNo = friends[0].gameObject.AddComponent< NextSenarioNo >();

					nextSenarioNo.setCallBack( ShowFrinendList_ChangeCallBack );

				}
				break;
				case TutorialData.QuestEffect.ShowQuestBtn:{
					// The party popup's Normal button is not there yet: undo the recorded type and
					// retry on the next call.
					if( !GameObject.Find("Popup/Main/Party/SelectNormalButton")){

						this.nowSenarioType--;
						return;

					}

					GameObject questBtn = GameObject.Find("Popup/Main/Party/SelectNormalButton");

					this._imageManager.changeParent(questBtn, 1);

					this._imageManager.setTutorialFinger(questBtn, TutorialImageManager.TargetObjectPosition.Top);

					//ボタンの挙動を止める
					Destroy(questBtn.GetComponent<QuestGoButton>());

					Action ShowQuestBtn_ChangeCallBack	= ()=>{

						this._imageManager.FingerState = false;

						this._manager.nextTutorial();

					};

					NextSenarioNo nextSenarioNo = questBtn.AddComponent< NextSenarioNo >();

					nextSenarioNo.setCallBack( ShowQuestBtn_ChangeCallBack );

				}
				break;
				case TutorialData.QuestEffect.TransBattleScene:{
					// Removes the leftover SelectNormalButton, then lets the manager start the
					// tutorial battle.
					Destroy(GameObject.Find("SelectNormalButton"));
					this._manager.tutorialBattleStart();
				}
				break;
			}
		};
	}
	
	private void setMaskActive(bool isActive){
		
		GameObject maskObj = this.gameObject.transform.FindChild("TutorialMask").gameObject;
		
		if(null != maskObj){
			maskObj.SetActive (isActive);
		}
		
	}
}
