/*
 * Drives one ranged creature in battle. Awake sets its stats, detection distances and object
 * pools, and a coroutine started in OnEnable calls BasicUpdate once per frame. The base class
 * calls the Basic*Func overrides as actions move through their ready, done and finish stages. When
 * an action is done, the touch attack and the skill spawn pooled throw objects through
 * setThrowAttack, while Action1 opens a direct hit box through setAttColinder. Each damage path
 * calls setAttackInfo first, so the shared attInfos and throwInfos match the current action before
 * a throw copies them or a hit reads them. The skill fires one projectile per skill target, and
 * when the first one arrives SkillArrowMoveFinishCall swaps them all for impact animations, the
 * first of which carries the damage event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_6202 : AutoActionDetecter
{
    /// <summary>
    /// Holds the projectiles of the current skill burst, in the same order as skillRangeTargetList.
    /// setThrowAttack clears and refills it, and SkillArrowMoveFinishCall reads index 0 as the
    /// source of the impact throw's infos, so it must not be emptied between those two calls.
    /// </summary>
    List<ThrowObject> _temptargetThrow = new List<ThrowObject>();
    void Awake()
    {
        // Fixed stats and detection distances are set before the pools are built, so they are
        // already assigned when both pool calls receive creatureBasic.ability. Both pools are
        // sized by m_iMaxEnemyCnt.
        BasicAwake(new Vector2(140f, 260f), new Vector2(0f, 0f));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;

        creatureBasic.ability.mAbility.nBasicRange = 650;

        //detect
        actionDistance.Action1 = 1000;
        // The skill's detection distance matches Action1's 1000, well beyond the basic range of
        // 650.
        actionDistance.Skill1 = 1000;
        actionDistance.SkillMaxRange = 0;

        PrefabManager.Instance.InitEffectDic(creatureBasic, creatureBasic.ability, m_iMaxEnemyCnt);
        PrefabManager.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, m_iMaxEnemyCnt, true);
    }

    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // yield return null resumes the loop on the next frame, so BasicUpdate runs once per frame
        // until the coroutine is stopped.
        StartCoroutine(UpdateRator());
    }
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

#region "Auto Action Detect"

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
     
    }
#endregion
    void OnTriggerEnter2D(Collider2D col)
    {
        // Collisions are handed to the base class together with the action that is active at the
        // moment of contact.
        ActionTriggerEnter2D(col, activeAction);
    }

    #region "setDetectEnter"

    /// <summary>
    /// Called for a creature hit by this unit's attack. The base handling runs first, then attInfos
    /// is rebuilt for actionInfo and passed to the target's setDamaged, so the damage reflects the
    /// action that made the hit.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo,ThrowObject throwObj =null)
    {
        base.setTargetAttack(colCreature,actionInfo,throwObj);
        setAttackInfo(actionInfo);

        colCreature.setDamaged(attInfos);
       
    }
    void setAttackInfo(NoteActionInfo actionInfo)
    {

        // BasicAttackInfo fills the shared attack info from the action with a factor of 1f, and
        // the cases below then override fields per action. Actions without a case keep only what
        // BasicAttackInfo set.
        BasicAttackInfo(actionInfo, 1f);
        switch (actionInfo.action)
        {
              
             case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150f;
                throwInfos.ThrowSizeY = 120f;
                // The hit box centre is moved forward by a fifth of its width: 150 * 0.2 gives 30.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;
            
             case BattleInfos.EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                // The extra option is added only when trigeredDoneCount is exactly 1, so later
                // triggers of the same Action1 don't add it again.
                if(actionInfo.trigeredDoneCount ==1)
                    attInfos.etcOptionList.Add(BattleDataManager.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                 break;

            case BattleInfos.EnumAction.ToSkill_1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                 // The skill sets only the attack type and arrow angle; it sets no throw size or
                 // throw kind of its own.
                 throwInfos.isArrowAngle = true;
                 break;
        }
    }

    void setAttColinder(NoteActionInfo actionInfo)
    {
        // Action1 uses a direct hit box instead of a projectile. The box is 1000 wide and 1.5
        // times the character collider height, and the second vector is half of the first on both
        // axes; with a ChaColSize.y of 260 the box is 390 high and the second vector is (500,
        // 195).
        BasicAttColinder();
        switch (actionInfo.action)
        {
             case  BattleInfos.EnumAction.Action1:
            setAttFinish(new Vector2(1000f, ChaColSize.y * 1.5f), new Vector2(500f, ChaColSize.y * 1.5f * 0.5f), false, 0.1f);
             break;
        }
    }

    #endregion

 #region "Action,Skill Start&Stop Event Handle"

    /// <summary>
    /// No action needs extra setup at start; every case only breaks and leaves the base behaviour
    /// as it is.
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
    /// The done stage is where attacks land. Touch and skill spawn throws, and Action1 opens its
    /// hit box; other actions get only the base handling.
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
                 setAttColinder(actionInfo);    
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                setThrowAttack(actionInfo);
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
    /// Only the dash actions do anything here, and only on their first ready stage.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // The push lasts as long as the front dash animation, points the way getDashDirect
                // gives for the DashKind, and is not reduced over time.
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    Spine.Animation aniDash = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    AddForceVelocity add = new AddForceVelocity();
                    add.onTime = aniDash.Duration;
                    add.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    add.MaxSpeed = DashMaxSpeed;
                    add.pastTime = 0f;
                    add.isReducing = false;
                    add.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(add);
                }
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                // Same as the front dash but timed by the back dash animation; the direction still
                // comes from DashKind, not from which case matched.
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    Spine.Animation aniDash = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity add = new AddForceVelocity();
                    add.onTime = aniDash.Duration;
                    add.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    add.MaxSpeed = DashMaxSpeed;
                    add.pastTime = 0f;
                    add.isReducing = false;
                    add.isPreventAutoStop = false;
                    creatureBasic.setAddForceVelocity(add);
                }
                break;
            // The touch, Action and skill ready stages need nothing here, so each of their cases
            // only breaks.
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
    #endregion      


    /// <summary>
    /// setAttackInfo runs first because every spawned throw receives attInfos and throwInfos
    /// through setThrowInfos. Without a PrefabManager instance nothing is spawned.
    /// </summary>
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);

        if (PrefabManager.IsInstanceNotNull())
        {
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch: {
                    ThrowObject attToThrow = PrefabManager.Instance.getAbleThrowObj(creatureBasic);
                    Vector3 vec3Pos = creatureBasic.cachedTransform.localPosition;


                    attToThrow.thisTransform.localScale = new Vector3(1f, 1f, 1f);
                    SkeletonAnimation skeletonAni = attToThrow.skeletonAnimation;
                    attToThrow.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    skeletonAni.state.SetAnimation(0, "attack1_1", true);
                    // The spawn point is 170 up and 180 toward the facing side. With direct 1 and
                    // the creature at x 0, the arrow starts at x 180 with velocity (350, 30);
                    // direct -1 gives x -180 and velocity (-350, 30).
                    vec3Pos.y += 170f;
                    vec3Pos.x += 180f * direct;

                    attToThrow.SetThrowTypeBasic(vec3Pos, new Vector3(1f, 1f, 1f), new Vector2(350f * direct, 30f), true, 1f);
                    break; }
                case BattleInfos.EnumAction.ToSkill_1:
                    // The list is rebuilt for this burst, with one projectile added per target in
                    // target order.
                    _temptargetThrow.Clear();
                    if (skillRangeTargetList != null && skillRangeTargetList.Count > 0)
                    {
                        for (int i = 0; i < skillRangeTargetList.Count; i++)
                        {
                            ActionFinishDelegate _actionDelegate = null;

                            CreatureBasic _tempCreature = skillRangeTargetList[i].targetCreature;
                            ThrowObject attToThrow = PrefabManager.Instance.getAbleThrowObj(creatureBasic);
                            _temptargetThrow.Add(attToThrow);

                            // Only the first projectile gets the finish callback, so the impact
                            // step runs once for the whole burst even though every projectile is
                            // moving.
                            if (i == 0)
                                _actionDelegate = SkillArrowMoveFinishCall;

                            attToThrow.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                            attToThrow.skeletonAnimation.state.SetAnimation(0, "skill_1", true);
                            attToThrow.skeletonAnimation.IgnoreTimeScale = true;
                            Vector3 vec3Pos = creatureBasic.cachedTransform.localPosition;
                            vec3Pos.y += 170f;
                            vec3Pos.x += 180f * direct;
                            attToThrow.cachedTransform.localPosition = vec3Pos;
                            Common_Action action = NGUITools.AddMissingComponent<Common_Action>(attToThrow.cachedGameObject);
                            // Each projectile starts at the same point as the touch arrow and
                            // moves linearly toward its target's pivot through Common_Action,
                            // which is added to the pooled object if it lacks one.
                            action.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.linear, attToThrow, BattleDataManager.Instance.getCreaturePivotPos(_tempCreature), 0f, 0.25f, _actionDelegate, true, true);
                        }
                    }
                  
                    break;
            }
        }
    }
    /// <summary>
    /// Runs when the first skill projectile arrives. All projectiles are ended, then each target in
    /// skillRangeTargetList, read again at this moment, gets a non-looping skill_2 animation at its
    /// position. The first target's animation is a new throw object that copies the first
    /// projectile's action, buff, attack and throw infos, so its events reach SendThrowEventInfo.
    /// The remaining targets get plain effect objects.
    /// </summary>
    void SkillArrowMoveFinishCall(GameObject targetObj)
    {
        // The first projectile is taken before the loop ends them all, and it supplies the infos
        // for the impact throw below.
        ThrowObject _fTarget = _temptargetThrow[0];
        for (int i = 0; i < _temptargetThrow.Count; i++)
        {
            _temptargetThrow[i].finishThrow(true);
        }
        List<DistanceCreature> skillTargetArray = skillRangeTargetList;
        if (skillTargetArray.Count > 0)
        {
            ThrowObject effectToThrow =null;
            for (int i = 0; i < skillTargetArray.Count; i++)
            {
                SkeletonAnimation skeletonAni =null;
                CreatureBasic _tempCreature = skillTargetArray[i].targetCreature;

                if (i == 0)
                {

                    effectToThrow = PrefabManager.Instance.getAbleThrowObj(creatureBasic);
                    skeletonAni = effectToThrow.skeletonAnimation;
                    effectToThrow.setThrowInfos(creatureBasic, _fTarget.throwAction, _fTarget.buffDebuffInfos, _fTarget.attInfos, _fTarget.throwInfos);
                
                }
                else
                {
                    EffectObject attToThrow = PrefabManager.Instance.getAbleEffectObj(creatureBasic);
                    skeletonAni = attToThrow.effectSkeleton;
                    // effectToThrow is always set by this point, because the i == 0 branch ran on
                    // the first pass. Its sorting order is passed to every extra effect.
                    attToThrow.setThrowForEffect(creatureBasic, BattleInfos.EnumAction.ToSkill_1, null, effectToThrow.skeleton.cachedRenderer.sortingOrder, false);
                   
                }
                skeletonAni.state.SetAnimation(0, "skill_2", false);
                skeletonAni.IgnoreTimeScale = true;

                // When facing right the impact is mirrored on x with scale -1; when facing left it
                // keeps the normal scale.
                if (creatureBasic.facingRight)
                {
                    skeletonAni.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
                }
                else
                {
                    skeletonAni.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
                }

                skeletonAni.cachedTransform.localPosition = _tempCreature.creatureTransform.localPosition;
               
            }
        }
    }
    /// <summary>
    /// Only ToSkill_1 throws react here. Their actDone event applies the skill hit to the range
    /// targets through SetSkillRangeTargetAttack, using the action stored on the throw.
    /// </summary>
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);
     
        switch (targetThrow.throwAction.action)
        { 
            case BattleInfos.EnumAction.ToSkill_1:
                switch (strEvent)
                {
                    case "actDone":
                        SetSkillRangeTargetAttack(targetThrow.throwAction);
                        break;
                }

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
    /// The base search runs but its result is discarded. The returned list comes from
    /// getOtherTeamFarOrderList, with multiAttackToSkill as its argument.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();


        return getOtherTeamFarOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);

    }
  
  
}
