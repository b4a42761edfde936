/*
 * A debug-only button that defeats every enemy on a completed tap, using the same tap counter and
 * drag-out rules as the battle window. For each enemy it zeroes HP, hides its Big entry, plays
 * "down", and adds the enemy's experience, gold, drops and treasure boxes to the battle totals. It
 * also raises the battle's KP total under a cap. It then shows a guide balloon and plays a guide
 * voice once the clip loads. Nothing past the tap checks runs unless GameSettings.DEBUG_BUILD is
 * set.
 */
using UnityEngine;
using System;

public class NaviDebugButton : MonoBehaviour
{
    private bool _isDragOut;
    private BattleManager _battleManager;
	private int _onPressCounter;

	// Use this for initialization
	void Awake()
	{
    
	}

	void Start()
    {
        this._isDragOut = false;

        this._battleManager = GameObject.Find("BattleManager").gameObject.GetComponent<BattleManager>();
    }

    // Update is called once per frame
    void Update()
    {
		if (0 < this._onPressCounter) {
			this._onPressCounter--;
		}
    }

    private void OnPress(bool isDown)
    {
		//タッチ可能か判定
		if (0 < this._onPressCounter) {
			return;
		}
		this._onPressCounter = GameSettings.TAP_COUNT;
			
		if (isDown) {
			this._isDragOut = false;

		} else if (!this._isDragOut) {
			//サムネイルをタップした時のみ
			this._isDragOut = true;
			
            if(GameSettings.DEBUG_BUILD)
            {
                //敵かたっぱしからぶっころす
                for (int index = 0; index < this._battleManager._enemyControl.Count; ++index)
                {

                    //HP強制的に消す
                    this._battleManager._enemyControl[index].Hp = 0;

                    NGUITools.SetActive(this._battleManager.Big[index], false);
                    // The enemy's EnemyDownCompleted is passed as the end callback of the
                    // non-looping "down" animation.
                    this._battleManager._enemyControl[index].setAnime("down", false, this._battleManager._enemyControl[index].EnemyDownCompleted);
                    NGUITools.SetActive(this._battleManager.Big[index], false);

                    //獲得データ更新
                    this._battleManager.AcquiredExp += this._battleManager._enemyControl[index]._dropExp;
                    this._battleManager.AcquiredGold += this._battleManager._enemyControl[index]._dropGold;

                    int dropItemNum = this._battleManager.Wave.EnemyList[index].Drop.Count;

                    if (0 < dropItemNum)
                    {
                        for (int i = 0; i < dropItemNum; ++i)
                        {
                            Debug.Log("***********ADD DROPITEM**************");
                            this._battleManager.AddDropItem(this._battleManager.Wave.EnemyList[index].Drop[i]);
                        }

                        // The chest count grows by one per drop entry, matching the number of
                        // AddDropItem calls above.
                        this._battleManager.AcquiredTreasureChest += this._battleManager.Wave.EnemyList[index].Drop.Count;
                    }

                    // The KP gain scales with max HP and level. MaxHp 1000, KemonoLevel 2 and
                    // coefficient 1.0 give 1000 × (0.8 + 0.4) × 1.0 = 1200.
                    float gainedKp = this._battleManager._enemyControl[index].MaxHp * (0.8f + this._battleManager.KemonoLevel * 0.2f) * ConnectData.StartQuest.MstQuest.KpCalculateCoefficient;

                    Debug.Log("★CharacterAttack★" + ConnectData.StartQuest.MstQuest.KpCalculateCoefficient);
                    // The cap is the larger of the quest's initial KP and level × 2000. For InitKp
                    // 3000 at level 2 that is 4000, and the total is raised only while below the
                    // cap and is clamped to it.
                    float limitKp = Math.Max(ConnectData.StartQuest.InitKp, this._battleManager.KemonoLevel * 2000f);

                    if (this._battleManager.TotalKemonoPoint < limitKp)
                    {
                        this._battleManager.TotalKemonoPoint = Mathf.Min(this._battleManager.TotalKemonoPoint + gainedKp,limitKp);
                    }

           
                    this._battleManager.TreasureBox(index);
                };
                // Runs once, after all enemies are processed. The voice plays only when the
                // asynchronous load calls back.
                this._battleManager._guideVoice.ParkGuideTextBaloon(true, 69);

                //ガイド喋らせる
                Action<AudioClip> callback =(AudioClip _voice) =>
                {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().playVoiceSingle(_voice);
                };
                ResourceManager.loadVoice(this,ResourceManager.FileTypeVoice.GUIDE_VOICE, 8000 ,180 , callback);
                

            }

		}
    }

    void OnDragOut()
    {
        this._isDragOut = true;

    }



}
