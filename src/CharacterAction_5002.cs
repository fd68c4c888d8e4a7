/*
 * Sets up one melee character on top of AutoActionDetecter and supplies its per-action behaviour.
 * Awake sets the collider size, attack type, movement stats and action ranges. OnEnable starts a
 * loop that calls BasicUpdate once per frame. The base class calls the overridden hooks at the
 * start, done, finish and ready stages of an action, and each hook switches on the action kind.
 * Touch and Action1 build a melee hit box at the done stage, and a struck creature reaches
 * setTargetAttack through the 2D trigger, where attInfos is refilled and passed to setDamaged.
 * ToSkill_1 instead gives a buff or debuff to every creature from getTeamList and launches a throw
 * object, whose Spine animation switches from "skill_1" to a looping "skill_2" when the throw
 * sends "actFinish".
 */
#define USE_HEAL_PREDICTION

using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Spine;
/// <summary>
/// Overrides the AutoActionDetecter hooks. The Basic* helpers, attInfos, throwInfos and
/// actionDistance it fills all belong to the base class.
/// </summary>
public class CharacterAction_5002 : AutoActionDetecter
{
    /// <summary>
    /// Static, so a single dictionary is shared by every instance of this class.
    /// </summary>
    static Dictionary<string, int> actionNumDic;

    public CharacterAction_5002()
    {
        
    }

