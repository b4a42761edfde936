/*
 * Handles the battle screen's input and window events: pausing through the option window and its
 * volume and mute controls, dash, summon level-up, per-character summon and rank-up, skill
 * queueing with its cut-in display, and the supporter button. Handlers re-fetch BattleManager and
 * SoundManager with GameObject.Find and check IsPause, IsWaveRunning or LoseWindow before they
 * change shared battle state such as TotalKemonoPoint, ConsumedKP and the slide arrays. Skill
 * stores list positions in kemoRinkCharacteIndex, and SkillCutIn and its Spine completion handler
 * read them at kemoLinkViewPointer. After a loss, MissionFailedWindowClicked posts the result, and
 * when retries run out OpenErrorDialog falls back to login and then mypage before it runs the
 * stored end callback. The init*Unit methods load Spine characters asynchronously and attach them
 * in callbacks.
 */
using UnityEngine;
using System;
//using MasterDataTable;
using WWWKit;
using Spine;

public partial class BattleManager : MonoBehaviour {

	/// <summary>
	/// Toggles pause each time it is called, so the same button both opens and closes the option
	/// window. On opening, the sliders and mute thumb are rebuilt from SoundManager, where a
	/// negative volume means muted. On closing, every character's slide is reset.
	/// </summary>
	public void OptionWindowInit() {
		// ゲームオーバーになったら動作しない
		if (null == LoseWindow) {
			// Holds the smallest of the three volumes; only its sign is used, to decide MuteFlg.
			float i_minus = 0.0f;
			
			GameObject.Find("BattleManager").GetComponent<BattleManager>().IsPause = !(GameObject.Find("BattleManager").GetComponent<BattleManager>().IsPause);
			if (GameObject.Find("BattleManager").GetComponent<BattleManager>().IsPause == true) {
				NGUITools.SetActive(OptionWindow, true);
				int bgmVolume = GameObject.Find("SoundManager").GetComponent<SoundManager>().getBgmVolme();
				int seVolume = GameObject.Find("SoundManager").GetComponent<SoundManager>().getSeVolme();
				int voiceVolume = GameObject.Find("SoundManager").GetComponent<SoundManager>().getVoiceVolume();
				// Only non-negative levels are stored, so the levels saved before a mute survive
				// and OptionSoundOnOff can restore them later.
				if (0 <= bgmVolume) BGMVolumeNumber = bgmVolume;
				if (0 <= seVolume) SEVolumeNumber = seVolume;
				if (0 <= voiceVolume) VOICEVolumeNumber = voiceVolume;
				// Sliders run from 0 to 1, so a stored volume of 75 becomes 0.75.
				GameObject.Find("Window Root/OptionWindow/BGM").GetComponent<UISlider>().value = bgmVolume / 100.0f;
				GameObject.Find("Window Root/OptionWindow/SE").GetComponent<UISlider>().value = seVolume / 100.0f;
				GameObject.Find("Window Root/OptionWindow/VOICE").GetComponent<UISlider>().value = voiceVolume / 100.0f;
				// 一番小さい音量がマイナスだったらMuteFlgをオンにしておく
				i_minus = Mathf.Min(bgmVolume, seVolume, voiceVolume);
				// Example: BGM 60, SE -1, voice 80 gives a minimum of -1, so MuteFlg is true and
				// the "stop_win_off" thumb sprite is loaded.
				MuteFlg = i_minus < 0.0f ? true : false;
				GameObject.Find("Window Root/OptionWindow/OnOff/thumb_image").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Battle/Images/pause_window/stop_win_" + (MuteFlg ? "off" : "on"));
			}
			else {
				NGUITools.SetActive(OptionWindow, false);
				Debug.Log("ポーズ解除");
				// ポーズ時にスライド中だったキャラはスライドを戻しておく
				for (int i = 0; i < _characterControl.Count; i++) {
					// Slide arrays are indexed by _CharacterIndex, the deck slot, not by the list
					// position i.
					int j = _characterControl[i]._CharacterIndex;
					SlideObject[j].transform.localPosition = new Vector3(SlideObject[j].transform.localPosition.x, 0.0f, SlideObject[j].transform.localPosition.z);
					SlideObjectTime[j] = 0;
					SlideObjectAction[j] = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing while paused or once LoseWindow exists. Otherwise it flips IsDash and swaps the
	/// button image: btn_2 while dashing, btn_1 otherwise.
	/// </summary>
	public void DashButtonToggle() {
		if (IsPause) {
			return;
		}
		// ゲームオーバーになったら動作しない
		if (null == LoseWindow) {
			BattleManager battleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();

			battleManager.IsDash = !battleManager.IsDash;
			GameObject.Find("UI Root/Dash/image").GetComponent<UI2DSprite>().sprite2D = battleManager.IsDash ? SpriteInSprite("battle_obj", "btn_2") : SpriteInSprite("battle_obj", "btn_1");
		}
	}
	
	/// <summary>
	/// Loads every sprite sliced from one texture under Battle/Images/main and returns the first
	/// one whose name matches exactly. Array.Find returns null when none matches.
	/// </summary>
	private Sprite SpriteInSprite(string containerName, string innerName) {
        Sprite[] containerSprites = Resources.LoadAll<Sprite>("Battle/Images/main/" + containerName);
		return Array.Find(containerSprites, delegate(Sprite sprite) { return sprite.name.Equals(innerName); });
	}
	
	// 召喚レベルアップボタン
	public void Kp_up_trigger() {
		// The checks run in order: wave running, not paused, not paused for a skill, below
		// MaxKemonoLevel, and enough points. Any failure returns before points are spent.
		BattleManager battleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
		if (!battleManager.IsWaveRunning) {
			return;
		}
		if (battleManager.IsPause) {
			return;
		}
		if (battleManager.IsPauseForSkill) {
			return;
		}
	    	// レベルアップに必要なケモポイントが足りているかチェック
       		if (MaxKemonoLevel <= battleManager.KemonoLevel) {
		    return;
		}
	    // The level-up goes ahead when points equal the cost. Example: 300 points against a cost
	    // of 300 passes and leaves 0.
	    if (battleManager.TotalKemonoPoint < battleManager.KemonoLevelUpCost) {
		    return;
		}
     	GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_70");
	   	// 必要なケモポイントを減算
     	battleManager.ModifyTotalKemonoPoint(-battleManager.KemonoLevelUpCost);
		battleManager.ConsumedKP += battleManager.KemonoLevelUpCost;
		// ケモレベルアップ
       		battleManager.IncrementKemonoLevel();
		if(!BattleLvup.activeSelf) {
			BattleLvup.SetActive(true);
		}
		// KemonoLevel is read after IncrementKemonoLevel, so going from level 2 to 3 plays
		// "battle_lv3".
		BattleLvup.GetComponent<SkeletonAnimation>().AnimationName = "battle_lv" + KemonoLevel.ToString();
	}
	
	// ランクアップボタン
	public void Rank_up(int index) {
		// バトル中でなければ何もしない
		if (!IsWaveRunning) {
			return;
		}
		if (IsPause) {
			return;
		}
		
		// 指定のキャラのインデックスを取得
		int ii = -1;		// arrayIndex
		// index is a deck slot (_CharacterIndex). The loop converts it to ii, the character's
		// _arrayIndex, which is used to index _characterControl from here on.
		for (int i = 0; i < _characterControl.Count; i++) {
			if (index == _characterControl[i]._CharacterIndex) {
				// A character already on the field (Rank above 0) whose _IsPositive is false
				// cannot act again here.
				if (0 < _characterControl[i].Rank && !_characterControl[i]._IsPositive) {				// コスト支払い判定フラグfalseは2回目
					return;
				}
				ii = _characterControl[i]._arrayIndex;
				break;
			}
		}
		// The action is abandoned if the slot is not found, if _DownInterval is still counting
		// down, or if the slot has no master id (_MstId 0).
		if (ii == -1) {
			return;
		}
		if (0 < _characterControl[ii]._DownInterval) {
			return;
		}
		if (_characterControl[ii]._MstId == 0) {
            return;
        }
		
		// デッキ外召喚　
		if (_characterControl[ii].Rank == 0) {
            // 召喚可能回数判定
		    if (_characterControl[ii]._recallNum == 0) {
                return;
            }

			// 残りケモポイント確認
			if (_characterControl[ii]._Cost < TotalKemonoPoint) {
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_69");
				// ケモポイントを引く
				ModifyTotalKemonoPoint(-_characterControl[ii]._Cost);
				ConsumedKP += _characterControl[ii]._Cost;
				
				// Summoning resets rank to 1, skill charge, skill flag and any attack in progress,
				// so the character starts fresh.
				_characterControl[ii].SkilledCost = 0;
    	        _characterControl[ii].Rank = 1;
				_characterControl[ii]._SkillCharge = 0;
				_characterControl[ii]._SkillFlag = false;

				// 召喚時はスライドを戻しておく
				SlideObject[ii].transform.localPosition = new Vector3(SlideObject[ii].transform.localPosition.x, 0.0f, SlideObject[ii].transform.localPosition.z);
				SlideObjectTime[ii] = 0;
				SlideObjectAction[ii] = false;
				
				// 召喚時に攻撃アニメーション中の場合はレイヤーを非表示にする
				_characterControl[ii]._IsAttack = false;
				_characterControl[ii]._AttackInterval = 0;
				
				// 召喚後は直接航路からスタート
				_characterControl[ii].setMotionPos(new Vector3(_characterControl[ii].getMotionPos().x + 100.0f, _characterControl[ii].getMotionPos().y, _characterControl[ii].getMotionPos().z));
				
				// 状態異常解除
				_characterControl[ii]._SkillEffectIdList.Clear();
				_characterControl[ii]._SkillEffectProgressTimeList.Clear();
				_characterControl[ii]._SkillEffectIntervalTimeList.Clear();
				
				// 第三形態中に死んだ場合は状態遷移する
				if (_characterControl[ii]._continued) {
					_characterControl[ii]._continued = false;
					_characterControl[ii]._SkillCharge = 100.0f;
					_characterControl[ii]._SkillFlag = true;
				}
				
				// 再召喚
                if (0 < _characterControl[ii]._recallNum) {
                    _characterControl[ii]._recallNum--;
                }

				// checkGimmickChara runs only on the summon path, after all state has been reset.
				checkGimmickChara(_characterControl[ii]);
			}
		} else {
			// ランクアップ可能判定
			if (_characterControl[ii].Rank < MaxUpgradeLevel && _characterControl[ii]._Cost < TotalKemonoPoint && !_characterControl[ii].getParalysis()) {
				GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_69");
				if(!Battle_rankup[index].activeSelf) {
					Battle_rankup[index].SetActive(true);
				}
				// The animation name is cleared before it is set again, so "battle_rankup"
				// restarts even if it was the last animation played.
				Battle_rankup[index].GetComponent<SkeletonAnimation>().AnimationName = null;
				Battle_rankup[index].GetComponent<SkeletonAnimation>().loop = false;
				Battle_rankup[index].GetComponent<SkeletonAnimation>().AnimationName = "battle_rankup";
				// ケモポイントを引く
				ModifyTotalKemonoPoint(-_characterControl[ii]._Cost);
				ConsumedKP += _characterControl[ii]._Cost;
				// ランクアップ
				_characterControl[ii].Rank++;
			}
		}
	}

	//スキルボタン
    public void Skill(int index) {
		// Adds one entry per matching character to the link queue, up to 5 entries. The queue
		// stores list position i, not the deck slot.
		Debug.Log("Skill : " + index);
        // キモリンク上限チェック
        if (kemoRinkCounter >= 5) {
            return;
        }
        for (int i = 0; i < _characterControl.Count; i++) {

			// アイコン下のゲージが満タンの状態でキャラがクリックされたかどうか
            if (index == _characterControl[i]._CharacterIndex) {
                kemoRinkCharacteIndex[kemoRinkCounter] = i;
                kemoRinkCounter++;
				SkillStatus = "skill";
            }
			// 第三形態中に予備動作が実行される事を防ぐ為
			// 現在の状態が通常状態でない場合はwait待機
			if (0 < _characterControl[i].Rank) {
				if (0 < _characterControl[i].Hp) {
					if (_characterControl[i]._skeletonAnimation.AnimationName != "wait") {
						_characterControl[i].setAnime("wait", true);
					}
				}
			}
        }
		
		// 溜まったゲージを下げる
		CharacterIcon[index].transform.FindChild("Exist/ProgressBar").GetComponent<UIProgressBar>().value = 0.0f;
		
		// スキル発動可能エフェクトを止めてる
		_skillMaxEffect[index].endEffect();
	}
	
	/// <summary>
	/// Shows the cut-in for the queue entry at kemoLinkViewPointer: illustration,
	/// attribute-coloured nail animation, group icon, skill name and detail, link counter, voice
	/// and SE. The attack panel and damage light stay hidden until the nail animation completes.
	/// </summary>
	private void SkillCutIn() {
	    NGUITools.SetActive(SingleSkillWindow, true);
		NGUITools.SetActive(SingleSkillWindowAttack, false);
		 Damage_light.SetActive(false);
		
		// SingleSkillWindowの状態遷移
		SingleSkillWindow.transform.FindChild("Character").GetComponent<Animator>().SetTrigger("trigger");
		
		// スキルを所持するキャラのインデックスを格納
		int i = kemoRinkCharacteIndex[kemoLinkViewPointer];
		
		// スキル発動可能キャラのイラスト
		GameObject.Find("Skill Root/SingleSkillWindow/Character/character").GetComponent<UI2DSprite>().sprite2D =
		    ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, _characterControl[i]._MstId, true);
		
		// スキル発動時のカットイン演出
		GameObject SkilCutIn_Nail = GameObject.Find("WindowSpine Root/Cutin_nail").gameObject;
		SkilCutIn_Nail.GetComponent<SkeletonAnimation>().loop = false;
		// Clearing the name first makes the cut-in replay even when the same attribute animation
		// was shown last.
		SkilCutIn_Nail.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
		SkilCutIn_Nail.GetComponent<SkeletonAnimation>().AnimationName = "cutin_nail_" + groupColor[ConnectData.StartQuest.DeckInfo[_characterControl[i]._CharacterIndex].Attribute];
		// Subscribes once per call. The handler removes itself when it fires, so handlers do not
		// pile up on the shared animation state.
		SkilCutIn_Nail.GetComponent<SkeletonAnimation>().state.Complete += SingleSkillCutinNailCompleted;
		
		// キモリンク発動時、リンクグループのシンボルが表示
		if (!GroupFlg) {
			if (MasterData.mstGroup.ContainsKey(_characterControl[i]._GroupId)) {
				// Each link step writes its own icon slot (GroupIcon0, GroupIcon1 and so on),
				// chosen by kemoLinkViewPointer. It is skipped when GroupFlg is set or the group
				// id is not in mstGroup.
				GameObject.Find("Skill Root/SingleSkillWindow/GroupIcon/GroupIcon" + kemoLinkViewPointer).GetComponent<UI2DSprite>().sprite2D =
				    ResourceManager.loadSprite(ResourceManager.FileType.GROUP_ICON , _characterControl[i]._GroupId, true);
			}
		}

		// スキルカットインの名前と詳細テキストを設定
		GameObject.Find("Skill Root/SingleSkillWindow/SkillName/SkillNameText").GetComponent<UILabel>().text = _characterControl[i]._SkillName;
		GameObject.Find("Skill Root/SingleSkillWindow/SkillDetail/SkillDetailText").GetComponent<UILabel>().text = _characterControl[kemoRinkCharacteIndex[kemoLinkViewPointer]]._SkillInfo;

		// The link counter appears only from the second step on, labelled with LinkNumber at the
		// current pointer.
		if (0 < kemoLinkViewPointer) {
			NGUITools.SetActive(LinkText, true);
			LinkText.transform.FindChild("number").GetComponent<UILabel>().text = LinkNumber[kemoLinkViewPointer];
			LinkText.GetComponent<Animator>().SetTrigger("trigger");
		}
		else {
			NGUITools.SetActive(LinkText, false);
		}

		// キモリンクスキル発動時の掛け声
		PlayVoice(_characterControl[i]._MstId, 110);
		
		GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_51");
	}
	
	/// <summary>
	/// Sums the attack of every queued character up to kemoLinkViewPointer. i_pointer gets the full
	/// total; KemoLinkAttack gets the total without the newest entry when more than one link is
	/// queued. The previous KemoLinkAttack is shown as the "before" figure.
	/// </summary>
	private void SingleSkillCutinNailCompleted(Spine.AnimationState state, int trackIndex, int loopCount) {
		state.Complete -= SingleSkillCutinNailCompleted;
		
		// キモリンクスキルの纏め表示
		Debug.Log("SingleSkillCutinNailCompleted SkillId:" + ConnectData.StartQuest.DeckInfo[kemoRinkCharacteIndex[kemoLinkViewPointer]].SkillId);
		
		// KemoLinkAttack is captured before it is rebuilt, so the "before" label shows the value
		// from the previous completion.
		int i_pointer_pre = KemoLinkAttack;
	    KemoLinkAttack = 0;
		
		int i_pointer = 0;
		for(int i = 0; i <= kemoLinkViewPointer; i++) {
			// キモリンクで合計したダメージを計算
			int i_kemo_temp = kemoRinkCharacteIndex[i];
			int my_kemoattack = (int)_characterControl[i_kemo_temp].getAttack();
			KemoLinkAttack += my_kemoattack;
			i_pointer += my_kemoattack;
			
			// キモリンク発動時に、最後に発動したキモリンクスキルの攻撃力を１つ前の欄に表示
			if (1 < kemoRinkCounter)
			{
				// 最新のキモリンクの数値を予め削る
				if (i == kemoLinkViewPointer)
				{
					// Example: attacks of 1200 and 800 with the pointer at 1 and kemoRinkCounter
					// at 2 give i_pointer 2000 and KemoLinkAttack 1200.
					KemoLinkAttack -= my_kemoattack;
				}
			}
		}
	  	// 2回以上キモリンクを連続発動した時
	 	if (1 < kemoRinkCounter) {
			// ダメージ表示
			Damage_light.SetActive(true);
			Damage_light.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
			Damage_light.GetComponent<SkeletonAnimation>().AnimationName = "damage_light";
			NGUITools.SetActive(SingleSkillWindowAttack, true);
			// The "{0:#,#}" format adds thousands separators (2000 becomes "2,000"), and a total
			// of 0 prints as an empty string.
			SingleSkillWindow.transform.FindChild("Attack/number").GetComponent<UILabel>().text = string.Format ("{0:#,#}", i_pointer);
			SingleSkillWindow.transform.FindChild("AttackBefore").GetComponent<Animator>().SetTrigger("trigger");
			SingleSkillWindow.transform.FindChild("AttackBefore/number").GetComponent<UILabel>().text = string.Format ("{0:#,#}", i_pointer_pre);
		}
		else
		{
			int iCharacter = kemoRinkCharacteIndex[kemoLinkViewPointer];
			// With a single link, damage is shown only when the character's skill has an attack
			// effect.
			if (_characterControl[iCharacter].isAttackEffect()) {
				// ダメージ表示
				Damage_light.SetActive(true);
				Damage_light.GetComponent<SkeletonAnimation>().AnimationName = string.Empty;
				Damage_light.GetComponent<SkeletonAnimation>().AnimationName = "damage_light";
				NGUITools.SetActive(SingleSkillWindowAttack, true);
				SingleSkillWindow.transform.FindChild("Attack/number").GetComponent<UILabel>().text = string.Format ("{0:#,#}", i_pointer);
			}
		}
	}
	
	//オプション画面中のリタイボタン
	public void OptionRetire() {
		// Signals the retire through OptionRetireFlg and QuestFailedStatus and leaves IsPause as
		// it is.
		OptionRetireFlg = true;
		NGUITools.SetActive(OptionWindow, false);
		Debug.Log("オプション画面　リタイア");
		QuestFailedStatus = "GiveUpButton";
	}
	
	//オプション画面中の続けるボタン
	public void OptionContinue() {
		// Sets pause to false instead of toggling, so calling it again still leaves the game
		// unpaused. The slide reset matches the closing branch of OptionWindowInit.
		GameObject.Find("BattleManager").GetComponent<BattleManager>().IsPause = false;
		NGUITools.SetActive(OptionWindow, false);
		// ポーズ時にスライド中だったキャラはスライドを戻しておく
		for (int i = 0; i < _characterControl.Count; i++) {
			int j = _characterControl[i]._CharacterIndex;
			SlideObject[j].transform.localPosition = new Vector3(SlideObject[j].transform.localPosition.x, 0.0f, SlideObject[j].transform.localPosition.z);
			SlideObjectTime[j] = 0;
			SlideObjectAction[j] = false;
		}
    }
	
	//オプション画面中のサウンドオン・オフボタン
    public void OptionSoundOnOff() {
		// Muting sends -1 to the sliders and SoundManager but leaves the stored numbers alone.
		// Example: BGM 70 becomes -1 when muted and 70 (slider 0.7) when unmuted.
		MuteFlg = !MuteFlg;
		GameObject.Find("Window Root/OptionWindow/BGM").GetComponent<UISlider>().value = (MuteFlg ? -1 : BGMVolumeNumber) / 100.0f;
		GameObject.Find("Window Root/OptionWindow/SE").GetComponent<UISlider>().value = (MuteFlg ? -1 : SEVolumeNumber) / 100.0f;
		GameObject.Find("Window Root/OptionWindow/VOICE").GetComponent<UISlider>().value = (MuteFlg ? -1 : VOICEVolumeNumber) / 100.0f;
		GameObject.Find("SoundManager").GetComponent<SoundManager>().setBgmVolme(MuteFlg ? -1 : BGMVolumeNumber);
		GameObject.Find("SoundManager").GetComponent<SoundManager>().setSeVolme(MuteFlg ? -1 : SEVolumeNumber);
		GameObject.Find("SoundManager").GetComponent<SoundManager>().setVoiceVolume(MuteFlg ? -1 : VOICEVolumeNumber);
		GameObject.Find("Window Root/OptionWindow/OnOff/thumb_image").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Battle/Images/pause_window/stop_win_" + (MuteFlg ? "off" : "on"));
	}
	
	//オプション画面中のプログレスバーをドラッグして緩めたかどうか
    public void OptionBGMVolume() {
		// ミュート時は他の音量を操作しない
		if (!MuteFlg) {
			// プログレスバー0.XXから100を乗算して100倍
			BGMVolumeNumber = (int)((GameObject.Find("Window Root/OptionWindow/BGM").GetComponent<UISlider>().value) * 100.0f);
			// ボリューム調整
			GameObject.Find("SoundManager").GetComponent<SoundManager>().setBgmVolme(BGMVolumeNumber);
		}
	}
    /// <summary>
    /// Same as OptionBGMVolume, for the SE slider and setSeVolme.
    /// </summary>
    public void OptionSEVolume() {
		// ミュート時は他の音量を操作しない
		if (!MuteFlg) {
			// プログレスバー0.XXから100を乗算して100倍
			SEVolumeNumber = (int)((GameObject.Find("Window Root/OptionWindow/SE").GetComponent<UISlider>().value) * 100.0f);
			// ボリューム調整
			GameObject.Find("SoundManager").GetComponent<SoundManager>().setSeVolme(SEVolumeNumber);
		}
	}
    /// <summary>
    /// Same as OptionBGMVolume, for the VOICE slider and setVoiceVolume.
    /// </summary>
    public void OptionVOICEVolume() {
		// ミュート時は他の音量を操作しない
		if (!MuteFlg) {
			// プログレスバー0.XXから100を乗算して100倍
			VOICEVolumeNumber = (int)((GameObject.Find("Window Root/OptionWindow/VOICE").GetComponent<UISlider>().value) * 100.0f);
			// ボリューム調整
			GameObject.Find("SoundManager").GetComponent<SoundManager>().setVoiceVolume(VOICEVolumeNumber);
		}
	}
    //フレンドボタンをクリックした時
    public void SupporterIconClicked() {
		// Returns outside a running wave, when there are no supporters, or while paused.
		if (!IsWaveRunning || ConnectData.StartQuest.SupporterInfo.Count == 0 || IsPause) {
			return;
		}
		// Works only on the first press. SupporterFlg is set at the end, so later presses do
		// nothing.
		if (!SupporterFlg) {
			if (GameObject.Find("SupporterIcon")) {
				if (GameObject.Find("SupporterIcon/background")) {
					// Every icon part that exists is redrawn with the grayscale shader; missing
					// parts are skipped by the Find checks.
					GameObject.Find("SupporterIcon/background").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
				}
				if (GameObject.Find("SupporterIcon/frame")) {
					GameObject.Find("SupporterIcon/frame").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
				}
				if (GameObject.Find("SupporterIcon/character")) {
					GameObject.Find("SupporterIcon/character").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
				}
			}
			if (GameObject.Find("Window Root")) {
				if (GameObject.Find("Window Root/background")) {
					GameObject.Find("Window Root/background").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
				}
				if (GameObject.Find("Window Root/frame")) {
					GameObject.Find("Window Root/frame").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
				}
				if (GameObject.Find("Window Root/character")) {
					GameObject.Find("Window Root/character").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
				}
			}
			
			SupporterSecond.GetComponent<UILabel>().color = Color.white; //フレンドを呼べる時間のタイマー開始
			// The countdown label starts from SupporterJoinTime.
			SupporterSecond.GetComponent<UILabel>().text = ConnectData.StartQuest.SupporterJoinTime.ToString(); //フレンドを呼べる時間のタイマー開始
			SupporterSecond.SetActive(true); //フレンドを呼べる時間のタイマー開始
			SupporterBalloon.SetActive(true);
   	        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_85");	
			SupporterFlg = true;

			//火力をあげろ！ゲージを起動
			SupporterAttackStatus = "start";
		}
	}
	
	public void ChargingCloaseButtonClicked() {
		// Removes the charging window and moves QuestFailedStatus to "loseDialog".
		Destroy(GameObject.Find("Window Root/ChargingWindow"));
		QuestFailedStatus = "loseDialog";
	}
	
	/// <summary>
	/// ミッション失敗画面がクリックされた。
	/// </summary>
	public void MissionFailedWindowClicked() {
		
		// Posts a failed quest result (quest_result "0") built from the token and the StartQuest
		// request parameters. Success sets QuestFailedStatus to "NextScene". Errors open a retry
		// dialog whose retry button calls this method again, which rebuilds the whole request.
		StartQuestData startQuest = ConnectData.StartQuest;
		StartQuestRequest startQuestRequest = ConnectData.StartQuestRequest;

		// The status is cleared before the request, so the failed window's state is not acted on
		// again while the post is pending.
		QuestFailedStatus = string.Empty;

		//報酬データ取得のリクエスト
		WWWClient client = new WWWClient(this);

		// QuestReult にパラメータを追加

		// startQuestレスポンスの際に受けた。
		client.AddData("token", startQuest.QuestInfo.Token);

		// StartQuestリクエストの際に送信したパラメータをそのまま詰める
		client.AddData("pt_no", startQuestRequest.PtNo.ToString());
		client.AddData("map_id", startQuestRequest.MapId.ToString());
		client.AddData("area_id", startQuestRequest.AreaId.ToString());
		client.AddData("quest_id", startQuestRequest.QuestId.ToString());
		client.AddData("quest_result", "0".ToString());
		client.AddData("difficulty", startQuestRequest.Difficulty.ToString());
		client.AddData("supporter_id", startQuestRequest.SupporterIds.ToString());
		client.AddData("find_chain_skill_ids", String.Empty);
		client.AddData("character_id", AreaMapPopupControl.selectCharaId.ToString());
		
		// 敗北時、ボスを相手に倒したダメージを計算する為に
		// row_idからmaster_id(bossId)を取得、ダメージを計算してテキスト表示
		int _damage = 0;
		
		// For a raid quest, damage is the raid boss's recorded currentHp minus the matching
		// enemy's current Hp. Example: 50000 minus 32000 sends 18000. If no raid entry or boss
		// enemy is found, 0 is sent.
		if (0 < _raidId) { // レイドIDが存在するクエストの場合
			int _bossId = 0; // レイドID中に存在するボスの固有ID
			int _raidId_temp = _raidId;
			int _bossHp = 0;
			for (int j = 0; j < UserData.trnRaidList.Count; j++) {
				if (UserData.trnRaidList[j].raidId == _raidId_temp) {
					_bossId = UserData.trnRaidList[j].bossMstEnemyId;
					_bossHp = UserData.trnRaidList[j].currentHp;
					break;
				}
			}
			Debug.Log("bossId:" + _bossId);
			if(0 < _bossId) {
				for (int k = 0; k < _enemyControl.Count; k++) {
					Debug.Log("_MstId:" + _enemyControl[k]._MstId);
					if( _enemyControl[k]._MstId == _bossId ) {		// ボスの固有IDを保持するbossId
						_damage = _bossHp - _enemyControl[k].Hp;
						break;
					}
				}
			}

		}
		// options
		client.AddData("raid_id", _raidId.ToString());
		client.AddData("damage", _damage.ToString());

		client.OnSuccess += () => {
			FailedOnSuccess();
		};

		client.OnFailure += (error) => {
			// CancelAutoExecution is set so that only OpenErrorDialog's retry dialog handles the
			// failure.
			error.CancelAutoExecution = true;
			OpenErrorDialog(MissionFailedWindowClicked, FailedOnSuccess);
		};

		client.OnError += (error) => {
			error.CancelAutoExecution = true;
			OpenErrorDialog(MissionFailedWindowClicked, FailedOnSuccess);
		};

		client.OnNormalError += (normalError) => {
          	OpenErrorDialog(MissionFailedWindowClicked, FailedOnSuccess);
		};

		// The result is sent to the QuestResult API.
		client.postConnect(GameSettings.ApiType.QuestResult, true);
	}

	/// <summary>
	/// Releases the supporter and other animation data, restores Time.timeScale to 1 after the
	/// skill window's pause, stops the BGM, clears the chosen supporter, and loads AreaMapScene.
	/// </summary>
	private void nextScene() {
		ResourceManager.supporterAnimeDataRelease();
		ResourceManager.otherAnimeDataRelease();

		//SingleSkillWindowのアニメーションでポーズしているのを回復
		Time.timeScale = 1.0f;
		TransitionWindow.SetActive(true);
		GameObject.Find("SoundManager").GetComponent<SoundManager>().stopBgm();
		AreaMapPopupControl.selectSupporterId = 0;
		SceneTransitionManager.LoadLevel("AreaMapScene", true, true, true);
	}

	/// <summary>
	/// The first five errors (_retryCount 0 to 4) show a retry dialog that calls callback. After
	/// that the count resets, endCallback is stored, and the retry goes through login, then mypage,
	/// then endCallback.
	/// </summary>
	private void OpenErrorDialog(Action callback, Action endCallback) {
		// リトライ回数が5回未満ならリトライ
		if (5 > _retryCount) {
			CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "リトライ", callback);
			// When the failure happens after the result was already accepted ("NextScene"), the
			// failed window is hidden behind the dialog.
			if(QuestFailedStatus == "NextScene") {
				NGUITools.SetActive(MissionFailedWindow, false);
			}
			_retryCount++;
		} else {
			_endCallback = endCallback;
			_retryCount = 0;
			CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "リトライ", login);
		}
	}

	/// <summary>
	/// Runs the tutorial callback once and then clears it, so a repeated success does not run it
	/// again.
	/// </summary>
	private void WinOnSuccess() {
		Debug.Log("クエスト成功の送信成功");
			// チュートリアルならチュートリアル用のコールバックを実行
		if (_tutorialEndCB != null) {
			_tutorialEndCB();
			_tutorialEndCB = null;
		}
	}

	/// <summary>
	/// Marks the result as sent so the failed flow can move to the next scene.
	/// </summary>
	private void FailedOnSuccess() {
		QuestFailedStatus = "NextScene";
	}
	
	/// <summary>
	/// Re-logs in with the uuid and app_uuid stored in PlayerPrefs. _retryCount is shared with
	/// mypage. Example: starting from 0, attempts 1 to 5 can be retried, and a failure at 6 sends
	/// the player back to the title.
	/// </summary>
	private void login() {
		_retryCount++;
		WWWClient client = new WWWClient(this);

		client.OnSuccess += () => {
			// The counter is reset on success so mypage gets its own run of retries.
			_retryCount = 0;
			mypage();
		};

		client.OnNormalError += (normalError) => {
			if(5 >= _retryCount) {
				CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "リトライ", login);
			} else {
				CommonDialog.OpenFromText(WWWClient.ERROR_BACK_TITLE_TEXT, "OK", backTitle);
			}
		};

		client.OnError += (error) => {
			error.CancelAutoExecution = true;
			if(5 >= _retryCount) {
				CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "リトライ", login);
			} else {
				CommonDialog.OpenFromText(WWWClient.ERROR_BACK_TITLE_TEXT, "OK", backTitle);
			}
		};

