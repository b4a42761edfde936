/*
 * Chooses battle targets and applies attacks, heals, buffs, debuffs and knockback, working on the
 * shared _enemyControl, _characterControl and _supporterControl lists by index. The two selectors,
 * getCharacterAttackEnemy and getCharacterRecoveryCharacter, turn a character's SKILL_TARGET into
 * a list of indices. CharacterRecovery, CharacterStateChange and CharacterPushBack act on those
 * lists, while SupporterAttack, EnemyAttack and EnemyRecovery pick their own targets or use other
 * selectors. Some enemy selections store their chosen indices in kemoRinkEnemyIndex, so later
 * calls can hit the same enemies again. Each effect first changes Hp and then calls a setDamege*
 * method with a signed amount, positive for healing and negative for damage.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Spine;
using System;

/// <summary>
/// バトル画面を制御するコントローラークラス
/// </summary>
public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// キャラクターの攻撃対象になる敵を取得
    /// </summary>
    /// <returns>The character attack enemy.</returns>
    /// <param name="charaControl">Chara control.</param>
    /// <param name="skillNum">Skill number.</param>
    public List<int> getCharacterAttackEnemy(BattleCharacterControl charaControl, int skillNum = 0)
    {
        List<int> AttackEnemyList = new List<int>();

        // The attacker's own target type picks the branch below. Most branches return null when no
        // live enemy is on screen; the two "entire enemy" branches return a list that may be
        // empty.
        BattleCharacterControl.SKILL_TARGET type = charaControl.getTarget();

        // Only the Two/Three/Four_Enemy branch uses cnt; it holds how many enemies that branch
        // should pick.
        int cnt = 1;

        switch (type)
        {
            // Picks the live on-screen enemy with the smallest x position. When several share that
            // x, the first one in list order wins.
            case BattleCharacterControl.SKILL_TARGET.Head_Enemy:
                {
                    List<int> enemyList = getLiveEnemyInScreen();
                    if (enemyList.Count == 0)
                    {
                        return null;
                    }

                    // A px of -1 means no candidate has been seen yet, so the first enemy is
                    // always taken as the starting minimum.
                    float px = -1;
                    int ind = 0;

                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        if (px == -1 || px > _enemyControl[enemyList[i]].getMotionPos().x)
                        {
                            px = _enemyControl[enemyList[i]].getMotionPos().x;
                            ind = i;
                        }
                    }

                    AttackEnemyList.Add(enemyList[ind]);

                    // A target is recorded in slot 0 only for skill calls (skillNum above 0) and
                    // only while that slot is still -1. Once set, that first target stays in the
                    // slot on later calls.
                    if (0 < skillNum && kemoRinkEnemyIndex[0] == -1)
                    { kemoRinkEnemyIndex[0] = enemyList[ind]; }
                }
                break;

            // Red, Green and Blue match enemies whose _Attribute is 4, 1 and 5.
            // Enemy_Weak_Attribute uses the attacker's own _Attribute, so it picks enemies that
            // share the attacker's attribute value.
            case BattleCharacterControl.SKILL_TARGET.Enemy_Weak_Attribute:
            case BattleCharacterControl.SKILL_TARGET.Red:
            case BattleCharacterControl.SKILL_TARGET.Green:
            case BattleCharacterControl.SKILL_TARGET.Blue:
                {
                    List<int> enemyList = getLiveEnemyInScreen();
                    if (enemyList.Count == 0)
                    {
                        return null;
                    }

                    int att = 0;

                    if (type == BattleCharacterControl.SKILL_TARGET.Red) { att = 4; }
                    else if (type == BattleCharacterControl.SKILL_TARGET.Green) { att = 1; }
                    else if (type == BattleCharacterControl.SKILL_TARGET.Blue) { att = 5; }
                    else if (type == BattleCharacterControl.SKILL_TARGET.Enemy_Weak_Attribute) { att = charaControl._Attribute; }

                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        if (att == _enemyControl[enemyList[i]]._Attribute)
                        {
                            AttackEnemyList.Add(enemyList[i]);

                            if (0 < skillNum && kemoRinkEnemyIndex[0] == -1)
                            { kemoRinkEnemyIndex[0] = enemyList[i]; }
                        }
                    }

                    // When no enemy has the wanted attribute, this branch returns null instead of
                    // an empty list.
                    if (AttackEnemyList.Count == 0)
                    {
                        return null;
                    }
                }
                break;

            // The Not_ types keep every live enemy whose attribute differs from 4, 1 or 5. They
            // return null only when every enemy has that attribute.
            case BattleCharacterControl.SKILL_TARGET.Not_Red:
            case BattleCharacterControl.SKILL_TARGET.Not_Green:
            case BattleCharacterControl.SKILL_TARGET.Not_Blue:
                {
                    List<int> enemyList = getLiveEnemyInScreen();
                    if (enemyList.Count == 0)
                    {
                        return null;
                    }

                    int unatt = 0;

                    if (type == BattleCharacterControl.SKILL_TARGET.Not_Red) { unatt = 4; }
                    else if (type == BattleCharacterControl.SKILL_TARGET.Not_Green) { unatt = 1; }
                    else if (type == BattleCharacterControl.SKILL_TARGET.Not_Blue) { unatt = 5; }

                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        if (unatt != _enemyControl[enemyList[i]]._Attribute)
                        {
                            AttackEnemyList.Add(enemyList[i]);

                            if (0 < skillNum && kemoRinkEnemyIndex[0] == -1)
                            { kemoRinkEnemyIndex[0] = enemyList[i]; }
                        }
                    }

                    if (AttackEnemyList.Count == 0)
                    {
                        return null;
                    }
                }
                break;

            case BattleCharacterControl.SKILL_TARGET.Two_Enemy:
            case BattleCharacterControl.SKILL_TARGET.Three_Enemy:
            case BattleCharacterControl.SKILL_TARGET.Four_Enemy:

                // Maps the target type to a count: two, three or four enemies.
                if (type == BattleCharacterControl.SKILL_TARGET.Four_Enemy) { cnt = 4; }
                if (type == BattleCharacterControl.SKILL_TARGET.Three_Enemy) { cnt = 3; }
                if (type == BattleCharacterControl.SKILL_TARGET.Two_Enemy) { cnt = 2; }

                List<int> enemyList1 = getLiveEnemyInScreen();
                if (enemyList1.Count == 0)
                {
                    return null;
                }

                // When there are no more enemies than wanted, every live enemy is taken in list
                // order and no random choice is made.
                if (cnt >= enemyList1.Count)
                {
                    for (int i = 0; i < enemyList1.Count; i++)
                    {
                        AttackEnemyList.Add(enemyList1[i]);

                        if (0 < skillNum && kemoRinkEnemyIndex[0] == -1)
                        { kemoRinkEnemyIndex[i] = enemyList1[i]; }
                    }
                }
                else
                {
                    // num walks the slots of kemoRinkEnemyIndex from 0 to cnt-1. Each wanted
                    // target reads or fills one slot. For example, with cnt 3 and five enemies,
                    // slots 0, 1 and 2 are used.
                    int num = 0;

                    for (; 0 < cnt; cnt--)
                    {
                        // For an empty slot, a random enemy is picked and stored in the slot. It
                        // is then removed from the pool so the same enemy cannot be picked twice.
                        // This happens even when skillNum is 0.
                        if (kemoRinkEnemyIndex[num] == -1 && 0 < enemyList1.Count)
                        {
                            int l = UnityEngine.Random.Range(0, enemyList1.Count);
                            AttackEnemyList.Add(enemyList1[l]);
                            kemoRinkEnemyIndex[num] = enemyList1[l];
                            enemyList1.RemoveAt(l);
                            num++;
                        }
                        else
                        {
                            // For a filled slot, the stored enemy is used again if it is still in
                            // the pool (alive and on screen). Otherwise a random enemy replaces it
                            // and its index overwrites the slot.
                            bool del = false;

                            for (int i = 0; i < enemyList1.Count; i++)
                            {
                                if (kemoRinkEnemyIndex[num] == enemyList1[i])
                                {
                                    AttackEnemyList.Add(kemoRinkEnemyIndex[num]);
                                    enemyList1.RemoveAt(i);
                                    del = true;
                                    break;
                                }
                            }

                            if (!del && 0 < enemyList1.Count)
                            {
                                int l = UnityEngine.Random.Range(0, enemyList1.Count);
                                AttackEnemyList.Add(enemyList1[l]);
                                kemoRinkEnemyIndex[num] = enemyList1[l];
                                enemyList1.RemoveAt(l);
                            }

                            num++;
                        }
                    }
                }
                break;


            // Targets every enemy with a _BossStatus above 0. When none is present, one random
            // live enemy is used instead, so this branch never returns an empty list.
            case BattleCharacterControl.SKILL_TARGET.Boss:
                {
                    List<int> enemyList = getLiveEnemyInScreen();
                    if (enemyList.Count == 0)
                    {
                        return null;
                    }

                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        if (0 < _enemyControl[enemyList[i]]._BossStatus)
                        {
                            AttackEnemyList.Add(enemyList[i]);

                            if (0 < skillNum && kemoRinkEnemyIndex[0] == -1)
                            { kemoRinkEnemyIndex[0] = enemyList[i]; }
                        }
                    }

                    if (AttackEnemyList.Count == 0)
                    {
                        int i = UnityEngine.Random.Range(0, enemyList.Count);
                        AttackEnemyList.Add(enemyList[i]);

                        if (0 < skillNum && kemoRinkEnemyIndex[0] == -1)
                        { kemoRinkEnemyIndex[0] = enemyList[i]; }
                    }
                }
                break;

            // Picks the enemy with the lowest current Hp. This uses the raw Hp value, not a share
            // of MaxHp. On a tie, the earlier enemy in the list wins.
            case BattleCharacterControl.SKILL_TARGET.Low_HP_Enemy:
                {
                    List<int> enemyList = getLiveEnemyInScreen();
                    if (enemyList.Count == 0)
                    {
                        return null;
                    }

                    int hp = -1;
                    int ind = 0;

                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        if (hp == -1 || hp > _enemyControl[enemyList[i]].Hp)
                        {
                            hp = _enemyControl[enemyList[i]].Hp;
                            ind = i;
                        }
                    }

                    AttackEnemyList.Add(enemyList[ind]);

                    if (0 < skillNum && kemoRinkEnemyIndex[0] == -1)
                    { kemoRinkEnemyIndex[0] = enemyList[ind]; }
                }
                break;

            // Takes every live on-screen enemy. Unlike the other branches, this returns an empty
            // list rather than null when there are none.
            case BattleCharacterControl.SKILL_TARGET.Entire_Enemy:
            case BattleCharacterControl.SKILL_TARGET.Ally_ENEMY_ALL:
                {
                    List<int> enemyList = getLiveEnemyInScreen();

                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        AttackEnemyList.Add(enemyList[i]);
                    }
                }
                break;

            // Goes through the full _enemyControl list by index and skips only enemies reported as
            // invincible. There is no on-screen check and no Hp check.
            case BattleCharacterControl.SKILL_TARGET.Entire_Enemy_Off_Screen:
                {
                    for (int i = 0; i < _enemyControl.Count; i++)
                    {
                        if (_enemyControl[i].getInvincible()) { continue; }

                        AttackEnemyList.Add(i);
                    }
                }
                break;

            default:
                {
                    List<int> enemyList = getLiveEnemyInScreen();
                    if (enemyList.Count == 0)
                    {
                        return null;
                    }

                    // The default branch is a normal attack. It hits up to _SameAttackCount
                    // enemies whose x is below the attacker's reach line.
                    int enemyNum = charaControl._SameAttackCount;
                    // The reach line is the attacker's x plus _Reach plus _AttackRange. For
                    // example, x 100, reach 50 and range 30 give 180, so an enemy at x 170 is hit
                    // and one at x 185 is not.
                    float attackRange = charaControl.getMotionPos().x + charaControl._Reach + charaControl._AttackRange;
                    List<int> enemyList2 = new List<int>();

                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        if (_enemyControl[enemyList[i]].getMotionPos().x < attackRange)
                        {
                            enemyList2.Add(enemyList[i]);
                        }
                    }

                    // Picks at random without replacement until the count runs out or no enemy in
                    // reach is left. If no enemy is in reach, the result is an empty list, not
                    // null.
                    while (0 < enemyNum)
                    {
                        if (enemyList2.Count == 0)
                        {
                            break;
                        }

                        int i = UnityEngine.Random.Range(0, enemyList2.Count);
                        AttackEnemyList.Add(enemyList2[i]);

                        if (0 < skillNum && kemoRinkEnemyIndex[0] == -1)
                        { kemoRinkEnemyIndex[0] = enemyList2[i]; }

                        enemyNum--;
                        // 敵リストから削除
                        enemyList2.RemoveAt(i);
                    }
                }
                break;
        }

        return AttackEnemyList;
    }



    /// <summary>
    /// キャラクターによる回復処理
    /// </summary>
    /// <param name="chara">回復を行うキャラクター</param>

    public void CharacterRecovery(BattleCharacterControl chara)
    {
        Debug.Log("CharacterRecovery  CharacterIndex:" + chara._CharacterIndex);


        // Passing type 0 leaves berserk characters out of the heal targets.
        List<int> toCharaIndex = getCharacterRecoveryCharacter(chara, 0);

        // A positive getAttack_MaxHp value turns the heal into a percentage of each target's
        // MaxHp. This replaces the attack-based amount.
        float percentage = chara.getAttack_MaxHp();

        for (int i = 0; i < toCharaIndex.Count; i++)
        {
            Debug.Log("toCharaIndex[i]:" + toCharaIndex[i]);
            // The base heal is the healer's attack times RECOVERY_MULTIPLE. It is recalculated for
            // each target because the attribute bonus depends on that target.
            int heal = (int)(chara.getAttack() * RECOVERY_MULTIPLE);

            if (chara._Attribute == _characterControl[toCharaIndex[i]]._Attribute)
            {
                // Healing a target that shares the healer's attribute multiplies the heal by
                // SAME_ATTRIBUTE_MULTIPLE_RECOVERY.
                heal = (int)(heal * SAME_ATTRIBUTE_MULTIPLE_RECOVERY);
            }

            // The percentage rule ignores attack and attribute completely. For example, 25 on a
            // target with MaxHp 2000 heals 500.
            if (0f < percentage)
            {
                heal = (int)(_characterControl[toCharaIndex[i]].MaxHp * (percentage / 100f));
            }

            // Hp is capped at MaxHp. setDamegeChara receives the computed heal as a positive
            // amount.
            _characterControl[toCharaIndex[i]].Hp = Mathf.Min(_characterControl[toCharaIndex[i]].MaxHp, _characterControl[toCharaIndex[i]].Hp + heal);
            setDamegeChara(toCharaIndex[i], heal, true, false, 0);
        }
    }

    /// <summary>
    /// キャラクターが回復対象のキャラクターを取得
    /// </summary>
    /// <returns>The character recovery character.</returns>
    /// <param name="chara">Chara control.</param>
    /// <param name="type">Type.</param>

    public List<int> getCharacterRecoveryCharacter(BattleCharacterControl chara, int type = 0)
    {
        // hpList runs in parallel with recoveryList and holds each chosen ally's missing HP (MaxHp
        // minus Hp).
        List<int> recoveryList = new List<int>();
        List<int> hpList = new List<int>();

        BattleCharacterControl.SKILL_TARGET range = chara.getTarget();
        // This is a local copy because the LOW_HP_Ally branch overrides the count.
        int SameAttackCount = chara._SameAttackCount;
        Debug.Log("getCharacterRecoveryCharacter target" + range);

        switch (range)
        {
            case BattleCharacterControl.SKILL_TARGET.Myself:
                recoveryList.Add(chara._CharacterIndex);
                break;
            // Picks the living ally with the largest x position. If no ally is alive, memberNum
            // stays 0, and the dead-ally pass at the end then drops it.
            case BattleCharacterControl.SKILL_TARGET.Beginning_Ally:
                {
                    float posX = float.MinValue;
                    int memberNum = 0;

                    for (int i = 0; i < _characterControl.Count; i++)
                    {
                        // Type 0 leaves berserk allies out; type 1, used by CharacterStateChange,
                        // keeps them. This skip is repeated in every branch except Myself.
                        if (type == 0 && _characterControl[i].getBerserk())
                        {
                            continue;
                        }

                        if (0 < _characterControl[i].Hp && posX < _characterControl[i].getMotionPos().x)
                        {
                            posX = _characterControl[i].getMotionPos().x;
                            memberNum = i;
                        }
                    }
                    recoveryList.Add(memberNum);
                }
                break;

            // Red, Green and Blue match allies with attribute 4, 1 or 5; Same_Attribute matches
            // the healer's own attribute. Hp is not checked here, and dead allies are removed by
            // the final pass.
            case BattleCharacterControl.SKILL_TARGET.Same_Attribute:
            case BattleCharacterControl.SKILL_TARGET.Red:
            case BattleCharacterControl.SKILL_TARGET.Green:
            case BattleCharacterControl.SKILL_TARGET.Blue:
                {
                    int att = 0;

                    if (range == BattleCharacterControl.SKILL_TARGET.Red) { att = 4; }
                    else if (range == BattleCharacterControl.SKILL_TARGET.Green) { att = 1; }
                    else if (range == BattleCharacterControl.SKILL_TARGET.Blue) { att = 5; }
                    else if (range == BattleCharacterControl.SKILL_TARGET.Same_Attribute) { att = chara._Attribute; }

                    for (int i = 0; i < _characterControl.Count; i++)
                    {
                        if (type == 0 && _characterControl[i].getBerserk())
                        {
                            continue;
                        }

                        if (att == _characterControl[i]._Attribute)
                        {
                            recoveryList.Add(i);
                        }
                    }
                }
                break;

            // Keeps every ally whose attribute is not the excluded value.
            case BattleCharacterControl.SKILL_TARGET.Not_Red:
            case BattleCharacterControl.SKILL_TARGET.Not_Green:
            case BattleCharacterControl.SKILL_TARGET.Not_Blue:
                {
                    int unatt = 0;

                    if (range == BattleCharacterControl.SKILL_TARGET.Not_Red) { unatt = 4; }
                    else if (range == BattleCharacterControl.SKILL_TARGET.Not_Green) { unatt = 1; }
                    else if (range == BattleCharacterControl.SKILL_TARGET.Not_Blue) { unatt = 5; }

                    for (int i = 0; i < _characterControl.Count; i++)
                    {
                        if (type == 0 && _characterControl[i].getBerserk())
                        {
                            continue;
                        }

                        if (unatt != _characterControl[i]._Attribute)
                        {
                            recoveryList.Add(i);
                        }
                    }
                }
                break;

            // Takes every ally, leaving out berserk ones when type is 0.
            case BattleCharacterControl.SKILL_TARGET.Whole_Ally:
            case BattleCharacterControl.SKILL_TARGET.Ally_ENEMY_ALL:
                {
                    for (int i = 0; i < _characterControl.Count; i++)
                    {
                        if (type == 0 && _characterControl[i].getBerserk())
                        {
                            continue;
                        }

                        recoveryList.Add(i);
                    }
                }
                break;

            // Forcing the count to 1 makes this branch return the single hurt ally with the most
            // missing HP. Only allies with a Rank above 0, Hp above 0 and Hp below MaxHp count.
            // For example, with deficits 300, 500 and 200, it returns the second ally.
            case BattleCharacterControl.SKILL_TARGET.LOW_HP_Ally:
                {
                    SameAttackCount = 1;

                    for (int i = 0; i < _characterControl.Count; i++)
                    {
                        if (type == 0 && _characterControl[i].getBerserk())
                        {
                            continue;
                        }

                        if (0 < _characterControl[i].Rank
                        && 0 < _characterControl[i].Hp && _characterControl[i].Hp < _characterControl[i].MaxHp)
                        {
                            // The first qualifying ally fills the only slot. Every later one is
                            // compared against the slot in the else branch.
                            if (0 < SameAttackCount)
                            {
                                recoveryList.Add(i);
                                hpList.Add(_characterControl[i].MaxHp - _characterControl[i].Hp);
                                SameAttackCount--;
                            }
                            else
                            {
                                // A candidate missing more HP takes over the slot and its deficit.
                                // The index it pushes out is carried on to later slots. On a tie
                                // the earlier ally keeps the slot.
                                int ind = i;
                                for (int k = 0; k < recoveryList.Count; k++)
                                {
                                    if (hpList[k] < _characterControl[ind].MaxHp - _characterControl[ind].Hp)
                                    {
                                        hpList[k] = _characterControl[ind].MaxHp - _characterControl[ind].Hp;
                                        int tmp = ind;
                                        ind = recoveryList[k];
                                        recoveryList[k] = tmp;
                                    }
                                }
                            }
                        }
                    }
                }
                break;

            default:
                {
                    // In the default branch, each hurt, ranked, living ally is stored with its
                    // Hp/MaxHp ratio, so the lowest ratios can be healed first.
                    List<KeyValuePair<int, float>> sortList = new List<KeyValuePair<int, float>>();

                    for (int i = 0; i < _characterControl.Count; i++)
                    {
                        if (type == 0 && _characterControl[i].getBerserk())
                        {
                            continue;
                        }

                        if (0 < _characterControl[i].Rank
                            && 0 < _characterControl[i].Hp && _characterControl[i].Hp < _characterControl[i].MaxHp)
                        {
                            KeyValuePair<int, float> recovery = new KeyValuePair<int, float>(i, (float)_characterControl[i].Hp / (float)_characterControl[i].MaxHp);
                            sortList.Add(recovery);
                        }
                    }

                    // The comparer scales ratios by 10000 and truncates them to int, so 300/1000
                    // becomes 3000. Ratios closer than 1/10000 compare as equal. List.Sort is not
                    // stable, so the order of equal allies is not fixed.
                    sortList.Sort((a, b) => { return ((int)(a.Value * 10000)) - ((int)(b.Value * 10000)); });

                    // Takes the first SameAttackCount entries, or fewer if fewer allies are hurt.
                    // When the count is 0 or less, nothing is taken.
                    for (int i = 0; i < SameAttackCount; i++)
                    {
                        if (i < sortList.Count)
                        {
                            KeyValuePair<int, float> tmp = sortList.ElementAt(i);
                            recoveryList.Add(tmp.Key);
                            hpList.Add(_characterControl[tmp.Key].MaxHp - _characterControl[tmp.Key].Hp);
                        }
                    }
                }
                break;
        }

        // Removes every ally at 0 Hp or below from the result, whatever branch built it, including
        // Myself. List.Remove deletes one matching entry at a time.
        for (int i = 0; i < _characterControl.Count; i++)
        {
            if (_characterControl[i].Hp <= 0)
            { recoveryList.Remove(i); }
        }

        Debug.Log("recoveryList.count:" + recoveryList.Count);
        return recoveryList;
    }

    /// <summary>
    /// キャラクターのスキルカットイン後にスキルエフェクトの設定を行う。
    /// </summary>
    /// <param name="chara">設定対象とするキャラクター</param>
    public void CharacterStateChange(BattleCharacterControl chara)
    {
        Debug.Log("CharacterStateChange  CharacterIndex:" + chara._CharacterIndex);


        // Type 1 includes berserk allies, so buffs reach them even though heals skip them.
        List<int> toCharaIndex = getCharacterRecoveryCharacter(chara, 1);
        List<int> to_Chara_skill = new List<int>();


        //ステータスアップ系のスキルIDを抜きだす。
        for (int p = 0; p < chara._SkillIdList.Count; p++)
        {
            MstSkillEffect check_skill = MasterData.mstSkillEffect[chara._SkillIdList[p]];

            // Both Berserk and Paralysis are left out of the ally buffs. Paralysis is picked up
            // later in the enemy pass.
            switch (check_skill.EffectType)
            {
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.Berserk:
                    break;
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.Paralysis:
                    break;
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpAttack:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpAttackSpeed:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpMoveSpeed:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpWeight:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpKnockBack:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusUpDamagedRate:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.HealOverTime_MaxHp:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.Absorption:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.Invincible:

                    // Every skill ID whose master effect type is a buff, heal-over-time,
                    // absorption or invincibility is sent to the allies.
                    to_Chara_skill.Add(chara._SkillIdList[p]);
                    break;

                default:
                    break;
            }
        }


        //ステータスアップ系スキルを対象のキャラに渡す。
        for (int i = 0; i < toCharaIndex.Count; i++)
        {
            for (int q = 0; q < to_Chara_skill.Count; q++)
            {
                // Each chosen buff is added to each target ally, with the caster passed as the
                // source. Allies get these buffs before enemies are looked up, so they apply even
                // when no enemy can be targeted.
                _characterControl[toCharaIndex[i]].addSkillEffect(to_Chara_skill[q], chara);
            }
        }



        //ステータスダウン系のスキルIDを抜きだす。「ステータスダウン攻撃速度」を追加
        List<int> to_Enemy_skill = new List<int>();
        // A second pass over the same skill list collects debuff, damage-over-time and paralysis
        // IDs for the enemies.
        for (int p = 0; p < chara._SkillIdList.Count; p++)
        {
            MstSkillEffect check_skill = MasterData.mstSkillEffect[chara._SkillIdList[p]];

            switch (check_skill.EffectType)
            {
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownAttack:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownAttackSpeed:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownMoveSpeed:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownWeight:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownKnockBack:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.StatusDownDamagedRate:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.DamageOverTime_MaxHp:
                case (int)BattleCharacterControl.SKILL_EFFECT_TYPE.Paralysis:

                    to_Enemy_skill.Add(chara._SkillIdList[p]);
                    break;

                default:
                    break;
            }
        }


        //ステータスダウン系のスキルIDを対象の敵に渡す。
        List<int> toEnemyIndex = getCharacterAttackEnemy(chara);
        // The enemy lookup reads the same target value as the ally lookup. A type with no branch
        // in one selector falls to that selector's default rule. skillNum is 0, so single-target
        // branches record nothing, though the multi-enemy random branch still writes slots. A null
        // result skips only the debuffs.
        if (toEnemyIndex == null) { return; }


        for (int i = 0; i < toEnemyIndex.Count; i++)
        {
            for (int q = 0; q < to_Enemy_skill.Count; q++)
            {
                _enemyControl[toEnemyIndex[i]].addSkillEffect(to_Enemy_skill[q], chara);
            }
        }
    }

    /// <summary>
    /// Pushes back the enemies chosen by getCharacterAttackEnemy without dealing damage. skillNum
    /// is passed through so skill targets get recorded.
    /// </summary>
    public void CharacterPushBack(int CharacterIndex, int skillNum = 0)
    {
        Debug.Log("CharacterPushBack  CharacterIndex:" + CharacterIndex);

        List<int> toEnemyIndex = getCharacterAttackEnemy(_characterControl[CharacterIndex], skillNum);
        if (toEnemyIndex == null)
        {
            Debug.Log("対象が居ません");
            return;
        }

        for (int i = 0; i < toEnemyIndex.Count; i++)
        {
            // Enemies that are already at 0 Hp are left alone.
            if (0 < _enemyControl[toEnemyIndex[i]].Hp)
            {
                Vector3 knockPos;
                knockPos = new Vector3();
                knockPos = _enemyControl[toEnemyIndex[i]].getMotionPos();

                // Adds the absolute knockback value without subtracting the enemy's weight, unlike
                // the attack methods below. It also restarts the knockback frame counter.
                _enemyControl[toEnemyIndex[i]]._moveKnockBack += Mathf.Abs(_characterControl[CharacterIndex].getKnockBack());
                _enemyControl[toEnemyIndex[i]]._moveKnockBackFrameCnt = BattleCharacterControl.KNOCK_BACK_FRAME;
                _enemyControl[toEnemyIndex[i]].EnemyAttacked();
            }
        }
    }


    /// <summary>
    /// Performs a supporter's normal attack. Targets are picked with the same reach-line rule as
    /// the default branch of getCharacterAttackEnemy, but using the supporter's own stats and
    /// without recording anything in kemoRinkEnemyIndex.
    /// </summary>
    public void SupporterAttack(int SupporterIndex, int skillNum = 0)
    {
        Debug.Log("SupporterAttack  SupporterIndex:" + SupporterIndex);

        List<int> toEnemyIndex = new List<int>();

        Debug.Log("通常攻撃");
        // With no live enemy on screen, the method returns before any sound plays.
        List<int> enemyList = getLiveEnemyInScreen();
        if (enemyList.Count == 0)
        {
            return;
        }

        int attackNum = _supporterControl[SupporterIndex]._SameAttackCount;
        Debug.Log("AttackNum:" + attackNum);
        float attackRange = _supporterControl[SupporterIndex].getMotionPos().x + _supporterControl[SupporterIndex]._Reach + _supporterControl[SupporterIndex]._AttackRange;
        List<int> enemyList2 = new List<int>();

        for (int i = 0; i < enemyList.Count; i++)
        {
            if (_enemyControl[enemyList[i]].getMotionPos().x < attackRange)
            {
                enemyList2.Add(enemyList[i]);
            }
        }

        while (0 < attackNum)
        {
            if (enemyList2.Count == 0)
            {
                break;
            }

            // Targets are picked at random without replacement, so one enemy is never hit twice in
            // a single attack.
            int i = UnityEngine.Random.Range(0, enemyList2.Count);
            toEnemyIndex.Add(enemyList2[i]);

            attackNum--;
            // 敵リストから削除
            enemyList2.RemoveAt(i);
        }

        if (toEnemyIndex == null)
        { return; }


        // damage is the base value. realDamage is rebuilt for each target and keeps the last
        // target's value after the loop.
        float damage = _supporterControl[SupporterIndex].getAttack();
        float realDamage = damage;
        float percentage = _supporterControl[SupporterIndex].getAttack_MaxHp();
        Debug.Log("damage:" + damage);

        for (int i = 0 ; i < toEnemyIndex.Count ; i++)
        {
            int enemyNum = toEnemyIndex[i];
            Debug.Log("attackedEnemyIndex:" + enemyNum);

            realDamage = damage;
            int att = 0;

            // A matching attribute multiplies damage by SAME_ATTRIBUTE_MULTIPLE_ATTACK. It also
            // passes that attribute to the damage popup; otherwise 0 is passed.
            if (_supporterControl[SupporterIndex]._Attribute == _enemyControl[enemyNum]._Attribute)
            {
                realDamage *= SAME_ATTRIBUTE_MULTIPLE_ATTACK;
                att = _supporterControl[SupporterIndex]._Attribute;
            }

            realDamage *= _enemyControl[enemyNum].getDamagedRate();

            // A nonzero percentage replaces all of the above with a share of the enemy's current
            // Hp. For example, 10 against 4000 Hp deals 400.
            if (percentage != 0f)
            {
                realDamage = _enemyControl[enemyNum].Hp * (percentage / 100f);
            }

            float beforeHp = _enemyControl[enemyNum].Hp;
            // Damage is truncated to int, and Hp can drop below zero.
            _enemyControl[enemyNum].Hp -= (int)realDamage;
            setDamegeEnemy(enemyNum, (int)(-realDamage), true, false, att);


            // 敵を撃破できていない場合
            if (0 < _enemyControl[enemyNum].Hp)
            {
                // Knockback is the supporter's knockback minus the enemy's weight, with a floor of
                // 1. For example, knockback 3 against weight 5 still pushes by 1.
                _enemyControl[enemyNum]._moveKnockBack += Mathf.Abs(Mathf.Max(1, _supporterControl[SupporterIndex].getKnockBack() - _enemyControl[enemyNum].getWeight()));
                _enemyControl[enemyNum]._moveKnockBackFrameCnt = BattleCharacterControl.KNOCK_BACK_FRAME;
                _enemyControl[enemyNum].EnemyAttacked();
                _enemyControl[enemyNum].checkEnemySkill_50_25();
            }
            // 撃破できた場合
            else
            {
                Debug.Log("撃破:" + enemyNum);
                // A defeated enemy plays its down animation and hides its Big object, HP gauge and
                // balloon. It also adds its exp and gold to the totals.
                _enemyControl[enemyNum].setAnime("down", false, _enemyControl[enemyNum].EnemyDownCompleted);
                NGUITools.SetActive(Big[enemyNum], false);

                // The boss skill object is hidden only when the defeated enemy is a boss and the
                // object exists in the scene.
                if (0 < _enemyControl[enemyNum]._BossStatus
                    && null != GameObject.Find("Spine Root/BossSkill"))
                {
                    GameObject bs = GameObject.Find("Spine Root/BossSkill").gameObject;
                    bs.SetActive(false);
                }

                // 経験値付加
                AcquiredExp += _enemyControl[enemyNum]._dropExp;

                // ゴールド付加
                AcquiredGold += _enemyControl[enemyNum]._dropGold;

                // 敵HPゲージ削除
                NGUITools.SetActive(EnemyHPGauge[enemyNum], false);

                // 敵バルーン無効
                NGUITools.SetActive(_enemyControlBaloon[enemyNum], false);

                // 獣力加算
                float get_kemono_point = _enemyControl[enemyNum].MaxHp * ((0.8f + KemonoLevel * 0.2f)) * ConnectData.StartQuest.MstQuest.KpCalculateCoefficient;
                Debug.Log("★SupporterAttack★" + ConnectData.StartQuest.MstQuest.KpCalculateCoefficient);
                // Beast points gained are MaxHp × (0.8 + 0.2 × KemonoLevel) × the quest
                // coefficient. The total is capped at the larger of the quest's InitKp and
                // KemonoLevel × 2000. For example, MaxHp 1000 at level 2 with coefficient 1 adds
                // 1200, capped at 4000.
                float limit_kemono_point = Math.Max((float)ConnectData.StartQuest.InitKp, KemonoLevel * 2000f);

                if (TotalKemonoPoint < limit_kemono_point)
                {
                    TotalKemonoPoint = Mathf.Min(TotalKemonoPoint + get_kemono_point, limit_kemono_point);
                }

                // 敵を倒したときのガイダンスボイス
                _guideVoice.setSerif(57 + currentTime.Millisecond % 4 , false); // 57 58 59 60

                // Break handling and the treasure-box check run after all the defeat bookkeeping
                // above.
                setEnemyBreak(enemyNum);
                TreasureBox(enemyNum);
            }

            // Drain heals the supporter by a percentage of realDamage, the computed damage rather
            // than the Hp actually left on the enemy. For example, 800 damage at absorption 25
            // heals 200, capped at MaxHp.
            float doDrainHp = _supporterControl[SupporterIndex].getAbsorption();
            if (doDrainHp != 0f)
            {
                int drainHp = (int)(realDamage * (doDrainHp * 0.01f));
                _supporterControl[SupporterIndex].Hp = Mathf.Min(_supporterControl[SupporterIndex].MaxHp, _supporterControl[SupporterIndex].Hp + drainHp);
                setDamegeSupporter(SupporterIndex, drainHp, true, false, 0);
            }
        }

        // The sound is chosen from realDamage: below 1000, below 2000, or higher. If nothing was
        // in reach, realDamage still equals the base attack.
        int atSE = 72;
        if (realDamage < 1000) { atSE = 72; }
        else if (realDamage < 2000) { atSE = 73; }
        else { atSE = 74; }
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_" + atSE);
    }

    /// <summary>
    /// Applies one enemy's attack to the characters and supporters returned by
    /// getEnemyAttackCharacter. It returns early when that list is null or empty.
    /// </summary>
    public void EnemyAttack(int enemyIndex)
    {
        List<int> toCharaIndex = getEnemyAttackCharacter(enemyIndex);
        if (toCharaIndex == null || toCharaIndex.Count == 0)
        {
            return;
        }

        float damage = _enemyControl[enemyIndex].getAttack();
        float percentage = _enemyControl[enemyIndex].getAttack_MaxHp();

        for (int i = 0; i < toCharaIndex.Count; i++)
        {
            int index = toCharaIndex[i];
            float realDamage = damage;

            BattleCharacterControl attackedChara;
            GameObject attackedEffect;
            bool isChara = true;

            // Indices of 10000 and above point to supporters; subtracting 10000 gives the index
            // into _supporterControl and _supporterEffect.
            if (10000 <= toCharaIndex[i])
            {
                attackedChara = _supporterControl[toCharaIndex[i] - 10000];
                attackedEffect = _supporterEffect[toCharaIndex[i] - 10000];
                isChara = false;
            }
            else
            {
                attackedChara = _characterControl[toCharaIndex[i]];
                attackedEffect = _characterEffect[toCharaIndex[i]];
            }

            // A nonzero percentage deals a share of the target's current Hp and skips the
            // damaged-rate multiplier. Otherwise the base attack is scaled by that rate.
            if (percentage != 0f)
            {
                realDamage = attackedChara.Hp * (percentage / 100f);
            }
            else
            {
                realDamage *= attackedChara.getDamagedRate();
            }

            attackedChara.Hp -= (int)realDamage;

            // The damage animation is not played over a running "attack" animation, so a
            // character's attack is not cut short.
            if (attackedChara._skeletonAnimation.AnimationName != ("attack"))
            {
                attackedChara.setAnime("damage", false, attackedChara.CharacterDamageCompleted);
            }

            // The popup is routed by target kind: characters use _arrayIndex, supporters use the
            // offset index.
            if (isChara)
            {
                setDamegeChara(attackedChara._arrayIndex, (int)(-realDamage), true, false, 0);
            }
            else
            {
                setDamegeSupporter(index - 10000, (int)(-realDamage), true, false, 0);
            }

            // Knockback here is the enemy's knockback minus the target's weight with a floor of 0,
            // so a heavy enough target is not pushed at all.
            attackedChara._moveKnockBack += Mathf.Max(0, _enemyControl[enemyIndex].getKnockBack() - attackedChara.getWeight());
            attackedChara._moveKnockBackFrameCnt = BattleCharacterControl.KNOCK_BACK_FRAME;

            float doDrainHp = _enemyControl[enemyIndex].getAbsorption();
            if (doDrainHp != 0f)
            {
                // Drain heals the enemy by a percentage of realDamage, capped at its MaxHp, and
                // shows the heal with attribute -1.
                int drainHp = (int)(realDamage * (doDrainHp * 0.01f));
                _enemyControl[enemyIndex].Hp = Mathf.Min(_enemyControl[enemyIndex].MaxHp, _enemyControl[enemyIndex].Hp + drainHp);
                setDamegeEnemy(enemyIndex, drainHp, true, false, -1);
            }
        }

        // Unlike SupporterAttack, the sound is chosen from the base attack, not from the damage
        // after percentage or rate.
        int atSE = 72;
        if (damage < 1000) { atSE = 72; }
        else if (damage < 2000) { atSE = 73; }
        else { atSE = 74; }
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_" + atSE);
    }

    /// <summary>
    /// Heals the enemies chosen by getEnemyRecoveryEnemy. The base heal is the healer's raw attack,
    /// with no RECOVERY_MULTIPLE as used in CharacterRecovery.
    /// </summary>
    public void EnemyRecovery(int EnemyIndex)
    {
        Debug.Log("EnemyRecovery  EnemyIndex:" + EnemyIndex);

        BattleCharacterControl recoveryChara = _enemyControl[EnemyIndex];
        List<int> toCharaIndex = getEnemyRecoveryEnemy(EnemyIndex);

        float percentage = _enemyControl[EnemyIndex].getAttack_MaxHp();

        for (int i = 0; i < toCharaIndex.Count; i++)
        {
            int heal = (int)recoveryChara.getAttack();

            if (recoveryChara._Attribute == _enemyControl[toCharaIndex[i]]._Attribute)
            {
                heal = (int)(heal * SAME_ATTRIBUTE_MULTIPLE_RECOVERY);
            }

            // A positive percentage replaces the amount with a share of the target's MaxHp. For
            // example, 20 on MaxHp 5000 heals 1000.
            if (0f < percentage)
            {

                heal = (int)(_enemyControl[toCharaIndex[i]].MaxHp * (percentage / 100f));
            }

            // Hp is capped at MaxHp, and the popup shows the computed heal with attribute -1.
            _enemyControl[toCharaIndex[i]].Hp = Mathf.Min(_enemyControl[toCharaIndex[i]].MaxHp, _enemyControl[toCharaIndex[i]].Hp + heal);
            setDamegeEnemy(toCharaIndex[i], heal, true, false, -1);
        }
    }
}
