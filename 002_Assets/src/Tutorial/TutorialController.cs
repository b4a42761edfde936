/*
 * Starts the tutorial for one wave. initTutorialWave records the battle type and wave, loads a
 * prefab whose name is built from them and destroys any earlier wave object. It then instantiates
 * the prefab as "TutorialWave", hands itself to the prefab's TutorialWaveController and calls
 * init. setBattlePause forwards to BattleManager.IsPause and needs _battleManager, which
 * initTutorialWave caches first.
 */
using UnityEngine;

public class TutorialController
{
    public const int TUTORIAL_FIRST  = 0;
    public const int TUTORIAL_SECOND = 1;

    // チュートリアル種別とウェーブ(1-5)
    // ※保険
    public int _battleType;
    public int _wave;

    // チュートリアル別コントローラ群
    // 別コンポーネントのあるオブジェクトを生成する
    private GameObject _tutorialWave;
    
    private BattleManager _battleManager;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public TutorialController()
    {

    }

    /// <summary>
    /// ウェーブごとのチュートリアルを初期化する
    /// </summary>
    /// <param name="battleType">バトルID</param>
    /// <param name="wave">ウェーブ</param>
    public void initTutorialWave(int battleType, int wave)
    {
        Debug.Log("initTutorialWave!!");

        // 保険にとっておく
        _battleType = battleType;
        _wave = wave;
    
        // チュートリアルバトル
        // Tutorial/Prefabs/TutorialBattle0Wave1.prefab みたいな名前を作る
        string prefabName = "Tutorial/Prefabs/TutorialBattle" + battleType + "Wave" + wave;
        GameObject tutorialWavePrefab = Resources.Load<GameObject>(prefabName);

        // チュートリアル共通以外はほとんど破棄する
        if(null != _tutorialWave)
        {
        	// Object.Destroy takes effect at the end of the frame, so the old wave object still
        	// exists while the new one is created.
        	Object.Destroy(_tutorialWave);
        }
        
        _tutorialWave = GameObject.Instantiate(tutorialWavePrefab, Vector2.zero, new Quaternion() ) as GameObject;
        _tutorialWave.name = "TutorialWave";
		
		// Cached before the wave controller's init, so any step that pauses the battle finds it
		// set.
		_battleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
        _tutorialWave.GetComponent<TutorialWaveController>().setTutorialController(this);
        _tutorialWave.GetComponent<TutorialWaveController>().init();
    }

    public void setBattlePause(bool pause)
    {
        _battleManager.IsPause = pause;
    }
}
