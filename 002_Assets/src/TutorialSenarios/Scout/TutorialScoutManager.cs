/*
 * Runs the scout tutorial with the same TutorialManager pattern as the quest tutorial. Start lets
 * only the first instance set up. It finds the manager through TutorialManager.getTutorialPanel,
 * shows the guide, builds the effect callback, registers it with the scout scenario data, resets
 * the counters and asks for the first step. Each ScoutScenarioEffect case highlights a target and
 * attaches the step that advances. The scout button case swaps in TutorialScoutButton.
 * Transition_Home requests the home page, loads HomeScene and, when the manager reports the load,
 * replaces this component with TutorialPartyManager on the same GameObject.
 */
using System;
using UnityEngine;
using WWWKit;

/// <summary>
/// スカウトチュートリアルの管理。
/// </summary>
public class TutorialScoutManager : MonoBehaviour {

	protected static TutorialScoutManager _instance;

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
	 * Use this for initialization
	 */
	void Start () {

		// Only the first manager sets up; a later copy removes its own script component.
		if(_instance == null){

			Debug.Log("---- tutorial scout init!! ---- ");
			_instance = (TutorialScoutManager)FindObjectOfType (typeof(TutorialScoutManager));

			this._manager	= TutorialManager.getTutorialPanel().GetComponent<TutorialManager>();
			this._imageManager = this._manager.gameObject.GetComponent<TutorialImageManager>();
			this._imageManager.SetParkGuideImage(TutorialData.guideIconPath, TutorialData.GuidePos.Right);

			//フィンガーのエフェクトを入れておく
			this.setScoutEffect();

			//基本情報を入力
			this.setParam();

			TutorialData.SenarioNo = 1;
			TutorialData.SerifNo = 0;

			// 5 is Unity's built-in UI layer.
			gameObject.layer = 5;

			//最初のセリフを出す
			this._manager.nextTutorial();

		}else{
			Destroy(this);
		}

	}

	
	/**
	 * 基本情報をセットするメソッド
	 */
	private void setParam(){
		//現在のシナリオのタイプを入れておく
		this.nowSenarioType = 0;
		// Relies on setScoutEffect having already run in Start; otherwise null would be
		// registered.
		this._manager.setEffectCallBack( this._effectCallBack );

		Debug.Log ("scout tutorial set senario data!!");
		this._manager.setSenarioData(TutorialData.scoutSenarioData);

	}

	
	/**
	 * チュートリアルのフィンガーエフェクト関連
	 */
	private void setScoutEffect(){

		this._effectCallBack = (int scenarioNo)=>{

			// Repeated calls with the same number are dropped; unlike the quest tutorial, no case
			// here retries.
			if(this.nowSenarioType == scenarioNo) return;

			this.nowSenarioType = scenarioNo;

			switch((TutorialData.ScoutScenarioEffect)scenarioNo){
				
				//============================================================================Serif_1
				case TutorialData.ScoutScenarioEffect.Serif_1:{
					GameObject scoutTab = GameObject.Find("ScoutScene");

					// Handed to isLoadComplete with "ScoutScene". It destroys the tab and relabels
					// GachaPanel1/Button1 through findObjectWithName. It then sets the scenario to
					// an absolute 3 and advances.
					Action scoutChange	= ()=>{

						this._imageManager.FingerState = false;

						this._imageManager.SetParkGuideImage(TutorialData.guideIconPath, TutorialData.GuidePos.Right);

						Destroy(scoutTab);

						Action<GameObject> changeCallBack	= ( GameObject obj )=>{

							obj.transform.FindChild("Label").GetComponent<UILabel>().text = "5個で1回スカウトする";
							obj.transform.FindChild("Item").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_MINI,2,true);

						};

						StartCoroutine(this._manager.findObjectWithName( "View/ScrollView/GachaPanel1/Button1", changeCallBack));

						//チュートリアルを次に移行させる
						TutorialData.SenarioNo = 3;

						this._manager.nextTutorial();

					};
					
					this._imageManager.changeParent(scoutTab,1);
					this._imageManager.setTutorialFinger(scoutTab, TutorialImageManager.TargetObjectPosition.Top);
					
					StartCoroutine(this._manager.isLoadComplete("ScoutScene",scoutChange));

				}
				break;
				
				//============================================================================Serif_2
				case TutorialData.ScoutScenarioEffect.Serif_2:{

				}
				break;

				//============================================================================KiraKira_Show_Wipe
				case TutorialData.ScoutScenarioEffect.KiraKira_Show_Wipe:{
					GameObject wipeIn = GameObject.Find("UserStatusPanel/Base");

					// Raises the user status base above the mask and only increments the scenario
					// number, without calling nextTutorial.
					this._imageManager.changeParent(wipeIn,1);

					//チュートリアルを次に移行させる
					TutorialData.SenarioNo++;

				}
				break;

				//============================================================================Serif_3
				case TutorialData.ScoutScenarioEffect.Serif_3:{

				}
				break;

				//============================================================================Get_Kirakira
				case TutorialData.ScoutScenarioEffect.Get_Kirakira:{
					// Raises the local freeMoney value by 5 before the scout step.
					UserData.trnUserBasic.freeMoney += 5;

					GameObject mask = GameObject.Find("TutorialMask/Base");

					GameObject KiraKira = mask.transform.FindChild("kirakira").gameObject;

					// iTween calls the method named "complete" on this GameObject with the icon,
					// which zeroes the header count and scales the icon back to 1, so the icon
					// grows to 1.5 and returns, 0.3 seconds each way.
					iTween.ScaleTo(KiraKira, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.3f,
                                                         "oncomplete", "complete",
                                         "oncompletetarget", this.gameObject,
                                                         "oncompleteparams", KiraKira));

					//チュートリアルを次に移行させる
					TutorialData.SenarioNo++;

				}
				break;


				//============================================================================Serif_4
				case TutorialData.ScoutScenarioEffect.Serif_4:{

					// Serif_4 only hides the finger.
					this._imageManager.FingerState = false;
				}
				break;

				//============================================================================KiraKira_Tapped_Btn
				case TutorialData.ScoutScenarioEffect.KiraKira_Tapped_Btn:{
					//スカウト用のボタン
					GameObject scoutBtn = GameObject.Find ("View/ScrollView/GachaPanel1/Button1");

					this._imageManager.changeParent (scoutBtn, 1);
			
					this._imageManager.setTutorialFinger(scoutBtn, TutorialImageManager.TargetObjectPosition.Top);

					//通常のスカウトボタンの挙動を止め、スカウトチュートリアルに合わせた新しい挙動を入れる
					Action turorialCallBack	= ()=>{

						this._imageManager.FingerState = false;

						//元の親に戻す
						this._imageManager.returnParent(GameObject.Find("View/ScrollView/GachaPanel1"),scoutBtn);
						this._imageManager.returnParent(GameObject.Find("UIFooter"),GameObject.Find("ScoutScene"));

						//マスクを消す
						Destroy(GameObject.Find("TutorialMask/Base"));

						//スカウト成功
						Action nextTutorialScenario = ()=>{

							// An absolute jump to scenario 9, independent of the current number.
							TutorialData.SenarioNo = 9;
							
							GameObject.Find("TutorialPanel").GetComponent< TutorialManager >().nextTutorial();

							// When the character status background exists, every MeshRenderer and
							// LineRenderer under it is destroyed.
							if(null != GameObject.Find ("UI Root/CharacterStatusPanel/Bg")){

								GameObject bg	= GameObject.Find("UI Root/CharacterStatusPanel/Bg");

								MeshRenderer[]	meshRenderers	= bg.GetComponentsInChildren< MeshRenderer >();

								LineRenderer[]	lineRenderers	= bg.GetComponentsInChildren< LineRenderer >();

								foreach(MeshRenderer meshRenderer in meshRenderers){

									Destroy(meshRenderer);

								}

								foreach(LineRenderer lineRenderer in lineRenderers){

									Destroy(lineRenderer);

								}

							}

						};

						StartCoroutine(this._manager.isNotFoundGameObject("UI Root/scout",nextTutorialScenario));

					};

					// Removing ScoutButton and UIDragScrollView means only the added
					// TutorialScoutButton reacts to presses.
					Destroy(scoutBtn.GetComponent<ScoutButton>() );

					Destroy(scoutBtn.GetComponent<UIDragScrollView>());
		          	
				 	TutorialScoutButton tutorialScout = scoutBtn.AddComponent<TutorialScoutButton>();
					tutorialScout.setCallBack (turorialCallBack);

				}
				break;

				//============================================================================Transition_Home
				case TutorialData.ScoutScenarioEffect.Transition_Home:{

					WWWClient connectMypage = new WWWClient(this);

					// A normal success and the login bonus callback both lead to the same home
					// transition.
					connectMypage.OnSuccess += delegate(){

						this.getMypageCallback();

					};

					connectMypage.loginBonusCallBack	= ()=>{

						this.getMypageCallback();

					};

					//マイページ通信
					connectMypage.postConnect (GameSettings.ApiType.Home,true);

				}
				break;
			}
		};

	}

	private void getMypageCallback(){

		// The isLoadComplete coroutine is started first, then the HomeScene load is requested.
		Action changeCallBack	= ()=>{

			//パーティーチュートリアルへの移動
			this.gameObject.AddComponent< TutorialPartyManager >();
			
			// Adds the party tutorial to this GameObject and destroys this scout manager
			// component.
			Destroy(this.gameObject.GetComponent< TutorialScoutManager >());
			
		};
		StartCoroutine(this._manager.isLoadComplete("HomeScene", changeCallBack));
		
		//ホームにトランザクション
		SceneTransitionManager.LoadLevel ("HomeScene", true, true, true);
	}
	
	/// <summary>
	/// Called only by iTween through the "oncomplete" name, so renaming it stops the icon from
	/// shrinking back.
	/// </summary>
	private void complete(GameObject obj){
		GameObject mask = GameObject.Find("TutorialMask/Base");
		mask.GetComponent<HeaderItems> ().setOtherItemNum (0);
		iTween.ScaleTo(obj, iTween.Hash("x", 1, "y", 1, "time", 0.3f));
	}

	private void setMaskActive(bool isActive){

		GameObject maskObj = this.gameObject.transform.FindChild("TutorialMask").gameObject;

		if(null != maskObj){
			maskObj.SetActive (isActive);
		}
		
	}
}
