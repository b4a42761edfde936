/*
 * Chooses targets for enemy skills, applies those skills' effects, and handles the end of a
 * battle. getEnemyRecoveryEnemy picks allied enemy indices for buffs and healing.
 * getEnemyAttackCharacter picks player-side targets, giving party characters their plain index and
 * supporters their index plus 10000. EnemyStateChange and EnemyPushBack use those lists to add
 * skill effects or knockback. Win builds the quest result request from the shared reward, drop and
 * raid state, and goes to the result scene through moveResult once the server answers;
 * raidFinished settles a raid outcome from the boss HP, and the two Update helpers advance the
 * battle clock and the kemono point gauge by a frame delta.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Spine;

/// <summary>
/// バトル進行の全体を管理するスクリプト。　
/// </summary>

public partial class BattleManager : MonoBehaviour
{
    //エネミーの回復対象
    public List<int> getEnemyRecoveryEnemy(int EnemyIndex)
    {
        // Returns indices into _enemyControl for an enemy's recovery or buff skill, chosen by the
        // caster's target type. Several branches collect enemies regardless of HP, and the pass
        // after the switch removes the dead ones, so callers only get living enemies. The list can
        // be empty, for example when no living enemy is damaged in the HP-based branches.
        List<int> recoveryList = new List<int>();
        // Parallel to recoveryList: entry j holds the missing HP (MaxHp - Hp) of enemy
        // recoveryList[j]; only the HP-based branches fill it, and it is not returned.
        List<int> recoveryAmountList = new List<int>();

        BattleCharacterControl control = _enemyControl[EnemyIndex];
        BattleCharacterControl.SKILL_TARGET target = control.getTarget();
        
        // How many enemies the HP-ratio branch may pick; the LOW_HP_Ally branch overrides it with
        // 1.
        int targetCount= control._SameAttackCount;
        Debug.Log("getCharacterRecoveryCharacter target" + target);
        switch (target)
        {
            case BattleCharacterControl.SKILL_TARGET.Myself:
                {
                    // The caster itself; if it is dead, the pass after the switch removes it and
                    // the list ends up empty.
                    recoveryList.Add(EnemyIndex);
                    break;
                }
            case BattleCharacterControl.SKILL_TARGET.Beginning_Ally:
                {
                    // Despite its name this tracks the smallest x seen, so the living enemy with
                    // the lowest motion x wins; if no enemy is alive, idx stays 0 and the
                    // dead-target pass below removes it.
                    float max = float.MaxValue;
                    int idx = 0;
                    for (int i = 0; i < _enemyControl.Count; ++i)
                    {
                        if (0 < _enemyControl[i].Hp && max > _enemyControl[i].getMotionPos().x)
                        {
                            max = _enemyControl[i].getMotionPos().x;
                            idx = i;
                        }
                    }

                    recoveryList.Add(idx);
                    break;
                }

            case BattleCharacterControl.SKILL_TARGET.Same_Attribute:
            case BattleCharacterControl.SKILL_TARGET.Red:
            case BattleCharacterControl.SKILL_TARGET.Green:
            case BattleCharacterControl.SKILL_TARGET.Blue:
                {
                    // Fixed attribute codes for the colour targets; Same_Attribute takes the
                    // caster's own attribute, so the caster is among the matches whenever it is
                    // alive.
                    int attribute = 0;
                    if (target == BattleCharacterControl.SKILL_TARGET.Red)
                    {
                        attribute = 4;
                    }
                    else if (target == BattleCharacterControl.SKILL_TARGET.Green)
                    {
                        attribute = 1;
                    }
                    else if (target == BattleCharacterControl.SKILL_TARGET.Blue)
                    {
                        attribute = 5;
                    }
                    else if (target == BattleCharacterControl.SKILL_TARGET.Same_Attribute)
                    {
                        attribute = control._Attribute; // 自分の属性と同じ
                    }

                    // Matches on attribute only, regardless of HP; dead matches are dropped after
                    // the switch.
                    for (int i = 0; i < _enemyControl.Count; ++i)
                    {
                        if (attribute == _enemyControl[i]._Attribute)
                        {
                            recoveryList.Add(i);
                        }
                    }
                    break;
                }
            case BattleCharacterControl.SKILL_TARGET.Not_Red:
            case BattleCharacterControl.SKILL_TARGET.Not_Green:
            case BattleCharacterControl.SKILL_TARGET.Not_Blue:
                {
                    // Same attribute codes as the branch above, but here every enemy whose
                    // attribute differs is chosen. Example: Not_Red with enemies of attributes 4,
                    // 1 and 5 yields indices 1 and 2.
                    int attribute = 0;
                    if (target == BattleCharacterControl.SKILL_TARGET.Not_Red)
                    {
                        attribute = 4;
                    }
                    else if (target == BattleCharacterControl.SKILL_TARGET.Not_Green)
                    {
                        attribute = 1;
                    }
                    else if (target == BattleCharacterControl.SKILL_TARGET.Not_Blue)
                    {
                        attribute = 5;
                    }

                    for (int i = 0; i < _enemyControl.Count; ++i)
                    {
                        if (attribute != _enemyControl[i]._Attribute)
                        {
                            recoveryList.Add(i);
                        }
                    }
                    break;
                }
            case BattleCharacterControl.SKILL_TARGET.Whole_Ally:
            case BattleCharacterControl.SKILL_TARGET.Ally_ENEMY_ALL:
                {
                    // Takes every enemy index, including dead ones, which the pass after the
                    // switch removes.
                    for (int i = 0; i < _enemyControl.Count; ++i)
                    {
                        recoveryList.Add(i);
                    }
                    break;
                }
            case BattleCharacterControl.SKILL_TARGET.LOW_HP_Ally:
                {


                    // Only one slot is filled, so this branch ends with the single living, damaged
                    // enemy that is missing the most HP.
                    targetCount = 1;

                    for (int i = 0; i < _enemyControl.Count; ++i)
                    {
                        if(0 < _enemyControl[i].Hp && _enemyControl[i].Hp < _enemyControl[i].MaxHp)
                        {
                            // The first living, damaged enemy fills the free slot, together with
                            // its missing HP.
                            if(0 < targetCount)
                            {                                
                                recoveryList.Add(i);
                                recoveryAmountList.Add((_enemyControl[i].MaxHp - _enemyControl[i].Hp));
                                targetCount--;
                            }
                            else
                            {                                
                                // Once the slot is filled, each later candidate replaces the held
                                // entry when it is missing more HP, and tmp carries the displaced
                                // index on to the next j. Example: enemy 0 missing 30 and enemy 2
                                // missing 50 leaves recoveryList = [2]. A tie keeps the earlier
                                // enemy because the comparison is strict.
                                int tmp = i;
                                for (int j = 0; j < recoveryList.Count; j++)
                                {
                                    if (recoveryAmountList[j] < (_enemyControl[tmp].MaxHp - _enemyControl[tmp].Hp))
                                    {
                                        recoveryAmountList[j] = (_enemyControl[tmp].MaxHp - _enemyControl[tmp].Hp);
                                        int t = tmp;
                                        tmp = recoveryList[j];
                                        recoveryList[j] = t;
                                    }
                                }
                            }
                        }
                    }
                    break;
                }
            // Covers every target type not listed above, picking living, damaged enemies ordered
            // by their current HP ratio.
            default:
                {
                    //体力割合でソート
                    List<KeyValuePair<int, float>> LowHpList = new List<KeyValuePair<int, float>>();
                    for (int i = 0; i < _enemyControl.Count; ++i)
                    {
                        Debug.Log("i:" + i);
                        Debug.Log("_enemyControl[i].Hp:" + _enemyControl[i].Hp);
                        Debug.Log("_enemyControl[i].MaxHp:" + _enemyControl[i].MaxHp);
                        // Only living enemies below MaxHp are candidates, so enemies at full HP
                        // are never picked here.
                        if (0 < _enemyControl[i].Hp && _enemyControl[i].Hp < _enemyControl[i].MaxHp)
                        {
                            KeyValuePair<int, float> pair = new KeyValuePair<int, float>(i, (float)_enemyControl[i].Hp / (float)_enemyControl[i].MaxHp);
                            LowHpList.Add(pair);
                        }
                    }
                    // HP割合で昇順
                    LowHpList.Sort((a, b) => (int)(a.Value * 10000) - (int)(b.Value * 10000));
                    // The sort above compares HP ratios scaled to integer ten-thousandths: 30/100
                    // gives 3000 and 50/200 gives 2500, so the second enemy comes first, and
                    // ratios closer than 0.0001 compare equal. This loop then takes at most
                    // targetCount of the lowest ratios, or fewer if fewer candidates exist.
                    for (int i = 0; i < targetCount; i++)
                    {
                        if (i < LowHpList.Count)
                        {
                            KeyValuePair<int, float> pair = LowHpList.ElementAt(i);
                            recoveryList.Add(pair.Key);
                            recoveryAmountList.Add(_enemyControl[pair.Key].MaxHp - _enemyControl[pair.Key].Hp);
                        }
                    }

                    break;
                }
        }

        //回復対象が死んでいたら除外
        for (int i = 0; i < _enemyControl.Count; ++i)
        {
            // Removes dead enemies from the result; Remove drops only the first match, which is
            // enough because each branch adds any index at most once.
            if(_enemyControl[i].Hp <= 0)
            {
                recoveryList.Remove(i);
            }
        }

        Debug.Log("recoveryList.count:" + recoveryList.Count);

        return recoveryList;
    }

    //対象をステート変化
    public void EnemyStateChange(int EnemyIndex)
    {
        Debug.Log("EnemyStateChange  EnemyIndex:" + EnemyIndex);

        // Applies the caster's own skill effects in two passes. Buff-type effects go to the
        // enemies from getEnemyRecoveryEnemy, and debuff-type effects go to the player-side
        // targets from getEnemyAttackCharacter. Each skill ID in _SkillIdList is looked up in
        // MasterData.mstSkillEffect and sorted by its EffectType; types not listed in either
        // switch are ignored here. The caster is passed to addSkillEffect as the source.
        BattleCharacterControl control = _enemyControl[EnemyIndex];
        //自身がもつステートUpをステートUpのある相手へ
        List<int> recoveryCharacter = getEnemyRecoveryEnemy(EnemyIndex);
        List<int> stateUpList = new List<int>();
        for (int i = 0; i < control._SkillIdList.Count; ++i)
        {
            MstSkillEffect skilleffect = MasterData.mstSkillEffect[control._SkillIdList[i]];

            switch ((BattleCharacterControl.SKILL_EFFECT_TYPE)skilleffect.EffectType)
            {
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpAttack://攻撃力アーップ
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpAttackSpeed://攻撃速度アーップ
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpMoveSpeed://移動速度アーップ
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpWeight://重量アーップ
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpKnockBack://のけぞりアーップ
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpDamagedRate://被ダメ確率アーップ
                case BattleCharacterControl.SKILL_EFFECT_TYPE.HealOverTime_MaxHp://HP回復アーップ
                case BattleCharacterControl.SKILL_EFFECT_TYPE.Absorption://HP吸収
                case BattleCharacterControl.SKILL_EFFECT_TYPE.Invincible://無敵
                    // Collects the skill ID rather than the effect type, so addSkillEffect
                    // receives the same ID the caster holds.
                    stateUpList.Add(control._SkillIdList[i]);
                    break;
            }
        }

        for (int i = 0; i < recoveryCharacter.Count; ++i)
        {
            for (int j = 0; j < stateUpList.Count; ++j)
            {
                // Every buff is added to every chosen enemy, so 2 targets and 3 buffs make 6
                // addSkillEffect calls.
                _enemyControl[recoveryCharacter[i]].addSkillEffect(stateUpList[j], control);                                
            }
        }

 
        //自身がもつステートダウンを本国へ
        bool otameshiSerifFlg = false;
        // Collects debuff IDs; the flag above records whether any of them is a damage-over-time
        // effect, so that a guide line can follow once they have been applied.
        List<int> stateDownChange = new List<int>();
        for (int i = 0; i < control._SkillIdList.Count; ++i)
        {
           MstSkillEffect skilleffect = MasterData.mstSkillEffect[control._SkillIdList[i]];

            switch ((BattleCharacterControl.SKILL_EFFECT_TYPE)skilleffect.EffectType)
            {
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownAttack://攻撃力ダーウン
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownAttackSpeed://攻撃速度ダーウン
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownMoveSpeed://移動速度ダーウン
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownWeight://重量ダーウン
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownKnockBack://のけぞりダーウン
                case BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownDamagedRate://被ダメージ確率ダーウン
                case BattleCharacterControl.SKILL_EFFECT_TYPE.Paralysis://麻痺


                stateDownChange.Add(control._SkillIdList[i]);
                break;
                
                case BattleCharacterControl.SKILL_EFFECT_TYPE.DamageOverTime_MaxHp:
                stateDownChange.Add(control._SkillIdList[i]);
                // Goes into the same list as the other debuffs, and also raises the flag that
                // triggers the guide voice at the end.
                otameshiSerifFlg = true;
                break;
            }

            
        }
        // The target search runs after the buffs were applied, so buffs still land when this
        // returns early; in that case no debuff is applied and no guide line plays.
        List<int> attackCharacter = getEnemyAttackCharacter(EnemyIndex);
        if (attackCharacter == null || attackCharacter.Count == 0)
        {
            Debug.Log("当てる敵がいない");

            return;
        }
        for (int i = 0; i < attackCharacter.Count; ++i)
        {
            for (int j = 0; j < stateDownChange.Count; ++j)
            {
                Debug.Log("stateDownChange[j]:" + stateDownChange[j]);
                // IDs of 10000 and above are supporters stored as index + 10000, so 10002 maps to
                // _supporterControl[2]; lower IDs index _characterControl directly.
                if (10000 <= attackCharacter[i])
                {
                    //サポーター
                    _supporterControl[attackCharacter[i] - 10000].addSkillEffect(stateDownChange[j], control);

                }
                else {
                    _characterControl[attackCharacter[i]].addSkillEffect(stateDownChange[j], control);
                }
            }
        }
        // Only reached when at least one target exists, so the guide line plays only after the
        // damage-over-time effect has been handed to a target.
        if (otameshiSerifFlg)
        {
            //続けるとダメージ？の場合
            _guideVoice.setSerif(63);
            
        }
    }

    //対象を敵を後ろに
    public void EnemyPushBack(int EnemyIndex)
    {
        // Knocks back every living player-side target of this enemy's attack by the enemy's
        // knockback value and plays each target's damage animation. A null list returns early; an
        // empty list simply skips the loop.
        Debug.Log("EnemyPushBack  EnemyIndex:" + EnemyIndex);


        //当てる対象がいない場合は
        List<int> enemyAttack = getEnemyAttackCharacter(EnemyIndex);
        if (enemyAttack == null)
        {
            Debug.Log("対象が居ません");
            return;
        }
        for (int i = 0; i < enemyAttack.Count; ++i)
        {
            if (10000 <= enemyAttack[i])
            {
                //サポーター
                int character = enemyAttack[i] - 10000;
                // Dead targets are skipped, so an index that points at a unit with no HP has no
                // effect.
                if (0 < _supporterControl[character].Hp)
                {
                    // Knockback accumulates across hits rather than replacing the earlier value; a
                    // negative knockback is clamped to 0, so it never lowers the accumulated
                    // amount.
                    _supporterControl[character]._moveKnockBack += Mathf.Max(0f, _enemyControl[EnemyIndex].getKnockBack());
                    // Restarts the knockback timer at its full length on every hit, even if a
                    // previous knockback is still running.
                    _supporterControl[character]._moveKnockBackFrameCnt = BattleCharacterControl.KNOCK_BACK_FRAME;
                    _supporterControl[character].setAnime("damage", false, _supporterControl[character].CharacterDamageCompleted);
                }
            }
            else {
                if (0 < _characterControl[enemyAttack[i]].Hp)
                {
                    // Same knockback steps as the supporter branch above, applied to a party
                    // character.
                    _characterControl[enemyAttack[i]]._moveKnockBack += Mathf.Max(0f, _enemyControl[EnemyIndex].getKnockBack());
                    _characterControl[enemyAttack[i]]._moveKnockBackFrameCnt = BattleCharacterControl.KNOCK_BACK_FRAME;
                    _characterControl[enemyAttack[i]].setAnime("damage", false, _characterControl[enemyAttack[i]].CharacterDamageCompleted);
                }
            }
        }
    }

    //当たるキャラクター取得
    public List<int> getEnemyAttackCharacter(int enemyIndex)
    {
        // Returns player-side targets for an enemy skill: party characters as their index into
        // _characterControl, and supporters as index + 10000. Supporters are considered only while
        // SupporterAttackStatus is "onStage", "attack" or "back". Every branch skips units with no
        // HP and invincible units; all branches except default also skip units that are not
        // _IsPositive, while default skips units whose current animation is "back".
        List<int> Target = new List<int>();
        BattleCharacterControl.SKILL_TARGET target = _enemyControl[enemyIndex].getTarget();
        int targetPotition = _enemyControl[enemyIndex]._usedSkillList.Count;

        switch (target)
        {

            case BattleCharacterControl.SKILL_TARGET.Beginning_Ally:

                // Tracks the largest x among eligible units, so the unit with the highest motion x
                // is chosen. If nothing qualifies, idx stays 0 and character 0 is returned
                // whatever its state.
                var max = float.MinValue;
                int idx = 0;
                for (int i = 0; i < _characterControl.Count; ++i)
                {
                    if (_characterControl[i].Hp <= 0)
                    {
                        continue;
                    }
                    if (!_characterControl[i]._IsPositive || _characterControl[i].getInvincible())
                    {
                        continue;
                    }
                    if (targetPotition < 0 && !_characterControl[i]._IsPositive)
                    {
                        continue;
                    }
                    if (max < _characterControl[i].getMotionPos().x)
                    {
                        max = _characterControl[i].getMotionPos().x;
                        idx = i;
                    }

                }
                for (int i = 0; i < _supporterControl.Count; ++i)
                {
                    if (_supporterControl[i].Hp <= 0)
                    {
                        continue;
                    }
                    if (!_supporterControl[i]._IsPositive || _supporterControl[i].getInvincible())
                    {
                        continue;
                    }
                    if (targetPotition < 0 && !_supporterControl[i]._IsPositive)
                    {
                        continue;
                    }
                    if ("onStage" == SupporterAttackStatus || "attack" == SupporterAttackStatus || "back" == SupporterAttackStatus)
                    {

                        // Supporters are compared against the same running max as the characters,
                        // so a supporter at a higher x replaces the character choice.
                        if (max < _supporterControl[i].getMotionPos().x)
                        {
                            max = _supporterControl[i].getMotionPos().x;
                            idx = i+ 10000;
                        }
                    }
                }
  

                Target.Add(idx);
                break;

            case BattleCharacterControl.SKILL_TARGET.Same_Attribute:
            case BattleCharacterControl.SKILL_TARGET.Enemy_Weak_Attribute:


            case BattleCharacterControl.SKILL_TARGET.Red:
            case BattleCharacterControl.SKILL_TARGET.Green:
            case BattleCharacterControl.SKILL_TARGET.Blue:
                {
                    // Uses the same fixed attribute codes as getEnemyRecoveryEnemy; Same_Attribute
                    // takes the caster's own attribute.
                    int attribute = 0;
                    if (target == BattleCharacterControl.SKILL_TARGET.Red)
                    {
                        attribute = 4;
                    }
                    else if (target == BattleCharacterControl.SKILL_TARGET.Green)
                    {
                        attribute = 1;
                    }
                    else if (target == BattleCharacterControl.SKILL_TARGET.Blue)
                    {
                        attribute = 5;
                    }
                    //敵の弱点
                    else if (target == BattleCharacterControl.SKILL_TARGET.Enemy_Weak_Attribute)
                    {
                        attribute = _enemyControl[enemyIndex]._Attribute;
                    }
                    else if (target == BattleCharacterControl.SKILL_TARGET.Same_Attribute)
                    {
                        attribute = _enemyControl[enemyIndex]._Attribute;
                    }

                    for (int i = 0; i < _characterControl.Count; ++i)
                    {
                        if (_characterControl[i].Hp <= 0)
                        {
                            continue;
                        }
                        if (!_characterControl[i]._IsPositive || _characterControl[i].getInvincible())
                        {
                            continue;
                        }
                        if (targetPotition < 0 && !_characterControl[i]._IsPositive)
                        {
                            continue;
                        }
                        // Every eligible character with the matching attribute is added, so the
                        // list can hold several targets or none.
                        if (attribute == _characterControl[i]._Attribute)
                        {
                            Target.Add(i);
                        }
                    }
                    for (int i = 0; i < _supporterControl.Count; ++i)
                    {
                        if (_supporterControl[i].Hp <= 0)
                        {
                            continue;
                        }
                        if (!_supporterControl[i]._IsPositive || _supporterControl[i].getInvincible())
                        {
                            continue;
                        }
                        if (targetPotition < 0 && !_supporterControl[i]._IsPositive)
                        {
                            continue;
                        }
                        // The status check reads the shared SupporterAttackStatus rather than a
                        // per-supporter value, so all supporters are either in or out together.
                        if ("onStage" == SupporterAttackStatus || "attack" == SupporterAttackStatus || "back" == SupporterAttackStatus)
                        {
                            if (attribute == _supporterControl[i]._Attribute)
                            {
                                Target.Add(i + 10000);
                            }
                        }
                    }
                    break;
                }

            case BattleCharacterControl.SKILL_TARGET.Not_Red:
            case BattleCharacterControl.SKILL_TARGET.Not_Green:
            case BattleCharacterControl.SKILL_TARGET.Not_Blue:
                {
                    int attribute = 0;
                    if (target == BattleCharacterControl.SKILL_TARGET.Not_Red)
                    {
                        attribute = 4;
                    }
                    else if (target == BattleCharacterControl.SKILL_TARGET.Not_Green)
                    {
                        attribute = 1;
                    }
                    else if (target == BattleCharacterControl.SKILL_TARGET.Not_Blue)
                    {
                        attribute = 5;
                    }

                    for (int i = 0; i < _characterControl.Count; ++i)
                    {
                        if (_characterControl[i].Hp <= 0)
                        {
                            continue;
                        }
                        if (!_characterControl[i]._IsPositive || _characterControl[i].getInvincible())
                        {
                            continue;
                        }
                        if (targetPotition < 0 && !_characterControl[i]._IsPositive)
                        {
                            continue;
                        }
                        // The inverse of the attribute match: every eligible unit whose attribute
                        // differs is hit.
                        if (attribute != _characterControl[i]._Attribute)
                        {
                            Target.Add(i);
                        }
                    }
                    for (int i = 0; i < _supporterControl.Count; ++i)
                    {
                        if (_supporterControl[i].Hp <= 0)
                        {
                            continue;
                        }
                        if (!_supporterControl[i]._IsPositive || _supporterControl[i].getInvincible())
                        {
                            continue;
                        }
                        if (targetPotition < 0 && !_supporterControl[i]._IsPositive)
                        {
                            continue;
                        }
                        if ("onStage" == SupporterAttackStatus || "attack" == SupporterAttackStatus || "back" == SupporterAttackStatus)
                        {
                            if (attribute != _supporterControl[i]._Attribute)
                            {
                                Target.Add(i + 10000);
                            }
                        }
                    }

                    break;
                }
            case BattleCharacterControl.SKILL_TARGET.Whole_Ally:
            case BattleCharacterControl.SKILL_TARGET.Ally_ENEMY_ALL:
                
                {
                    // Whole_Ally and Ally_ENEMY_ALL hit every eligible character and, while the
                    // supporter status allows, every eligible supporter.
                    for (int i = 0; i < _characterControl.Count; ++i)
                    {
                        if (_characterControl[i].Hp <= 0)
                        {
                            continue;
                        }
                        if (!_characterControl[i]._IsPositive || _characterControl[i].getInvincible())
                        {
                            continue;
                        }
                        if (targetPotition < 0 && !_characterControl[i]._IsPositive)
                        {
                            continue;
                        }

                        Target.Add(i);
                    }
                    for (int i = 0; i < _supporterControl.Count; ++i)
                    {
                        if (_supporterControl[i].Hp <= 0)
                        {
                            continue;
                        }
                        if (!_supporterControl[i]._IsPositive || _supporterControl[i].getInvincible())
                        {
                            continue;
                        }
                        if (targetPotition < 0 && !_supporterControl[i]._IsPositive)
                        {
                            continue;
                        }
                        if ("onStage" == SupporterAttackStatus || "attack" == SupporterAttackStatus || "back" == SupporterAttackStatus)
                        {
                            Target.Add(i + 10000);
                        }
                    }

                    break;
                }

            case BattleCharacterControl.SKILL_TARGET.LOW_HP_Ally:

                var hpMax = _characterControl[0].Hp;
                int hpMaxIdx = 0;
                for (int i = 0; i < _characterControl.Count; ++i)
                {
                    if (_characterControl[i].Hp <= 0)
                    {
                        continue;
                    }
                    if (!_characterControl[i]._IsPositive || _characterControl[i].getInvincible())
                    {
                        continue;
                    }
                    if (targetPotition < 0 && !_characterControl[i]._IsPositive)
                    {
                        continue;
                    }

                    if (hpMax < _characterControl[i].Hp)
                    {
                        hpMax = _characterControl[i].Hp;
                        hpMaxIdx = i;
                    }

                }
                for (int i = 0; i < _supporterControl.Count; ++i)
                {
                    if (_supporterControl[i].Hp <= 0)
                    {
                        continue;
                    }
                    if (!_supporterControl[i]._IsPositive || _supporterControl[i].getInvincible())
                    {
                        continue;
                    }
                    if (targetPotition < 0 && !_supporterControl[i]._IsPositive)
                    {
                        continue;
                    }
                    if ("onStage" == SupporterAttackStatus || "attack" == SupporterAttackStatus || "back" == SupporterAttackStatus)
                    {
                        if (hpMax < _supporterControl[i].Hp)
                        {
                            hpMax = _supporterControl[i].Hp;
                            hpMaxIdx = i + 10000;
                        }
                    }
                }

                Target.Add(hpMaxIdx);
                break;

            default:
                {

                    // _SameAttackCount caps how many targets are drawn from the candidates.
                    int targetCount = _enemyControl[enemyIndex]._SameAttackCount;
                    // Only units whose x lies beyond this line are in reach. Example: caster x 5,
                    // _Reach 2 and _AttackRange 1 give a line at 2, so a unit at x 2.5 is a
                    // candidate and one at 1.9 is not. Only this lower bound is checked.
                    float leftSideLine = _enemyControl[enemyIndex].getMotionPos().x - _enemyControl[enemyIndex]._Reach - _enemyControl[enemyIndex]._AttackRange;
                    List<int> characterList = new List<int>();


                    for (int i = 0; i < _characterControl.Count; ++i)
                    {
                        if (_characterControl[i].Hp <= 0)
                        {
                            continue;
                        }
                        // Units playing the "back" animation are passed over here, in place of the
                        // _IsPositive test the other branches use.
                        if ("back" == _characterControl[i]._skeletonAnimation.AnimationName || _characterControl[i].getInvincible())
                        {
                            continue;
                        }
                        if (targetPotition < 0 && !_characterControl[i]._IsPositive)
                        {
                            continue;
                        }

                        if (_characterControl[i].getMotionPos().x > leftSideLine)
                        {
                            characterList.Add(i);
                        }
                    }
                    for (int i = 0; i < _supporterControl.Count; ++i)
                    {
                        if (_supporterControl[i].Hp <= 0)
                        {
                            continue;
                        }
                        if ("back" == _supporterControl[i]._skeletonAnimation.AnimationName || _supporterControl[i].getInvincible())
                        {
                            continue;
                        }
                        if (targetPotition < 0 && !_supporterControl[i]._IsPositive)
                        {
                            continue;
                        }
                        if ("onStage" == SupporterAttackStatus || "attack" == SupporterAttackStatus || "back" == SupporterAttackStatus)
                        {
                            if (_supporterControl[i].getMotionPos().x > leftSideLine)
                            {
                                characterList.Add(i + 10000);
                            }
                        }
                    }

                    //敵の対象から減らしながらTarget格納
                    while (0 < targetCount)
                    {
                        if (characterList.Count == 0)
                        {
                            break;
                        }

                        // Draws targets at random without replacement. UnityEngine.Random.Range
                        // with int arguments excludes the upper bound, and RemoveAt stops a unit
                        // being drawn twice. With 4 candidates and _SameAttackCount 2, two
                        // distinct units are returned; with 0 candidates the list stays empty. idx
                        // is the variable declared in the Beginning_Ally section, because switch
                        // sections share one scope.
                        idx = UnityEngine.Random.Range(0, characterList.Count);
                        Target.Add(characterList[idx]);
                        targetCount--;
                        characterList.RemoveAt(idx);
                    }
                    break;
                }
        }

        // Target is never null here, but it may be empty.
        return Target;
    }

    //クエスト報酬等処理
    void Win()
    {
        // Sends a victory result to the server and, on success, moves to the result screen through
        // moveResult. The first deck entry of the started quest supplies the character for the win
        // voice.
        StartQuestData.DeckInfoData questInfo = ConnectData.StartQuest.DeckInfo[0];

        _guideVoice.ParkGuideTextBaloon(false);

        // Gameplay is stopped and timeScale reset to 1 before the request is sent, so the battle
        // no longer advances while the result is pending, whatever speed it was running at.
        IsWaveRunning = false;
        Time.timeScale = 1.0f;

        // The player's level and exp are copied into BattleResultControl's static fields before
        // the request goes out.
        BattleResultControl.playerLevel = UserData.trnUserBasic.level;
        BattleResultControl.beforExp = UserData.trnUserBasic.exp;

        //ハイスコア記録
        var require = ConnectData.StartQuest;
        var param = ConnectData.StartQuestRequest;
        // Stored as "map-area-quest-character"; for example, map 3, area 2, quest 5 and character
        // 101 give "3-2-5-101".
        string clearData = "" + (param.MapId) + "-" + (param.AreaId) + "-" + (param.QuestId) + "-" + param.CharacterId;
        PlayerPrefs.SetString("clearQuestInfo", clearData);

        NGUITools.SetActive(RedAlert, false);

        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_76");

        // キャラクターのwinボイス
        PlayVoice(questInfo.MstId, 120);

        // サーバークエスト情報
        var client = new WWWKit.WWWClient(this);
        client.AddData("token", require.QuestInfo.Token);
        client.AddData("pt_no", param.PtNo.ToString());
        client.AddData("map_id", param.MapId.ToString());
        client.AddData("area_id", param.AreaId.ToString());
        client.AddData("quest_id", param.QuestId.ToString());
        client.AddData("quest_result", "1"); // 1: 勝利
        client.AddData("difficulty", (param.Difficulty).ToString());
        client.AddData("supporter_id", param.SupporterIds);

        client.AddData("character_id", AreaMapPopupControl.selectCharaId.ToString());
        
        //タイムアタック
        if(0 < _limitTime)
        {
            // Clear time is sent in hundredths of a second, truncated: 83.456 seconds becomes
            // 8345. It is only sent when the quest has a time limit.
            int time = (int)(_timeAttackSeconds * 100);
            client.AddData("clear_time", time.ToString());
        }
        // Each reward becomes a "type-amount" or "type-value-amount" token, and all tokens are
        // joined with commas into get_list. Example: 120 player exp and 300 coins give
        // "1-120,2-300".
        var getList = new List<string>();
        
        // 通常報酬
        if (require.MstQuest.PlayerExp > 0)
        {
            getList.Add(String.Format("1-{0}", require.MstQuest.PlayerExp));
        }
        
        if (require.MstQuest.ParkCoin > 0)
        {
            getList.Add(String.Format("2-{0}", require.MstQuest.ParkCoin));
        }
        
        if (AcquiredExp > 0)
        {
            getList.Add(String.Format("4-{0}", AcquiredExp));
        }
        
        if (AcquiredGold > 0)
        {
            getList.Add(String.Format("5-{0}", AcquiredGold));
        }

        // 敵から取得したドロップアイテム
        var dropTypes = new List<int>
        {
            0,
            3,
            2,
            6,
            7,
            9,
            10,
        };
        
        // dropTypes maps a drop's Type, used as a list index, to the type code sent to the server;
        // a mapped 0 or a non-positive amount leaves the drop out.
        foreach (KeyValuePair<string, StartQuestData.MstQuestData.MstWaveData.EnemyListData.DropData> item in DropItemList)
        {
            var drop = item.Value;

            var type = dropTypes[drop.Type];
            if (type == 0 || drop.Amount <= 0)
            {
                continue;
            }

            getList.Add(string.Format("{0}-{1}-{2}", type, drop.TypeValue, drop.Amount));
        }

        // QuestMission用データ取得
        var missionRequestList = getMissionRequestData();

        // Mission tokens from getMissionRequestData are appended to the same get_list, after the
        // rewards.
        foreach (string missionString in missionRequestList)
        {
            getList.Add(missionString);
        }

        // QuestMission用データ追加
        client.AddData("get_list", String.Join(",", getList.ToArray()));

        // 連鎖検索済みのスキルIDのList（空欄送信でOK）
        client.AddData("find_chain_skill_ids", String.Empty);

        // Damage stays 0 outside raids. In a raid it is the boss HP recorded in trnRaidList minus
        // the boss's current HP; for example, 5000 before and 1200 now sends 3800.
        int damage = 0;
        if (0 < _raidId)
        {
            var bossId = 0;
            var raidId = _raidId;
            var beforeHp = 0;
            if(0 != raidId)
            {
                for (int i = 0; i < UserData.trnRaidList.Count; ++i)
                {
                    if (UserData.trnRaidList[i].raidId == raidId)
                    {
                        bossId = UserData.trnRaidList[i].bossMstEnemyId; 
                        beforeHp = UserData.trnRaidList[i].currentHp;
                        // The local raid entry is marked cleared before the server has answered.
                        UserData.trnRaidList[i].clearFlag = true;
                        break;
                    }
                }

                if (0 < bossId)
                {
                    for (int i = 0; i < _enemyControl.Count; ++i)
                    {
                        // Matches the boss by master ID and uses the first enemy with that ID.
                        if (_enemyControl[i]._MstId == bossId)
                        {
                            damage = beforeHp - _enemyControl[i].Hp;
                            break;
                        }
                    }
                }
            }
        }

        client.AddData("raid_id", _raidId.ToString());
        client.AddData("damage", damage.ToString());

        // Only the success path moves on. The three error paths pass Win and moveResult to
        // OpenErrorDialog; because Win rebuilds the whole request each time it runs, a re-run
        // reads the current battle state again.
        client.OnSuccess += () =>
        {
            moveResult();
        };

        client.OnError += error =>
        {
            // CancelAutoExecution is set on error and failure, but not on normal errors.
            error.CancelAutoExecution = true;
            OpenErrorDialog(Win, moveResult);
        };

        client.OnFailure += error =>
        {
            error.CancelAutoExecution = true;
            OpenErrorDialog(Win, moveResult);
        };

        client.OnNormalError += normalError =>
        {
            OpenErrorDialog(Win, moveResult);
        };

        // The request is posted only after all four handlers are attached.
        client.postConnect(GameSettings.ApiType.QuestResult);
    }

    public void moveResult()
    {
        // Frees the supporter and other animation data and keeps the three UI root objects alive
        // across the scene load. It hands the acquired exp and gold to the result screen through
        // static fields, then leaves through AdvTransitionScene with BattleResultScene set as the
        // next scene.
        ResourceManager.supporterAnimeDataRelease();
        ResourceManager.otherAnimeDataRelease();

        GameObject.DontDestroyOnLoad(GameObject.Find("UI Root"));
        GameObject.DontDestroyOnLoad(GameObject.Find("Icon Root"));
        GameObject.DontDestroyOnLoad(GameObject.Find("FrontSpine Root"));

        BattleResultControl._acquiredExp = AcquiredExp;
        BattleResultControl._acquiredGold = AcquiredGold;
        AdvTransSceneControl.NextScene = "BattleResultScene";
        SceneTransitionManager.LoadLevel("AdvTransitionScene");
        TransitionWindow.SetActive(true);
    }


    //レイド
    void raidFinished()
    {
        // Ends the wave and decides a raid outcome. Result becomes 1 only if the raid is found in
        // trnRaidList, its boss is among the enemies, and that boss has no HP left. Any other
        // case, including a battle where _raidId is 0, sets QuestFailedStatus to "lose".
        var Result = 0;
        if (0 < _raidId)
        {
            var bossId = 0;
            var raidId = _raidId;
            if(0 != raidId)
            {
                for (int i = 0; i < UserData.trnRaidList.Count; ++i)
                {
                    if (UserData.trnRaidList[i].raidId == raidId)
                    {
                        bossId = UserData.trnRaidList[i].bossMstEnemyId;
                        break;
                    }
                }

                if (0 < bossId)
                {
                    for (int i = 0; i < _enemyControl.Count; ++i)
                    {
                        if (_enemyControl[i]._MstId == bossId)
                        {
                            if (0 >= _enemyControl[i].Hp)
                            {
                                Result = 1;     //勝ち
                            }
                            break;
                        }
                    }
                }
            }
        }

        // The wave stops whether the raid was won or lost; a win changes nothing else here.
        IsWaveRunning = false;
        if (0 == Result)
        {
            QuestFailedStatus = "lose";    //負けのときのモーション
        }
    }


    private void UpdateElapsedTime(float delta)
    {
        // TotalSeconds and _timeAttackSeconds advance together by the same delta;
        // _timeAttackSeconds is what Win sends as clear_time.
        TotalSeconds += delta;
        _timeAttackSeconds += delta;
    }

    private void UpdateTotalKemonoPoint(float delta)
    {
        // The gain per frame is TotalKemonoPointRecoverySpeed × delta × RecoverSpeed/100 for the
        // current KemonoLevel. Example: speed 100, delta 0.02 and RecoverSpeed 150 add 3 points.
        float point = TotalKemonoPointRecoverySpeed;
        float percent = MasterData.mstKemonoLevelUp[KemonoLevel].RecoverSpeed / 100f;

        //最大値算出処理
        float maxValue = System.Math.Max(ConnectData.StartQuest.InitKp, KemonoLevel * 2000);

        // The cap is the larger of the quest's InitKp and KemonoLevel × 2000, so level 3 allows at
        // least 6000. Nothing accrues at level 0 or once the cap is reached.
        if (0 < KemonoLevel && TotalKemonoPoint < maxValue)
        {
            // The new total is clamped to the cap and then to 999999, so the gauge never exceeds
            // 999999.
            float kp = Mathf.Min(maxValue, TotalKemonoPoint + point * delta * percent);
            kp = Mathf.Min(kp, 999999);
            TotalKemonoPoint = kp;
            // The label is white while below 999999 and orange once that ceiling is hit. A frame
            // that reaches a lower cap still shows white, and the next frame's else branch
            // switches it to orange.
            if ((int)kp < 999999)
            {
                totalKpLabel.color = new Color(1, 1, 1);
            }
            else
            {
                totalKpLabel.color = new Color(1, 0.4509804f, 0.03529412f);
            }
        }
        else
        {
            // The orange tint shows whenever points are not accruing, that is, at level 0 or at
            // the cap.
            totalKpLabel.color = new Color(1, 0.4509804f, 0.03529412f);
        }
    }
}