    void Awake()
    {
        // Runs before the ability fields below are set, so those values are written after the base
        // setup.
        BasicAwake(new Vector2(200, 260), new Vector2(0, 0));
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        // Movement and attack stats are written straight into the shared ability object of
        // creatureBasic, so any code reading mAbility sees these values.
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;   //생성시 높이
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Only Action1 gets a nonzero range here. Skill1 and SkillMaxRange are both 0, unlike
        // characters that give their skill a minimum and maximum range.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 0;                      //min
        actionDistance.SkillMaxRange = 0;          //max

        // Called in Awake so the PrefabManager already has this creature and its ability before
        // setThrowAttack asks it for a throw object with getAbleThrowObj.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
    }
    // Use this for initialization
    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // Unity stops a GameObject's coroutines when it is deactivated, so the update loop is
        // started again each time the object is enabled.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        // Never ends by itself. It yields once per frame and stops only when Unity stops the
        // coroutine.
        while (true)
        {
            BasicUpdate();

            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
   
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        // Passes the current activeAction, so a contact is judged against whatever action is
        // running when the trigger fires.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        // The attack info is rebuilt on every hit rather than once per action, because
        // setAttackInfo reads trigeredDoneCount and adds options only for particular hit counts.
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);

    }

    //--------------------------0-------------------------//
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                break;

            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // Uses the same getTeamList call as SkillTargetSearch, so the skill affects the
                // same set of creatures that the search reports.
                List<DistanceCreature> tmpDisEnmTeam = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToSkill, true, true);

                // If the list is empty no buff is added, but the throw below is still launched.
                for (int i = 0; i < tmpDisEnmTeam.Count; i++)
                {
                    CreatureBasic targetCreature = tmpDisEnmTeam[i].targetCreature;
                    AddBuffDebuffTarget(targetCreature, actionInfo.action, 1);
                }

                // Launched once per skill start, after all targets have been given their buff or
                // debuff.
                setThrowAttack(actionInfo);
                break;
        }
    }

    //--------------------------1-------------------------//
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Only toTouch and Action1 build a hit box at the done stage. The other actions
                // deal no melee contact damage here.
                setAttColinder(actionInfo);
                break;

            case BattleInfos.EnumAction.Action1:
                setAttColinder(actionInfo);
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }

    //--------------------------2-------------------------//
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        base.BasicActionFinishFunc(action);

        switch (action.action)
        {
            case BattleInfos.EnumAction.toTouch:
                break;
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                break;
        }
    }
    //--------------------------3-------------------------//
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // Acts only at toReady1, so the dash force is set once per dash and not again at
                // later ready stages.
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    // The dash animation's Duration becomes the force's onTime, so the push lasts
                    // exactly as long as the front-dash animation.
                    Spine.Animation tmpAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    // Declared without an initialiser, so C# requires every field of this struct
                    // to be assigned before it is passed on. The six assignments below do that.
                    AddForceVelocity tmpForce;

                    tmpForce.onTime = tmpAni.Duration;
                    // Both dash directions use this same formula. They differ only in the factor
                    // from getDashDirect for the current DashKind and in which animation sets the
                    // duration.
                    tmpForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    tmpForce.MaxSpeed = DashMaxSpeed;

                    // pastTime starts at 0 so the force's timer runs from the beginning of this
                    // dash.
                    tmpForce.pastTime = 0;
                    tmpForce.isReducing = false;
                    tmpForce.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(tmpForce);
                }
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    // Same as the front dash, but timed by the back-dash animation.
                    Spine.Animation tmpAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity tmpForce;

                    tmpForce.onTime = tmpAni.Duration;
                    tmpForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    tmpForce.MaxSpeed = DashMaxSpeed;

                    tmpForce.pastTime = 0;
                    tmpForce.isReducing = false;
                    tmpForce.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(tmpForce);
                }
                break;
            case BattleInfos.EnumAction.toTouch:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        break;
                    case BattleInfos.EnumActionStatus.toReady2:
                        break;
                    case BattleInfos.EnumActionStatus.toReady3:
                        break;
                    case BattleInfos.EnumActionStatus.toReady4:
                        break;
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        break;
                    case BattleInfos.EnumActionStatus.toReady2:
                        break;
                    case BattleInfos.EnumActionStatus.toReady3:
                        break;
                    case BattleInfos.EnumActionStatus.toReady4:
                        break;
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        break;
                    case BattleInfos.EnumActionStatus.toReady2:
                        break;
                    case BattleInfos.EnumActionStatus.toReady3:
                        break;
                    case BattleInfos.EnumActionStatus.toReady4:
                        break;
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action4:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        break;
                    case BattleInfos.EnumActionStatus.toReady2:
                        break;
                    case BattleInfos.EnumActionStatus.toReady3:
                        break;
                    case BattleInfos.EnumActionStatus.toReady4:
                        break;
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        break;
                    case BattleInfos.EnumActionStatus.toReady2:
                        break;
                    case BattleInfos.EnumActionStatus.toReady3:
                        break;
                    case BattleInfos.EnumActionStatus.toReady4:
                        break;
                    case BattleInfos.EnumActionStatus.toReady5:
                        break;
                }
                break;
        }
    }


    //--------------------------4-------------------------//

    void setAttColinder(NoteActionInfo actionInfo)
    {
        // BasicAttColinder runs before setAttFinish, so the per-action size and offset are applied
        // on top of the base collider setup.
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // The box is 350 wide and as tall as the character collider, with a y offset of
                // half that height. For example, a height of 260 gives an offset of 130.
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y / 2), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action1:
                // Wider than the touch box: the x offset of 275 is half of the 550 width.
                setAttFinish(new Vector2(550, ChaColSize.y), new Vector2(275, ChaColSize.y / 2), false, 0.1f);
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y / 2), false, 0.1f);
                break;
        }
    }
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Runs first so that the per-action fields set below override the base values.
        BasicAttackInfo(actionInfo, 1.0f);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50.0f;
                break;

            case BattleInfos.EnumAction.Action1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 30.0f;

                // Only the first trigger of Action1 adds an extra option from BattleDataManager.
                // Later triggers keep the base info plus the force set above.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The skill is a range attack with no knockback force, unlike the touch and
                // Action1 hits.
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                
                throwInfos.throwKind = ThrowObject.THROW_KIND.NONE;

                // These throw settings take effect only because setThrowAttack passes throwInfos
                // to setThrowInfos right after this method fills it.
                throwInfos.isDontGroundTrigerAble = true;
                throwInfos.finishAlphaDuration = 0.3f;
                throwInfos.isPreventDetectRemove = true;
                break;
        }

    }

    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // Fills attInfos and throwInfos with the ToSkill_1 values before both are passed to
        // setThrowInfos below.
        setAttackInfo(actionInfo);

        // When no PrefabManager exists, no throw is launched, although the buffs from
        // BasicActionStartFunc have already been applied.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

            Vector3 creaPos = creatureBasic.cachedTransform.localPosition;
            float limitPos = Mathf.Abs(creaPos.y);

            throwObj.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.ToSkill_1:
                    SkeletonAnimation thisSkle = throwObj.skeletonAnimation;
                    // The throw receives its owner, action, buff, attack and throw info before its
                    // animation starts.
                    throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    throwObj.skeletonAnimation.IgnoreTimeScale = true;
                    // Plays "skill_1" once on track 0 without looping. SendThrowEventInfo switches
                    // to "skill_2" when the throw sends "actFinish".
                    thisSkle.state.SetAnimation(0, "skill_1", false);
                    throwObj.thisThrowCreatureBasic.SetThrowEventAction(creatureBasic, "skill");

                    break;
            }
        }
    }

    /// <summary>
    /// Runs the base handling first, then reacts only to throws started by ToSkill_1. Other actions
    /// and other events pass through unchanged.
    /// </summary>
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);

        switch (targetThrow.throwAction.action)
        {
            case BattleInfos.EnumAction.ToSkill_1:
                switch (strEvent)
                {
                    case "actFinish":
                        
                        // The flag is set before the looping "skill_2" replaces "skill_1" on track
                        // 0. Because the new animation loops, it keeps playing until it is
                        // replaced.
                        targetThrow.isPreventAniFinishTriger = true;
                        targetThrow.skeletonAnimation.state.SetAnimation(0, "skill_2", true);

                        break;




                    default:
                          
                        break;
                }

                break;
        }

    }

    void setAttEffect(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:

                break;

            case BattleInfos.EnumAction.ToSkill_1:

                break;
        }
    }

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
                break;




            default:

                break;
        }
    }

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    /// <summary>
    /// The base result is discarded; the base call is kept only for whatever it does. The returned
    /// list matches the targets buffed at skill start.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();

        // getTeamList is called with the skill's multi-attack count from the ability, the same
        // count used in BasicActionStartFunc.
        return getTeamList(true, creatureBasic.ability.mAbility.multiAttackToSkill, true, true);
    }
}
