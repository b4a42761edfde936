/*
 * Runs the tutorial for wave 1 of battle types other than TUTORIAL_FIRST, as steps 0 to 15.
 * Trigger steps wait for a position, kill, wave or result condition. They then freeze the game
 * through timeScale and/or the battle pause, show the mask and collider, and open a scenario.
 * Release steps wait for TutorialData.SenarioNo to reach a given value, then unfreeze and hide the
 * mask and collider. Before any step runs, each frame turns off the battle's input colliders
 * whenever the stop button's collider is on. Step 2 adds a red dead-line sprite, step 3 destroys
 * it, and after step 15 the script is idle.
 */
using UnityEngine;

public class TutorialBattle1Wave1 : TutorialBattleBase
{
    // レイヤー定数
    const int LAYER_TUTORIAL = 14;
    const int LAYER_BUS = 12;  // 更新してシナリオ出ていないときは12に戻す
    
    private int _state;
    /// <summary>
    /// Static, so it outlives this instance; init resets it to false, and step 13 waits for other
    /// code to set it to true.
    /// </summary>
    public static bool _characterGet;
    /// <summary>
    /// Sprite object created in step 2 under the tutorial panel and destroyed in step 3.
    /// </summary>
    private GameObject _deadLine;
    private BattleManager _battleManager;
    private GameObject _tutorialCollider;
    private GameObject _tutorialMask;
    private GameObject _managerObject;
    private TutorialManager _manager;


    /// <summary>
    /// コンストラクタ
    /// </summary>
    public TutorialBattle1Wave1()
    {

    }

