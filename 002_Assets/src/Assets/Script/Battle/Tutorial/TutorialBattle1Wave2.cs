/*
 * Wave 2 script for battle types other than TUTORIAL_FIRST: its only step, 0, never sets isNext,
 * so Update leaves _state at 0, and only init has an effect, caching the tutorial panel and its
 * TutorialManager.
 */
using UnityEngine;

public class TutorialBattle1Wave2 : TutorialBattleBase
{
    private int _state;
    private GameObject _managerObject;
    private TutorialManager _manager;
    

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public TutorialBattle1Wave2()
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
