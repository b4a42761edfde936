/*
 * Plain, non-MonoBehaviour base for the per-wave tutorial scripts. It holds the TutorialController
 * link, a draw-base object and a millisecond timer. resetTime stores realtimeSinceStartup × 1000,
 * and getCourseTime returns the ms elapsed since then; real time is not affected by
 * Time.timeScale, so delays keep running while the game is frozen. For example, a reset at 12.0 s
 * stores 12000, and at 15.5 s getCourseTime returns 3500.
 */
using UnityEngine;

public class TutorialBattleBase
{
    public TutorialController _mainController;
    private GameObject _drawBaseObject;

    /// <summary>
    /// Zero until the first reset, so before that getCourseTime returns the time since startup.
    /// </summary>
    private float m_currentTime = 0;

    public TutorialBattleBase()
    {

    }

    /// <summary>
    /// 定期的に呼ばれる処理
    /// </summary>
    public virtual void Update()
    {

    }

    /// <summary>
    /// 一時生成時に呼ばれる処理
    /// </summary>
    public virtual void init()
    {
        resetTime();
    }

    public void setTutorialController(TutorialController mainController)
    {
        _mainController = mainController;
    }

    /// <summary>
    /// 時間リセット
    /// </summary>
    public void resetTime()
    {
        m_currentTime = Time.realtimeSinceStartup * 1000.0f;
    }

    /// <summary>
    /// 経過時間取得
    /// </summary>
    /// <returns>経過時間(ms)</returns>
    public float getCourseTime()
    {
        float base1 = Time.realtimeSinceStartup * 1000.0f;
        float course = base1 - m_currentTime;
        return course;
    }

    public void setDrawBaseObject(GameObject drawBaseObject)
    {
        _drawBaseObject = drawBaseObject;
    }
}
