/*
 * Runs several of the battle's string-keyed state machines: the bus entrance and exit that brings
 * the party onto the field and leads into the first wave, the defeat flow of windows and dialogs
 * through continue, give-up and gem purchase, and the single and linked skill presentation. Each
 * method advances one step per call from a status field (busStatus, QuestFailedStatus,
 * SkillStatus), and most steps clear or replace that field so their work runs once. A flow starts
 * when its field is set to its first case, and some waits (kira, kemoLinkWait) are never left by
 * these methods themselves. Timers add Time.deltaTime, so their timings assume one call per frame,
 * and a last method shows and hides a guide panel from a two-slot timer array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using live2d;
using WWWKit;

/// <summary>
///     バトルを管理するクラス
///     ・キャラクターの動作
///     ・スキル演出
///     ・次のシーンへの移動
/// </summary>
public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Advances the bus sequence one step per call while busFlg is set, with busStatus moving init
    /// → busEnter → chara → kira, then move → completed once busStatus is set to move, which this
    /// method never does itself. Speeds are multiplied by the seconds since BusBaseTime, so each
    /// motion speeds up the longer its phase lasts; BusBaseTime is reset on entering busEnter and
    /// chara only, so move measures from the start of chara.
    /// </summary>
    void JapaliBus()
    {
        if (busFlg)
        {
            // BusProgressTime only grows while busFlg is set; each phase measures its elapsed time
            // against BusBaseTime.
            this.BusProgressTime += Time.deltaTime;

            switch (this.busStatus)
            {
                case "init":
                    // init lasts a single call: it marks the start time for busEnter's
                    // acceleration and turns dash off.
                    this.BusBaseTime = this.BusProgressTime;
                    this.busStatus = "busEnter";
                    this.IsDash = false;
                    break;

                case "busEnter":
                    // The sound fires once, on the first call the bus is right of -700;
                    // Millisecond % 2 picks SE_18 or SE_19 depending on whether currentTime's
                    // millisecond is even or odd.
                    if (-700 < GameObject.Find("Effect Root/Bus").transform.localPosition.x && !this.BusSEflg)
                    {
                        this.BusSEflg = true;
                        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_" + (18 + (this.currentTime.Millisecond % 2)));
                    }

                    // The step per call is elapsed seconds × 30, so the bus accelerates: 0.5 s
                    // into busEnter it moves 15 units per call, 1 s in 30 units.
                    GameObject.Find("Effect Root/Bus").transform.localPosition = new Vector3(GameObject.Find("Effect Root/Bus").transform.localPosition.x + (this.BusProgressTime - this.BusBaseTime) * 30, GameObject.Find("Effect Root/Bus").transform.localPosition.y, GameObject.Find("Effect Root/Bus").transform.localPosition.z);

                    // Past -400 the bus has arrived; the base time resets so the characters' walk
                    // starts slow, and every character's motion is shown at x = -200 before
                    // walking in.
                    if (GameObject.Find("Effect Root/Bus").transform.localPosition.x > -400)
                    {
                        busStatus = "chara";
                        this.BusBaseTime = this.BusProgressTime;
                        for (var i = 0; i < this._characterControl.Count; i++)
                        {
                            this._characterControl[i]._CharaMotion.SetActive(true);
                            this._characterControl[i].setMotionPos(new Vector3(-200, 0, 0));
                        }
                    }

                    break;

                case "chara":
                    // Counts characters still walking this call; the phase ends on the first call
                    // where the count stays zero.
                    var isChara = 0;
                    for (var i = 0; i < this._characterControl.Count; i++)
                    {
                        // Entries whose _isChara is false are skipped, so they neither walk nor
                        // keep this phase going.
                        if (this._characterControl[i]._isChara)
                        {
                            //キャラクターの入場
                            if (100 * this._characterControl[i]._CharacterIndex < this._characterControl[i]._CharaMotion.transform.localPosition.x)
                            {
                                //特定の位置まで移動したのでフィールドに入場
                                this._characterControl[i].setAnime("wait", true);
                            }
                            else
                            {
                                // Still left of its stop x (100 × _CharacterIndex, e.g. 200 for
                                // index 2), so it walks by elapsed × 20 with y forced to 0 and z =
                                // (index + 1) / 10, e.g. 0.3 for index 2.
                                ++isChara;

                                this._characterControl[i].setMotionPos(
                                    new Vector3(
                                        this._characterControl[i].getMotionPos().x + ((this.BusProgressTime - this.BusBaseTime) * 20),
                                        0,
                                        (this._characterControl[i]._CharacterIndex + 1.0f) / 10.0f
                                    )
                                );
                            }
                        }

                    }

                    // With everyone in place the kira animation plays drop with its completion
                    // handler attached, and the field effect schedule is read from
                    // field_effect_timing.txt as comma-separated millisecond thresholds, one per
                    // _CharacterIndex in order.
                    if (isChara == 0)
                    {
                        GameObject.Find("Spine Root/Battle_kira").GetComponent<SkeletonAnimation>().AnimationName = "drop";
                        GameObject.Find("Spine Root/Battle_kira").GetComponent<SkeletonAnimation>().state.Complete += kirakiraAnimeComplete;
                        this.busStatus = "kira";

                        string fieldEffectTiming = ResourceManager.loadSenarioScript("battle/battle_main/field_effect_timing.txt");
                        if (0 < fieldEffectTiming.Length)
                        {
                            this._fieldEffectTiming = 0;
                            this._fieldEffectTimingTime = 0;
                            // Each field must parse with int.Parse, which throws on text that is
                            // not an integer, and _fieldEffectTimingList needs at least as many
                            // slots as there are fields.
                            var data = fieldEffectTiming.Split(',');
                            for (var i = 0; i < data.Length ; ++i)
                            {
                                this._fieldEffectTimingList[i] = int.Parse(data[i]);
                            }
                        }
                        else
                        {
                            // An empty file sets the slot counter to CHARA_MAX, which makes the
                            // kira case skip all field effects.
                            this._fieldEffectTiming = BattleManager.CHARA_MAX;
                        }
                    }
                    break;

                case "kira":

                    // Runs while unfired slots remain; the timer is never reset between slots, so
                    // thresholds are cumulative from the start of kira: "0,300,600" fires slot 0
                    // on the first call, slot 1 once 300 ms have added up, slot 2 at 600 ms.
                    if (BattleManager.CHARA_MAX > this._fieldEffectTiming)
                    {
                        // Frame time is truncated to whole milliseconds, e.g. a 16.7 ms frame adds
                        // 16.
                        this._fieldEffectTimingTime += (int)(Time.deltaTime*1000);
                        // At most one slot fires per call, even if several thresholds have already
                        // passed.
                        if (this._fieldEffectTimingList[this._fieldEffectTiming] <= this._fieldEffectTimingTime)
                        {
                            // Finds the list entry whose _CharacterIndex equals the slot number;
                            // if several match the last one wins, and if none does the slot is
                            // used up with no effect.
                            var baseIndex = -1;
                            for (var i = 0; i < this._characterControl.Count; i++)
                            {
                                if (this._characterControl[i]._CharacterIndex == this._fieldEffectTiming)
                                {
                                    baseIndex = i;
                                }
                            }

                            if (-1 < baseIndex)
                            {
                                // The field effect for the current FieldType is applied before the
                                // gimmick check on the same character.
                                this.charaFieldEffect(baseIndex, this.FieldType);

                                var zako = this._characterControl[baseIndex];
                                this.checkGimmickChara(zako);
                            }

                            ++this._fieldEffectTiming;
                        }
                    }

                    break;

                case "move":

                    // The exit ends only once the bus is left of -1360 and the game is not paused;
                    // while paused at that point the case does nothing, so completion waits for
                    // unpause.
                    if (-1360 > GameObject.Find("Effect Root/Bus").transform.localPosition.x)
                    {
                        if (!this.IsPause)
                        {
                            // Both backgrounds scrolled during the exit are snapped back to the
                            // origin.
                            this.NearBackground.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                            this.DistantBackground.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                            this.busStatus = "completed";
                        }
                    }
                    else
                    {
                        // t is elapsed seconds since BusBaseTime × 30, the distance the bus, and
                        // each _isChara character with it, moves left this call.
                        var t = (this.BusProgressTime - this.BusBaseTime) * 30;
                        GameObject.Find("Effect Root/Bus").transform.localPosition = new Vector3(GameObject.Find("Effect Root/Bus").transform.localPosition.x - t, GameObject.Find("Effect Root/Bus").transform.localPosition.y, GameObject.Find("Effect Root/Bus").transform.localPosition.z);

                        for (var i = 0; i < this._characterControl.Count; i++)
                        {
                            if (this._characterControl[i]._isChara)
                            {
                                var tmpPos = this._characterControl[i].getMotionPos();
                                // Riders keep y 0 and z = (index + 1) / 10 while leaving.
                                this._characterControl[i].setMotionPos(new Vector3(tmpPos.x - t, 0, (this._characterControl[i]._CharacterIndex + 1.0f) / 10.0f));
                            }
                        }

                        // Parallax: the near background moves t × 0.003125 left and the distant
                        // one half that, e.g. t = 10 gives 0.03125 and 0.015625.
                        this.NearBackground.transform.Translate(new Vector3(-1 * t * 0.003125f, 0.0f, 0.0f));
                        this.DistantBackground.transform.Translate(new Vector3(-1 * t * 0.003125f * 0.5f, 0.0f, 0.0f));
                    }

                    break;

                case "completed":
                    // Clearing busStatus first means no case matches on later calls, so this step
                    // runs once.
                    this.busStatus = string.Empty;

                    NGUITools.SetActive(GameObject.Find("Effect Root/Bus"), false);

                    //ウェーブカウントをもとに戻す
                    this.CurrentWaveCount = 0;

                    //キャラクター座標を揃える
                    for (var i = 0; i < this._characterControl.Count; i++)
                    {
                        // Every character is placed at CHARACTER_INIT_X and z _posZ, with y from
                        // characterLocationY indexed by party size and slot, shifted down 80; e.g.
                        // with 3 characters slot 1 uses characterLocationY[3, 1] - 80.
                        this._characterControl[i].setMotionPos(new Vector3(CHARACTER_INIT_X, characterLocationY[this._characterControl.Count, i] - 80, this._characterControl[i]._posZ));
                    }

                    //バスを止める
                    this.busFlg = false;

                    // busFlg is cleared before BeginWave starts, so JapaliBus no longer advances
                    // while the wave begins.
                    StartCoroutine(BeginWave());
                    break;
            }
        }
    }

    /// <summary>
    ///     全滅
    /// </summary>
    void QuestFailed()
    {
        // An empty QuestFailedStatus means no defeat step is pending; each case below clears it,
        // or swaps in the next step, so its work happens once per request.
        if (0 >= QuestFailedStatus.Length) return;

        switch (QuestFailedStatus)
        {
            case "lose":
                this.IsDash = false;
                // IsDash was just cleared, so the dash button always gets btn_1 here.
                GameObject.Find("UI Root/Dash/image").GetComponent<UI2DSprite>().sprite2D = this.IsDash ? this.SpriteInSprite("battle_obj", "btn_2") : SpriteInSprite("battle_obj", "btn_1");
                Debug.Log("クエスト失敗");
                QuestFailedStatus = string.Empty;
                // The alert is hidden and the battle music replaced by bgm15, with SE_77 on top.
                NGUITools.SetActive(RedAlert, false);
                GameObject.Find("SoundManager").GetComponent<SoundManager>().stopBgm();
                SoundSwitchManager.playBGM("bgm15", this);
                GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_77");

                if (null != OptionWindow)
                {
                    NGUITools.SetActive(OptionWindow, false);
                }

                // The lose window is built only the first time; later lose steps reuse it without
                // redoing the raid sprite swap.
                if (null == this.LoseWindow)
                {
                    var LoseWindowPrefab = Resources.Load<GameObject>("Battle/Prefabs/window/LoseWindow");
                    LoseWindow = NGUITools.AddChild(GameObject.Find("Window Root"), LoseWindowPrefab);
                    LoseWindow.name = "LoseWindow";

                    // For a raid (_raidId not 0) that ran out of time (_limitTime below
                    // TotalSeconds) the background and title get the failure art; each sprite is
                    // applied only if it loads, and the widget is resized to the sprite's texture
                    // rect so it shows at its own size.
                    if (_raidId != 0)
                    {
                        var background = LoseWindow.transform.Find("background").gameObject;
                        var titleText = LoseWindow.transform.Find("TitleText").gameObject;

                        if (this._limitTime < this.TotalSeconds)
                        {
                            var sprite = ResourceManager.loadSprite("battle/battle_main/result_bg_4_280.png");
                            if (null != sprite)
                            {
                                var UI2DSprite = background.GetComponent<UI2DSprite>();
                                UI2DSprite.sprite2D = sprite;
                                UI2DSprite.SetDimensions((int)sprite.textureRect.width, (int)sprite.textureRect.height);
                            }

                            sprite = ResourceManager.loadSprite("battle/battle_main/result_fail_title_failure.png");
                            if (null != sprite)
                            {
                                var UI2DSprite = titleText.GetComponent<UI2DSprite>();
                                UI2DSprite.sprite2D = sprite;
                                UI2DSprite.SetDimensions((int)sprite.textureRect.width, (int)sprite.textureRect.height);
                            }
                        }
                    }
                }
                break;

            case "loseDialog":
                Debug.Log("コンティニューのダイアログを飛ばす:::" + _continue);

                // With _continue at 0 no continue dialog is shown: the status becomes
                // GiveUpConfirmedYes so the next call goes straight to the mission-failed window.
                if (_continue == 0)
                {
                    QuestFailedStatus = "GiveUpConfirmedYes";
                }
                else
                {
                    QuestFailedStatus = string.Empty;

                    // Otherwise the lose window is destroyed and the continue dialog is created on
                    // first use or shown again.
                    if (null != this.LoseWindow)
                    {
                        NGUITools.Destroy(this.LoseWindow);
                    }

                    if (null == LoseDialog)
                    {
                        var LoseDialogPrefab = Resources.Load<GameObject>("Battle/Prefabs/window/LoseDialog");
                        LoseDialog = NGUITools.AddChild(GameObject.Find("Window Root"), LoseDialogPrefab);
                        LoseDialog.name = "LoseDialog";
                    }
                    else
                    {
                        NGUITools.SetActive(LoseDialog, true);
                    }
                }
                break;

            case "GiveUpButton":
                QuestFailedStatus = string.Empty;
                // Giving up hides the continue dialog and shows the confirmation, created on first
                // use.
                NGUITools.SetActive(LoseDialog, false);

                if (null == GiveUpConfirmedDialog)
                {
                    var GiveUpConfirmedDialogPrefab = Resources.Load<GameObject>("Battle/Prefabs/window/GiveUpConfirmedDialog");
                    GiveUpConfirmedDialog = NGUITools.AddChild(GameObject.Find("Window Root"), GiveUpConfirmedDialogPrefab);
                    GiveUpConfirmedDialog.name = "GiveUpConfirmedDialog";
                }
                else
                {
                    NGUITools.SetActive(GiveUpConfirmedDialog, true);
                }
                break;

            case "Continue":
                Debug.Log("Continue");
                // connectContinue gets 1; the status is cleared right after, so the call is made
                // once.
                this.connectContinue(1);

                QuestFailedStatus = string.Empty;
                break;

            case "GiveUpConfirmedYes":
                QuestFailedStatus = string.Empty;
                NGUITools.SetActive(GiveUpConfirmedDialog, false);

                // The mission-failed window is created once, with the same raid time-out swap as
                // the lose window but using the 560 background and title_3.
                if (null == MissionFailedWindow)
                {
                    var MissionFailedWindowPrefab = Resources.Load<GameObject>("Battle/Prefabs/window/MissionFailedWindow");
                    MissionFailedWindow = NGUITools.AddChild(GameObject.Find("Window Root"), MissionFailedWindowPrefab);
                    MissionFailedWindow.name = "MissionFailedWindow";

                    if (_raidId != 0)
                    {
                        var background = MissionFailedWindow.transform.Find("Background/image").gameObject;
                        var titleText = MissionFailedWindow.transform.Find("result_clr_title_2").gameObject;

                        if (this._limitTime < this.TotalSeconds)
                        {
                            var sprite = ResourceManager.loadSprite("battle/battle_main/result_bg_4_560.png");
                            if (null != sprite)
                            {
                                var UI2DSprite = background.GetComponent<UI2DSprite>();
                                UI2DSprite.sprite2D = sprite;
                                UI2DSprite.SetDimensions((int)sprite.textureRect.width, (int)sprite.textureRect.height);
                            }

                            sprite = ResourceManager.loadSprite("battle/battle_main/result_fail_title_3.png");
                            if (null != sprite)
                            {
                                var UI2DSprite = titleText.GetComponent<UI2DSprite>();
                                UI2DSprite.sprite2D = sprite;
                                UI2DSprite.SetDimensions((int)sprite.textureRect.width, (int)sprite.textureRect.height);
                            }
                        }
                    }
                }
                // Runs on every GiveUpConfirmedYes step: each deck slot i needs a child named
                // character plus i; slots with MstId above 0 show that character's result
                // portrait, the rest are hidden.
                for (var i = 0; i < ConnectData.StartQuest.DeckInfo.Count; i++)
                {
                    if (0 < ConnectData.StartQuest.DeckInfo[i].MstId)
                    {
                        MissionFailedWindow.transform.FindChild("character" + i.ToString() + "/character").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_RESULT, ConnectData.StartQuest.DeckInfo[i].MstId, true);
                    }
                    else
                    {
                        NGUITools.SetActive(MissionFailedWindow.transform.FindChild("character" + i.ToString()).gameObject, false);
                    }
                }

                // Random.Range with int bounds excludes the upper one, so any hint can be picked,
                // e.g. 4 hints give 0 to 3.
                var waf_counter = UnityEngine.Random.Range(0, this.MissionFailedHints.Length);
                Debug.Log("HINT NUM = " + waf_counter);
               MissionFailedWindow.transform.FindChild("hintText").GetComponent<UILabel>().text = this.MissionFailedHints[waf_counter];
               break;

            case "GiveUpConfirmedNo":
                QuestFailedStatus = string.Empty;

                // No returns to where the give-up came from: the option window when
                // OptionRetireFlg is set, which is then cleared, otherwise the continue dialog.
                if (OptionRetireFlg)
                {
                    OptionRetireFlg = false;
                    NGUITools.SetActive(GiveUpConfirmedDialog, false);
                    NGUITools.SetActive(OptionWindow, true);
                }
                else
                {
                    NGUITools.SetActive(GiveUpConfirmedDialog, false);
                    NGUITools.SetActive(LoseDialog, true);
                }
                break;

            case "NextScene":
                QuestFailedStatus = string.Empty;
                // The status is cleared first, so nextScene is called once.
                nextScene();
                break;

            case "PurchaseConfirmed":
                QuestFailedStatus = string.Empty;
                // Gem purchase hides the continue dialog and shows its confirmation, created on
                // first use.
                NGUITools.SetActive(LoseDialog, false);

                if (null == PurchaseConfirmedDialog)
                {
                    var PurchaseConfirmedDialogPrefab = Resources.Load<GameObject>("Battle/Prefabs/window/PurchaseConfirmedDialog");
                    PurchaseConfirmedDialog = NGUITools.AddChild(GameObject.Find("Window Root"), PurchaseConfirmedDialogPrefab);
                    PurchaseConfirmedDialog.name = "PurchaseConfirmedDialog";
                }
                else
                {
                    NGUITools.SetActive(PurchaseConfirmedDialog, true);
                }
                break;

            case "PurchaseConfirmedYes":
                //ネットが出来ないタイミングでジェム購入をすると、大変なことになる。
                var temp = QuestFailedStatus;
                // temp keeps PurchaseConfirmedYes while the status is cleared, so the request is
                // sent once while in flight; either error callback puts the status back and the
                // next call sends it again.
                QuestFailedStatus = string.Empty;
                var v = new WWWKit.WWWClient(this);
                v.OnSuccess += delegate ()
                {
                    // A null product list after a successful call shows the product_end message
                    // and leaves the purchase dialog up.
                    if (ConnectData.shopProductList == null)
                    {
                        var errorMsg = ResourceManager.loadSenarioScript("shop/shop_ui/product_end.txt");
                        CommonDialog.OpenFromTextLarge(errorMsg, "OK", null);
                    }
                    else
                    {
                        temp = string.Empty;
                        NGUITools.SetActive(PurchaseConfirmedDialog, false);

                        GameObject pChargingWindow;
                        // The flag comparison picks ChargingWindow, whose ScrollView panel depth
                        // is raised to 1000, or else ChargingWindow_new.
                        if (ConnectData.REVIEW == ConnectData.reviewFlg)
                        {
                            pChargingWindow = (GameObject)Resources.Load("ShopScene/Prefabs/ChargingWindow");

                            var panel = pChargingWindow.transform.FindChild("ScrollView").transform.GetComponent<UIPanel>();
                            panel.depth = 1000;
                        }
                        else
                        {
                            pChargingWindow = (GameObject)Resources.Load("ShopScene/Prefabs/ChargingWindow_new");
                        }
                        var pCoreEvents = (GameObject)Resources.Load("Purchase/CoreEvents");
                        var pStoreEvents = (GameObject)Resources.Load("Purchase/StoreEvents");

                        var WindowRoot = GameObject.Find("Window Root");

                        // Before instantiating, the prefab's children, grandchildren and
                        // great-grandchildren are put on Window Root's layer, so the copies made
                        // by AddChild share it; deeper descendants keep their own layer.
                        for (var i = 0; i < pChargingWindow.transform.childCount; i++)
                        {
                            for (var j = 0; j < pChargingWindow.transform.GetChild(i).transform.childCount; j++)
                            {
                                pChargingWindow.transform.GetChild(i).transform.GetChild(j).gameObject.layer = WindowRoot.layer;

                                for (var k = 0; k < pChargingWindow.transform.GetChild(i).transform.GetChild(j).transform.childCount; k++)
                                {
                                    pChargingWindow.transform.GetChild(i).transform.GetChild(j).transform.GetChild(k).gameObject.layer = WindowRoot.layer;
                                }
                            }

                            pChargingWindow.transform.GetChild(i).gameObject.layer = WindowRoot.layer;
                        }

                        // The charging window and the two purchase event objects are added under
                        // Window Root with fixed names, and the window is activated.
                        ChargingWindow = NGUITools.AddChild(WindowRoot, pChargingWindow);
                        CoreEvents = NGUITools.AddChild(WindowRoot, pCoreEvents);//コア       ：pCoreEvents
                        StoreEvents = NGUITools.AddChild(WindowRoot, pStoreEvents);//ストーン  ：pStoreEvents

                        ChargingWindow.name = "ChargingWindow";
                        CoreEvents.name = "CoreEvents";
                        StoreEvents.name = "StoreEvents";

                        ChargingWindow.SetActive(true);
                    }
                };
                // Either error callback restores the saved status.
                v.OnNormalError += delegate (NormalError normalError)
                {
                    QuestFailedStatus = temp;
                };
                v.OnError += delegate (Error error)
                {
                    QuestFailedStatus = temp;
                };
                v.postConnect(GameSettings.ApiType.ShopProductList);
                break;

            case "PurchaseConfirmedNo":
                QuestFailedStatus = string.Empty;
                // No hides the purchase confirmation and returns to the continue dialog.
                NGUITools.SetActive(PurchaseConfirmedDialog, false);
                NGUITools.SetActive(LoseDialog, true);
                break;
        }
    }

    /// <summary>
    ///     けもリンク演出
    /// </summary>
    void SkillMain()
    {
        // Advances by SkillStatus: skill → cutInWait → singleSkill or kemoLink → kemoLinkWait, and
        // from kemoLinkCompleted back to idle; kemoLinkWait is never left by this method.
        // kemoRinkCharacteIndex holds the linked characters' positions in _characterControl,
        // kemoRinkCounter how many there are, and kemoLinkViewPointer which cut-in is shown.
        switch (SkillStatus)
        {
            case "skill":
                // A new cut-in starts; if the previous one's timer is still running (skillInterval
                // above 0) its window is hidden and the pointer moves on, as the timer would have
                // done.
                SkipStatus = SKIP_STATUS.SKILL;
                SkillStatus = "cutInWait";
                if (skillInterval > 0f)
                {
                    NGUITools.SetActive(SingleSkillWindow, false);
                    kemoLinkViewPointer++;
                }

                // 0.01 starts the cut-in timer at the bottom of this method, which sets
                // kemoLinkEnd after about 3 seconds.
                skillInterval = 0.01f;
                kemoLinkEnd = false;
                this.SkillCutIn();

                var baseIndex = kemoRinkCharacteIndex[kemoLinkViewPointer];
                // When any characters are linked, the one at the view pointer plays link_light
                // once; the name is set empty first so assigning link_light is a change and the
                // clip starts again even if it played last.
                if (kemoRinkCounter > 0)
                {
                    Character_Link_light[baseIndex].SetActive(true);
                    Character_Link_light[baseIndex].GetComponent<SkeletonAnimation>().loop = false;
                    Character_Link_light[baseIndex].GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
                    Character_Link_light[baseIndex].GetComponent<SkeletonAnimation>().AnimationName = "link_light";
                }
                break;

            case "cutInWait":
                // Waits for kemoLinkEnd; more than one linked character leads to the combined
                // link, otherwise the single skill, which needs kemoRinkCounter of at least 1.
                if (kemoLinkEnd)
                {
                    kemoLinkEnd = false;
                    if (kemoRinkCounter > 1)
                    {
                        SkillStatus = "kemoLink";
                    }
                    else
                    {
                        SkillStatus = "singleSkill";
                    }
                }
                break;

            case "singleSkill":
                // SkillStatus ends as kemoLinkWait; the empty value in between is never seen.
                // IsKemoRink marks the link view active and the header goes to layer 5.
                SkillStatus = string.Empty;
                IsKemoRink = true;
                SkillStatus = "kemoLinkWait";

                changeHeaderLayer(5);
                NGUITools.SetActive(UIRootKemoRink, true);

                // The acting character is the last linked one; every other character, every status
                // balloon and every supporter is hidden so only it shows.
                baseIndex = kemoRinkCharacteIndex[kemoRinkCounter - 1];
                for (var i = 0; i < _characterControl.Count; i++)
                {
                    if (baseIndex != i) { _characterControl[i]._CharaMotion.SetActive(false); }
                    CharacterStatusBaloon[i].SetActive(false);
                }

                //けもらぶを消す
                for (var i = 0; i < this._supporterControl.Count; i++)
                {
                    this._supporterControl[i]._CharaMotion.SetActive(false);
                }

                //ケモリンするキャラのスキル名を表示
                UIRootKemoRink.transform.FindChild("KemoLinkName/text").GetComponent<UILabel>().text = _characterControl[baseIndex]._SkillName;

                // The background art is bg_link_ plus the character's _Attribute, e.g. attribute 2
                // loads bg_link_2.
                var kemoBase = UIRootKemoRink.transform.FindChild("background").gameObject;
                kemoBase.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Battle/Images/main/bg_link_" + _characterControl[baseIndex]._Attribute);
                kemoBase.GetComponent<UI2DSprite>().depth = 2;

                Debug.Log("★★★★★単発スキル★★★★★_SkillSe:"+ _characterControl[baseIndex]._SkillSe);
                // A _SkillSe above 0 plays SE_ plus that number, e.g. 35 plays SE_35; otherwise
                // SE_20.
                if (_characterControl[baseIndex]._SkillSe > 0)
                {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_" + _characterControl[baseIndex]._SkillSe);
                }
                else
                {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_20");
                }
                // skillattack plays once and calls the character's KemoLinkAttackCompleted when
                // done.
                _characterControl[baseIndex].setAnime("skillattack", false, new Spine.AnimationState.CompleteDelegate(_characterControl[baseIndex].KemoLinkAttackCompleted));

                // Finish_wave sits 80 left of and 30 below the character at z -1 and plays
                // link_light once; Finish_waveCompleted hides it and detaches itself, so each play
                // adds one handler that is then removed.
                Finish_wave.transform.localPosition = new Vector3(_characterControl[baseIndex].getMotionPos().x - 80, _characterControl[baseIndex].getMotionPos().y - 30, -1);
                Finish_wave.SetActive(true);
                Finish_wave.GetComponent<SkeletonAnimation>().loop = false;
                Finish_wave.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
                Finish_wave.GetComponent<SkeletonAnimation>().AnimationName = "link_light";
                Finish_wave.GetComponent<SkeletonAnimation>().state.Complete += Finish_waveCompleted;

                // With GroupFlg set the group icon sprites are cleared.
                if (GroupFlg)
                {
					UIRootKemoRink.transform.FindChild ("GroupIcon/image").GetComponent<UI2DSprite>().sprite2D = null;
					UIRootKemoRink.transform.FindChild ("GroupIcon/number").GetComponent<UI2DSprite>().sprite2D = null;
                }
                break;

            case "kemoLink":
                // The combined link enters kemoLinkWait the same way as the single skill.
                SkillStatus = string.Empty;
                IsKemoRink = true;
                SkillStatus = "kemoLinkWait";
                changeHeaderLayer(5);
                NGUITools.SetActive(UIRootKemoRink, true);

                baseIndex = kemoRinkCharacteIndex[kemoRinkCounter - 1];
                for (var i = 0; i < _characterControl.Count; i++)
                {
                    if (baseIndex != i) { _characterControl[i]._CharaMotion.SetActive(false); }
                    CharacterStatusBaloon[i].SetActive(false);
                }

                //けもらぶを消す
                for (var i = 0; i < this._supporterControl.Count; i++)
                {
                    this._supporterControl[i]._CharaMotion.SetActive(false);
                }

                var kemoLinkName = string.Empty;

                Debug.Log("kemoLinkMiddleName:" + kemoRinkCounter);
                // The name joins the first linked character's prefix, each middle one's middle
                // string and the last one's suffix: three links give A's prefix + B's middle + C's
                // suffix. Counts outside 2 to 5 leave it empty.
                switch (kemoRinkCounter)
                {
                    case 2:
                        kemoLinkName = _characterControl[kemoRinkCharacteIndex[0]]._SkillPrefixString + _characterControl[kemoRinkCharacteIndex[1]]._SkillSuffixString;
                        break;
                    case 3:
                        kemoLinkName = _characterControl[kemoRinkCharacteIndex[0]]._SkillPrefixString + _characterControl[kemoRinkCharacteIndex[1]]._SkillMiddleString + _characterControl[kemoRinkCharacteIndex[2]]._SkillSuffixString;
                        break;
                    case 4:
                        kemoLinkName = _characterControl[kemoRinkCharacteIndex[0]]._SkillPrefixString + _characterControl[kemoRinkCharacteIndex[1]]._SkillMiddleString + _characterControl[kemoRinkCharacteIndex[2]]._SkillMiddleString + _characterControl[kemoRinkCharacteIndex[3]]._SkillSuffixString;
                        break;
                    case 5:
                        kemoLinkName = _characterControl[kemoRinkCharacteIndex[0]]._SkillPrefixString + _characterControl[kemoRinkCharacteIndex[1]]._SkillMiddleString + _characterControl[kemoRinkCharacteIndex[2]]._SkillMiddleString + _characterControl[kemoRinkCharacteIndex[3]]._SkillMiddleString + _characterControl[kemoRinkCharacteIndex[4]]._SkillSuffixString;
                        break;
                }
                UIRootKemoRink.transform.FindChild("KemoLinkName/text").GetComponent<UILabel>().text = kemoLinkName;

                //このけもリンク発動キャラと同じグループの人数を求める
                var sameGroupMemberCounter = new List<int>();
                // Counts linked characters sharing the acting character's GroupId; the acting one
                // is itself in the link, so the count is at least 1.
                for (var i = 0; i < kemoRinkCounter; i++)
                {
                    if (_characterControl[baseIndex]._GroupId == _characterControl[kemoRinkCharacteIndex[i]]._GroupId)
                    {
                        sameGroupMemberCounter.Add(i);
                    }
                }

                if (!GroupFlg)
                {
                    //このケモリンするキャラがグループに属しているか
                    var isGroup = MasterData.mstGroup.ContainsKey(_characterControl[baseIndex]._GroupId);
                    Debug.Log("sameGroupMemberCounter:" + sameGroupMemberCounter.Count);
                    // A group icon shows only when that GroupId is in mstGroup and two or more
                    // linked characters share it; Link_no[count - 1] picks the number sprite, e.g.
                    // Link_no[2] for three.
                    if (isGroup && sameGroupMemberCounter.Count > 1) //グループに属していて、かつケモリンに同じグループのキャラが2人以上いる場合
                    {
                        UIRootKemoRink.transform.FindChild("GroupIcon/image").GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.GROUP_ICON, _characterControl[baseIndex]._GroupId, true);
                    	UIRootKemoRink.transform.FindChild("GroupIcon/number").GetComponent<UI2DSprite>().sprite2D = this.Link_no[sameGroupMemberCounter.Count-1];

                        //グループリンクのバフ確認
                        this.ActuatedGroupLinkID = _characterControl[baseIndex]._GroupId;
                        var defaultflg = true;

                        var mstSkillEffect = MasterData.mstSkillEffect;
                        // Check ID = 10000 + group × 100 + count × 10, and the effect ID drops the
                        // count and adds 20: group 3 with 2 members gives check 10320 and effect
                        // 10320; with 4 members, check 10340 and effect 10320.
                        var checkLimitSkillEfectID = 10000;
                        checkLimitSkillEfectID += this.ActuatedGroupLinkID * 100;
                        checkLimitSkillEfectID += (sameGroupMemberCounter.Count * 10);
                        var getSkillEffectID = checkLimitSkillEfectID - sameGroupMemberCounter.Count * 10 + 20;

                        Debug.Log("checkLimitSkillEfectID:" + getSkillEffectID);

                        //該当グループリンクのスキルがあるかコチェック
                        if (mstSkillEffect.ContainsKey(checkLimitSkillEfectID))
                        {
                            //グループリンクが持つバフ効果があったら出現キャラ用の決め台詞を準備し、制限時間を求める
                            var checkKarano = SKILL_USER.Chara;

                            //グループリンクのスキル効果があれば決め台詞変更確認
                            if (this.checkLimitSkillEfect(checkKarano, getSkillEffectID, baseIndex))
                            {
                                // checkLimitSkillEfect returning true suppresses the default group
                                // name below; it runs only when the check ID exists in
                                // mstSkillEffect.
                                defaultflg = false;
                            }
                        }

                        // The default name wraps the link name in the group's PrefixString and
                        // SuffixString.
                        if (defaultflg)
                        {
                            Debug.Log("groupText");
                            UIRootKemoRink.transform.FindChild("KemoLinkName/text").GetComponent<UILabel>().text = MasterData.mstGroup[this.ActuatedGroupLinkID].PrefixString + kemoLinkName + MasterData.mstGroup[this.ActuatedGroupLinkID].SuffixString;
                        }

                        //アイコンを表示し、演出用タイムラインの準備
                        this.ActuatedGroupLinkProgressTime = Time.deltaTime;
                        // The group link timeline starts from this frame's deltaTime with a limit
                        // of 20.
                        this.ActuatedGroupLinkLimitTime = 20;
                    }
                    else
                    {
                        //単発スキルに戻った時に出ているので
                        UIRootKemoRink.transform.FindChild("GroupIcon/image").GetComponent<UI2DSprite>().sprite2D = null;
                    	UIRootKemoRink.transform.FindChild("GroupIcon/number").GetComponent<UI2DSprite>().sprite2D = null;
                    }
                }
                else
                {//グループ演出チェック中
                   // While GroupFlg is set the whole GroupIcon object is deactivated instead of
                   // having its sprites cleared.
                   UIRootKemoRink.transform.FindChild("GroupIcon").gameObject.SetActive(false);
                }

                // Same background and sound choice as the single skill, without the depth change.
                var kemoBase2 = UIRootKemoRink.transform.FindChild("background").gameObject;
                kemoBase2.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Battle/Images/main/bg_link_" + _characterControl[baseIndex]._Attribute);

                Debug.Log("★★★★★けもリンク開始★★★★★_SkillSe:" + _characterControl[baseIndex]._SkillSe);
                if (_characterControl[baseIndex]._SkillSe > 0)
                {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_" + _characterControl[baseIndex]._SkillSe);
                }
                else
                {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_20");
                }
                _characterControl[baseIndex].setAnime("skillattack", false, new Spine.AnimationState.CompleteDelegate(_characterControl[baseIndex].KemoLinkAttackCompleted));

                Finish_wave.transform.localPosition = new Vector3(_characterControl[baseIndex].getMotionPos().x - 80, _characterControl[baseIndex].getMotionPos().y - 30, -1);
                Finish_wave.SetActive(true);
                Finish_wave.GetComponent<SkeletonAnimation>().loop = false;
                Finish_wave.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
                Finish_wave.GetComponent<SkeletonAnimation>().AnimationName = "link_light";
                Finish_wave.GetComponent<SkeletonAnimation>().state.Complete += Finish_waveCompleted;

                break;

            case "kemoLinkWait":
                break;

            case "kemoLinkCompleted":
                // Undoes the link view: skip status reset, header layer restored to
                // SingleSkillWindow's layer, group icons cleared, and all characters, balloons and
                // supporters shown again before CharacterSkillStart.
                SkipStatus = SKIP_STATUS.NON;
                SkillStatus = string.Empty;
                IsKemoRink = false;

                changeHeaderLayer(SingleSkillWindow.layer);

                NGUITools.SetActive(UIRootKemoRink, false);
				UIRootKemoRink.transform.FindChild ("GroupIcon/image").GetComponent<UI2DSprite>().sprite2D = null;
				UIRootKemoRink.transform.FindChild ("GroupIcon/number").GetComponent<UI2DSprite>().sprite2D = null;

                for (var i = 0; i < _characterControl.Count; i++)
                {
                    _characterControl[i]._CharaMotion.SetActive(true);
                    CharacterStatusBaloon[i].SetActive(true);
                }

                for (var i = 0; i < this._supporterControl.Count; i++)
                {
                    this._supporterControl[i]._CharaMotion.SetActive(true);
                }

                CharacterSkillStart();
                Debug.Log("けもリンク終了, 継続時間のある単発スキル開始");
                // Link bookkeeping is reset, each of the CHARA_MAX enemy slots to -1 and the
                // counters and pointer to 0, ready for the next link.
                for (var i = 0; i < CHARA_MAX; i++)
                {
                    kemoRinkEnemyIndex[i] = -1;
                }
                kemoRinkCounter = 0;
                kemoLinkViewPointer = 0;
                KemoLinkAttack = 0;
                break;
        }

        // Cut-in timer: once started at 0.01 it gains deltaTime each call; above 3.0 it stops at
        // 0, sets kemoLinkEnd for cutInWait, clears the five SingleSkillWindow icons GroupIcon0 to
        // GroupIcon4, hides the window and advances the pointer.
        if (skillInterval > 0f)
        {
            skillInterval += Time.deltaTime;

            if (skillInterval > 3.0f)
            {
                skillInterval = 0.0f;
                kemoLinkEnd = true;

				for(int i=0; i<5; ++i) {
					GameObject.Find("Skill Root/SingleSkillWindow/GroupIcon/GroupIcon" + i).gameObject.GetComponent<UI2DSprite>().sprite2D = null;
				}

                NGUITools.SetActive(SingleSkillWindow, false);
                kemoLinkViewPointer++;
            }
        }
    }

    /// <summary>
    /// Spine completion handler for Finish_wave: removes its own subscription so repeated plays do
    /// not stack handlers, then hides the effect.
    /// </summary>
    void Finish_waveCompleted(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        state.Complete -= new Spine.AnimationState.CompleteDelegate(Finish_waveCompleted);
        Finish_wave.SetActive(false);
    }

    /// <summary>
    /// ParkGuideInterval[0] is elapsed time and [1] the display duration: a hidden guide is shown
    /// whenever [1] is above 0, and a shown one is hidden once [0] passes [1], with both reset.
    /// Setting [1] to 2 shows it on the next call and hides it a little over 2 seconds later; with
    /// [1] back at 0 it stays hidden.
    /// </summary>
    void ParkGuideVisible()
    {
        if (NGUITools.GetActive(ParkGuide))
        {
            ParkGuideInterval[0] += Time.deltaTime;
            if (ParkGuideInterval[0] > ParkGuideInterval[1])
            {
                ParkGuideInterval[0] = 0.0f;
                ParkGuideInterval[1] = 0.0f;
                NGUITools.SetActive(ParkGuide, false);
            }
        }
        else
        {
            if (ParkGuideInterval[1] > 0.0f)
            {
                NGUITools.SetActive(ParkGuide, true);
            }
        }
    }
}
