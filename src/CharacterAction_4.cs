/*
 * Configures and drives one melee-typed battle character on top of AutoActionDetecter by
 * overriding its per-phase action hooks. Awake writes fixed ability and action-distance values and
 * prepares effect and throw entries in the PrefabManager. OnEnable starts a coroutine that calls
 * BasicUpdate every frame. At the start phase, actions push the character and Action1 also applies
 * buffs. At the done phase, toTouch opens a hit box, Action1 launches a physics throw and
 * ToSkill_1 uses the base range attack. setTargetAttack rebuilds attInfos through setAttackInfo
 * before damaging a struck creature and placing a randomly scaled hit effect on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BattleInfos;
public class CharacterAction_4 :  AutoActionDetecter
{
    #region Initialize
    #region Unity_Callbacks
    void Awake()
    {
        BasicAwake(new Vector2(200f, 260f), new Vector2(0f, 0f));
        // Marks the character as the MILLE attack type. The distance argument is read from the
        // BattleDataManager singleton at Awake time.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
               
        // These ability fields are written after BasicAwake and BasicAttType, so the literal
        // values here are the ones Awake leaves in place.
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;

        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
        creatureBasic.ability.mAbility.nBasicRange = 200;

        // Per-action distances in the same units as nBasicRange. Action1 at 200 equals the basic
        // range, and the skill uses 300 with an upper limit of 400.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 300;
        actionDistance.SkillMaxRange = 400;

        // Registers this creature's effect and throw entries. setTargetAttack later obtains
        // objects with getAbleEffectObj, and setThrowAttack with getAbleThrowObj.
        SingleInstance<PrefabManager>.Instance.InitEffectDic(creatureBasic, creatureBasic.ability);
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, _isPassThrowCash: true);
    }
    // Use this for initialization
    void Start()
    {
        //Character Basic
        BasicStart();
    }
    private void OnEnable()
    {
        BasicOnEnable();      
        // Starts the per-frame loop each time the component is enabled.
        StartCoroutine(UpdateRator());
    }
    /// <summary>
    /// Loops forever, calling BasicUpdate and then yielding null, so BasicUpdate runs once per
    /// frame while the coroutine is alive.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while(true)
        {
            BasicUpdate();
            yield return null;
        }
    }
    #endregion Unity_Callbacks

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
        
    }

    #endregion Initialize

    #region Panel1 Collider
    void OnTriggerEnter2D(Collider2D col)
    {
        // Passes each 2D trigger entry, together with the currently active action, to the shared
        // handler.
        ActionTriggerEnter2D(col, activeAction);
    }
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        // setAttackInfo must run before setDamaged because it refills the attInfos object that
        // setDamaged receives. For ToSkill_1 that includes the per-hit shake and the final-hit
        // knockdown settings.
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);

        // Damage has already been applied above, so only the visual hit effect depends on the
        // PrefabManager singleton existing.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            EffectObject effectObj = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
            SkeletonAnimation effAni = effectObj.effectSkeleton;
            effectObj.setThrowForEffect(creatureBasic, actionInfo.action);
            // Plays damage_1 once on track 0 at time scale 1, with IgnoreTimeScale set on the
            // effect.
            effAni.state.SetAnimation(0, "damage_1", false);
            effAni.state.TimeScale = 1f;
            effAni.IgnoreTimeScale = true;

            // While the skill is ready, the effect is drawn one sorting order above the attacker's
            // own renderer. Otherwise its sorting order is left unchanged.
            if (creatureBasic.isSkillReady)
            {
                effAni.cachedRenderer.sortingOrder = creatureBasic.skeletonAnimation.cachedRenderer.sortingOrder + 1;
            }
            
            effectObj.cachedTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(colCreature);
            // The float overload of Random.Range includes both bounds, so the horizontal scale
            // falls between 2.3 and 3.5.
            float scale = Random.Range(2.3f, 3.5f);
            // The rotation cycles through 0, 60, 120 and 180 degrees by hit count. For example,
            // trigeredDoneCount 5 gives 5 % 4 = 1, which is 60 degrees.
            int rotatCount = attInfos.noteAction.trigeredDoneCount % 4;
            int rotat = rotatCount * 60;

            // A Y scale of -1 flips the effect vertically. X takes the random scale and is not
            // mirrored by the attacker's facing.
            effectObj.cachedTransform.localScale = new Vector3(scale, (-1f), 1f);
            effectObj.cachedTransform.localRotation = Quaternion.Euler(0, 0, rotat);
        }
    }

    #endregion

    #region Ani_Start_Parts
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            // toTouch adds a force of 50 toward the side the character faces.
            case EnumAction.toTouch:
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50f, 0f), _isAdded: true);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f), _isAdded: true);

                break;

            // Action1 first buffs the caster with entry 1 and then every ally returned by
            // getTeamList with entry 2. After that it pushes the caster 200 opposite to its
            // facing.
            case EnumAction.Action1:

                AddBuffDebuffTarget(creatureBasic, actionInfo.action, 1);

                // The ally count limit comes from GetEtcTargetCount for Action1 with argument 2.
                // If the list is empty, only the caster is buffed.
                List<DistanceCreature> dcList =  getTeamList(true, GetEtcTargetCount(EnumAction.Action1,2), true, true);
                if (dcList.Count > 0)
                {
                    for (int i = 0; i < dcList.Count; i++)
                    {
                        AddBuffDebuffTarget(dcList[i].targetCreature, actionInfo.action, 2);
                    }
                }

                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(-200f, 0f), _isAdded: true);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(200f, 0f), _isAdded: true);

                break;

            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                break;
        }
    }
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            // toTouch opens its hit box at the done phase, not at start, so damage lines up with
            // this later point in the action.
            case EnumAction.toTouch:
                setAttColinder(actionInfo);
                break;

            // Action1 opens no hit box of its own. Its damage is carried by the throw object that
            // setThrowAttack launches.
            case EnumAction.Action1:
                
                setThrowAttack(actionInfo);

                break;

            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                // ToSkill_1 damage is delegated to the base class range-attack helper.
                SetSkillRangeTargetAttack(actionInfo);
                break;
        }
    }
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        base.BasicActionFinishFunc(action);

        switch (action.action)
        {
            case EnumAction.toTouch:
                break;
            case EnumAction.Action1:
                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                break;
        }
    }
    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case EnumAction.ToDash_Front:

                // On the first ready stage only, a front dash applies a timed force whose duration
                // is the dash_front animation's Duration.
                if (pStatus == EnumActionStatus.toReady1)
                {
                    Spine.Animation ani = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                    // AFV is a local struct assigned field by field. C# requires every field to be
                    // set before the struct is passed on, so adding a field to AddForceVelocity
                    // means setting it here too.
                    AddForceVelocity AFV;
                    AFV.onTime = ani.Duration;
                    // The dash force is multiplied by getDashDirect for the creature's DashKind,
                    // and the speed is capped at DashMaxSpeed.
                    AFV.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    AFV.MaxSpeed = DashMaxSpeed;
                    AFV.pastTime = 0;
                    AFV.isReducing = false;
                    AFV.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(AFV);
                }

                break;


            case EnumAction.toTouch:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1:
                        break;

                    case EnumActionStatus.toReady2:
                        break;

                    case EnumActionStatus.toReady3:
                        break;

                    case EnumActionStatus.toReady4:
                        break;

                    case EnumActionStatus.toReady5:
                        break;
                }

                break;

            case EnumAction.Action1:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1:
                        break;

                    case EnumActionStatus.toReady2:
                        break;

                    case EnumActionStatus.toReady3:
                        break;

                    case EnumActionStatus.toReady4:
                        break;

                    case EnumActionStatus.toReady5:
                        break;
                }

                break;

            case EnumAction.Action2:
                break;

            case EnumAction.Action3:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1:
                        break;

                    case EnumActionStatus.toReady2:
                        break;

                    case EnumActionStatus.toReady3:
                        break;

                    case EnumActionStatus.toReady4:
                        break;

                    case EnumActionStatus.toReady5:
                        break;
                }

                break;

            case EnumAction.Action4:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1:
                        break;

                    case EnumActionStatus.toReady2:
                        break;

                    case EnumActionStatus.toReady3:
                        break;

                    case EnumActionStatus.toReady4:
                        break;

                    case EnumActionStatus.toReady5:
                        break;
                }

                break;

            case EnumAction.ToSkill_1:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1:
                        break;

                    case EnumActionStatus.toReady2:
                        break;

                    case EnumActionStatus.toReady3:
                        break;

                    case EnumActionStatus.toReady4:
                        break;

                    case EnumActionStatus.toReady5:
                        break;
                }
                break;
        }
    }
    #endregion

    #region Attack_Action_Parts
    void setAttColinder(NoteActionInfo actionInfo)
    {
        // BasicAttColinder runs before setAttFinish sets the box size, offset, a false flag and
        // 0.1 for the current action.
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // The toTouch box is 400 wide and as tall as ChaColSize.y, offset 105 horizontally
                // and half that height vertically. For example, a collider height of 260 gives
                // size (400, 260) and offset (105, 130).
                setAttFinish(new Vector2(400f, ChaColSize.y), new Vector2(105.00001f, ChaColSize.y * 0.5f), false, 0.1f);
                break;

            case EnumAction.Action1:
                setAttFinish(new Vector2(400f, ChaColSize.y * 1.5f), new Vector2(120.00001f, ChaColSize.y * 1.5f * 0.5f), false, 0.1f);
                break;

            case EnumAction.Action2:
                break;

            case EnumAction.Action3:
                break;

            case EnumAction.Action4:
                break;

            case EnumAction.ToSkill_1:
                setAttFinish(new Vector2(0f, 0f), new Vector2(0f, 0f), false, 0.1f);
                break;
        }
    }

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Fills attInfos, and throwInfos for Action1, after BasicAttackInfo. Both setTargetAttack
        // and setThrowAttack call it, so every hit and every launch rebuilds these shared fields
        // for the action at hand.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            //AI_Attack
            case EnumAction.toTouch:
                // toTouch hits use the BASIC force kind with an X push of 50.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50f;
                break;

            case EnumAction.Action1:
                // Action1 becomes a RANGE attack with no push. It also configures the physics
                // throw: a 200 by 460 box centred at (-50, 160), no extra radius, and a 0.3-second
                // fade at the end.
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                throwInfos.throwKind = ThrowObject.THROW_KIND.NONE;
                throwInfos.ThrowSizeX = 200;
                throwInfos.ThrowSizeY = 460;

                throwInfos.ThrowCenterX = -50;
                throwInfos.ThrowCenterY = 160;

                throwInfos.ThrowExRadious = 0f;

                throwInfos.isDontGroundTrigerAble = true;
                throwInfos.finishAlphaDuration = 0.3f;
                throwInfos.isPhysicObj = true;
                // ThrowPhysicTrigger2D_Throw skips removing any throw that has
                // isPreventDetectRemove set, so this flag decides whether an enemy's copy of that
                // handler can destroy this throw.
                throwInfos.isPreventDetectRemove = true;
                throwInfos.isPhysicFixAngle = true;

                break;

            case EnumAction.Action2:
                break;

            case EnumAction.Action3:
                break;

            case EnumAction.Action4:
                break;

            case EnumAction.ToSkill_1:
                // Skill shake grows with the hit count. Hits 1 to 3 shake at 20, hits 4 to 7 at 30
                // and hits 8 to 13 at 40, all for 0.5 seconds. Counts outside 1 to 13 add no
                // shake, and only hit 1 adds the etc option entry.
                switch(actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                        creatureBasic.setShake(0.5f, 20f);
                        break;

                    case 2:
                    case 3:
                        creatureBasic.setShake(0.5f, 20f);
                        break;

                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        creatureBasic.setShake(0.5f, 30f);
                        break;

                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                        creatureBasic.setShake(0.5f, 40f);
                        break;
                }

                // Only the hit whose count equals attackDoneCount.skill1 gets a BASIC push of
                // (150, 50) and isDownAttack. For example, with skill1 set to 13, only the 13th
                // hit knocks down.
                if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 150f;
                    attInfos.addForceToY = 50f;

                    attInfos.isDownAttack = true;
                }

                break;
        }
    }

    #endregion Attack_Action_Parts

    #region Throw_Obj
    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // Rebuilding attInfos and throwInfos first ensures that setThrowInfos below receives the
        // Action1 values.
        setAttackInfo(actionInfo);

        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            ThrowObject throwObject
                = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

            // Vector3 is a struct, so this is a copy of the creature's local position, and the
            // adjustments below do not move the creature.
            Vector3 throwPivotPos = creatureBasic.cachedTransform.localPosition;

            // An X scale of -direct mirrors the throw sprite against the character's direction
            // value.
            throwObject.thisTransform.localScale =
                new Vector3(((-1f) * direct), 1f, 1f);

            switch (actionInfo.action)
            {
                //단일 전방
                case EnumAction.Action1:
                    SkeletonAnimation targetAni = throwObject.skeletonAnimation;

                    throwObject.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    targetAni.state.SetAnimation(0, "action1_1", false);
                    // The pivot moves 50 up and 20 times -direct sideways. With direct at 1, that
                    // is x - 20 and y + 50.
                    throwPivotPos.y += 50f;
                    throwPivotPos.x += 20f * (-1f) * direct;
                    // Ties the throw's events to this creature under the action1 name.
                    // SendThrowEventInfo below reacts to action1_1_finish.
                    throwObject.thisThrowCreatureBasic.SetThrowEventAction(creatureBasic, "action1");
                    break;
            }
        }
    }
    #endregion

    #region AttEffect
    void setAttEffect(NoteActionInfo actionInfo)
    {
        string effectName = string.Empty;

        switch (actionInfo.action)
        {
            case EnumAction.Action3:
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                break;
        }
    }
    #endregion

    #region BasicTracer
    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }
    }
    #endregion BasicTracer

    #region Throw_Physic_Action_Parts
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);

        switch (strEvent)
        {
            // When the first throw animation finishes, the throw switches to a looping action1_2,
            // turns its trigger off and sets isPreventAniFinishTriger.
            case "action1_1_finish":
                targetThrow.isPreventAniFinishTriger = true;
                targetThrow.skeletonAnimation.state.SetAnimation(0, "action1_2", true);
                targetThrow.setTriggerOn(false);
                break;

            case "action1_2_finish":
                break;
        }
    }
    public override void ThrowPhysicTrigger2D_Creature(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj)
    {
        base.ThrowPhysicTrigger2D_Creature(isSameTeam, trigerCreature, myThrowObj);
    }
    public override void ThrowPhysicTrigger2D_Throw(bool isSameTeam, ThrowObject trigerThrow, ThrowObject myThrowObj)
    {
        base.ThrowPhysicTrigger2D_Throw(isSameTeam, trigerThrow, myThrowObj);

        // Only enemy throws without isPreventDetectRemove are ended. Each gets a 2x effect at its
        // own position, drawn one sorting order above this throw. Same-team and flagged throws are
        // left alone.
        if (!isSameTeam && !trigerThrow.throwInfos.isPreventDetectRemove)
        {
            trigerThrow.DefaultThrowEffect(new Vector3(2f, 2f, 1f), trigerThrow.cachedTransform.localPosition, "battle_effect2", myThrowObj.skeletonAnimation.cachedRenderer.sortingOrder + 1);
            trigerThrow.finishThrow();
        }
    }

    public override void ThrowPhysicTrigger2D_AttObj(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj)
    {
        base.ThrowPhysicTrigger2D_AttObj(isSameTeam, trigerCreature, myThrowObj);

        // When an enemy creature touching the throw has an attacker recorded in its attInfos, its
        // forceTargetList is cleared and set to contain only this creature.
        if (!isSameTeam && trigerCreature.actionDector.attInfos.attackerCreature != null)
        {
            trigerCreature.actionDector.attInfos.forceTargetList.Clear();
            trigerCreature.actionDector.attInfos.forceTargetList.Add(creatureBasic);
        }
    }
    #endregion

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }

    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();

        // The base search runs first and its result is discarded. The returned list is the other
        // team's near-order list, limited by multiAttackToSkill.
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0);
    }
}
