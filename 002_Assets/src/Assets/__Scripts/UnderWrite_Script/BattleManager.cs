/*
 * Runs the battle effects for a chain of linked character skills, hands out rewards for opened
 * treasure boxes, and handles what happens when a wave is cleared. CharacterSkillStart wraps its
 * work between startSkill and endSkill calls on every character and enemy. If the last member of a
 * multi-character link shares a group with earlier members, it first applies group skill effects
 * looked up by a computed ID. It then fires each linked character's own skill, which can call
 * CharacterAttack. CharacterAttack computes damage, settles knockdowns, drops and kemono points,
 * and calls TreasureBox. WaveClear finishes off remaining enemies, resets the party, and then
 * starts the next wave or records the clear time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public partial class BattleManager : MonoBehaviour
{
	//===============================================================================
	private void CharacterSkillStart ()
	{

		//	キャラクターが使える場合の演出
		foreach (BattleCharacterControl charaControl in _characterControl) {
			// Every character and enemy gets startSkill here, and the matching endSkill calls at
			// the end of the method close the same bracket; any early exit added in between would
			// leave that bracket open.
			charaControl.startSkill ();
		}

		//	敵が使える場合の演出
		foreach (BattleCharacterControl charaControl in _enemyControl) {
			charaControl.startSkill ();
		}

		// iKemoinkEffectCounter counts group effects of buff, wolf, owl and berserk/lion types. It
		// feeds the per-character skillTime figure below.
		_skillFieldEffectCheck = false;
		int iKemoinkEffectCounter = 0;

		// Group skills are only checked for a link of two or more characters. The last character
		// in kemoRinkCharacteIndex decides the group.
		if (1 < kemoRinkCounter) {
			int lastCharaIndex = kemoRinkCharacteIndex [(kemoRinkCounter - 1)];
			int lastCharaGroup = _characterControl [lastCharaIndex]._GroupId;
			if (MasterData.mstGroup.ContainsKey(lastCharaGroup)) {
				List<int> groupList = new List<int>();

				// Only earlier link members, indexes 0 to kemoRinkCounter-2, are compared, so the
				// last character is not counted against itself. It is appended to groupList
				// afterwards.
				for (int i = 0; i < kemoRinkCounter - 1; i++) {
					int charaIndex = kemoRinkCharacteIndex [i];

					if(lastCharaGroup == _characterControl[charaIndex]._GroupId){
						groupList.Add(charaIndex);
					}
				}
				
				// A group skill needs at least one earlier member in the same group. A link whose
				// last character has no group partner skips this block entirely.
				if (0 < groupList.Count) {
					Debug.Log ("グループスキル");
					//	同属性をもつキャラ（最後のキャラも含む）だけ
					groupList.Add (lastCharaIndex);

					// Up to ten consecutive effect IDs are tried per group skill. The loop stops
					// at the first ID missing from mstSkillEffect through the break in the else
					// branch, so the IDs must be numbered contiguously from index 0.
					for (int skillIndex = 0, maxSkillIndex = 10; skillIndex < maxSkillIndex; skillIndex++) {
						Dictionary <int, MstSkillEffect> mstSkillEffect = MasterData.mstSkillEffect;

						// The ID is 10000 + group*100 + groupList.Count*10 + skillIndex. For
						// example, group 3 with 2 members at index 1 gives 10000+300+20+1 = 10321.
						int newikemoRinkSkillID = 10000;
						newikemoRinkSkillID += lastCharaGroup * 100;
						newikemoRinkSkillID += groupList.Count * 10;
						newikemoRinkSkillID += skillIndex;

						// baseId swaps the member-count digit for a fixed 2, so limits are tracked
						// under one key whatever the group size. For example, 10321 (2 members)
						// and 10331 (3 members) both map to 10300+20+1 = 10321.
						int baseId = (newikemoRinkSkillID - (groupList.Count * 10)) + 20;

						if(mstSkillEffect.ContainsKey(newikemoRinkSkillID)){
							MstSkillEffect skillEffect = mstSkillEffect [newikemoRinkSkillID];
							
							SKILL_USER skillUser = SKILL_USER.Chara;
							
							//	制限付きスキルなら制限を加算
							//	すでに発動済みか？
							if (checkLimitSkillEfect (skillUser, baseId, lastCharaIndex)) {
								continue;
							}
							
							//	使ったスキルの制限を確認
							if(skillEffect.LimitType != 0){
								// The limit is recorded before the effect is applied, keyed on
								// baseId and the last link character.
								setLimitSkillEffect (skillEffect.LimitType, skillUser, baseId, lastCharaIndex);
							}
							
							Debug.Log ("EffectType:"+(BattleCharacterControl.SKILL_EFFECT_TYPE)skillEffect.EffectType);
							switch ((BattleCharacterControl.SKILL_EFFECT_TYPE)skillEffect.EffectType) {
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownAttack:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownAttackSpeed:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownMoveSpeed:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownWeight:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownKnockBack:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownDamagedRate:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.DamageOverTime_MaxHp:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.Paralysis:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownSkillSpeed:
								//	ステータスダウンタイプ
								
								Debug.Log ("デバフ lastCharaIndex：" +  lastCharaIndex);
								// Debuffs go to living enemies currently on screen, with the last
								// link character passed as the effect's source.
								List <int> ScreenEnemys = getLiveEnemyInScreen();
								
								//	and効果を与える前に画面内にいた敵を探す（召喚対応）
								for (int i = 0; i < ScreenEnemys.Count; i++) {
									_enemyControl [ScreenEnemys [i]].addSkillEffect (newikemoRinkSkillID, _characterControl [lastCharaIndex]);
								}
								break;
								
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpAttack:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpAttackSpeed:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpMoveSpeed:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpWeight:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpKnockBack:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpDamagedRate:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.HealOverTime_MaxHp:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.Absorption:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.Invincible:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpSkillSpeed:
								//	ステータスアップタイプ
								foreach(int charaIndex in groupList){
									_characterControl [charaIndex].addSkillEffect (newikemoRinkSkillID, _characterControl [charaIndex]);
								}
								iKemoinkEffectCounter++;
								break;

							case BattleCharacterControl.SKILL_EFFECT_TYPE.Healing_MaxHp:
								//	MaxHP回復
								foreach(int charaIndex in groupList){
									// The HP gain is Value percent of MaxHp, capped at MaxHp. For
									// example, MaxHp 1000, Hp 900 and Value 30 give 900+300 =
									// 1200, which is capped to 1000.
									_characterControl[charaIndex].Hp = Mathf.Min(_characterControl[charaIndex].MaxHp, _characterControl[charaIndex].Hp + (int)(_characterControl[charaIndex].MaxHp * (skillEffect.Value / 100f)));
								}
								break;
							case BattleCharacterControl.SKILL_EFFECT_TYPE.Healing_Attack:
								//	攻撃力回復
								foreach(int charaIndex in groupList){
									// Each member heals by its own getAttack value, also capped at
									// MaxHp.
									_characterControl[charaIndex].Hp = Mathf.Min(_characterControl[charaIndex].MaxHp, _characterControl[charaIndex].Hp + (int)(_characterControl[charaIndex].getAttack ()));
								}
								break;
							case BattleCharacterControl.SKILL_EFFECT_TYPE.PushBack:
								//	敵押し戻し値を加算する
								List <int> screenEnemyList = getLiveEnemyInScreen();
								
								for (int i = 0; i < screenEnemyList.Count; i++) {
									// The absolute Value is added to any knockback already
									// pending, and the frame counter restarts. The group-link flag
									// and amount are stored on each enemy alongside.
									_enemyControl [screenEnemyList[i]]._moveKnockBack += Mathf.Abs (skillEffect.Value);
									_enemyControl [screenEnemyList[i]]._moveKnockBackFrameCnt = BattleCharacterControl.KNOCK_BACK_FRAME;
									
									Debug.Log (screenEnemyList[i] + "_moveKnockBack:" + _enemyControl [screenEnemyList[i]]._moveKnockBack);
									_enemyControl [screenEnemyList[i]]._groupLinkKnockBack = true;
									_enemyControl [screenEnemyList [i]]._groupLinkKnockBackNum = Mathf.Abs (skillEffect.Value);
								}
								break;
							case BattleCharacterControl.SKILL_EFFECT_TYPE.FieldEffect:
								setFieldEffect (skillEffect.Id);
								break;

							case BattleCharacterControl.SKILL_EFFECT_TYPE.WolfSkill:
								//	オオカミスキルは上げる効果のため、演出上はバフとして扱う
								foreach (BattleCharacterControl bChar in _characterControl) {
									bChar.addSkillEffect (newikemoRinkSkillID, bChar);
								}
								iKemoinkEffectCounter++;
								break;
							case BattleCharacterControl.SKILL_EFFECT_TYPE.OwlSkill:
								//	フクロウスキルはランダムに上げる効果
								
								int[] OwlSkillArray = { 20000, 20001, 20002, 20003, 20004 };
								// Picks one of the five entries in OwlSkillArray at random.
								// OwlEffectTypeArray is read at the same position, so the two
								// arrays must stay the same length and in step.
								int OwlRondomSkill = UnityEngine.Random.Range (0, OwlSkillArray.Length);
								
								// A missing entry is created once and stored in the shared
								// MasterData dictionary, so later owl picks and other lookups find
								// it there.
								if (!mstSkillEffect.ContainsKey (OwlSkillArray [OwlRondomSkill])) {
									int[] OwlEffectTypeArray = { 7, 8, 9, 12, 17 };
									
									MstSkillEffect NewskillEffect = new MstSkillEffect (OwlSkillArray [OwlRondomSkill], 
									                                                    3, 
									                                                    OwlEffectTypeArray [OwlRondomSkill], 
									                                                    0, 
									                                                    0, 
									                                                    0, 
									                                                    0, 
									                                                    0, 
									                                                    0, 
									                                                    0);
									mstSkillEffect [OwlSkillArray [OwlRondomSkill]] = NewskillEffect;
								}
								
								// The random entry takes its target, value, timing and limit
								// fields from the group skill's own entry. These writes change the
								// shared master record in place, so the current group skill's
								// values replace whatever an earlier owl pick left.
								MstSkillEffect skillEffectOwl = (MasterData.mstSkillEffect [newikemoRinkSkillID]);
								
								//	ベースを変える
								
								MstSkillEffect rondomSkillEffectOwl = (MasterData.mstSkillEffect [OwlSkillArray [OwlRondomSkill]]);
								rondomSkillEffectOwl.Target = skillEffectOwl.Target;
								rondomSkillEffectOwl.TargetStatus = skillEffectOwl.TargetStatus;
								rondomSkillEffectOwl.EffectStatus = skillEffectOwl.EffectStatus;
								rondomSkillEffectOwl.ValueType = skillEffectOwl.ValueType;
								rondomSkillEffectOwl.Value = skillEffectOwl.Value;
								rondomSkillEffectOwl.EffectTime = skillEffectOwl.EffectTime;
								rondomSkillEffectOwl.IntervalTime = skillEffectOwl.IntervalTime;
								rondomSkillEffectOwl.EffectTiming = skillEffectOwl.EffectTiming;
								rondomSkillEffectOwl.LimitType = skillEffectOwl.LimitType;
								
								if (rondomSkillEffectOwl.EffectType == 7) {
									
									// For effect type 7, a Value of 100 or less is raised by the
									// group value again, which doubles it. For example, 40 becomes
									// 80, while 150 stays 150. Because Value is reset from the
									// group entry just above, the doubling does not build up
									// across uses.
									if ((rondomSkillEffectOwl.Value <= 100) ) {
										rondomSkillEffectOwl.Value += skillEffectOwl.Value;
									}
								}
								
								// The randomly chosen effect ID, not the group skill ID, is
								// applied to every character.
								foreach (BattleCharacterControl bChar in _characterControl) {
									
									bChar.addSkillEffect (OwlSkillArray [OwlRondomSkill], bChar);
								}
								iKemoinkEffectCounter++;
								break;
							
							case BattleCharacterControl.SKILL_EFFECT_TYPE.Berserk:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.LionSkill_Attack:
							case BattleCharacterControl.SKILL_EFFECT_TYPE.LionSkill_Absorption:
								//	ステータスアップタイプ
								foreach(int charaIndex in groupList){
									_characterControl[charaIndex].addSkillEffect (newikemoRinkSkillID, _characterControl [charaIndex]);
								}
								iKemoinkEffectCounter++;
								break;
							case BattleCharacterControl.SKILL_EFFECT_TYPE.KoalaSkill:
								int rate = skillEffect.Value;
								Debug.Log ("KoalaSkill : rate :" +  rate);
								List <int> enemyList = getLiveEnemyInScreen();
								
								for (int i = 0; i < enemyList.Count; i++) {
									
									int enemyIndex = enemyList [i];
									// Random.Range(0, 100) on ints returns 0 to 99.
									int rondom = UnityEngine.Random.Range (0, 100);
									
									// An enemy with no entry for this effect type keeps the full
									// rate, because 10000 divided by 10000 is 1.
									float enemyKoalaRate = 10000f;
									
									if (_enemyControl [enemyIndex]._effectSkillTypeList.ContainsKey(skillEffect.EffectType)) {
										enemyKoalaRate = _enemyControl [enemyIndex]._effectSkillTypeList[skillEffect.EffectType];
									}
									
									// The enemy's table value scales the base rate out of 10000.
									// For example, rate 30 with an enemy value of 5000 gives 15,
									// so the effect succeeds for rolls 0 to 14, a 15% chance.
									float success = rate * (enemyKoalaRate / 10000f);
									Debug.Log ("enemyRate :" +  success);
									if (success > rondom) {
										
										// On success, the enemy's follow skills are removed before
										// the new effect is added. Its big marker, HP gauge, skill
										// balloon and any boss skill gauge are then hidden, and
										// the OK charm effect plays.
										_enemyControl [enemyIndex].deleteFollowSkill ();
										_enemyControl [enemyIndex].addSkillEffect (newikemoRinkSkillID, _characterControl [lastCharaIndex]);
										NGUITools.SetActive (Big [_enemyControl [enemyIndex]._CharacterIndex], false);
										
										if (0 < _enemyControl [enemyIndex]._BossStatus){
											if(null != GameObject.Find ("Spine Root/BossSkill")){
												GameObject skillGauge = GameObject.Find ("Spine Root/BossSkill").gameObject;
												skillGauge.SetActive (false);
											}
										}
										
										NGUITools.SetActive (EnemyHPGauge [_enemyControl [enemyIndex]._CharacterIndex], false);
										NGUITools.SetActive (_enemySkillBaloon [_enemyControl [enemyIndex]._CharacterIndex], false);
										setCharmEffect (_enemyControl [enemyIndex], EnemyEffect [enemyIndex], SkillCharmEffectOK, "skillCharmEffectOK");
									}else{
										//	NG演出
										setCharmEffect (_enemyControl [enemyIndex], EnemyEffect [enemyIndex], SkillCharmEffectNG, "skillCharmEffectNG");
									}
									// The skip status is set once per on-screen enemy, whether the
									// roll succeeded or failed.
									SkipStatus = SKIP_STATUS.CHARME_EFFECT;
								}
								break;


							default:
								// Any effect type not listed above is treated as a one-shot effect
								// on each group member.
								foreach(int charaIndex in groupList){
									//	基本のスキル演出（ワンタイム系）
									_characterControl [charaIndex].addSkillEffect (newikemoRinkSkillID, _characterControl [charaIndex]);
								}
								break;
							}
						} else {
							//	newikemoRinkSkillIDがなければ終了
							break;
						}
					}
					// Counted once for each group link that fired, even if no effect ID existed
					// for index 0.
					_mission102GroupLink++;
				}
			}
		}
		
		// Each link member fires its own skill in link order. Effects that come from a shared
		// group skill have already been applied above.
		for (int i = 0; i < kemoRinkCounter; i++) {
			//	対象のコモロインクスキルを使用する
			int charaIndex = kemoRinkCharacteIndex [i];
			Debug.Log ("CharacterSkillStart charaIndex:" + charaIndex);

			_characterControl [charaIndex].useSkill (0);

			// skillTime starts from the character's skill ID count plus the group buff counter,
			// and the link bonus effect below adds one more.
			int skillTime = _characterControl [charaIndex]._SkillIdList.Count + iKemoinkEffectCounter;

			if (0 < i) {
				// From the second link member on, a link bonus effect is added with ID 10000 +
				// (position+1)*10, plus 1 if the skill has no attack effect. For example, the
				// third member gets 10030 when it attacks or 10031 when it does not.
				int kemoRinkSkillID = 10000;
				kemoRinkSkillID += (i + 1) * 10;

				if (false == _characterControl [charaIndex].isAttackEffect ()) {
					kemoRinkSkillID += 1;
				}

				_characterControl [charaIndex].addSkillEffect (kemoRinkSkillID, _characterControl [charaIndex]);
				skillTime++;
			}

			if (_characterControl [charaIndex].isAttackEffect ()) {
				// Passing the used-skill count as skillNum sends a non-zero count to
				// CharacterAttack's skill-damage path instead of its direct HP path.
				CharacterAttack (_characterControl [charaIndex], _characterControl [charaIndex]._usedSkillList.Count);
			}

			if (_characterControl [charaIndex].isRecoverySkill ()) {
				CharacterRecovery (_characterControl [charaIndex]);
			}

			if (_characterControl [charaIndex].isChangeState ()) {
				CharacterStateChange (_characterControl [charaIndex]);
			}

			if (_characterControl [charaIndex].isPushBack ()) {
				CharacterPushBack (charaIndex, 0);
			}

			// Non-follow skills are cleared after all of this character's effects have been
			// resolved.
			_characterControl [charaIndex].deleteNotFollowSkill ();
		}


		// This counter only counts links of two or more characters, whether or not a group skill
		// fired.
		if (1 < kemoRinkCounter) {
			_mission101KemoLink++;
		}
		foreach (BattleCharacterControl charaControl in _characterControl) {
			charaControl.endSkill ();
		}

		foreach (BattleCharacterControl charaControl in _enemyControl) {
			charaControl.endSkill ();
		}
	}

	//===============================================================================
	public void TreasureBox(int  attackedEnemyIndex)
	{
		// Pays out an enemy's drop list when its treasure box is opened. It assumes the enemy has
		// been defeated and CurrentWaveCount is at least 1.
		Debug.Log ("宝箱演出");
				// The 1-based CurrentWaveCount selects the wave by position in the key array of
				// MstWave.
				int[] keyArray = ConnectData.StartQuest.MstQuest.MstWave.Keys.ToArray();
				if ( 0 <ConnectData.StartQuest.MstQuest.MstWave[keyArray[CurrentWaveCount-1]].EnemyList[attackedEnemyIndex].Drop.Count){
						int dropCount = ConnectData.StartQuest.MstQuest.MstWave[keyArray[CurrentWaveCount-1]].EnemyList[attackedEnemyIndex].Drop.Count;
						for (int i = 0; i < dropCount; i++){
								Debug.Log ("***********ADD DROPITEM**************");
								AddDropItem (ConnectData.StartQuest.MstQuest.MstWave[keyArray[CurrentWaveCount-1]].EnemyList[attackedEnemyIndex].Drop[i]);
								Debug.Log ("入手タイプ" + ConnectData.StartQuest.MstQuest.MstWave[keyArray[CurrentWaveCount-1]].EnemyList[attackedEnemyIndex].Drop[i].Type.ToString ());
						}
						// Every drop counts as a treasure chest, and the sound plays once per
						// call, not once per item.
						AcquiredTreasureChest += dropCount;
						GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_66");
						NGUITools.SetActive (Big [attackedEnemyIndex], false);
						int j = 0;
						// Only the first drop, Drop[0], is checked for type 1. Its TypeValue is
						// added to the result screen's dropped character list.
						if (ConnectData.StartQuest.MstQuest.MstWave[keyArray[CurrentWaveCount-1]].EnemyList[attackedEnemyIndex].Drop[j].Type == 1) {
								int characterID = ConnectData.StartQuest.MstQuest.MstWave[keyArray[CurrentWaveCount-1]].EnemyList[attackedEnemyIndex].Drop[j].TypeValue;
								BattleResultControl._dropCharacterID.Add (characterID);
						}
				}
		}


	//===============================================================================
	private IEnumerator WaveClear ()
	{
		// Wave-end coroutine. Surviving enemies are forced down and rewarded, the clear animation
		// plays for four seconds, and then the party and skill limits are reset before branching
		// to the next wave or to victory.
		_guideVoice.clearSerif ();

		//	クリア時残ってる敵は一旦削る
		for(int enemyIndex=0; enemyIndex<_enemyControl.Count ; enemyIndex++)
		{	
			// Only enemies still alive are handled here. Enemies already defeated by
			// CharacterAttack got their exp, gold and drops at that time, so they are not rewarded
			// twice.
			if(0 < _enemyControl[enemyIndex].Hp)
			{
				_enemyControl[enemyIndex].Hp = 0;
				NGUITools.SetActive (Big[enemyIndex], false);
				_enemyControl[enemyIndex].setAnime ("down", false, 
				                                    this._enemyControl [enemyIndex].EnemyDownCompleted);
				NGUITools.SetActive (Big [enemyIndex], false);

				// Surviving enemies still grant exp, gold, every drop and kemono points, just as
				// if they had been defeated.
				AcquiredExp += _enemyControl [enemyIndex]._dropExp;
				AcquiredGold += _enemyControl [enemyIndex]._dropGold;
				int dropCount = Wave.EnemyList [enemyIndex].Drop.Count;

				if (0<dropCount)
				{
					for(int i = 0; i < dropCount; i++) {
						Debug.Log("***********ADD DROPITEM**************");
						AddDropItem (Wave.EnemyList [enemyIndex].Drop [i]);
					}
					AcquiredTreasureChest += Wave.EnemyList [enemyIndex].Drop.Count;
				}

				//	キモノレベルを計算
				float addKP = _enemyControl[enemyIndex].MaxHp * (0.8f + KemonoLevel * 0.2f) * ConnectData.StartQuest.MstQuest.KpCalculateCoefficient;
				Debug.Log("★CharacterAttack★" + ConnectData.StartQuest.MstQuest.KpCalculateCoefficient);

				//====================================================================
				//>開催中のイベントのキモノレベルを集計
				float maxKp = Math.Max ((float)ConnectData.StartQuest.InitKp, KemonoLevel * 2000f);
				if(TotalKemonoPoint < maxKp)
				{
					TotalKemonoPoint = Mathf.Min(TotalKemonoPoint + addKP, maxKp);
				}

			}
		}

		//	サウンド変更
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().stopBgm();
		SoundSwitchManager.playBGM ("bgm14", this, false);

		//	クリア演出
		if(false == WaveClearSpine.activeSelf)
		{
			WaveClearSpine.SetActive (true);
		}

		// Setting the animation name to null first resets it, so assigning "3" starts the
		// animation again even when it was already set to that name.
		WaveClearSpine.GetComponent<SkeletonAnimation> ().AnimationName = null;
		WaveClearSpine.GetComponent<SkeletonAnimation> ().AnimationName = "3";

		// Enemy spines stay in place for the four seconds of the clear animation, so their down
		// animations can finish before they are destroyed.
		yield return new WaitForSeconds (4f);

		//	ウェーブクリア演出完了後に敵を削除
		for(int enemyIndex=0; enemyIndex<Wave.EnemyList.Count ; enemyIndex++)
		{
			Destroy (_enemyControl [enemyIndex]._CharaCterSpine);
		}

		//	キャラクターの設定を初期化
		Vector3 currentPosition;

		// Each party member is moved back to CHARACTER_INIT_X and set to advance. A member with a
		// valid ID and rank is revived to full HP if alive; otherwise it gets a down interval.
		for (int characterIndex=0; characterIndex<_characterControl.Count; characterIndex++)
		{
			int arrayIndex = _characterControl[characterIndex]._CharacterIndex;
			Battle_rankup [arrayIndex].transform.localPosition = new Vector3 (Battle_rankup [arrayIndex].transform.localPosition.x, -0.65625f, Battle_rankup [arrayIndex].transform.localPosition.z);

			Vector3 ExistPos = CharacterIcon [arrayIndex].transform.transform.FindChild ("Exist").transform.localPosition;
			CharacterIcon [arrayIndex].transform.transform.FindChild ("Exist").transform.localPosition = new Vector3 (ExistPos.x, 10f, ExistPos.z);

			currentPosition = _characterControl[characterIndex].getMotionPos ();
			_characterControl[characterIndex].setMotionPos (new Vector3 (CHARACTER_INIT_X, currentPosition.y, currentPosition.z));
			_characterControl[characterIndex].setAnime ("advance", true, null);
			_characterControl[characterIndex]._CharaCterSpine.transform.localScale = new Vector3(1f, 1f, 1f);
			if (0 < _characterControl[characterIndex]._MstId && 0 < _characterControl[characterIndex].Rank)
			{
				if (0 < _characterControl[characterIndex].Hp)
				{
				
					_characterControl[characterIndex]._IsPositive = true;
					_characterControl[characterIndex]._CharaMotion.SetActive(true);
					
					//	回復する
					_characterControl[characterIndex].Hp = _characterControl[characterIndex].MaxHp;
				}
				else
				{
					_characterControl[characterIndex]._DownInterval = 3.1f;
				}
			}
			// Effects that last for one wave are removed from every character, whether alive or
			// down.
			_characterControl[characterIndex].delete1WaveFollowSkill();


		}
			
		//	サポーターコモロインク表示
		for (int supporterIndex = 0; supporterIndex < _supporterControl.Count; supporterIndex++) {
			// Supporters with an ID and HP above zero are shown again 100 units behind the party's
			// start position.
			if (0 < _supporterControl [supporterIndex]._MstId 
					&& 0 < _supporterControl [supporterIndex].Hp) {
					currentPosition = _supporterControl [supporterIndex].getMotionPos ();
					_supporterControl [supporterIndex]._CharaMotion.SetActive (true);

					_supporterControl [supporterIndex]._CharaMotion.transform.localScale = new Vector3 (1f, 1f, 1f);
					_supporterControl [supporterIndex]._CharaMotion.transform.localPosition = new Vector3 (CHARACTER_INIT_X - 100f, currentPosition.y, currentPosition.z);
					_supporterControl [supporterIndex].setAnime ("advance", true, null);
			}
		}

		//	すでに使用したスキルを初期状態に戻す
		for (int k = 0; k < _useSkillEffect.Count;){
				SkillLimit limitSkill =  _useSkillEffect[k];
				MstSkillEffect skillEffect =  (MasterData.mstSkillEffect [limitSkill.mstSkillEffectID]);
				if (skillEffect.LimitType == 2){
						_useSkillEffect.Remove (limitSkill);
				}else{
						k++;
				}
		}

		// CurrentWaveCount below MaxWaveCount means more waves remain.
		if (CurrentWaveCount < MaxWaveCount)
		{
			//	次のWaveへ差し掛かる
			StartCoroutine (BeginWave ());
		}
		else
		{
			//	勝利の場合
			StartQuestRequest request = ConnectData.StartQuestRequest;

			// The clear time is stored in whole milliseconds, for example 83.25 s becomes 83250.
			int newTime 	= (int)(_timeAttackSeconds * 1000f);
			// The stored record is read before setTime overwrites it, so the result screen can
			// compare the old best with the new time.
			BattleResultControl.recodeTime	= BattleTimeSaveManager.getTime (
				request.MapId, request.AreaId, request.QuestId, request.Difficulty);
			BattleResultControl.newTime 		= newTime;

			BattleTimeSaveManager.setTime (
				request.MapId, request.AreaId, request.QuestId, request.Difficulty, 
				newTime);

			WinOnSuccess ();
			Win ();
		}
	}

	//===============================================================================
	/// <summary>
	/// Performs the attack.
	/// </summary>
	/// <param name="charaControl">Chara control.</param>
	/// <param name="skillNum">Skill number.</param>
	public void CharacterAttack (BattleCharacterControl charaControl, int skillNum = 0)
	{

		// Damage is only applied while a wave is running. A null target list from
		// getCharacterAttackEnemy also cancels the attack.
		if (false == IsWaveRunning)
		{
			return;
		}

		//	攻撃対象を探制する
		List <int> useCharacters = getCharacterAttackEnemy (charaControl, skillNum);
		if(null == useCharacters)
		{
			return;
		}


		//	ダメージ算出
		float attack = 0;

		// A non-zero getAttack_MaxHp switches to percentage damage based on each target's current
		// HP, worked out per target below. In that case attack stays 0 until the loop.
		float attackMaxHp = charaControl.getAttack_MaxHp ();
		if (attackMaxHp != 0) {
				;
		}else{
				attack = charaControl.getAttack ();
				//	特別演出による追加ダメージ
				//	コモロインクかつ、対象のキャラはコモロインクの最後に使ったキャラ
				if(1 < kemoRinkCounter && charaControl._arrayIndex == kemoRinkCharacteIndex[kemoRinkCounter - 1]){
					
					int kemoRinkSkillID = 10000;
					kemoRinkSkillID += kemoRinkCounter * 10;
					
					MstSkillEffect skillEffect = (MasterData.mstSkillEffect [kemoRinkSkillID]);
					attack *= (skillEffect.Value * 0.01f);//	補正値
					attack += KemoLinkAttack;//	特殊フィールドによる追加効果

				}
		}

		bool isCritical = false;
		//	クリティカル判定を行う
		float criticalRate = UnityEngine.Random.Range (0, 10000) * 0.01f;

		//	発動タイプが通常攻撃で、クリティカル率が発動をしていれば演出
		if (0 == skillNum && charaControl.getCritical () >= criticalRate)
		{
			isCritical = true;
		}

				for (int i = 0; i < useCharacters.Count; i++)
				{
						int useCoutCharacter = useCharacters [i];
						if (attackMaxHp != 0) {
								// For example, a target at 5000 HP with 20 percent takes 1000
								// before the multipliers.
								attack = (_enemyControl [useCoutCharacter].Hp * (attackMaxHp / 100f));
						}
						float getDamage = attack;

						int attributeEffect = 0;
						//	同属性攻撃の場合にボーナスを付与する
						if (charaControl._Attribute == _enemyControl [useCoutCharacter]._Attribute)
						{
								getDamage *= SAME_ATTRIBUTE_MULTIPLE_ATTACK;
								attributeEffect = charaControl._Attribute;
								_enemyControl [useCoutCharacter]._skillDamegeColor = true;
						}

						if (isCritical)
						{
								//クリティカル成功時の演出
								getDamage *= SAME_ATTRIBUTE_CRITICAL_ATTACK;
						}

						getDamage *= _enemyControl [useCoutCharacter].getDamagedRate ();

						// Normal attacks take HP off directly. Skill damage is only added to the
						// enemy's _skillDamegePoint total here.
						if (0 == skillNum) {
								//通常攻撃によるダメージ
								
								float EnemyBeforeHp = _enemyControl [useCoutCharacter].Hp;
								_enemyControl [useCoutCharacter].Hp -= (int)getDamage;//	値の挿入
								
								//	ミッション
								if (_mission100MaxAttack < getDamage) {
										_mission100MaxAttack = (int)getDamage;
								}
								//ダメージ表示
								setDamegeEnemy (useCoutCharacter, (int)-getDamage, true, false, attributeEffect);
								
								if (isCritical) {
										Debug.Log ("★★★★クリティカルエフェクト");
										EnemyEffect [useCoutCharacter].transform.FindChild ("Critical").gameObject.GetComponent<Animator> ().SetTrigger ("trigger");
								}
								
								if (0 < _enemyControl [useCoutCharacter].Hp) {
										//生存していたら攻撃を受ける
										_enemyControl [useCoutCharacter]._moveKnockBack += Mathf.Abs (Mathf.Max (1f, charaControl.getKnockBack () - _enemyControl [useCoutCharacter].getWeight ()));
										_enemyControl [useCoutCharacter]._moveKnockBackFrameCnt = BattleCharacterControl.KNOCK_BACK_FRAME;
										_enemyControl [useCoutCharacter].EnemyAttacked ();
										_enemyControl [useCoutCharacter].checkEnemySkill_50_25 ();
								} else {
										Debug.Log ("撃破:" + useCoutCharacter);
										_enemyControl [useCoutCharacter].setAnime ("down", false, 
				                                                           this._enemyControl [useCoutCharacter].EnemyDownCompleted);
										NGUITools.SetActive (Big [useCoutCharacter], false);
										if (0 < _enemyControl [useCoutCharacter]._BossStatus) {
												if (null != GameObject.Find ("Spine Root/BossSkill")) {
														GameObject skillGauge = GameObject.Find ("Spine Root/BossSkill").gameObject;
														skillGauge.SetActive (false);
												}
										}
										AcquiredExp += _enemyControl [useCoutCharacter]._dropExp;
										AcquiredGold += _enemyControl [useCoutCharacter]._dropGold;
										NGUITools.SetActive (EnemyHPGauge [useCoutCharacter], false);
										NGUITools.SetActive (_enemyControlBaloon [useCoutCharacter], false);
										NGUITools.SetActive (_enemySkillBaloon [useCoutCharacter], false);

										//	キモノレベルを計算
										float addKP = _enemyControl [useCoutCharacter].MaxHp * (0.8f + KemonoLevel * 0.2f) * ConnectData.StartQuest.MstQuest.KpCalculateCoefficient;
										Debug.Log ("★CharacterAttack★" + ConnectData.StartQuest.MstQuest.KpCalculateCoefficient);
										//====================================================================
										//>開催中のイベントのキモノレベルを集計
										float maxKp = Math.Max ((float)ConnectData.StartQuest.InitKp, KemonoLevel * 2000f);
										if (TotalKemonoPoint < maxKp) {
												TotalKemonoPoint = Mathf.Min (TotalKemonoPoint + addKP, maxKp);
										}

										_guideVoice.setSerif (57 + (currentTime.Millisecond % 4), false);
										//=====================================================================

										setEnemyBreak (useCoutCharacter);

										// ドロップアイテムのボックス出現

										TreasureBox (useCoutCharacter);

								}
						} else {
								//スキルによるダメージ
								_enemyControl [useCoutCharacter]._skillDamegePoint += (int)getDamage;
			
						}

						float absorption = charaControl.getAbsorption ();
						if (0 != absorption) {
								Debug.Log ("absorption:" + absorption);
								// Absorption is a percent of the final damage. Because the value
								// is assigned rather than added, with several targets only the
								// last target's value remains.
								int reco = (int)(getDamage * (absorption * 0.01f));
								charaControl._skillRecoveryPoint = reco;
						}
			
				}

				// The hit sound depends on the last value of attack: below 1000, below 2000, or
				// higher. In percentage mode that value comes from the last target processed.
				if (0 == skillNum) {
						SoundManager.SE seType = SoundManager.SE.BATTLE_DAMAGE1;
						if (attack < 1000) {
								seType = SoundManager.SE.BATTLE_DAMAGE1;
						} else if (attack < 2000) {
								seType = SoundManager.SE.BATTLE_DAMAGE2;
						} else {
								seType = SoundManager.SE.BATTLE_DAMAGE3;
						}
						SoundSwitchManager.playSE (seType);
				}
	} // 		CharacterAttack

}
