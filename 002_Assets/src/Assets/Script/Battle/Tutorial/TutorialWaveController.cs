/*
 * MonoBehaviour on the instantiated wave prefab that picks and drives the tutorial script for one
 * wave. TutorialController first calls setTutorialController and then init. init chooses a
 * TutorialBattleBase subclass from the controller's _battleType and _wave, wires it up and calls
 * its init. From then on, Unity's per-frame Update forwards to that script's Update. Wave and type
 * combinations with no script leave _tutorialBattleBase null, and this object then does nothing
 * each frame.
 */
using UnityEngine;

public class TutorialWaveController : MonoBehaviour
{
    // 親にチュートリアル管理が存在する =
    // チュートリアルでのデータのやり取りのすべては、親のマネージャーへやり取りする
    

    // バトル部分のコントローラクラスへのリンク
    private TutorialController _mainController;
	
	
	// ※差し替えしやすいように親クラスとする
	private TutorialBattleBase _tutorialBattleBase;

    // Use this for initialization
    void Start ()
    {
        // 破棄しない
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update ()
    {
        // Null when init found no script for the wave, or before init has run; in both cases
        // nothing is driven.
        if(_tutorialBattleBase == null)
        {
            return;
        }

        _tutorialBattleBase.Update();
    }

    /// <summary>
    /// ウェーブ毎のチュートリアル初期化
    /// </summary>
    /// ※一時生成時に呼ばれる
    public void init()
    {
    	// チュートリアルにあったウェーブのチュートリアル
        if(TutorialController.TUTORIAL_FIRST == _mainController._battleType)
        {
            
            // For the first battle type, only wave 1 gets a script; waves 2 and 3 and any other
            // wave number leave the field unset.
            switch(_mainController._wave)
            {
                case 1:
                {
                    _tutorialBattleBase = new TutorialBattle0Wave1();
                    break;
                }

                case 2:
                {
                    // ステータス画面なのでうまくいかない
                    break;
                }

                case 3:
                {
                    // ステータス画面なのでうまくいかない
                    break;
                }

            }

        }
        else  // 教会チュートリアル
        {
            switch(_mainController._wave)
            {
                case 1:
                {
                    _tutorialBattleBase = new TutorialBattle1Wave1();
                    break;
                }

                case 2:
                {
                    _tutorialBattleBase = new TutorialBattle1Wave2();
                    break;
                }

                case 3:
                {
                    _tutorialBattleBase = new TutorialBattle1Wave3();
                    break;
                }

            }
        }

        // Stops here when no script was chosen, so the wiring calls below never see null.
        if(_tutorialBattleBase == null)
        {
            return;
        }

        // Wiring order matters: the timer is reset and the controller and draw object are handed
        // over before the subclass init, which may use them.
        _tutorialBattleBase.resetTime();
        _tutorialBattleBase.setTutorialController(_mainController);
        _tutorialBattleBase.setDrawBaseObject(this.gameObject);
        _tutorialBattleBase.init();

    }

    public void setTutorialController(TutorialController mainController)
    {
        // Must be called before init, which reads _battleType and _wave from this controller.
        _mainController = mainController;
    }
}