    /// <summary>
    /// 定期的に呼ばれる処理
    /// </summary>
    public override void Update()
    {
        // Update returns at once while no active "UI Root/StopButton" exists, so no step can
        // advance until it does.
        GameObject tutorialObject = GameObject.Find("UI Root/StopButton");
        if(null == tutorialObject)
        {
            return;
        }

        // チュートリアル中でも動く可能性があるので、ここでコライダーのOFFを実施する
        if(
            (tutorialObject.GetComponent<BoxCollider>())
           &&((tutorialObject.GetComponent<BoxCollider>().enabled))
          )
        {
            // 操作系使用不可
            allColliderOff();
        }

        bool isNext = false;

        switch(_state)
        {
            case 0:
            {
                // Step 0 fires once the first character's motion x rises above 0.
                if(0 < _battleManager._characterControl[0].getMotionPos().x)
                {
                    Debug.Log(" ---- step1 ---- ");

                    // LevelUp!表示抑制
            		GameObject levelUp =  GameObject.Find("Skill Root").transform.FindChild("ParkGuide/image").gameObject;
            		levelUp.GetComponent<UI2DSprite>().enabled = false;

                    isNext = true;

                    // ポーズ
                    _mainController.setBattlePause(true);
                    Time.timeScale = 0;
                    // チュートリアル画面
                    _managerObject.SetActive(true);
                    TutorialData.SenarioNo = 1;
                    TutorialData.SerifNo = 0;
                    _manager.nextTutorial();


            	
            	    // busボタン非表示
                    busLayerChange(LAYER_TUTORIAL);
                    // The whole BattleManager GameObject is deactivated while scenario 1 is shown;
                    // step 1 turns it back on.
                    _battleManager.gameObject.SetActive(false);
                    // 移動先の指定(最上位に指定する)
                    _managerObject.layer = LAYER_TUTORIAL;

                    // 操作系使用不可
                    allColliderOff();
                }
            

                break;
            }

            case 1:
            {
                // This release step waits until the scenario flow sets SenarioNo to 3. It then
                // clears both pauses, hides the mask and collider, puts the bus back on layer 12
                // and reactivates the BattleManager.
                if(TutorialData.SenarioNo == 3)
                {
                    isNext = true;

                    // ポーズ解除
                    _mainController.setBattlePause(false);
                    Time.timeScale = 1;

                    _tutorialMask.SetActive(false);
                    _tutorialCollider.SetActive(false);

                    // busボタン表示
                    busLayerChange(LAYER_BUS);
                    _battleManager.gameObject.SetActive(true);
                }

                break;
            }

            case 2:
            {
                

                // エネミー倒しにくい
                GameObject enemy = GameObject.Find("Spine Root/EnemyMotion0");
                if(null == enemy)
                {
                    return;
                }

                // Fires once EnemyMotion0's local x drops below 1050 while the wave is running. It
                // then builds a 60×640 red sprite at 75% alpha, at local x -478 under the panel,
                // with a TutorialDeadLine component.
                if(1050.0f > enemy.transform.localPosition.x)
                {
                    if(_battleManager.IsWaveRunning == true)
                    {
                        //ポーズ
                        isNext = true;

                        Time.timeScale = 0;

                        _tutorialMask.SetActive(true);
                        _tutorialCollider.SetActive(true);

                        TutorialData.SenarioNo = 3;
                        TutorialData.SerifNo = 0;
                        _manager.nextTutorial();


                        // エネミー倒すべきdiv。タッチルール的にtouchをチュートリアル外部に設置。チュートリアルが破棄されるとき破棄する
                        _deadLine = new GameObject("deadLine");
              		    _deadLine.transform.parent = _managerObject.transform;
              		    
              		    UI2DSprite spriteObject = _deadLine.AddComponent<UI2DSprite>();
              		    spriteObject.sprite2D = Resources.Load<Sprite>("Battle/Images/main/white");
              		    spriteObject.width = 60;
              		    spriteObject.height = 640;
              		    _deadLine.transform.localPosition = new Vector3(-478.0f, 0.0f, 0);
              		    _deadLine.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
              		    spriteObject.color = new Color(1, 0, 0, 0.75f);
              		    _deadLine.AddComponent<TutorialDeadLine>();
                    }

                }
                
                break;
            }

            case 3:
            {
                // Release for scenario 8: it clears the battle pause, hides the mask and collider,
                // and destroys the dead line; timeScale is left as it is.
                if(TutorialData.SenarioNo == 8)
                {
                    isNext = true;

                    // ポーズ解除
                    _mainController.setBattlePause(false);

                    _tutorialMask.SetActive(false);
                    _tutorialCollider.SetActive(false);



                    // エネミー倒すべきdiv。タッチルール的にtouchをチュートリアル外部に設置。チュートリアルが破棄されるとき破棄する
                    Object.Destroy(_deadLine);
                }


                break;
            }

            case 4:
            {
                GameObject chara = GameObject.Find("Spine Root/CharaMotion0");
                GameObject enemy = GameObject.Find("Spine Root/EnemyMotion0");
                if(null == enemy)
                {
                    return;
                }
                // The gap is the enemy's x minus the character's x; for example, an enemy at 620
                // and a character at 350 give 270, which is below 300, so the step fires.
                if(300.0f > (enemy.transform.localPosition.x - chara.transform.localPosition.x ))
                {
                    isNext = true;

                    Time.timeScale = 0;

                    
                    _tutorialMask.SetActive(true);
                    _tutorialCollider.SetActive(true);
                    
                    TutorialData.SenarioNo = 8;
                    TutorialData.SerifNo = 0;
                    _manager.nextTutorial();
                }
				
				break;
            }

            case 5:
            {
                
				
				// Release for scenario 11: clears the battle pause and hides the mask and
				// collider.
				if(TutorialData.SenarioNo == 11)
                {
                    isNext = true;
                    // ポーズ解除
                    _mainController.setBattlePause(false);
                    
                    _tutorialMask.SetActive(false);
                    _tutorialCollider.SetActive(false);
                }

				break;
            }

            case 6:
            {


                // Stays true only if every enemy in the list has Hp <= 0; an empty list also
                // counts as all dead, so the step fires at once.
                bool isBottonCollider = true;
                for (int i = 0; i < _battleManager._enemyControl.Count; i++)
                {
                    if (_battleManager._enemyControl[i].Hp > 0)
                    {
                        isBottonCollider = false;
                    }
                }


                // 敵１倒したら
                if(isBottonCollider)
                {
                    //ポーズ
                    isNext = true;

                    Time.timeScale = 0;

                    _tutorialMask.SetActive(true);
                    _tutorialCollider.SetActive(true);
                    
                    TutorialData.SenarioNo = 11;
                    TutorialData.SerifNo = 0;
                    _manager.nextTutorial();
                }
                
                break;
            }
            
            case 7:
            {


                // Release for scenario 13: restores timeScale to 1, clears the battle pause and
                // hides the mask and collider.
                if(TutorialData.SenarioNo == 13)
                {
                    isNext = true;
                
                    // 解除
                    Time.timeScale = 1;
                    _mainController.setBattlePause(false);

                    _tutorialMask.SetActive(false);
                    _tutorialCollider.SetActive(false);
                }
                break;
            }

            case 8:
            {
                

                // 緑のエネミーが出てくる
                GameObject enemy = GameObject.Find("Spine Root/EnemyMotion0");
                if(null == enemy)
                {
                    return;
                }
                // All three must hold together: the enemy is below x 750, the current wave count
                // is 2 and the wave is running.
                if(750.0f > enemy.transform.localPosition.x
                   && 2 == _battleManager.CurrentWaveCount
                   && (_battleManager.IsWaveRunning == true)
                   )
                {

                    // ポーズ
                    isNext = true;

                    TutorialData.SenarioNo++;

                    Time.timeScale = 0;


                    _tutorialMask.SetActive(true);
                    _tutorialCollider.SetActive(true);
                    
                    TutorialData.SenarioNo = 14;
                    TutorialData.SerifNo = 0;
                    _manager.nextTutorial();
                }
           
            break;
            }

            case 9:
            {
				
					
				// Release for scenario 19: restores timeScale only, matching step 8, which froze
				// timeScale without setting the battle pause.
				if(TutorialData.SenarioNo == 19)
                {
		
					isNext = true;

                    Time.timeScale = 1;

					_tutorialCollider.SetActive(false);
					_tutorialMask.SetActive(false);
                }
               
                break;
            }


            case 10:
            {

        		// Advances without pausing once GetEnemyHp(9) reports 0 or less.
        		if(_battleManager.GetEnemyHp(9) <= 0)
                {
                    // ボスを倒した
           			isNext = true;
                }

                

                break;
            }

            case 11:
            {


                // 緑のエネミーが出てくる
                GameObject chara = GameObject.Find("Spine Root/CharaMotion0");
                GameObject enemy = GameObject.Find("Spine Root/EnemyMotion0");
                // Both objects must exist. The step fires on wave 3, while it is running, once the
                // enemy is less than 300 to the right of the character, and it sets both the
                // battle pause and timeScale.
                if(null == enemy || null == chara)
                {
                    return;
                }
                if(300.0f > (enemy.transform.localPosition.x - chara.transform.localPosition.x )
                   && 3 == _battleManager.CurrentWaveCount
                   && (_battleManager.IsWaveRunning == true)
                   )
                {
                    isNext = true;

                    TutorialData.SenarioNo = 21;
                    TutorialData.SerifNo = 0;
                    // ポーズ
                    _mainController.setBattlePause(true);
                    Time.timeScale = 0;

                    _tutorialCollider.SetActive(true);
                    _tutorialMask.SetActive(true);
                    
                    TutorialData.SenarioNo = 21;
                    TutorialData.SerifNo = 0;
                    _manager.nextTutorial();
                }
           
            break;
            }

            
            case 12:
            {
                // Release for scenario 23: clears both pauses and hides the collider and mask.
                if(TutorialData.SenarioNo == 23)
                {

                    // ポーズ解除
                    _mainController.setBattlePause(false);
                    Time.timeScale = 1;

                    _tutorialCollider.SetActive(false);
                    _tutorialMask.SetActive(false);

                    isNext = true;
                }
                 
                break;
            }

            case 13:
            {
        		if(_characterGet)
                {
                    // Raising the UIPanel depth to 800 draws the tutorial panel above panels with
                    // lower depth; step 15 sets it back to 80.
                    _managerObject.GetComponent<UIPanel>().depth = 800;

                    //ポーズ
                    isNext = true;

                    Time.timeScale = 0;

                    TutorialData.SenarioNo++;

                    _tutorialCollider.SetActive(true);
                    _tutorialMask.SetActive(true);
                    
                    TutorialData.SenarioNo = 24;
                    TutorialData.SerifNo = 0;
                    _manager.nextTutorial();
                }

                break;
            }

            case 14:
            {
                // Release for scenario 26: clears both pauses and hides the collider and mask.
                if(TutorialData.SenarioNo == 26)
                {

                    // ポーズ解除
                    _mainController.setBattlePause(false);
                    Time.timeScale = 1;

                    _tutorialCollider.SetActive(false);
                    _tutorialMask.SetActive(false);
                    
                    
                    isNext = true;
                }

                break;
            }
            
            case 15:
            {
                GameObject battleResult = GameObject.Find("BattleResultControl");
                
                if(null != battleResult)
                {
                    BattleResultControl brc = battleResult.GetComponent<BattleResultControl>();
                    if(null != brc)
                    {
                        // Fires when the result control reports state 20. It lowers the panel
                        // depth again and opens scenario 26 without freezing time. After this,
                        // _state is 16, which matches no case.
                        if(20 == brc.getResultState())
                        {
                            _managerObject.GetComponent<UIPanel>().depth = 80;

                            isNext = true;

                            TutorialData.SenarioNo = 26;
                            TutorialData.SerifNo = 0;
                            _manager.nextTutorial();
                        }
                    }
                }
                break;
            }
        }

        if(isNext)
		{
			_state++;
			resetTime();
		}
    }


