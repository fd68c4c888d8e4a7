/*
 * Sets up and drives one ranged character by overriding the action hooks of AutoActionDetecter.
 * Awake fixes its movement and reach and prepares projectile objects, and OnEnable starts a
 * coroutine that calls BasicUpdate once per frame. When the basic touch or Action1 reaches its
 * done step, setThrowAttack fills attInfos and throwInfos through setAttackInfo and launches a
 * projectile, while ToSkill_1 goes to SetSkillRangeTargetAttack. The Action1 projectile reports
 * animation events back through SendThrowEventInfo: "action1_2_done" spawns an extra homing shot
 * from it via Action1_Fire, and "action1_2_finish" ends it. Front and back dashes get a timed
 * force during their first ready step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_5 : AutoActionDetecter
{
    int randDetectCount;
    /// <summary>
    /// Static, so a single table is shared by every instance of this class; each of its keys maps
    /// to 1.
    /// </summary>
    static Dictionary<string, int> bgd = new Dictionary<string, int>
    {
        {"bgd1",1 },
        {"bgd2",1 },
        {"bgd3",1 },
    };
    /// <summary>
    /// Fixes this character's movement and reach. The basic range of 650 is shorter than the 1000
    /// given to Action1, Skill1 and SkillMaxRange.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(140, 260), new Vector2(0, 0));

        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        
        creatureBasic.ability.mAbility.nBasicRange = 650;
        actionDistance.Action1 = 1000;
        actionDistance.Skill1 = 1000;
        actionDistance.SkillMaxRange = 1000;

        // Prepares projectile objects for this creature before any throw is asked for;
        // setThrowAttack and Action1_Fire later take objects from the same PrefabManager through
        // getAbleThrowObj.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability,15,true);
    }


    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();

        // A new coroutine is started on every enable, and the loop below then calls BasicUpdate
        // once per frame while it runs.
        StartCoroutine(UpdateRator());
    }

    private IEnumerator UpdateRator()
    {
        // The loop has no exit of its own; yield return null resumes it on the next frame.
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
    /// Forwards each trigger contact together with the action that is active at that moment.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, this.activeAction);
    }

    /// <summary>
    /// The order matters: setDamaged reads attInfos, so setAttackInfo must rebuild it for this
    /// action before the damage is applied.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo,ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);

        colCreature.setDamaged(attInfos);

    }

    /// <summary>
    /// BasicAttackInfo runs first and each case then overrides fields for its action, so the
    /// per-action values here win over the base ones. Actions that have no case keep only what
    /// BasicAttackInfo set.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150;
                throwInfos.ThrowSizeY = 120;

                // The centre sits a fifth of the width ahead: 150 * 0.2 = 30.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;

                throwInfos.isArrowAngle = true;

                break;
            case BattleInfos.EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 50;
                throwInfos.ThrowSizeY = 50;

                throwInfos.ThrowCenterX = 0;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;

                break;
            // The shake runs on every ToSkill_1 hit. The push of 300 on both axes and the down
            // attack are added only on the hit whose trigeredDoneCount equals
            // creatureBasic.attackDoneCount.skill1; other hits get no added force from this
            // method.
            case BattleInfos.EnumAction.ToSkill_1:
                creatureBasic.setShake(1f, 35, 1, true);

                if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 300;
                    attInfos.addForceToY = 300;
                    attInfos.isDownAttack = true;
                }
                break;
        }

        
    }

    /// <summary>
    /// For ToSkill_1 it sets a zero-size finish area with 0.1 as its last argument; other actions
    /// get only BasicAttColinder.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch (actionInfo.action)
        {

            case BattleInfos.EnumAction.ToSkill_1:

                setAttFinish(new Vector2(0, 0), new Vector2(0, 0), false, 0.1f);

                break;
        }
    }
    /// <summary>
    /// Only the base hook has an effect here, since every case below is empty.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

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

                break;
        }
    }

    /// <summary>
    /// Projectiles are launched at the done step, not at the start. The basic touch and Action1 go
    /// to setThrowAttack, and ToSkill_1 goes to SetSkillRangeTargetAttack.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:

                setThrowAttack(actionInfo);

                break;
            case BattleInfos.EnumAction.Action1:
                setThrowAttack(actionInfo);


                break;
            case BattleInfos.EnumAction.ToSkill_1:

                SetSkillRangeTargetAttack(actionInfo);

                break;
        }
    }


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
    /// Only the two dash actions do anything here. The other cases are empty and leave everything
    /// to the base hook.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // The dash force is applied once, at toReady1, and lasts as long as the dash
                // animation, since onTime is that animation's Duration.
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                    AddForceVelocity addForceVelocity;
                    addForceVelocity.onTime = (animation).Duration;
                    // DashForce is multiplied by getDashDirect(creatureBasic.DashKind), so the
                    // sign and size of the push follow that factor.
                    addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addForceVelocity.MaxSpeed = DashMaxSpeed;
                    addForceVelocity.pastTime = 0;
                    addForceVelocity.isReducing = false;
                    addForceVelocity.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(addForceVelocity);
                }
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

                    AddForceVelocity addForceVelocity;
                    addForceVelocity.onTime = (animation).Duration;
                    addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addForceVelocity.MaxSpeed = DashMaxSpeed;
                    addForceVelocity.pastTime = 0;
                    addForceVelocity.isReducing = false;
                    addForceVelocity.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(addForceVelocity);
                }
                break;

            case BattleInfos.EnumAction.toTouch:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        {
                            

                            break;
                        }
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
                        {


                            break;
                        }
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
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        {

                           

                            break;
                        }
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
            case BattleInfos.EnumAction.Action3:
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1:
                        {

                           
                            break;
                        }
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
                        {




                            break;
                        }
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
                        {

                            break;
                        }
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

    /// <summary>
    /// setAttackInfo runs first so that attInfos and throwInfos hold this action's values when
    /// setThrowInfos hands them to the projectile. Nothing is thrown if no PrefabManager instance
    /// exists.
    /// </summary>
    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);

        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    // Basic touch: one looping "attack1_1" projectile starts 180 ahead of and 170
                    // above the caster and is given the vector (350 * direct, 30).
                    ThrowObject throw1 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                    Vector3 setPos = creatureBasic.cachedTransform.localPosition;

                    throw1.thisTransform.localScale = new Vector3(1 , 1, 1);
                    SkeletonAnimation skeleton1 = throw1.skeletonAnimation;

                    throw1.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    skeleton1.state.SetAnimation(0, "attack1_1", true);
                    
                    // Worked example: with the caster at (0, 0) and direct 1 the start is (180,
                    // 170); with direct -1 it is (-180, 170). The offsets are applied before
                    // SetThrowTypeBasic, which receives the final position.
                    setPos.y += 170;
                    setPos.x += 180 * direct;

                    

                    throw1.SetThrowTypeBasic(setPos
                        , new Vector3(1 , 1, 1), new Vector2(350 * direct, 30)
                        , true, 1.4f);


                    break;
                case BattleInfos.EnumAction.Action1:
                    // Action1 throws only when FindFrontBackOtherTeam(false) returns a target;
                    // otherwise nothing is spawned.
                    CreatureBasic target = FindFrontBackOtherTeam(false);

                    if (target != null)
                    {
                        ThrowObject throwFire = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                        Vector3 throwPos = creatureBasic.cachedTransform.localPosition;

                        throwFire.thisTransform.localScale = new Vector3(1 , 1, 1);

                        SkeletonAnimation skeleton = throwFire.skeletonAnimation;

                        throwFire.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                        skeleton.state.SetAnimation(0, "action1_1", true);

                        // This replaces the caster position read above, so the projectile appears
                        // relative to the target's pivot and not to the caster.
                        throwPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(target);

                        // The projectile starts 400 above the target, and 400 to its left when
                        // isOriginAliance is true or 400 to its right otherwise. Worked example: a
                        // target pivot at (1000, 0) gives (600, 400) for the origin side and
                        // (1400, 400) for the other.
                        if (creatureBasic.isOriginAliance())
                        {
                            throwPos.x -= 400;
                            throwPos.y += 400;
                        }
                        else
                        {
                            throwPos.x += 400;
                            throwPos.y += 400;
                        }

                        throwFire.SetThrowTypeBasic(throwPos
                            , new Vector3(-1 , 1, 1), new Vector2(0, 0)
                            , false);

                        throwFire.setAutoTraceDirect(target, false);
                        // Action1_Fire later reads forceOnlyTarget[0] of this projectile, so the
                        // target added here has to be the first entry.
                        throwFire.forceOnlyTarget.Add(target);
                    }

                    break;
                case BattleInfos.EnumAction.ToSkill_1:

                    break;
            }
        }
    }

    /// <summary>
    /// Reached through SendThrowEventInfo on "action1_2_done". It spawns a child projectile from
    /// the Action1 projectile's position and sends it toward the same target, but only while that
    /// target exists and is not dead.
    /// </summary>
    private void Action1_Fire(NoteActionInfo actionInfo, ThrowObject targetThrow)
    {
        CreatureBasic enemyTarget = targetThrow.forceOnlyTarget[0];
        if (SingleInstance<PrefabManager>.IsInstanceNotNull() && enemyTarget != null && !enemyTarget.IsDead)
        {
            // The counter on the parent projectile's throwAction goes up by one for each child
            // spawned.
            targetThrow.throwAction.customThrowDoneCount++;

            ThrowObject throwAc = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
            SkeletonAnimation skeleton = throwAc.skeletonAnimation;


            // The parent's own attInfos and throwInfos are set to basic force with zero push and a
            // single-hit 50 x 50 area, and are then passed to the child together with the parent's
            // throwAction.
            targetThrow.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
            targetThrow.attInfos.addForceToX = 0;
            targetThrow.attInfos.addForceToY = 0;

            targetThrow.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
            targetThrow.throwInfos.ThrowSizeX = 50;
            targetThrow.throwInfos.ThrowSizeY = 50;

            targetThrow.throwInfos.ThrowCenterX = 0;
            targetThrow.throwInfos.ThrowCenterY = 0;
            targetThrow.throwInfos.ThrowExRadious = 0;

            throwAc.setThrowInfos(creatureBasic, targetThrow.throwAction, targetThrow.buffDebuffInfos
             , targetThrow.attInfos, targetThrow.throwInfos);
            // Unity's integer Random.Range excludes its maximum, so this picks "action1_2" to
            // "action1_5".
            string aniStr = "action1_" + Random.Range(2, 6);
            skeleton.state.SetAnimation(0, aniStr, true);


            throwAc.SetThrowTypeBasic(targetThrow.thisTransform.localPosition
                , new Vector3(1 , 1, 1), new Vector2(0, 0)
                , true);

            // The child is placed first at the parent's position and then moved to this jittered
            // point; the integer range gives an offset of -100 to 99 on each axis.
            Vector3 pos = targetThrow.thisTransform.localPosition;

            pos.x += Random.Range(-100, 100);
            pos.y += Random.Range(-100, 100);

            Vector3 otherObjPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(enemyTarget);

            throwAc.forceOnlyTarget.Add(enemyTarget);
            throwAc.thisTransform.localPosition = pos;
            throwAc.setAutoTraceDirect(enemyTarget, false);


            // The travel time scales with distance: rate = distance / Action1 range, and the time
            // is 0.35 s times that rate. Worked example: for a distance of 500 and an Action1
            // range of 1000, the rate is 0.5 and the time is 0.175 s.
            float moveLength = Vector3.Distance(pos, throwAc.GetTargetPos(enemyTarget));
            float rate = moveLength / creatureBasic.actionDector.actionDistance.Action1;
            float moveTime = 0.35f * rate;

            // The move runs from the jittered point to the target's pivot position, while the
            // distance above was measured to GetTargetPos.
            throwAc.setPoinyToMove(throwAc,enemyTarget, pos, otherObjPos, ThrowObject.PointToPointType.Basic, 0, 0, moveTime, true, true);
        }
    }

    /// <summary>
    /// Handles animation events raised by this character's projectiles, after the base handling.
    /// </summary>
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);

		switch(strEvent)
		{
			case "action1_2_done":
				{
					NoteActionInfo action;
					// Only the action is set on this fresh NoteActionInfo. Action1_Fire takes the
					// action data it passes on from targetThrow.throwAction.
					action = new NoteActionInfo();
					action.action = BattleInfos.EnumAction.Action1;
					Action1_Fire(action, targetThrow);
				}
			break;
				
			case "action1_2_finish":
			{
				targetThrow.finishThrow();
			}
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
		base.BasicActionEventFunc(pAction,strEvent);
    }

	/// <summary>
	/// The list returned comes from getOtherTeamNearOrderList, capped by multiAttackToSkill, and
	/// not from the base call.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch()
	{
        base.SkillTargetSearch();

        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
    }
}
