/*
 * Part of the battle manager that declares the skill-user, use-limit and skip enums, loads the two
 * charm result effects, and attaches a charm animation to a character. It also applies the current
 * field gimmick's skill effect to a character whose stat meets the gimmick's criterion, and closes
 * the tips loading screen. initCharmEffect fills SkillCharmEffectOK and SkillCharmEffectNG only
 * when each asynchronous Spine load calls back. setCharmEffect clones whatever effect object it is
 * given. checkGimmickChara reads _GimmickDataList and FieldGimmick, which this class shares with
 * its other parts.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Spine;

public partial class BattleManager : MonoBehaviour
{
    public enum SKILL_USER
    {
        Chara,      //キャラ
        Enemy,      //敵
        Supporter   //サポーター
    };

    public enum SKILL_USE_LIMIT
    {
        None,       //処理無し
        Quest_One,  //クエスト開始から指定回数だけ
        Wave_One    //ウェーブ開始から指定回数だけ
    }
    /// <summary>
    /// Pairs a use-limit kind with the user kind, the master skill-effect ID it governs, and an
    /// index.
    /// </summary>
    public struct SkillLimit
    {
        public SKILL_USE_LIMIT limitType;
        public SKILL_USER user;
        public int mstSkillEffectID;
        public int index;
    }
    //スキップ
    public enum SKIP_STATUS
    {
        NON,                  //スキップ無し
        GET_CHARA,            //キャラお披露目
        SKILL,                //スキル発動
        CHARME_EFFECT         //チャームエフェクト
    }

    /// <summary>
    /// Starts two Spine loads. Each callback stores its object, resets its scale, puts it a quarter
    /// unit toward the camera on z and sets its layer to 9. Both fields stay unset until their own
    /// load completes.
    /// </summary>
    public void initCharmEffect()
    {
        Action<GameObject> callback = (GameObject go) =>
        {
            Debug.Log("チャームOKエフェクト");
            SkillCharmEffectOK = go;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = new Vector3(0, 0, -00.25f);
            go.layer = 9;
        };
        ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.CHARM_OK_EFFECT, 0, callback);

        Action<GameObject> callback2 = (GameObject go) =>
        {
            Debug.Log("チャームOKエフェクト");
            SkillCharmEffectNG = go;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = new Vector3(0, 0, -00.25f);
            go.layer = 9;
        };
        ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.CHARM_NG_EFFECT, 0, callback2);
    }

    /// <summary>
    /// Clones effectObject as a child of tagetEffectDraw, names the clone after animeName and makes
    /// it non-looping. The clone plays an animation from its skeleton data, and the target is told
    /// when it ends and is given the clone.
    /// </summary>
    public void setCharmEffect(BattleCharacterControl target,GameObject tagetEffectDraw, GameObject effectObject,string animeName)
    {
        GameObject go = NGUITools.AddChild(tagetEffectDraw, effectObject);
        go.name = animeName;
        SkeletonAnimation anim = go.GetComponent<SkeletonAnimation>();
        anim.AnimationName = null;
		 anim.loop = false;
        
        SkeletonDataAsset skelton = anim.skeletonDataAsset;
        SkeletonData skeltonData = skelton.GetSkeletonData(true);

        List<Spine.Animation> animations = skeltonData.animations;
        // Each assignment replaces the last one, so the final animation in the skeleton data is
        // the one left playing. With animations "a" and "b", "b" plays. If there are no
        // animations, the name stays null.
        for (int i = 0; i < animations.Count; i++)
        {
            anim.AnimationName = skeltonData.animations[i].name;
        }
 
         // Because loop is false, Complete fires once the animation finishes, and the target's
         // drawCharmCompleted runs at that point.
         anim.state.Complete += target.drawCharmCompleted;
        target.setCharmObject(go);
    }




    /// <summary>
    /// Holds one gimmick's threshold and comparison mode. int.Parse throws if either string is not
    /// an integer.
    /// </summary>
    private class GimmickData
    {
        public int _Criteria;
        public int _Condition;

        public GimmickData(string Criteria,string Condition)
        {
            Debug.Log("Criteria:" + Criteria + "    Condition:" + Condition);

            this._Criteria = int.Parse(Criteria);
            this._Condition = int.Parse(Condition);
        }
    }

    /// <summary>
    /// Returns with no effect when there is no gimmick data, when FieldGimmick is 0, or when the
    /// list has no entry keyed by FieldGimmick's decimal text. It also returns when the master
    /// table lacks the derived effect ID.
    /// </summary>
    public void checkGimmickChara(BattleCharacterControl chara)
    {
        Debug.Log("checkGimmickChara");

        Debug.Log("_GimmickDataList.Count:" + _GimmickDataList.Count);
        Debug.Log("FieldGimmick:" + FieldGimmick);

        if (_GimmickDataList.Count == 0 || FieldGimmick == 0 || !_GimmickDataList.ContainsKey(FieldGimmick.ToString()))
        {
            return;
        }

        // The skill effect ID is the gimmick number offset by 30000, so FieldGimmick 5 looks up
        // effect 30005.
        int mstSkillEffectID = 30000 + FieldGimmick;

        Debug.Log("mstSkillEffectID:" + mstSkillEffectID);

        if(! MasterData.mstSkillEffect.ContainsKey(mstSkillEffectID))
        {
            return;
        }

        GimmickData gimmickData = _GimmickDataList[FieldGimmick.ToString()];
        MstSkillEffect mstSkillEffect = MasterData.mstSkillEffect[mstSkillEffectID];

        // Stays 0 for DEFENSE and for unlisted targets. Under condition 0, any positive criterion
        // then matches; under condition 1, only a negative one does.
        float chackCharaValue = 0;

        switch (mstSkillEffect.TargetStatus)
        {
            case (int)MstSkillEffect.TARGET.HP:
                chackCharaValue = chara._StartMaxHp;
                break;

            case (int)MstSkillEffect.TARGET.ATK:
                chackCharaValue = chara._BaseAttack;
                break;

            case (int)MstSkillEffect.TARGET.ATK_SPEED:
                // Attack speed is scaled before comparison, so a base of 1.25 is checked as 125.
                chackCharaValue = chara._BaseAttackSpeed * 100f;
                break;

            case (int)MstSkillEffect.TARGET.MOVE_SPEED:
                chackCharaValue = chara._BaseMoveSpeed;
                break;

            case (int)MstSkillEffect.TARGET.ATTACK_RANGE:
                chackCharaValue = chara._BaseAttackRange;
                break;
           
            case (int)MstSkillEffect.TARGET.WEIGHT:
                chackCharaValue = chara._BaseWeight;
                break;

            

            case (int)MstSkillEffect.TARGET.SEPCIAL_CHARGE:
                chackCharaValue = chara._BaseSkillChargeSpeed;
                break;

            case (int)MstSkillEffect.TARGET.REACH:
                chackCharaValue = chara._BaseReach;
                break;

            case (int)MstSkillEffect.TARGET.WOUNDED_RATE:
                chackCharaValue = chara._BaseDamagedRate;
                break;

            case (int)MstSkillEffect.TARGET.GROUP_ID:
                chackCharaValue = chara._GroupId;
                break;

            case (int)MstSkillEffect.TARGET.DEFENSE:
            default:
                break;
        }
        Debug.Log("chackCharaValue:" + chackCharaValue);
        Debug.Log("gimmickData._Condition:" + gimmickData._Condition);
        Debug.Log("gimmickData._Criteria:" + gimmickData._Criteria);
    
        bool isDiscount = false;

        // Condition 0 matches a stat below the criterion, or for GROUP_ID an equal group.
        // Condition 1 matches a stat above it, or a different group. Any other condition value
        // never matches.
        if (0 == gimmickData._Condition)
        {
            if (mstSkillEffect.TargetStatus == (int)MstSkillEffect.TARGET.GROUP_ID)
            {
                if (gimmickData._Criteria == chackCharaValue)
                {
                    isDiscount = true;
                }
            }
            else if (gimmickData._Criteria > chackCharaValue)
            {
                isDiscount = true;
            }
        }
        else if (1 == gimmickData._Condition)
        {
            if (mstSkillEffect.TargetStatus == (int)MstSkillEffect.TARGET.GROUP_ID)
            {
                if (gimmickData._Criteria != chackCharaValue)
                {
                    isDiscount = true;
                }
            }
            else if (gimmickData._Criteria < chackCharaValue)
            {
                isDiscount = true;
            }
        }

        // The character is both target and source of the effect, and endSkill is called right
        // after the effect is added.
        if (isDiscount)
        {
            chara.addSkillEffect(mstSkillEffectID, chara);
            chara.endSkill();
        }
    }
 

    /// <summary>
    /// While the tutorial is unfinished, registers a callback that builds a new TutorialController
    /// for the current _type and _wave. The callback is set before TipsLoading.end is called.
    /// </summary>
    void endTipsLoading()
    {
        if (TutorialData.TutorialEnd != UserData.trnUserBasic.tutorialProgress)
        {
            Action action = () =>
            {
                _tutorialController = new TutorialController();
                _tutorialController.initTutorialWave(_type, _wave);
            };
            TipsLoading.setCallBack(action);
        }

        TipsLoading.end();
    }
}
