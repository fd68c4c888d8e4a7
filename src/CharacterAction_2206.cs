/*
 * Sets up a second ranged character on AutoActionDetecter, with its own stats and projectile logic
 * but the same hook layout. Awake writes speed, range and action distances and registers throw
 * objects, and OnEnable starts a per-frame BasicUpdate loop. When an action fires, the touch
 * attack and Action1 go to setThrowAttack, which refreshes attInfos and throwInfos and launches a
 * pooled ThrowObject. Action1 binds that one throw to a list of opposing creatures.
 * SendThrowEventInfo later swaps a throw's animation when the throw reports an event, and
 * ToSkill_1 hits through SetSkillRangeTargetAttack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_2206 : AutoActionDetecter
{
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
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;

        creatureBasic.ability.mAbility.nBasicRange = 500;

        // Action1 reaches 600 and Skill1 is set to 0. SkillMaxRange is not written here, so it
        // keeps whatever value it already has.
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 0;
        //
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, false);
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
        // Base enable logic runs before the loop starts. Unity stops a GameObject's coroutines on
        // deactivation, so each reactivation starts one new loop.
        BasicOnEnable();
        StartCoroutine(UpdateRator());
    }


    /// <summary>
    /// Calls BasicUpdate once per frame until Unity stops the coroutine.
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
        // Passes every 2D trigger contact, with the running action, to the base
        // ActionTriggerEnter2D.
        ActionTriggerEnter2D(col, activeAction);
    }

    //타겟 세팅
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // setDamaged reads attInfos, so setAttackInfo must run between the base call and the
        // damage. Otherwise values from the previous action would be sent.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        //
        setAttackInfo(actionInfo);
        //
        colCreature.setDamaged(attInfos);
    }
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Each case overrides only the fields it names on top of BasicAttackInfo. Action2 to
        // Action4 keep the base values.
        BasicAttackInfo(actionInfo);
        //
        switch (actionInfo.action)
        {
            // The touch attack is a single-hit throw with a 100 by 120 box whose center is shifted
            // 50 on x, and it sets isArrowAngle.
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;

                throwInfos.ThrowSizeX = 100;
                throwInfos.ThrowSizeY = 120;
                throwInfos.ThrowCenterX = 50;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isArrowAngle = true;
                break;

            case BattleInfos.EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                //어픽스
                attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                // Action1 uses HIT_APEAR with the same 100 by 120 box, but its center is shifted
                // only 20 on x.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;

                throwInfos.ThrowSizeX = 100;
                throwInfos.ThrowSizeY = 120;
                throwInfos.ThrowCenterX = 20;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0;
                throwInfos.isArrowAngle = true;
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                // The skill is a ranged hit with no force, and throwInfos is left as
                // BasicAttackInfo set it, because this action does not throw.
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                break;
        }
    }

    //공격 컬라이더 셋팅
    void setAttColinder(NoteActionInfo actionInfo)
    {
        // Every case is empty, so only BasicAttColinder's setup applies.
        BasicAttColinder();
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

    #region 액션 시작시
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        //
        base.BasicActionStartFunc(actionInfo);

        // All cases are empty, so starting an action runs only the base logic.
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

        // The switch tests the ref parameter, but both thrown attacks are built from the
        // activeAction field. The throw therefore uses whatever activeAction holds at this moment.
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setThrowAttack(activeAction);
                break;

            case BattleInfos.EnumAction.Action1:
                setThrowAttack(activeAction);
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
        base.BasicActionReadyFunc(action, pStatus);

        // Only the dashes add work, and only at toReady1. The other actions list each ready stage
        // with empty bodies.
        switch (action.action)
        {
            #region 이동관련 특수행동
            case BattleInfos.EnumAction.ToDash_Front:
                {
                    if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                    {
                        Spine.Animation pAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                        // Each field is set because C# requires a local struct to be fully
                        // assigned before it is passed by value. The force lasts as long as the
                        // front-dash clip's Duration.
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

            case BattleInfos.EnumAction.ToDash_Back:
                {
                    if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                    {
                        Spine.Animation pAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

                        AddForceVelocity tAddForceVelocity;
                        tAddForceVelocity.onTime = pAnimation.Duration;
                        // The force value again comes only from DashForce times
                        // getDashDirect(DashKind). Only the duration differs, taken from the
                        // back-dash clip.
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
        // setAttackInfo fills attInfos and throwInfos before setThrowInfos receives them. Without
        // a PrefabManager instance, no throw is launched.
        setAttackInfo(actionInfo);
        //
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            // tPos is a Vector3 copy of the creature's local position, so the offsets below move
            // only the spawn point.
            Vector3 tPos = creatureBasic.creatureTransform.localPosition;
            float tAbsY = Mathf.Abs(tPos.y);
            switch (actionInfo.action)
            {
                // The skill launches nothing here, because it is handled through
                // SetSkillRangeTargetAttack.
                case BattleInfos.EnumAction.ToSkill_1:
                    break;

                case BattleInfos.EnumAction.toTouch:
                    {
                        ThrowObject throwCachedSlot = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                        SkeletonAnimation skeletonAnimation = throwCachedSlot.skeletonAnimation;
                        throwCachedSlot.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        // The throw's Spine animation component is switched off, so this throw
                        // plays no skeleton animation.
                        skeletonAnimation.enabled = false;
                        tPos.y += 150f;
                        tPos.x += (150f * direct);
                        // direct flips x. With the creature at (0, 0) and direct 1, the throw
                        // starts at (150, 150) with Vector2(500, 0). With direct -1, it starts at
                        // (-150, 150) with (-500, 0).
                        throwCachedSlot.SetThrowTypeBasic(tPos, new Vector3(1f, 1f, 1f), new Vector2(500f * direct, 0f), true, 0.0f);
                    }
                    break;

                case BattleInfos.EnumAction.Action1:
                    {
                        // The list comes from getOtherTeamFarOrderList with multiAttackToAction1,
                        // 0 and false. When it is empty, no object is taken from the pool.
                        List<DistanceCreature> detectList = getOtherTeamFarOrderList(creatureBasic.ability.mAbility.multiAttackToAction1, 0, false);
                        if (detectList.Count > 0)
                        {
                            ThrowObject throwCachedSlot = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                            SkeletonAnimation skeletonAnimation = throwCachedSlot.skeletonAnimation;
                            skeletonAnimation.enabled = false;
                            //
                            throwCachedSlot.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                            // Every listed creature is added to forceOnlyTarget of the single
                            // throw. Three detected creatures give three entries but still one
                            // projectile.
                            for (int j = 0; j < detectList.Count; j++)
                            {
                                throwCachedSlot.forceOnlyTarget.Add(detectList[j].targetCreature);
                            }
                            tPos.y += 150f;
                            tPos.x += (150f * direct);
                            throwCachedSlot.SetThrowTypeBasic(tPos, new Vector3(1f, 1f, 1f), new Vector2(500f * direct, 0f), true, 0.0f);
                        }
                    }
                    break;
            }
        }
    }

    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        // The base handler runs before the event is matched here.
        base.SendThrowEventInfo(strEvent, targetThrow);
        switch (strEvent)
        {
            // When a throw reports "action1_1_finish", that same throw switches to "action1_2" on
            // track 0, and the true argument makes the new clip loop. Other event names get no
            // extra handling.
            case "action1_1_finish":
                {
                    targetThrow.skeletonAnimation.state.SetAnimation(0, "action1_2", true);
                }
                break;
        }
    }
    #endregion

    #region 이펙트 연결시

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
        // The base list is discarded. The result is getOtherTeamFarOrderList with
        // multiAttackToSkill, 300 and true.
        base.SkillTargetSearch();
        //
        return getOtherTeamFarOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 300, true);
    }
    #endregion
}
