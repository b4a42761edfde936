/*
 * Wave 3 script for battle types other than TUTORIAL_FIRST, with one timed step. Once more than
 * TEST_PAUSE_TIME ms of real time have passed since the timer was last reset, it pauses the battle
 * through the controller, shows the tutorial panel and calls nextTutorial(). It then moves to
 * state 1, where nothing happens.
 */
using UnityEngine;

public class TutorialBattle1Wave3 : TutorialBattleBase
{
    private int _state;
    private GameObject _managerObject;
    private TutorialManager _manager;
    private int TEST_PAUSE_TIME = 8000;     // 8秒はポーズしない

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public TutorialBattle1Wave3()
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
                
                float sColseT = getCourseTime();
                // The comparison is strict, so exactly 8000 ms does not fire. Elapsed time comes
                // from realtimeSinceStartup, so it is not slowed by timeScale.
                if(TEST_PAUSE_TIME < sColseT)
                {
                    
                    isNext = true;
                    
                    
                    // _mainController is the base-class field, which TutorialWaveController.init
                    // sets before this script's init runs.
                    _mainController.setBattlePause(true);
                    _managerObject.SetActive(true);
                    _manager.nextTutorial();
                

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
        _state = 0;

        _managerObject = TutorialManager.getTutorialPanel();
		_manager = _managerObject.GetComponent<TutorialManager>();
    }
}
