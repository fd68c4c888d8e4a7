/*
 * Configures and drives one ranged combat creature on top of AutoActionDetecter: Awake tunes
 * movement, ranges and the throw pool, and a coroutine started in OnEnable calls BasicUpdate every
 * frame. Callbacks from the base class are routed by action kind. On the done step, toTouch and
 * Action1 go through setThrowAttack, which fills attInfos and throwInfos via setAttackInfo and
 * then launches a ThrowObject, while ToSkill_1 goes to SetSkillRangeTargetAttack. An Action1 throw
 * is placed on the ground ahead of the creature; when its clip reports action1_2_finish through
 * SendThrowEventInfo, it switches to a looping clip and starts wave damage for the duration stored
 * in attInfos. randDetectCount is the only field this class declares and it flips sign on each
 * ToSkill_1 throw.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class CharacterAction_1204 : AutoActionDetecter
{
    /// <summary>
    /// Multiplier for the random part of a ToSkill_1 throw's height. It starts at 1 and is negated
    /// after each such throw, so consecutive throws alternate above and below a base of 30.
    /// </summary>
    private int randDetectCount = 1;

    public CharacterAction_1204()
    {
    }
    /// <summary>
    /// Sets the body size through BasicAwake and marks the creature as a ranged attacker, then
    /// overwrites ability fields and action ranges. These writes come after BasicAwake, so they win
    /// over anything it put in the same fields. Action1 may start at up to 1000 and the skill at up
    /// to 800, both wider than the 600 basic range. The last step has PrefabManager prepare throw
    /// objects for this creature with a count of 2.
    /// </summary>
    private void Awake()
    {
        BasicAwake(new Vector2(140f,260f), new Vector2(0f,0f));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE,1,100);
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = -150f;
        creatureBasic.ability.mAbility.nBasicRange = 600;
        actionDistance.Action1 = 1000;
        actionDistance.Skill1 = 800;
        actionDistance.SkillMaxRange = 800;

        (SingleInstance<PrefabManager>.Instance as PrefabManager).InitThrowDic(creatureBasic, creatureBasic.ability, 2, true);
    }
    private void Start()
    {
        BasicStart();
    }

    /// <summary>
    /// Each enable calls BasicOnEnable and then starts a new UpdateRator, which is what drives the
    /// creature from frame to frame.
    /// </summary>
    private void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Calls BasicUpdate once per frame with no exit condition; yield return null resumes the loop
    /// on the next frame, so this takes the place of an Update method.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    /// <summary>
    /// Hands every 2D trigger contact to the shared handler together with activeAction. The outcome
    /// therefore depends on which action is running at the moment of contact.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col,activeAction);
    }

    /// <summary>
    /// The base call runs first. setAttackInfo then rebuilds attInfos for this action before
    /// setDamaged, so the victim receives the values of the action that hit rather than whatever
    /// attInfos held from an earlier throw.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature,NoteActionInfo actionInfo,ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature,actionInfo,throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos,true);
    }

    /// <summary>
    /// Fills the shared attInfos and throwInfos for one action. BasicAttackInfo runs first with a
    /// factor of 1, then each case overwrites only the fields it names, so any field not listed
    /// keeps the value it had after BasicAttackInfo. Both setTargetAttack and setThrowAttack call
    /// this, so a launched throw and the hit it later reports use the same numbers.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        /** Action */
        BasicAttackInfo(actionInfo,1f);

        switch(actionInfo.action)
        {
            // Basic attack: a HIT_ONE projectile with a 150 by 120 box centred on the object, with
            // isArrowAngle set.
            case BattleInfos.EnumAction.toTouch:attInfos.attType = AttackEffectType.RANGE;attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150f;
                throwInfos.ThrowSizeY = 120f;
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;

            // Action1 is a wave. Its damage is taken from resultAttBasicSetting, and its length
            // comes from BattleDataManager for this creature and action. SendThrowEventInfo later
            // reads that length back from the object's attInfos.waveDuration.
            case BattleInfos.EnumAction.Action1:attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                attInfos.attType = AttackEffectType.WAVE;
                attInfos.damage = creatureBasic.resultAttBasicSetting;
                attInfos.waveDuration = SingleInstance<BattleDataManager>.Instance.GetWaveDuearionAction(creatureBasic, actionInfo.action);
                // HIT_APEAR with a 250 by 200 box whose centre is raised 100 above the object's
                // origin and no arrow angle. The remaining flags include a finishAlphaDuration of
                // 0.3.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 250f;
                throwInfos.ThrowSizeY = 200f;
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 100f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = false;
                throwInfos.isDontGroundTrigerAble = true;
                throwInfos.finishAlphaDuration = 0.3f;
                throwInfos.isPreventDetectRemove = true;
                break;

            // The skill only sets its attack type and force kind here; its throwInfos fields are
            // left as they were.
            case BattleInfos.EnumAction.ToSkill_1:attInfos.attType = AttackEffectType.RANGE;attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                break;
        }
    }

    /// <summary>
    /// Calls BasicAttColinder, then, for ToSkill_1 only, calls setAttFinish with a 3000 by 150
    /// vector, a second vector exactly half of it (1500 by 75), false and 0.1.
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch(actionInfo.action)
        {
            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish(new Vector2(3000f,150f),new Vector2(1500f,75f),false,0.1f);  
                break;
        }
    }

    /// <summary>
    /// No listed action adds anything beyond the base start handling.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        switch(actionInfo.action)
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
    /// <summary>
    /// actionInfo is passed by ref, so the switch reads it after the base call may have changed it.
    /// toTouch and Action1 launch a projectile through setThrowAttack. ToSkill_1 hits through
    /// SetSkillRangeTargetAttack instead of a throw object.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch(actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setThrowAttack(actionInfo);
                break;

            case BattleInfos.EnumAction.Action1:
                setThrowAttack(actionInfo);
                break;

            case BattleInfos.EnumAction.ToSkill_1:SetSkillRangeTargetAttack(actionInfo);
                break;
        }
    }
    /// <summary>
    /// Only the base finish logic runs; none of the listed actions adds anything here.
    /// </summary>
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
    /// <summary>
    /// Only the two dash actions add behaviour, and only at toReady1; every other action and status
    /// gets just the base call.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    // Builds a push that lasts exactly as long as the forward dash clip. DashForce
                    // is scaled by getDashDirect for the current DashKind, speed is capped at
                    // DashMaxSpeed, and pastTime starts at 0 so the push runs its full length.
                    // Every field is assigned before the struct is passed, which C# requires for a
                    // local struct used as a value.
                    Spine.Animation aniDash = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity forceVel;
                    forceVel.onTime = aniDash.Duration;
                    forceVel.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    forceVel.MaxSpeed = DashMaxSpeed;
                    forceVel.pastTime = 0f;
                    forceVel.isReducing = false;
                    forceVel.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(forceVel);
                }
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    // Same push as the forward dash, but timed by the back dash clip; the
                    // direction still comes from getDashDirect and DashKind, not from this case.
                    Spine.Animation aniDash = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity forceVel;
                    forceVel.onTime = aniDash.Duration;
                    forceVel.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    forceVel.MaxSpeed = DashMaxSpeed;
                    forceVel.pastTime = 0f;
                    forceVel.isReducing = false;
                    forceVel.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(forceVel);
                }
                break;

            case BattleInfos.EnumAction.toTouch:
                switch(pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady2 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady3 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady4 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady5 :
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action1:
                switch(pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady2 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady3 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady4 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady5 :
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action2:
                switch(pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady2 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady3 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady4 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady5 :
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action3:
                switch(pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady2 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady3 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady4 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady5 :  
                        break;
                }
                break;

            case BattleInfos.EnumAction.Action4:
                switch(pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady2 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady3 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady4 :
                        break;

                    case BattleInfos.EnumActionStatus.toReady5 :                        
                        break;
                }
                break;

           case BattleInfos.EnumAction.ToSkill_1:
                switch (pStatus) {
                        case BattleInfos.EnumActionStatus.toReady1 :
                                break;

                        case BattleInfos.EnumActionStatus.toReady2 :
                                break;

                        case BattleInfos.EnumActionStatus.toReady3 :
                                break;

                        case BattleInfos.EnumActionStatus.toReady4 :
                                break;

                        case BattleInfos.EnumActionStatus.toReady5 :
                                break;
                    }
                break;
        }
    }
    /// <summary>
    /// Fills attInfos and throwInfos first. Then, only while a PrefabManager instance exists, it
    /// takes a throw object from getAbleThrowObj, resets its scale to 1 and places it by action.
    /// Positions start from the creature's local position. direct multiplies every x offset and x
    /// speed, so its sign mirrors them.
    /// </summary>
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);

        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            ThrowObject throwObj = (SingleInstance<PrefabManager>.Instance as PrefabManager).getAbleThrowObj(creatureBasic);
            Vector3 thrObjLocPos = creatureBasic.cachedTransform.localPosition;
            float height = Mathf.Abs(thrObjLocPos.y);

            throwObj.thisTransform.localScale = new Vector3(1f,1f,1f);

            switch(actionInfo.action)
            {
                // y is replaced, not offset, by 30 plus Random.Range(0,100) times randDetectCount.
                // The int overload returns 0 to 99, so with the count at 1 y falls in 30..129, and
                // with -1 it falls in -69..30. The count is negated afterwards, so the next throw
                // uses the other range. The throw then flies at 350 times direct along x and 30
                // along y.
                case BattleInfos.EnumAction.ToSkill_1:
                    SkeletonAnimation skAni = throwObj.skeletonAnimation;
                    throwObj.setThrowInfos(creatureBasic,actionInfo,buffDebuffInfos,attInfos,throwInfos);
                    skAni.state.SetAnimation(0, "action1_1", true);
                    thrObjLocPos.y = 30 + UnityEngine.Random.Range(0,100) * randDetectCount;
                    thrObjLocPos.x += 130 * direct;
                    throwObj.SetThrowTypeBasic(thrObjLocPos,new Vector3(1f,1f,1f),new Vector2(350f * direct,30f),true,1.4f);
                    randDetectCount *= -1;
                break;

                // The basic attack is launched 125 above and 130 ahead of the creature, with the
                // same 350 by 30 velocity and a looping attack1_1 clip.
                case BattleInfos.EnumAction.toTouch:
                    throwObj.setThrowInfos(creatureBasic,actionInfo,buffDebuffInfos,attInfos,throwInfos);
                    throwObj.skeletonAnimation.state.SetAnimation(0, "attack1_1", true);
                    thrObjLocPos.y += 125f;
                    thrObjLocPos.x += 130 * direct;
                    throwObj.SetThrowTypeBasic(thrObjLocPos,new Vector3(1f,1f,1f),new Vector2(350f * direct,30f),true,1.4f);
                break;

                // The wave object sits on GroundBasicY, 300 ahead. If FindFrontBackOtherTeam(true)
                // returns a creature, that creature's pivot x is used instead, so the wave appears
                // at its x. The object is scaled 1.5 and given no velocity. action1_2 plays once,
                // and its finish event continues in SendThrowEventInfo.
                case BattleInfos.EnumAction.Action1:
                    throwObj.setThrowInfos(creatureBasic,actionInfo,buffDebuffInfos,attInfos,throwInfos);
                    throwObj.skeletonAnimation.state.SetAnimation(0, "action1_2", false);
                    thrObjLocPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
                    thrObjLocPos.x += 300f * direct;

                    CreatureBasic frontTarget = FindFrontBackOtherTeam(true);
                    if (frontTarget != null)
                    {
                        thrObjLocPos.x = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(frontTarget).x;
                    }

                    throwObj.SetThrowTypeBasic(thrObjLocPos,new Vector3(1.5f,1.5f,1f),new Vector2(0f,0f),false);
                break;
            }
        }
    }

    /// <summary>
    /// Handles events from thrown objects after the base handler. When a wave's clip reports
    /// action1_2_finish, the object sets isPreventAniFinishTriger, loops action1_3 and starts wave
    /// damage for the waveDuration that setAttackInfo stored in its attInfos. Any other event gets
    /// only the base handling.
    /// </summary>
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {    
        base.SendThrowEventInfo(strEvent, targetThrow);

        switch (strEvent)
        {
            case "action1_2_finish":
                targetThrow.isPreventAniFinishTriger = true;
                targetThrow.skeletonAnimation.state.SetAnimation(0, "action1_3", true);
                targetThrow.setWaveDamageDurationRator(targetThrow.attInfos.waveDuration);
            break;

            default:
            break;
        }
    }

    /// <summary>
    /// Skill events get only the base handling.
    /// </summary>
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }
    /// <summary>
    /// Action events get only the base handling.
    /// </summary>
    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);


    }
    /// <summary>
    /// The list that base returns is dropped. The result is getOtherTeamNearOrderList called with
    /// the creature's multiAttackToSkill.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}