		client.OnFailure += (error) => {
			error.CancelAutoExecution = true;
			if(5 >= _retryCount) {
				CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "リトライ", login);
			} else {
				CommonDialog.OpenFromText(WWWClient.ERROR_BACK_TITLE_TEXT, "OK", backTitle);
			}
		};

        string uuid = PlayerPrefs.GetString("uuid");
        string appUuid = PlayerPrefs.GetString("appUuid");

        client.AddData("uuid", uuid);
		client.AddData("app_uuid", appUuid);
		
		client.postConnect(GameSettings.ApiType.Login, false);
	}
	
	/// <summary>
	/// Calls the Home API. On success it runs the _endCallback stored by OpenErrorDialog, which
	/// must be set before this is reached. Errors are retried under the same limit of 5 as login.
	/// </summary>
	private void mypage() {
		_retryCount++;
		WWWClient client = new WWWClient(this);

		client.OnSuccess += () => {
			_endCallback();
		};

		client.OnNormalError += (normalError) => {
			if(5 >= _retryCount) {
				CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "リトライ", mypage);
			} else {
				CommonDialog.OpenFromText(WWWClient.ERROR_BACK_TITLE_TEXT, "OK", backTitle);
			}
		};

		client.OnError += (error) => {
			error.CancelAutoExecution = true;
			if(5 >= _retryCount) {
				CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "リトライ", mypage);
			} else {
				CommonDialog.OpenFromText(WWWClient.ERROR_BACK_TITLE_TEXT, "OK", backTitle);
			}
		};

		client.OnFailure += (error) => {
			error.CancelAutoExecution = true;
			if(5 >= _retryCount) {
				CommonDialog.OpenFromText(WWWClient.ERROR_TEMP_TEXT, "リトライ", mypage);
			} else {
				CommonDialog.OpenFromText(WWWClient.ERROR_BACK_TITLE_TEXT, "OK", backTitle);
			}
		};

		client.postConnect(GameSettings.ApiType.Home, false);
	}

	/// <summary>
	/// Loads TitleScene and shows the transition window.
	/// </summary>
	private void backTitle() {
		SceneTransitionManager.LoadLevel("TitleScene", true, true, true);
		TransitionWindow.SetActive(true);
	}
	
	// 汎用ボイス再生
	private void PlayVoice(int characterId, int voicId){

		// The voice loads asynchronously, and the clip is played by the callback when it arrives.
		Action<AudioClip> callback = (Action<AudioClip>)((AudioClip _voice) => {
			GameObject.Find("SoundManager").GetComponent<SoundManager>().playVoice(_voice);
		});
		
		ResourceManager.loadVoice(this, ResourceManager.FileTypeVoice.CHARA_VOICE, characterId, voicId, callback);
		
	}
	
	/// <summary>
	/// Loads the deck character asynchronously. The callback attaches it under the slot's
	/// _CharaMotion with unit scale, a y offset of -40 and layer 9, starts a looping "advance",
	/// sets _charaInitFlag, and hides the motion object until the character is summoned.
	/// </summary>
	private void initDeckUnit(int index, int cosId, int colorId) {
		Action<GameObject> callback = (go) => {
			go.name = "character";
			go.transform.parent = _characterControl[index]._CharaMotion.transform;
			_characterControl[index].setCharaSpine(go);
			
			go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			go.transform.localPosition = new Vector3(0.0f, -40.0f, 0.0f);
			go.layer = 9;
			
			_characterControl[index].setAnime("advance", true);
			_characterControl[index]._charaInitFlag = true;
			_characterControl[index]._CharaMotion.SetActive(false);
			
		};
		ResourceManager.loadCharacterUnit(this, _characterControl[index]._MstId, cosId, colorId, callback);
	}
	// Friend
	private void initSupporterUnit(int index, int cosId, int colorId){
		// Same attach steps as initDeckUnit, for _supporterControl, but the motion object is left
		// active.
		Action<GameObject> callback = (go) => {
			Debug.Log("フレンドのモーションキャラクタ:"+index);
			go.name = "character";
			Debug.Log(index);
			Debug.Log(GameObject.Find("Spine Root"));
			go.transform.parent = _supporterControl[index]._CharaMotion.transform;
			_supporterControl[index].setCharaSpine(go);
			
			go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			go.transform.localPosition = new Vector3(0.0f, -40.0f, 0.0f);
			go.layer = 9;
			
			_supporterControl[index].setAnime("advance", true);
			_supporterControl[index]._charaInitFlag = true;
		};
		ResourceManager.loadSupporterUnit(this, _supporterControl[index]._MstId, cosId, colorId, callback);
	}
		
	
	/// <summary>
	/// Loads the enemy's Spine by _ResourceId. The callback activates the motion object, attaches
	/// the character the same way, and then calls complete with index + 1, so loading index 0
	/// reports 1.
	/// </summary>
	private void initEnemyUnit(int index, Action<int> complete) {
		Action<GameObject> callback = (go) => {
			go.name = "character";
			Debug.Log (index);
			Debug.Log(GameObject.Find ("Spine Root"));
			go.transform.parent = _enemyControl[index]._CharaMotion.transform;
			_enemyControl[index]._CharaMotion.SetActive(true); //モーションキャラを有効化
			_enemyControl[index].setCharaSpine(go);
			
			go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			go.transform.localPosition = new Vector3(0.0f, -40.0f, 0.0f);
			go.layer = 9;
			
			_enemyControl[index].setAnime("advance", true);
			int i_pointer = index + 1;
			complete(i_pointer);
		};
		ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.ENEMY, _enemyControl[index]._ResourceId, callback);
	}
}
