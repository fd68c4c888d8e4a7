/*
 * Configures and drives another ranged combat creature on the AutoActionDetecter base. Awake tunes
 * movement and ranges and prepares m_iMaxEnemyCnt throw objects, OnEnable starts a coroutine that
 * calls BasicUpdate each frame, and OnDisable runs OnDestroyScript. On each done step, toTouch and
 * Action1 go through setThrowAttack and ToSkill_1 goes through SetSkillRangeTargetAttack; both
 * setThrowAttack and setTargetAttack fill attInfos and throwInfos through setAttackInfo first.
 * Each Action1 done trigger asks GetRandOrderTarget for a target, launches an object from a point
 * above the creature chosen by trigeredDoneCount, and scales its flight time by distance. The
 * skill's per-trigger settings also depend on trigeredDoneCount.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

/// <summary>
/// 小静
/// [Skill2]世界里一直想要的梦-幻想小弹珠:小静会掏出小弹珠,对2名随机敌方单位投出
/// </summary>
public class CharacterAction_1206 : AutoActionDetecter
{
    private int randDetectCount = 0;

    /// <summary>
    /// Unity calls OnDisable on every disable and also before the object is destroyed, so
    /// OnDestroyScript runs in both cases. OnEnable starts a fresh update loop when the object
    /// comes back.
    /// </summary>
    private void OnDisable()
    {
        OnDestroyScript();
    }

    /// <summary>
    /// BasicAwake runs first, and the ability writes after it win over anything it set in the same
    /// fields. The creature is ranged, with fly height 0, basic range 500, Action1 up to 1000 and
    /// skill up to 700. nBasicRange also sets the scale of Action1 flight times in setThrowAttack.
    /// The throw pool is prepared with m_iMaxEnemyCnt.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(140f,260f), new Vector2(0f,0f));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE,1,100);
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 500;
        actionDistance.Action1 = 1000;
        actionDistance.Skill1 = 700;
        actionDistance.SkillMaxRange = 700;

        (SingleInstance<PrefabManager>.Instance as PrefabManager).InitThrowDic(creatureBasic, creatureBasic.ability, m_iMaxEnemyCnt, true);
    }
    void Start()
    {
        BasicStart();
    }

    /// <summary>
    /// Each enable calls BasicOnEnable and then starts a new UpdateRator.
    /// </summary>
    private void OnEnable()
    {
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Runs BasicUpdate once per frame until the coroutine is stopped; yield return null waits one
    /// frame between passes.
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
    /// Passes each 2D trigger contact to the shared handler with the action currently running.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col,activeAction);
    }

    /// <summary>
    /// setAttackInfo rebuilds attInfos for this action before setDamaged, so the hit carries the
    /// values of the action that caused it.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature,NoteActionInfo actionInfo,ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature,actionInfo,throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos,true);
    }

    /// <summary>
    /// Fills the shared attInfos and throwInfos for one action. BasicAttackInfo runs first with a
    /// factor of 1, and each case then overwrites only the fields it names. Both setThrowAttack and
    /// setTargetAttack call this, so a throw and its reported hit share the same numbers.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        /** Action */
        BasicAttackInfo(actionInfo,1f);

        switch(actionInfo.action)
        {
            // Basic attack: a HIT_ONE projectile with a centred 100 by 100 box and isArrowAngle
            // set.
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 100f;
                throwInfos.ThrowSizeY = 100f;
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;

            // Skill hits use MILLE. Only when trigeredDoneCount is 3 does this set isDownAttack;
            // counts 1 and 2 leave it as BasicAttackInfo left it.
            case BattleInfos.EnumAction.ToSkill_1:
                attInfos.attType = AttackEffectType.MILLE;attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                int doneCount = actionInfo.trigeredDoneCount;
                switch (doneCount)
                {
                    case 3:
                        attInfos.isDownAttack = true;
                    break;
                }
                break;

            // Action1 uses the same single-hit 100 by 100 projectile settings as the basic attack,
            // plus an addForceToX of 50.
            case BattleInfos.EnumAction.Action1:
                attInfos.addForceToX = 50f;
                attInfos.attType = AttackEffectType.RANGE;attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 100f;
                throwInfos.ThrowSizeY = 100f;
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;
        }
    }

    /// <summary>
    /// Calls BasicAttColinder first. For the skill's first and second done triggers, it then calls
    /// setAttFinish with an 800 by 300 vector and a 550 by 150 vector. The third trigger, which
    /// carries isDownAttack, gets no setAttFinish call here.
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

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
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                    case 2:
                        setAttFinish(new Vector2(800f,300f),new Vector2(550f,150),false,0.1f);  
                    break;
                }
                break;
        }
    }

    /// <summary>
    /// Only Action1 adds work at start.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        switch(actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                break;

            case BattleInfos.EnumAction.Action1:
                // Stores the result of getRandTeamList(false,2) in saveCreatureList when Action1
                // starts. setThrowAttack still picks each throw's target separately through
                // GetRandOrderTarget(2).
                saveCreatureList = getRandTeamList(false,2);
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
    /// toTouch and Action1 launch through setThrowAttack, and ToSkill_1 uses
    /// SetSkillRangeTargetAttack.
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
    /// Only the two dash actions add behaviour, and only at toReady1; everything else gets just the
    /// base call.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    // Builds a push lasting the forward dash clip's duration, with DashForce
                    // scaled by getDashDirect for DashKind and speed capped at DashMaxSpeed.
                    // pastTime starts at 0. All fields are assigned, as C# requires before a local
                    // struct is passed.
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
                    // Same push, timed by the back dash clip; the direction still comes from
                    // getDashDirect.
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
    /// Fills attInfos and throwInfos, then launches by action only while a PrefabManager instance
    /// exists. Each branch takes its own throw object, so an Action1 trigger with no target takes
    /// none.
    /// </summary>
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);

        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            switch(actionInfo.action)
            {
                // The basic attack starts 180 above and 180 ahead of the creature, loops attack1_1
                // and flies at 350 times direct along x and 30 along y.
                case BattleInfos.EnumAction.toTouch:
                    ThrowObject throwObj = (SingleInstance<PrefabManager>.Instance as PrefabManager).getAbleThrowObj(creatureBasic);
                    Vector3 thrObjLocPos = creatureBasic.cachedTransform.localPosition;
                    float height = Mathf.Abs(thrObjLocPos.y);

                    SkeletonAnimation skAni = throwObj.skeletonAnimation;
                    throwObj.setThrowInfos(creatureBasic,actionInfo,buffDebuffInfos,attInfos,throwInfos);
                    skAni.state.SetAnimation(0, "attack1_1", true);
                    thrObjLocPos.y += 180f;
                    thrObjLocPos.x += 180 * direct;
                    throwObj.SetThrowTypeBasic(thrObjLocPos,new Vector3(1f,1f,1f),new Vector2(350f * direct,30f),true,1.4f);
                    break;

                case BattleInfos.EnumAction.Action1:
                    // When GetRandOrderTarget(2) returns null, no throw object is taken and
                    // nothing is launched for this trigger.
                    CreatureBasic target = GetRandOrderTarget(2);

                    if (target != null)
                    {
                        // The object's skeleton is switched to the throw_1206 effect data before
                        // setThrowInfos and the looping action1_1 clip are applied.
                        ThrowObject throwObj2 = (SingleInstance<PrefabManager>.Instance as PrefabManager).getAbleThrowObj(creatureBasic);
                        Vector3 thrObjLocPos2 = creatureBasic.cachedTransform.localPosition;
                        float height2 = Mathf.Abs(thrObjLocPos2.y);
                        
                        (SingleInstance<SpineManager>.Instance as SpineManager).ChangeEffectSpine(throwObj2.skeletonAnimation,"ThrowEffect_1206","throw_1206.skel","EffectSkeletonData","EffectAtlas");

                        SkeletonAnimation skAni2 = throwObj2.skeletonAnimation;
                        throwObj2.setThrowInfos(creatureBasic,actionInfo,buffDebuffInfos,attInfos,throwInfos);
                        skAni2.state.SetAnimation(0, "action1_1", true);
                        // The start point above the creature depends on which done trigger this
                        // is. For example, trigger 2 starts 400 up with no x shift, and trigger 3
                        // starts 350 up and -50 times direct along x. Counts outside 1 to 7 leave
                        // the creature's own position unchanged.
                        switch (actionInfo.trigeredDoneCount)
                        {
                            case 1:
                                thrObjLocPos2.y += 350f;
                                thrObjLocPos2.x += 50f * direct;
                                break;

                            case 2:
                                thrObjLocPos2.y += 400f;
                                thrObjLocPos2.x += 0f * direct;
                                break;
                            case 3:
                                thrObjLocPos2.y += 350f;
                                thrObjLocPos2.x += -50f * direct;
                                break;

                            case 4:
                                thrObjLocPos2.y += 300f;
                                thrObjLocPos2.x += 50f * direct;
                                break;

                            case 5:
                                thrObjLocPos2.y += 400f;
                                thrObjLocPos2.x += 50f * direct;
                                break;

                            case 6:
                                thrObjLocPos2.y += 300f;
                                thrObjLocPos2.x += 0f * direct;
                                break;

                            case 7:
                                thrObjLocPos2.y += 350f;
                                thrObjLocPos2.x += 50f * direct;
                                break;
                        }

                        // The object is placed with zero velocity and a final 0; its movement
                        // comes from setPoinyToMove below.
                        throwObj2.SetThrowTypeBasic(thrObjLocPos2,new Vector3(1f,1f,1f),new Vector2(0f,0f),true,0f);

                        // The chosen target is added to forceOnlyTarget before the flight starts.
                        throwObj2.forceOnlyTarget.Add(target);

                        // Flight time is 0.3 scaled by distance divided by nBasicRange, which
                        // Awake sets to 500. A distance of 500 gives 0.3, 250 gives 0.15 and 1000
                        // gives 0.6. Distance runs from the start point to GetTargetPos(target),
                        // so a target at the start point gives 0.
                        float flyTime2 = 0.3f;
                        float targetDist = Vector3.Distance(thrObjLocPos2,throwObj2.GetTargetPos(target));
                        float distRator = targetDist / creatureBasic.ability.mAbility.nBasicRange;
                        flyTime2 *= distRator;

                        // Sends the object from the start point to the target in flyTime2 using
                        // the Basic point-to-point type, passing a zero vector, two zero floats
                        // and true.
                        throwObj2.setPoinyToMove(throwObj2,target,thrObjLocPos2,new Vector3(0f,0f,0f),ThrowObject.PointToPointType.Basic,0f,0f,flyTime2,true);
                    }
                break;
            }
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
