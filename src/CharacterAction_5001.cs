/*
 * Sets up and drives one melee character by overriding the action hooks of AutoActionDetecter.
 * Awake gives it a short reach based on BattleDataManager's MinMilleDistance, and a per-frame
 * coroutine calls BasicUpdate. Action1 spawns its projectile at the start step with the trigger
 * off, and the projectile's "actDone" event later switches the trigger back on through
 * SendThrowEventInfo. The basic touch sets a hit area through setAttColinder at its done step.
 * ToSkill_1 adds a buff or debuff to the caster at start and makes its range attack at done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_5001 : AutoActionDetecter
{
    /// <summary>
    /// Static, so a single table is shared by every instance of this class; each of its keys maps
    /// to 1.
    /// </summary>
    static Dictionary<string, int> bge = new Dictionary<string, int>
    {
        {"bge1",1 },
        {"bge2",1 },
        {"bge3",1 },
    };
    /// <summary>
    /// Gives it a basic range of 100, Action1 and Skill1 distances of 200, and a maximum skill
    /// range of 500.
    /// </summary>
    void Awake()
    {
        BasicAwake(new Vector2(200, 260), new Vector2(0, 0));

        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        
        creatureBasic.ability.mAbility.nBasicRange = 100;
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;
        actionDistance.SkillMaxRange = 500;

        // Prepares projectile objects for this creature; setThrowAttack later takes one through
        // getAbleThrowObj.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability,1,true);
    }


    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();

        // A new coroutine is started on every enable, and it calls BasicUpdate once per frame.
        StartCoroutine(UpdateRator());
    }

    private IEnumerator UpdateRator()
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
    /// Forwards each trigger contact together with the action that is active at that moment.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, this.activeAction);
    }

    /// <summary>
    /// setAttackInfo must run before setDamaged, which reads attInfos.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo,ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);

        colCreature.setDamaged(attInfos);

    }

    /// <summary>
    /// Unlike the basic touch, Action1 launches its projectile here at the start step. ToSkill_1
    /// targets the caster itself with AddBuffDebuffTarget and the value 1.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                
                break;
            case BattleInfos.EnumAction.Action1:
                setThrowAttack(actionInfo);

                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:

                AddBuffDebuffTarget(creatureBasic, actionInfo.action, 1);
                break;
        }
    }

    /// <summary>
    /// The basic touch sets its hit area here through setAttColinder, and ToSkill_1 makes its range
    /// attack through SetSkillRangeTargetAttack.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                setAttColinder(actionInfo);

                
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

    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            // The dash force is applied once, at toReady1, for the length of the dash animation,
            // and is scaled by getDashDirect of the current DashKind.
            case BattleInfos.EnumAction.ToDash_Front:
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    Spine.Animation animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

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
    /// Sets a hit area after BasicAttColinder, passing a size and then a centre. Touch and skill
    /// use a width of 350 with the centre 350 * 0.3 = 105 ahead; Action1 uses a width of 550 with
    /// the centre at 550 / 2 = 275. The height is always ChaColSize.y, centred at half of it.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:

                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350 * 0.3f, ChaColSize.y * 0.5f), false, 0.1f);

                break;
            case BattleInfos.EnumAction.Action1:
                setAttFinish(new Vector2(550, ChaColSize.y), new Vector2(550/2, ChaColSize.y * 0.5f), false, 0.1f);

                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350 * 0.3f, ChaColSize.y * 0.5f), false, 0.1f);

                break;
        }
    }

    /// <summary>
    /// Base values come first and the cases override them. The touch pushes 50 on x, and Action1
    /// pushes 30 on x and uses a 700 x 500 area centred at (-400, 100).
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50;

                break;
            case BattleInfos.EnumAction.Action1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 30;

                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 700;
                throwInfos.ThrowSizeY = 500;

                throwInfos.ThrowCenterX = -400;
                throwInfos.ThrowCenterY = 100;
                throwInfos.isDontGroundTrigerAble = true;
                throwInfos.isPreventDetectRemove = true;
                break;
            case BattleInfos.EnumAction.Action2:

                break;
            case BattleInfos.EnumAction.Action3:

                break;
            case BattleInfos.EnumAction.Action4:

                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // This compares attInfos.trigeredDoneCount, so the down attack is set only when
                // that count is 1.
                if (attInfos.trigeredDoneCount == 1)
                {
                    attInfos.isDownAttack = true;
                }
                break;
        }
    }


    /// <summary>
    /// Action1 needs a target from FindFrontBackOtherTeam(false) and an existing PrefabManager;
    /// otherwise nothing is spawned.
    /// </summary>
    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo(actionInfo);

        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.Action1:
                    CreatureBasic target = FindFrontBackOtherTeam(false);

                    if (target != null)
                    {

                        ThrowObject throwFire = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                        Vector3 pos = creatureBasic.cachedTransform.localPosition;

                        float posY = Mathf.Abs(pos.y);

                        throwFire.thisTransform.localScale = new Vector3(1 , 1, 1);

                        SkeletonAnimation skeleton = throwFire.skeletonAnimation;

                        throwFire.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

                        skeleton.state.SetAnimation(0, "action1", false);

                        

                        // The projectile starts at the caster's position with its x scale set to
                        // -1 * direct, so direct 1 gives -1. Its sort order is one below the
                        // caster's aniSortOrder, and the "action1" animation does not loop.
                        throwFire.SetThrowTypeBasic(pos
                            , new Vector3(-1 * direct, 1 , 1), new Vector2(0, 0)
                            , false, 0f, creatureBasic.aniSortOrder - 1);

                        // The trigger stays off until the projectile raises "actDone", which
                        // SendThrowEventInfo handles.
                        throwFire.setTriggerOff();
                    }
                    break;
                case BattleInfos.EnumAction.ToSkill_1:

                    break;
            }
        }
    }

    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);

        // Only Action1 projectiles react, and only to "actDone". The trigger is switched off and
        // then back on, in that order, with false as the argument.
        switch (targetThrow.throwAction.action)
        {
            case BattleInfos.EnumAction.Action1:
                switch (strEvent)
                {
                    case "actDone":
                        targetThrow.setTriggerOff();
                        targetThrow.setTriggerOn(false);
                        break;
                    default:
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Called at every start step, but every case is currently empty, so it changes nothing.
    /// </summary>
    private void setAttEffect(NoteActionInfo actionInfo)
    {

        switch (actionInfo.action)
        {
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
    /// Has no effect for any triggerCount, since its one case is empty.
    /// </summary>
    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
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
