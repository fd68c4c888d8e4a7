/*
 * Sets up one ranged character on top of AutoActionDetecter and fills in the action hooks the base
 * class calls. Awake writes fixed movement, range and action-distance values into creatureBasic
 * and registers throw objects with PrefabManager, and OnEnable starts a coroutine that runs
 * BasicUpdate every frame. When an action fires, BasicActionDoneFunc sends the basic touch attack
 * and Action1 to setThrowAttack, which refreshes the shared attInfos and throwInfos through
 * setAttackInfo and then launches a pooled ThrowObject. ToSkill_1 goes to
 * SetSkillRangeTargetAttack instead, and the two dashes push the body with a timed force in their
 * first ready stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_2205 : AutoActionDetecter
{
    //캐릭터 감지시 필요
    private int randDetectCount = 0;

    #region 캐릭터 기본 세팅
    //초기 에너미 설정
    void Awake()
    {
        //
        BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
        //
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        //
        creatureBasic.ability.mAbility.nMoveForce = 20;
        // Together with nMoveForce above, this overwrites the movement values in the ability
        // record each time Awake runs.
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;

        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;

        creatureBasic.ability.mAbility.nBasicRange = 600;

        // Action1 and Skill1 both use 1000, with 1100 as SkillMaxRange. setThrowAttack divides by
        // creatureBasic.actionDector.actionDistance.Action1 when timing the Action1 shot, so that
        // value must stay above zero.
        actionDistance.Action1 = 1000;
        actionDistance.Skill1 = 1000;
        actionDistance.SkillMaxRange = 1100;
        //
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
    }

    //캐릭터 초기화
    void Start()
    {
        //
        BasicStart();
    }

    //액티브
    void OnEnable()
    {
        // Base enable logic runs before the loop starts, so the first BasicUpdate sees what
        // BasicOnEnable prepared. Unity stops a GameObject's coroutines when it is deactivated, so
        // each reactivation starts one new loop.
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }


    /// <summary>
    /// Calls BasicUpdate once per frame. The loop never exits by itself and ends only when Unity
    /// stops the coroutine.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            //
            BasicUpdate();
            yield return null;
        }
    }
    #endregion
    #region 감지범위 셋팅
    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {

    }
    #endregion
    #region 충돌 체크
    void OnTriggerEnter2D(Collider2D col)
    {
        // Passes every 2D trigger contact, with the action now running, to the base
        // ActionTriggerEnter2D. No filtering is added here.
        ActionTriggerEnter2D(col, activeAction);
    }

    //타겟 세팅
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // Base handling runs first, then setAttackInfo rebuilds attInfos for this action, and only
        // then is damage applied. setDamaged reads attInfos, so calling it before setAttackInfo
        // would send values left from the previous action.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        //
        setAttackInfo(actionInfo);
        //
        colCreature.setDamaged(attInfos);
    }
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo runs before the switch, so each case only overrides the fields it names.
        // Actions without a case, such as Action2 to Action4, keep the base values.
        BasicAttackInfo(actionInfo);
        //
        switch (actionInfo.action)
        {
            // The touch attack is a single-hit throw with a 130 by 130 box centered on the throw.
            // It does not assign isArrowAngle, so that flag keeps whatever value throwInfos
            // already holds.
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                //

                throwInfos.ThrowSizeX = 130;
                throwInfos.ThrowSizeY = 130;
                throwInfos.ThrowCenterX = 0;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;
                break;

            case BattleInfos.EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;

                throwInfos.ThrowSizeX = 100;
                throwInfos.ThrowSizeY = 100;
                throwInfos.ThrowCenterX = 0;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isArrowAngle = true;
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                // Only the force kind (BASIC) and addForceToX (50) change. The attack type and
                // every throwInfos field stay as BasicAttackInfo left them, because this action
                // hits through SetSkillRangeTargetAttack, not through a throw.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50;
                break;
        }
    }

    //공격 컬라이더 셋팅
    void setAttColinder(NoteActionInfo actionInfo)
    {
        // After BasicAttColinder, only ToSkill_1 calls setAttFinish, with (3000, 500), (1500,
        // 250), false and 0.1f. Other actions keep the base collider.
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.ToSkill_1:
                {
                    setAttFinish(new Vector2(3000, 500), new Vector2(1500, 250), false, 0.1f);
                }
                break;
        }
    }
    #endregion

    #region 액션 시작시
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        //
        base.BasicActionStartFunc(actionInfo);

        // Every case is empty, so starting an action does only what the base method does.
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
    #endregion

    #region 행동 발동시
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        //
        base.BasicActionDoneFunc(ref actionInfo);

        // The two thrown attacks launch through setThrowAttack with the ref parameter. Action2 to
        // Action4 and the dashes get no extra work here.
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
    #endregion

    #region 행동 끝날때
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        //
        base.BasicActionFinishFunc(action);

        // All cases are empty, so finishing an action runs only the base logic.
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
    #endregion

    #region 특수행동
    //행동 준비 동작
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        // Only the two dashes add work, and only at toReady1. The other actions list every ready
        // stage with empty bodies.
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            #region 이동관련 특수행동
            case BattleInfos.EnumAction.ToDash_Front:
                {
                    if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                    {
                        Spine.Animation pAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                        // Each field is assigned because C# requires a local struct to be fully
                        // assigned before it is passed by value. Any field added to
                        // AddForceVelocity must be set here, or this will not compile.
                        AddForceVelocity tAddForceVelocity;
                        // The force lasts as long as the front-dash clip's Duration, and pastTime
                        // 0 starts its timer from zero.
                        tAddForceVelocity.onTime = pAnimation.Duration;
                        tAddForceVelocity.MaxForce = (DashForce * getDashDirect(creatureBasic.DashKind));
                        tAddForceVelocity.MaxSpeed = DashMaxSpeed;
                        tAddForceVelocity.pastTime = 0;
                        tAddForceVelocity.isReducing = false;
                        tAddForceVelocity.isPreventAutoStop = false;

                        creatureBasic.setAddForceVelocity(tAddForceVelocity);
                    }
                }
                break;

            case BattleInfos.EnumAction.ToDash_Back:
                {
                    if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                    {
                        // The setup matches the front dash except for the clip that sets the
                        // duration. MaxForce still comes from DashForce times
                        // getDashDirect(DashKind), so the force value depends only on DashKind,
                        // not on which case ran.
                        Spine.Animation pAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

                        AddForceVelocity tAddForceVelocity;
                        tAddForceVelocity.onTime = pAnimation.Duration;
                        tAddForceVelocity.MaxForce = (DashForce * getDashDirect(creatureBasic.DashKind));
                        tAddForceVelocity.MaxSpeed = DashMaxSpeed;
                        tAddForceVelocity.pastTime = 0;
                        tAddForceVelocity.isReducing = false;
                        tAddForceVelocity.isPreventAutoStop = false;

                        creatureBasic.setAddForceVelocity(tAddForceVelocity);
                    }
                }
                break;
            #endregion

            case BattleInfos.EnumAction.toTouch:
                {
                    switch (pStatus)
                    {
                        case BattleInfos.EnumActionStatus.toReady1: break;
                        case BattleInfos.EnumActionStatus.toReady2: break;
                        case BattleInfos.EnumActionStatus.toReady3: break;
                        case BattleInfos.EnumActionStatus.toReady4: break;
                        case BattleInfos.EnumActionStatus.toReady5: break;
                    }
                }
                break;

            case BattleInfos.EnumAction.Action1:
                {
                    switch (pStatus)
                    {
                        case BattleInfos.EnumActionStatus.toReady1: break;
                        case BattleInfos.EnumActionStatus.toReady2: break;
                        case BattleInfos.EnumActionStatus.toReady3: break;
                        case BattleInfos.EnumActionStatus.toReady4: break;
                        case BattleInfos.EnumActionStatus.toReady5: break;
                    }
                }
                break;

            case BattleInfos.EnumAction.Action2:
                {
                    switch (pStatus)
                    {
                        case BattleInfos.EnumActionStatus.toReady1: break;
                        case BattleInfos.EnumActionStatus.toReady2: break;
                        case BattleInfos.EnumActionStatus.toReady3: break;
                        case BattleInfos.EnumActionStatus.toReady4: break;
                        case BattleInfos.EnumActionStatus.toReady5: break;
                    }
                }
                break;
            
            case BattleInfos.EnumAction.Action3:
                {
                    switch (pStatus)
                    {
                        case BattleInfos.EnumActionStatus.toReady1: break;
                        case BattleInfos.EnumActionStatus.toReady2: break;
                        case BattleInfos.EnumActionStatus.toReady3: break;
                        case BattleInfos.EnumActionStatus.toReady4: break;
                        case BattleInfos.EnumActionStatus.toReady5: break;
                    }
                }
                break;

            case BattleInfos.EnumAction.Action4:
                {
                    switch (pStatus)
                    {
                        case BattleInfos.EnumActionStatus.toReady1: break;
                        case BattleInfos.EnumActionStatus.toReady2: break;
                        case BattleInfos.EnumActionStatus.toReady3: break;
                        case BattleInfos.EnumActionStatus.toReady4: break;
                        case BattleInfos.EnumActionStatus.toReady5: break;
                    }
                }
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                {
                    switch (pStatus)
                    {
                        case BattleInfos.EnumActionStatus.toReady1: break;
                        case BattleInfos.EnumActionStatus.toReady2: break;
                        case BattleInfos.EnumActionStatus.toReady3: break;
                        case BattleInfos.EnumActionStatus.toReady4: break;
                        case BattleInfos.EnumActionStatus.toReady5: break;
                    }
                }
                break;
        }
    }

    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // setAttackInfo must run first, because setThrowInfos below receives the attInfos and
        // throwInfos it fills. If PrefabManager has no instance, those fields are updated but
        // nothing is launched.
        setAttackInfo(actionInfo);
        //
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            ThrowObject throwCachedSlot;
            SkeletonAnimation skeletonAnimation;
            // Vector3 is a struct, so tPos is a copy. The offsets below move only the spawn point,
            // not the creature.
            Vector3 tPos = creatureBasic.cachedTransform.localPosition;
            float tAbsY = Mathf.Abs(tPos.y);

            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    throwCachedSlot = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                    //
                    throwCachedSlot.thisTransform.localScale = new Vector3(1f, 1f, 1f);
                    //
                    throwCachedSlot.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                    skeletonAnimation = throwCachedSlot.skeletonAnimation;
                    skeletonAnimation.state.SetAnimation(0, "attack1_1", true);
                    tPos.y += 180f;
                    // direct flips the horizontal parts. With the creature at (0, 0), direct 1
                    // starts the throw at (180, 180) with Vector2(350, 30), and direct -1 starts
                    // it at (-180, 180) with (-350, 30).
                    tPos.x += (180f * direct);
                    throwCachedSlot.SetThrowTypeBasic(tPos, new Vector3(1f, 1f, 1f), new Vector2(350f * direct, 30f), true, 1.4f);
                    break;

                case BattleInfos.EnumAction.Action1:
                    {
                        Vector3 targetPos;

                        // When FindFrontBackOtherTeam(false) returns null, no object is taken from
                        // the pool and nothing is thrown.
                        CreatureBasic fCreature = FindFrontBackOtherTeam(false);
                        if (fCreature != null)
                        {
                            throwCachedSlot = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                            //
                            throwCachedSlot.thisTransform.localScale = new Vector3(1f, 1f, 1f);
                            //
                            throwCachedSlot.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                            skeletonAnimation = throwCachedSlot.skeletonAnimation;
                            skeletonAnimation.state.SetAnimation(0, "action1_1", true);
                            tPos.y += 250f;
                            tPos.x += (130f * direct);
                            throwCachedSlot.SetThrowTypeBasic(tPos, new Vector3(1.5f, 1.5f, 1f), new Vector2(0f, 0f), true, 0.0f);
                            // Color takes channels from 0 to 1, so each 0 to 255 value is divided
                            // by 255.
                            throwCachedSlot.skeletonAnimation.SpineColor = new Color(241.0f / 255.0f, 95.0f / 255.0f, 95.0f / 255.0f);
                            float sec = 1.2f;
                            float dist = Vector3.Distance(tPos, throwCachedSlot.GetTargetPos(fCreature));
                            // The time scales with distance and is not clamped. A target 500 away
                            // with an Action1 distance of 1000 gives a rate of 0.5 and 0.6 time. A
                            // target 1500 away gives 1.8.
                            float distRate = (dist / (float)creatureBasic.actionDector.actionDistance.Action1);
                            sec *= distRate;
                            //
                            targetPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(fCreature);
                            // The end point keeps the target's pivot x but takes y from
                            // GroundThrowBasicY, so the throw ends at that ground height.
                            targetPos.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
                            throwCachedSlot.setPoinyToMove(throwCachedSlot, null, tPos, targetPos, ThrowObject.PointToPointType.MoveUp, 0, 0, sec, false, true);
                        }
                    }
                    break;
            }
        }
    }

    public void SetRemoteEffect(NoteActionInfo actionInfo, Vector3 toPos)
    {
        //
        StartCoroutine(SetRemoteEffectRator(actionInfo, toPos));
    }

    IEnumerator SetRemoteEffectRator(NoteActionInfo actionInfo, Vector3 toPos)
    {
        // Waits one frame before the switch. Its only case, Action1, is empty, so after that frame
        // the coroutine ends with no effect.
        yield return null;

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.Action1:
                break;
        }
    }
    #endregion

    #region 이펙트 연결시

    /// <summary>
    /// Both event hooks only forward to the base class.
    /// </summary>
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        //
        base.BasicSkillEventFunc(strEvent);
        //
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        //
        base.BasicActionEventFunc(pAction, strEvent);
        //
    }
    #endregion

    #region 스킬 타겟 가져오기
    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base search is called but its list is discarded. The result is
        // getOtherTeamNearOrderList with multiAttackToSkill and 0.
        base.SkillTargetSearch();
        //
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0);
    }
    #endregion

}
