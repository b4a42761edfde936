/*
 * Handles battle UI callbacks: options, dash, volume, KP and rank-up buttons, skill buttons, the
 * supporter icon and animation-end events. Each handler finds the object named "BattleManager" at
 * call time and calls the matching method on it. Most handlers share one frame counter: an
 * accepted call sets it to GameSettings.TAP_COUNT, and Update counts it down. Until it reaches
 * zero, any other guarded handler returns at once, so a single tap cannot trigger two actions in
 * quick succession.
 */
using UnityEngine;

public class Completed : MonoBehaviour
{
	/// <summary>
	/// Frames left before guarded handlers accept input again. It starts at 0, so the first call is
	/// accepted.
	/// </summary>
	private int _onPressCounter;

	public Completed()
	{
	}

	void Start()
	{
        Debug.Log("Completed.csのStart");

	}
	// Update is called once per frame
	void Update()
	{
		if (0 < this._onPressCounter) {
			this._onPressCounter--;
		}
	}

    /// <summary>
    /// Does nothing except arm the counter, which blocks other buttons for TAP_COUNT frames after
    /// the wave-start animation. The wave-clear handler below works the same way.
    /// </summary>
    public void WaveStartAnimationCompleted()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

	}

    public void WaveClearAnimationCompleted()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

	}

    /// <summary>
    /// The lookup by name runs on every accepted call, so the handler finds whichever BattleManager
    /// object exists at that moment.
    /// </summary>
    public void OptionButtonClicked()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

		GameObject.Find("BattleManager").GetComponent<BattleManager>().OptionWindowInit();
	}

	public void DashButtonClicked()
	{
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;
		
		GameObject.Find("BattleManager").GetComponent<BattleManager>().DashButtonToggle();
	}


    public void OptionRetireClicked()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

		GameObject.Find("BattleManager").GetComponent<BattleManager>().OptionRetire();
    }

    public void OptionContinueClicked()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;
		
		GameObject.Find("BattleManager").GetComponent<BattleManager>().OptionContinue();
    }

    /// <summary>
    /// Has no tap guard and does not set the counter. It is forwarded every time and does not block
    /// the other buttons.
    /// </summary>
    public void OptionSoundOnOffClicked()
    {
        GameObject.Find("BattleManager").GetComponent<BattleManager>().OptionSoundOnOff();
    }

    public void OptionBGMVolumeChanged()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;
		
		GameObject.Find("BattleManager").GetComponent<BattleManager>().OptionBGMVolume();
    }

    public void OptionSEVolumeChanged()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;
		
		GameObject.Find("BattleManager").GetComponent<BattleManager>().OptionSEVolume();
    }
    public void OptionVOICEVolumeChanged()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

		
		GameObject.Find("BattleManager").GetComponent<BattleManager>().OptionVOICEVolume();
	}

	//ランクアップCのクリックされたら
	public void Kp_up_clicked()
	{
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

		GameObject.Find ("BattleManager").GetComponent<BattleManager> ().Kp_up_trigger ();
	}


    //Rankアップボタンのクリックされたら
	public void rank_up0()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

		GameObject.Find ("BattleManager").GetComponent<BattleManager> ().Rank_up (0);

    }

	//Rankアップボタンのクリックされたら
	public void rank_up1()
	{
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

		GameObject.Find ("BattleManager").GetComponent<BattleManager> ().Rank_up (1);
	}

	//Rankアップボタンのクリックされたら
	public void rank_up2()
	{
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

		GameObject.Find ("BattleManager").GetComponent<BattleManager> ().Rank_up (2);


	}

	//Rankアップボタンのクリックされたら
	public void rank_up3()
	{
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

		GameObject.Find ("BattleManager").GetComponent<BattleManager> ().Rank_up (3);
	}
	
	//Rankアップボタンのクリックされたら
	public void rank_up4()
	{
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

		GameObject.Find ("BattleManager").GetComponent<BattleManager> ().Rank_up (4);
	}
    /// <summary>
    /// The first accepted call to skill0 only sets this flag and uses no skill. Skill(0) runs from
    /// the second accepted call on. Each of the other four skill buttons has its own flag and
    /// follows the same rule.
    /// </summary>
    bool skill0InitFlg = false;
    public void skill0()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

        if(skill0InitFlg)
        {
		    GameObject.Find ("BattleManager").GetComponent<BattleManager> ().Skill (0);
        }
        //初期化時の時
        else
        {
            skill0InitFlg = true;
        }
    }

    bool skill1InitFlg = false;
    public void skill1()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

        if (skill1InitFlg)
        {
		    GameObject.Find ("BattleManager").GetComponent<BattleManager> ().Skill (1);
        }
        //初期化時の時
        else
        {
            skill1InitFlg = true;
        }
    }

    bool skill2InitFlg = false;
    public void skill2()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

        if (skill2InitFlg)
        {
		    GameObject.Find ("BattleManager").GetComponent<BattleManager> ().Skill (2);
        }
        //初期化時の時
        else
        {
            skill2InitFlg = true;
        }
    }

    bool skill3InitFlg = false;
    public void skill3()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

        if (skill3InitFlg)
        {
		    GameObject.Find ("BattleManager").GetComponent<BattleManager> ().Skill (3);
        }
        //初期化時の時
        else
        {
            skill3InitFlg = true;
        }
    }

    bool skill4InitFlg = false;
    public void skill4()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

        if (skill4InitFlg)
        {
		    GameObject.Find ("BattleManager").GetComponent<BattleManager> ().Skill (4);
        }
        //初期化時の時
        else
        {
            skill4InitFlg = true;
        }
    }

    public void SupporterIconClicked()
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;

        GameObject.Find("BattleManager").GetComponent<BattleManager>().SupporterIconClicked();
    }

    // みんなで描く事でwaveアニメーションが終わったタイミングで実行する処理
    public void WaveAnimationCompleted()
    {
        Debug.Log("Wave描き文字アニメーション終了");
    }

    // リザルト画面が出終わったタイミングで実行する処理
    public void ResultWindowTextCompleted()
    {
        BattleResultControl._resultWindowFlg = true;

    }
}