    /// <summary>
    /// 一時生成時に呼ばれる処理
    /// </summary>
    public override void init()
    {
        
        Debug.Log(" ---- tutorial 1 wave 1 start!! ---- ");
        // Does not call base.init(); the timer is reset by TutorialWaveController.init before this
        // runs.
        _state = 0;
        

        _managerObject = TutorialManager.getTutorialPanel();
		_manager = _managerObject.GetComponent<TutorialManager>();
        
        _battleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
        _tutorialCollider = _managerObject.gameObject.transform.FindChild("TutorialCollider").gameObject;
        _tutorialMask = _managerObject.gameObject.transform.FindChild("TutorialMask").gameObject;

        // Reset here because the static flag would otherwise keep a true value from an earlier
        // run.
        _characterGet = false;
        
    }



    // bus移動
    private void busLayerChange(int layer)
    {
        // Step 0 moves the bus to layer 14, and step 1 moves it back to 12.
        GameObject busObject = GameObject.Find("Effect Root/Bus");
        busObject.layer = layer;
    }


    // 全部のコライダー消す
    // スキル使用
    // パワー移動
    // 合体
    // ストップ
    // ダッシュ
    private void allColliderOff()
    {
        // Turns off the BoxCollider on Kp_up, SupporterIcon, CharacterIcon0 to CharacterIcon2,
        // StopButton and Dash. Each lookup must succeed; a missing object ends the method with an
        // exception before the later colliders are disabled.
        GameObject kpObject = GameObject.Find("Icon Root/Kp_up");
        kpObject.GetComponent<BoxCollider>().enabled = false;

        GameObject supporterObject = GameObject.Find("Icon Root/SupporterIcon");
        supporterObject.GetComponent<BoxCollider>().enabled = false;

        // Runs for i = 0, 1 and 2, building the names CharacterIcon0, CharacterIcon1 and
        // CharacterIcon2, which are found by name anywhere in the scene.
        for(int i = 0; 3 > i; i++ )
        {
            string charaObject = "CharacterIcon" + i;
            GameObject skillObject = GameObject.Find(charaObject);
            skillObject.GetComponent<BoxCollider>().enabled = false;
        }

        // This is the same collider that Update tests, so once it is off, Update skips this method
        // until something turns it back on.
        GameObject dashObject = GameObject.Find("UI Root/StopButton");
        dashObject.GetComponent<BoxCollider>().enabled = false;

        GameObject unitObject = GameObject.Find("UI Root/Dash");
        unitObject.GetComponent<BoxCollider>().enabled = false;
    }
}
