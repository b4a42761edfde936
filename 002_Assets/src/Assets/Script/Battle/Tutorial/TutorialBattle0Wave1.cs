/*
 * Runs the tutorial for wave 1 of the first battle type as a sequence of numbered steps. Each
 * Update checks only the trigger for the current _state: an alive enemy passing an x position, a
 * count of dead enemies, a real-time delay, a boss animation flag or a scene object appearing.
 * When the trigger fires, the step usually freezes Time.timeScale, writes TutorialData.SenarioNo
 * and SerifNo, and calls _manager.nextTutorial(). A step that fires sets isNext, which moves
 * _state on by one and restarts the base-class timer, so getCourseTime inside a step counts from
 * when that step began. init must run before the first Update because every step uses the
 * BattleManager and panel it caches.
 */
using UnityEngine;

public class TutorialBattle0Wave1 : TutorialBattleBase
{
    // レイヤー定数
    const int LAYER_UI = 5;

    /// <summary>
    /// Current step, meaningful from 0 to 16; any other value matches no case, so Update does
    /// nothing and _state stays where it is.
    /// </summary>
    private int _state;
    private GameObject _managerObject;
    private TutorialManager _manager;
    private BattleManager _battleManager;
    /// <summary>
    /// Course-time value in ms that steps 4 and 6 must reach before they pause; it is written once,
    /// when their kill count is first met.
    /// </summary>
    private float pauseWaveClearTimeTarget = 0;
    /// <summary>
    /// True while steps 4 and 6 wait out their delay, so the kill count is not re-checked and the
    /// target is not pushed later on each frame.
    /// </summary>
    private bool isPauseWaveClearSet = false;
    /// <summary>
    /// Step 14 waits this many ms of real time, measured from when step 13 fired, before it pauses.
    /// </summary>
    private int pauseTreasureTime = 3000; //宝箱とりたい

    /// <summary>
    /// Delay in ms added to the current course time when step 4 or 6 reaches its kill count.
    /// </summary>
    private float pauseWaveClearTime = 3000;

    public TutorialBattle0Wave1()
    {

    }

