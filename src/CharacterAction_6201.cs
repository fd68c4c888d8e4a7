/*
 * Drives one ranged character on top of AutoActionDetecter. It attacks through throw objects taken
 * from PrefabManager rather than through a melee hit box. Awake sets its tuning and registers the
 * creature with PrefabManager's throw dictionary, and OnEnable starts the per-frame BasicUpdate
 * loop. When a touch attack or Action1 is done, setThrowAttack fills attInfos and throwInfos,
 * takes a throw object, gives it those infos and places it. The touch throw is a moving
 * projectile, while the Action1 throw is a stationary area at an enemy's ground position whose
 * trigger stays off until its "actDone" event. The skill uses the base range attack, and every hit
 * is finished in setTargetAttack.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_6201 : AutoActionDetecter
{
    #region Initialize

    int randDetectCount;

    public CharacterAction_6201()
    {
    }

    void Awake()
    {
        BasicAwake(new Vector2(140, 260), new Vector2(0f, 0f));

        // Range type with a fixed distance argument of 100, unlike the melee character's shared
        // MinMilleDistance.
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        //moving speed
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;

        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        // nBasicRange is 650, and Action1, the skill and SkillMaxRange all use 1000.
        creatureBasic.ability.mAbility.nBasicRange = 650;

        actionDistance.Action1 = 1000;

        actionDistance.Skill1 = 1000;
        actionDistance.SkillMaxRange = 1000;

        // Registers this creature with PrefabManager's throw dictionary, with arguments 2 and
        // true. setThrowAttack later asks getAbleThrowObj for a throw object for the same
        // creature.
        SingleInstance<PrefabManager>.Instance.InitThrowDic((Common_Cached)creatureBasic, creatureBasic.ability, 2, true);
    }

    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();

        // StartCoroutine runs the loop body at once up to its first yield, so BasicUpdate first
        // runs inside OnEnable, after BasicOnEnable.
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Never ends on its own. It yields one frame between BasicUpdate calls until Unity stops the
    /// coroutine with its GameObject.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    #endregion

    #region Detect Update

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    #endregion

    #region Attack Fuction

    void OnTriggerEnter2D(Collider2D col)
    {
        // Passes the collider that entered this object's 2D trigger to the base handler, together
        // with the currently active action.
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// Order matters here. setAttackInfo rebuilds attInfos for the action, then setThrowAttackInfo
    /// may set isDownAttack for a throw's hit, and only then does setDamaged read attInfos.
    /// setAttackInfo gets no throwObj here, so the throw affects the hit only through
    /// setThrowAttackInfo.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo,
        ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        setThrowAttackInfo(actionInfo, throwObj);
        colCreature.setDamaged(attInfos, true);
    }

    void setAttackInfo(NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // setThrowAttack also calls this before a throw is spawned, so these attInfos and
        // throwInfos values are handed to the throw object. attInfos is built again each time
        // setTargetAttack runs.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150f;
                throwInfos.ThrowSizeY = 120f;
                // The touch projectile is 150 by 120, with its centre x at 20% of the width: 150 ×
                // 0.2 = 30.
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;

                break;

            case BattleInfos.EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.isDontGroundTrigerAble = true;
                throwInfos.isPreventDetectRemove = true;

                // The Action1 area is 700 wide and 500 tall, with a centre y of 250, which is half
                // of its height.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 700f;
                throwInfos.ThrowSizeY = 500f;
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 250f;
                throwInfos.ThrowExRadious = 0f;
            
                break;

            case BattleInfos.EnumAction.ToSkill_1:

                // The skill shakes the creature on every hit, but the launch and knockdown apply
                // only on the hit whose trigeredDoneCount equals attackDoneCount.skill1. With
                // skill1 = 3, hits 1 and 2 keep the BasicAttackInfo values and hit 3 launches by
                // (300, 300).
                creatureBasic.setShake(1f, 35f, 1f, true);

                if(actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 300f;
                    attInfos.addForceToY = 300f;
                    attInfos.isDownAttack = true;
                }

                break;
        }
    }

    void setThrowAttackInfo(NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // Hits that carry no throw object pass through unchanged. A throw's hit gets isDownAttack
        // only when its throwDoneCount is 1, and any other count leaves attInfos as setAttackInfo
        // left it.
        if (throwObj != null)
        {
            switch(throwObj.throwDoneCount)
            {
                case 1:
                    attInfos.isDownAttack = true;
                    break;

                default:
                    break;
            }
        }
    }

    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.ToSkill_1:

                setAttFinish(new Vector2(0, 0), new Vector2(0, 0));

                break;
        }

    }

    #endregion

    #region Action Part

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

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        // actionInfo is passed by ref and the base runs first, so the switch sees any change the
        // base makes.
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:

                // Touch and Action1 spawn throws through setThrowAttack, while the skill uses
                // SetSkillRangeTargetAttack. Any other action does nothing here beyond the base
                // call.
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

        switch(action.action)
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

    public override void BasicActionReadyFunc(NoteActionInfo action,
        BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:

                // A dash push is set once, at toReady1. It lasts for the dash animation's
                // Duration, and its force is DashForce times getDashDirect(DashKind).
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    // The struct is declared without new, so every field must be assigned before
                    // setAddForceVelocity receives it. This holds for the back-dash copy too.
                    AddForceVelocity addAV;
                    addAV.onTime = anim.Duration;
                    addAV.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addAV.MaxSpeed = DashMaxSpeed;
                    addAV.pastTime = 0f;
                    addAV.isReducing = false;
                    addAV.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(addAV);
                }

                break;

            case BattleInfos.EnumAction.ToDash_Back:

                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity addAV;
                    addAV.onTime = anim.Duration;
                    addAV.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    addAV.MaxSpeed = DashMaxSpeed;
                    addAV.pastTime = 0f;
                    addAV.isReducing = false;
                    addAV.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(addAV);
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

    #region Attack Part

    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // attInfos and throwInfos must be filled before setThrowInfos hands them to the throw
        // object. No throw is spawned while the PrefabManager singleton does not exist, and
        // ToSkill_1 spawns nothing here.
        setAttackInfo(actionInfo);

        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            switch(actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:

                    ThrowObject throwObj =
                        SingleInstance<PrefabManager>.Instance.getAbleThrowObj((Common_Cached)creatureBasic);
                    Vector3 throwInstPos = creatureBasic.cachedTransform.localPosition;
                    throwObj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
                    SkeletonAnimation skel = throwObj.skeletonAnimation;
                

                    // setThrowInfos runs before SetThrowTypeBasic, so the throw holds this
                    // action's infos when it is placed and launched.
                    throwObj.setThrowInfos(creatureBasic, actionInfo,
                        buffDebuffInfos, attInfos, throwInfos);

                    skel.state.SetAnimation(0, "attack1_1", true);
                    // The spawn point is the creature's local position moved 170 up and 180 along
                    // x times direct. With direct = -1, the throw appears 180 to the left and
                    // moves at -350 on x, with attack1_1 looping.
                    throwInstPos.y += 170f;
                    throwInstPos.x += 180 * direct;

                    throwObj.SetThrowTypeBasic(throwInstPos, new Vector3(1f, 1f, 1f),
                                        new Vector2(350f * direct, 0f),
                                        true);
                
                    break;

                case BattleInfos.EnumAction.Action1:

                    // No throw object is taken when FindFrontBackOtherTeam(true) returns null, so
                    // Action1 then does nothing.
                    CreatureBasic other =  
                        FindFrontBackOtherTeam(true);

                    if(other != null)
                    {
                        ThrowObject throwObj2 =
                            SingleInstance<PrefabManager>.Instance.getAbleThrowObj((Common_Cached)creatureBasic);
                        Vector3 throwInstPos2 = creatureBasic.cachedTransform.localPosition;
                        throwObj2.thisTransform.localScale = new Vector3(1f, 1f, 1f);
                        SkeletonAnimation skel2 = throwObj2.skeletonAnimation;

                        throwObj2.setThrowInfos(creatureBasic, actionInfo,
                            buffDebuffInfos, attInfos, throwInfos);

                        skel2.state.SetAnimation(0, "action1_1", false);

                        // The area starts at the target's pivot position, and its y is then pinned
                        // to GroundThrowBasicY. Its x scale of 1.3 × direct mirrors it with the
                        // facing, and the zero velocity keeps it where it was placed.
                        throwInstPos2 = SingleInstance<BattleDataManager>.Instance.
                            getCreaturePivotPos(other);
                        throwInstPos2.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;


                        throwObj2.SetThrowTypeBasic(throwInstPos2, new Vector3(1.3f * direct, 1.3f, 1f),
                            new Vector2(0f, 0f), false);

                        // The trigger starts off while action1_1 plays once, and
                        // SendThrowEventInfo switches it on when this throw reports "actDone".
                        throwObj2.setTriggerOff();
                    }
                    break;

                case BattleInfos.EnumAction.ToSkill_1:
                    break;
            }
        }
    }

    #endregion

    #region Throw Part

    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);

        // Events are routed by the action stored on the throw itself. Only Action1's "actDone" is
        // handled: the trigger is switched off and then on again, which arms the area that
        // setThrowAttack placed with its trigger off.
        switch(targetThrow.throwAction.action)
        {
            case BattleInfos.EnumAction.Action1:

                switch(strEvent)
                {
                    case "actDone":
                        targetThrow.setTriggerOff();
                        targetThrow.setTriggerOn(false);
                        break;
                }
                break;
        }
    }

    #endregion

    #region Skill Part

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    #endregion

    #region Action Event

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    #endregion

    #region Detect Search function

    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();

        // The list returned comes from getOtherTeamNearOrderList with multiAttackToSkill, not from
        // the base call.
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
    }

    #endregion
}