    /// <summary>
    /// 定期的に呼ばれる処理
    /// </summary>
    public override void Update()
    {

        bool isNext = false;

        switch(_state)
        {
            case 0:
            {
                bool isReach = false;
                // Finds the first enemy that is still alive (Hp > 0) with motion x below 90; dead
                // enemies are skipped, so a corpse lying past that point cannot trigger the step.
                for(int i = 0; i < _battleManager._enemyControl.Count; i++)
                {
                    if(0 >= _battleManager._enemyControl[i].Hp)
                    {
                        continue;
                    }

                    if(_battleManager._enemyControl[i].getMotionPos().x < 90.0f)
                    {
                        // The guide image is set as soon as one qualifying enemy is found, and the
                        // loop stops there.
                        TutorialManager._tutorialPanel.GetComponent<TutorialImageManager>().SetParkGuideImage(TutorialData.guidePath, TutorialData.GuidePos.Right);
                        isReach = true;


                        break;
                    }
                }

                // With no qualifying enemy, including an empty enemy list, the method returns and
                // the same check runs again on the next frame.
                if(false == isReach)
                {
                    return;
                }

                // LevelUp!表示抑制
                GameObject levelUp =  GameObject.Find("Skill Root").transform.FindChild("ParkGuide/image").gameObject;
                levelUp.GetComponent<UI2DSprite>().enabled = false;

                isNext = true;

                // ポーズ
                Time.timeScale = 0;
                // チュートリアル画面
                _managerObject.SetActive(true);
                // The mask is switched on only in this first step; later steps reuse the panel
                // without touching it again.
                _managerObject.transform.FindChild("TutorialMask").gameObject.SetActive(true);
                // Every trigger writes the scenario number and resets the line index to 0 just
                // before calling nextTutorial().
                TutorialData.SenarioNo = 1;
                TutorialData.SerifNo = 0;
                _manager.nextTutorial();

                break;
            }

            case 1:
            {
                bool isDead = false;
                int killCount = 0;
                // Counts enemies with Hp <= 0 in list order and stops when the count reaches 1; an
                // enemy already dead before this step counts too, so this is the total dead, not
                // the kills made during the step.
                for(int i = 0; i < _battleManager._enemyControl.Count; i++)
                {
                    if(_battleManager._enemyControl[i].Hp <= 0)
                    {
                        killCount++;
                    }

                    // 1体倒したら
                    if(1 <= killCount)
                    {
                       isDead = true;
                    
                       break;
                    }
                    
                }

                if(isDead == false)
                {
                    return;
                }
                

                Debug.Log("敵を倒しました。");

                isNext = true;

                Time.timeScale = 0;
                TutorialData.SenarioNo = 3;
                TutorialData.SerifNo = 0;
                _manager.nextTutorial();


                break;
            }

            case 2:
            {
                bool isDead = false;
                int killCount = 0;
                // Same count with a threshold of 4; for example, with indices 0, 2, 3 and 4 dead,
                // the count reaches 4 at index 4 and the step fires.
                for(int i = 0; i < _battleManager._enemyControl.Count; i++)
                {
                    if(_battleManager._enemyControl[i].Hp <= 0)
                    {
                        killCount++;
                    }

                    // 4体倒したら
                    if(4 <= killCount)
                    {
                       isDead = true;
                    
                       break;
                    }
                    
                }

                if(isDead == false)
                {
                    return;
                }
                
               

                Debug.Log("敵を倒しました。");

                isNext = true;

                Time.timeScale = 0;
                TutorialData.SenarioNo = 5;
                TutorialData.SerifNo = 0;
                _manager.nextTutorial();


                break;
            }

            case 3:
            {

                // Same reach check as step 0, but it opens scenario 11 and leaves the level-up
                // sprite and the mask alone.
                bool isReach = false;
                for(int i = 0; i < _battleManager._enemyControl.Count; i++)
                {
                    if(0 >= _battleManager._enemyControl[i].Hp)
                    {
                        continue;
                    }

                    if(_battleManager._enemyControl[i].getMotionPos().x < 90.0f)
                    {
                        TutorialManager._tutorialPanel.GetComponent<TutorialImageManager>().SetParkGuideImage(TutorialData.guidePath, TutorialData.GuidePos.Right);
                        isReach = true;


                        break;
                    }
                }

                if(false == isReach)
                {
                    return;
                }

                isNext = true;

                Time.timeScale = 0;
                TutorialData.SenarioNo = 11;
                TutorialData.SerifNo = 0;
                _manager.nextTutorial();



                break;
            }

            case 4:
            {
                
                // Step 4 has two phases. First it waits for 5 dead enemies and sets a target 3000
                // ms ahead; then it waits for that target. For example, if the kills are reached
                // at course time 1200, the target is 4200, and the step fires on the first frame
                // at or after 4200.
                if(!isPauseWaveClearSet)
                {

                    bool isDead = false;
                    int killCount = 0;
                    for(int i = 0; i < _battleManager._enemyControl.Count; i++)
                    {
                        if(_battleManager._enemyControl[i].Hp <= 0)
                        {
                            killCount++;
                        }

                        // 全部倒したら
                        if(5 <= killCount)
                        {
                            Debug.Log("敵を倒しました。");
                            isDead = true;
                            
                            
                            pauseWaveClearTimeTarget = getCourseTime() + pauseWaveClearTime;
                            isPauseWaveClearSet = true;
                        
                            break;
                        }
                        
                    }

                    if(false == isDead)
                    {
                        return;
                    }
                }

                // Because getCourseTime uses real time, this delay keeps running even if timeScale
                // was left at 0.
                if( getCourseTime() < pauseWaveClearTimeTarget)
                {
                    return;
                }

                isNext = true;
                // Clearing the flag lets step 6 start its own two-phase wait from scratch.
                isPauseWaveClearSet = false;

                Time.timeScale = 0;
                TutorialData.SenarioNo = 14;
                TutorialData.SerifNo = 0;
                _manager.nextTutorial();


                break;
            }

            case 5:
            {

                bool isReach = false;
                for(int i = 0; i < _battleManager._enemyControl.Count; i++)
                {
                    if(0 >= _battleManager._enemyControl[i].Hp)
                    {
                        continue;
                    }

                    // 生きている敵が画面位置ならば
                    if(_battleManager._enemyControl[i].getMotionPos().x < 90.0f)
                    {
                        isReach = true;
                        break;
                    }
                }

                if(false == isReach)
                {
                    return;
                }

                isNext = true;

                Time.timeScale = 0;
              
                TutorialData.SenarioNo = 16;
                TutorialData.SerifNo = 0;
                _manager.nextTutorial();



                break;
            }

            case 6:
            {
                
		      
                // Same two-phase wait as step 4, but only 2 dead enemies are needed before the
                // 3000 ms delay starts.
                if(!isPauseWaveClearSet)
                {

                    bool isDead = false;
                    int killCount = 0;
                    for(int i = 0; i < _battleManager._enemyControl.Count; i++)
                    {
                        if(_battleManager._enemyControl[i].Hp <= 0)
                        {
                            killCount++;
                        }

                        // 2体倒したら
                        if(2 <= killCount)
                        {
                            isDead = true;
                            
                            
                            pauseWaveClearTimeTarget = getCourseTime() + pauseWaveClearTime;
                            isPauseWaveClearSet = true;
                        
                            break;
                        }
                        
                    }

                    if(false == isDead)
                    {
                        return;
                    }
                }

                if( getCourseTime() < pauseWaveClearTimeTarget)
                {
                    return;
                }


                isNext = true;
                isPauseWaveClearSet = false;

                Time.timeScale = 0;
                TutorialData.SenarioNo = 21;
                TutorialData.SerifNo = 0;
                _manager.nextTutorial();


                break;
            }

            case 7:
            {

                bool isReach = false;
                for(int i = 0; i < _battleManager._enemyControl.Count; i++)
                {
                    if(0 >= _battleManager._enemyControl[i].Hp)
                    {
                        continue;
                    }

                    // 生きている敵が画面位置ならば
                    if(_battleManager._enemyControl[i].getMotionPos().x < 1200.0f)
                    {
                        isReach = true;
                        break;
                    }
                }

                if(false == isReach)
                {
                    return;
                }

                isNext = true;

                Time.timeScale = 0;
                TutorialData.SenarioNo = 23;
                TutorialData.SerifNo = 0;
                _manager.nextTutorial();



                break;
            }

            case 8:
            {

                bool isReach = false;
                for(int i = 0; i < _battleManager._enemyControl.Count; i++)
                {
                    if(0 >= _battleManager._enemyControl[i].Hp)
                    {
                        continue;
                    }

                    // The threshold is 150, and this step starts the boss skill instead of pausing
                    // or opening a scenario.
                    if(_battleManager._enemyControl[i].getMotionPos().x < 150.0f)
                    {
                        isReach = true;
                        break;
                    }
                }

                if(false == isReach)
                {
                    return;
                }

                // ボススキル発動
                Debug.Log("ボススキル発動");
                isNext = true;

                _battleManager.startBossSkill();

                break;
            }

            case 9:
            {
                // Advances once an active object named "BossSkill" can be found by
                // GameObject.Find; until then the step repeats each frame.
                if(GameObject.Find("BossSkill"))
                {
                	isNext = true;
                }
                break;
            }

            

            case 10:
            {

                // Consumes the animation-end flag by clearing it. It also clears
                // bossSkillAttackStart, so step 11 waits for a fresh attack start and not one left
                // over from before.
                if(true == _battleManager.isBossAnimEnd)
                {
                    _battleManager.isBossAnimEnd = false;


                    _battleManager.bossSkillAttackStart = false;

                    Debug.Log("ボススキル1");
                    isNext = true;

                    Time.timeScale = 0;
                    TutorialData.SenarioNo = 25;
                    TutorialData.SerifNo = 0;
                    _manager.nextTutorial();
                }

                break;
            }

            case 11:
            {

                // Needs a new attack start and SenarioNo equal to 26. This class never writes 26,
                // so the step waits for the scenario flow itself to reach that number.
                if(true == _battleManager.bossSkillAttackStart && TutorialData.SenarioNo == 26)
                {
         
                    Debug.Log("ボススキル2");
                    isNext = true;

                    Time.timeScale = 0;
                    TutorialData.SenarioNo = 27;
                    TutorialData.SerifNo = 0;
                    _manager.nextTutorial();
                }

                break;
            }

            case 12:
            {

                // Waits for the next boss animation end and clears the flag again before opening
                // scenario 31.
                if(true == _battleManager.isBossAnimEnd)
                {
                    _battleManager.isBossAnimEnd = false;

                    Debug.Log("ボススキル3");
                    isNext = true;

                    Time.timeScale = 0;
                    TutorialData.SenarioNo = 31;
                    TutorialData.SerifNo = 0;
                    _manager.nextTutorial();
                }


                break;
            }

            case 13:
            {

                // Advances without pausing once GetEnemyHp(0) reports 0 or less.
                if(_battleManager.GetEnemyHp(0) <= 0)
                {
                    Debug.Log("敵を倒しました。");
                    isNext = true;
                }


                break;
            }

            case 14:
            {

                // The timer was reset when step 13 fired, so this pauses 3000 ms of real time
                // after that and also turns on TutorialCollider under TutorialPanel.
                if( getCourseTime() >= pauseTreasureTime)
                {
                    // 報酬に入るので

                    isNext = true;

                    Time.timeScale = 0;
                    TutorialData.SenarioNo = 34;
                    TutorialData.SerifNo = 0;
                    _manager.nextTutorial();


                    GameObject.Find("TutorialPanel").transform.FindChild("TutorialCollider").gameObject.SetActive(true);
                }


                break;
            }

            case 15:
            {
            	
				// Fires when FrontSpine Root has a Battle_win_anime child and Window Root has no
				// TreasureBoxEffectBg child; unlike most steps, it does not change timeScale.
				if(((null != GameObject.Find("FrontSpine Root").transform.FindChild("Battle_win_anime")) && (null == GameObject.Find("Window Root").transform.FindChild("TreasureBoxEffectBg"))) )
                {
                    Debug.Log("[Tutorial] tutorial state is 15: !TreasureBoxEffectBg");
                    isNext = true;

                    TutorialData.SenarioNo = 36;
                    TutorialData.SerifNo = 0;
                    _manager.nextTutorial();
                }


                break;
            }

            case 16:
            {
                
                // This step has no trigger and fires on the first frame it is reached. Afterwards
                // _state is 17, which matches no case, so Update goes idle.
                Debug.Log("[Tutorial] tutorial state is 16: TreasureBoxDialog");
                Debug.Log("ダイアログオープン");

                isNext = true;

                Time.timeScale = 0;
                TutorialData.SenarioNo = 37;
                TutorialData.SerifNo = 0;
                _manager.nextTutorial();
            	

                break;
            }
        }

        if(isNext)
		{
			// Advancing also restarts the timer, so getCourseTime in the next step starts from
			// zero.
			_state++;
			resetTime();
		}
    }



    /// <summary>
    /// 一時生成時に呼ばれる処理
    /// </summary>
    public override void init()
    {
        // Does not call base.init(); TutorialWaveController.init calls resetTime just before
        // calling this.
        _state = 0;

        _battleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();


		_managerObject = TutorialManager.getTutorialPanel();
		_manager = _managerObject.GetComponent<TutorialManager>();
    }


    public void setTutorialState(int state)
    {
        // Jumps straight to a step without calling resetTime or clearing isPauseWaveClearSet, so a
        // timed step reached this way counts from the previous reset.
        _state = state;
    }

    /// <summary>
    /// チュートリアル終了 or シナリオ追加時に呼ばれる
    /// </summary>
    void OnDestroy ()
    {
        Debug.Log("ondestroy");
    }
}
