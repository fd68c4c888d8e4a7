/*
 * Drives a second ranged creature with the same life cycle: Awake sets its stats, detection
 * distances and a throw pool, OnEnable starts a per-frame BasicUpdate loop, and the base class
 * calls the Basic*Func overrides as actions progress. When an action is done, the touch attack
 * fires a flying throw, and Action1 places a stationary wave throw on the ground, either under the
 * creature FindFrontBackOtherTeam(true) returns or a fixed distance ahead. The skill gives a buff
 * or debuff to every creature in the skill target list. The wave throw plays an opening animation,
 * then its finish event switches it to a looping one and starts timed wave damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CharacterAction_6301 : AutoActionDetecter
{
    void Awake()
    {
        // Only a throw pool is built, with a fixed count of 2. No effect pool is set up, and
        // nothing in this class asks for effect objects.
        BasicAwake(new Vector2(140f, 260f), new Vector2(0f, 0f));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;

        creatureBasic.ability.mAbility.nBasicRange = 600;

        //detect
        actionDistance.Action1 = 600;
        // Skill detection reaches 800, further than Action1 and the basic range, which are both
        // 600.
        actionDistance.Skill1 =800;
        actionDistance.SkillMaxRange = 0;

        PrefabManager.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 2, true);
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
       
        // The collider is forwarded together with the action that is active when the contact
        // happens.
        ActionTriggerEnter2D(col, activeAction);
    }

    #region "setDetectEnter"

    /// <summary>
    /// The base handling runs first, then attInfos is rebuilt for the action that hit, and the
    /// struck creature receives it through setDamaged.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj=null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);

        colCreature.setDamaged(attInfos);
       
    }
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // The shared info is filled from the action with a factor of 1f, then overridden per
        // action below.
        BasicAttackInfo(actionInfo, 1f);
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150f;
                throwInfos.ThrowSizeY = 120f;
                // The touch arrow's hit box is centred on the throw itself, with no forward shift.
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;
            case BattleInfos.EnumAction.Action1:

                // Action1 is a wave attack. Its damage is set directly to resultAttBasicSetting,
                // and its duration comes from BattleDataManager for this action.
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                attInfos.attType = AttackEffectType.WAVE;
                attInfos.damage = creatureBasic.resultAttBasicSetting;
                attInfos.waveDuration = BattleDataManager.Instance.GetWaveDuearionAction(creatureBasic, actionInfo.action); ;
                throwInfos.throwKind =ThrowObject.THROW_KIND.HIT_APEAR;
                // The 700 by 200 area has its centre raised by 100, half of its height. Ground
                // triggering, fade out time and detect removal are set here for this action only.
                throwInfos.ThrowSizeX = 700f;
                throwInfos.ThrowSizeY = 200f;
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 100f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = false;
                throwInfos.isDontGroundTrigerAble = true;
                throwInfos.finishAlphaDuration = 0.3f;
                throwInfos.isPreventDetectRemove = true;
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                // The skill deals no throw damage here; only its attack type is set, and its
                // effect comes from the buff or debuff applied when it is done.
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                break;
        }
    }

    #endregion

    #region "Action,Skill Start&Stop Event Handle"

    /// <summary>
    /// No action needs setup at start; each case only breaks.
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
    /// Touch and Action1 both spawn throws when done, and the skill applies its effect straight
    /// away without spawning anything.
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
                
                // Each creature in skillRangeTargetList gets the skill's buff or debuff, with 1 as
                // the last argument. The list is read without a null check, so it must exist when
                // the skill completes.
                if (skillRangeTargetList.Count > 0)
                {
                    for (int i = 0; i < skillRangeTargetList.Count;i++ )
                    {
                        CreatureBasic _tempCreature = skillRangeTargetList[i].targetCreature;

                        AddBuffDebuffTarget(_tempCreature, actionInfo.action, 1);
                    }
                }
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
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    // The push lasts as long as the front dash animation and points the way
                    // getDashDirect gives for the DashKind.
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
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    // Same as the front dash but timed by the back dash animation; the direction
                    // still comes from DashKind.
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



    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // setAttackInfo runs first so that the throw copies the attInfos and throwInfos of this
        // action. Without a PrefabManager instance nothing is spawned.
        setAttackInfo(actionInfo);
        if (PrefabManager.IsInstanceNotNull())
        {
            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                    ThrowObject attToThrow = PrefabManager.Instance.getAbleThrowObj(creatureBasic);
                    Vector3 vec3Pos = creatureBasic.cachedTransform.localPosition;

                    attToThrow.thisTransform.localScale = new Vector3(1f, 1f, 1f);
                    attToThrow.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    attToThrow.skeletonAnimation.state.SetAnimation(0, "attack1_1", true);
                    // With direct 1 the arrow starts 130 ahead and 125 up with velocity (350, 30);
                    // direct -1 mirrors the x offset and the horizontal speed.
                    vec3Pos.y += 125f;
                    vec3Pos.x += 130f * direct;
                    attToThrow.SetThrowTypeBasic(vec3Pos, new Vector3(1f, 1f, 1f), new Vector2(350f * direct, 30f), true, 1f);
                    break;
              
                case BattleInfos.EnumAction.Action1:

            
                    // With no creature found, the wave lands 300 ahead of this creature; otherwise
                    // its x is moved to that creature's pivot.
                    CreatureBasic _fCreature = FindFrontBackOtherTeam(true);
                    ThrowObject arrowToThrow = PrefabManager.Instance.getAbleThrowObj(creatureBasic);
                     Vector3 vec3Pos1 = creatureBasic.cachedTransform.localPosition;
                     arrowToThrow.thisTransform.localScale = new Vector3(1f, 1f, 1f);
                     arrowToThrow.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                     arrowToThrow.skeletonAnimation.state.SetAnimation(0, "action1_1", false);
                     // The wave sits on the ground line, not at the creature's height.
                     vec3Pos1.y = BattleDataManager.Instance.GroundBasicY;
                    vec3Pos1.x +=300f * direct;
                    if (_fCreature != null)
                    {
                        vec3Pos1.x = BattleDataManager.Instance.getCreaturePivotPos(_fCreature).x;
                    }
                     // With zero velocity the wave stays where it is placed, and action1_1 plays
                     // once before its finish event arrives.
                     arrowToThrow.SetThrowTypeBasic(vec3Pos1, new Vector3(1f, 1f, 1f), new Vector2(0f,0f), false, 0f);
                     break;
            }
        }
    }
    /// <summary>
    /// The action1_1_finish event is handled for any throw, whatever its action.
    /// isPreventAniFinishTriger is set before switching to the looping action1_2 animation, and
    /// then wave damage starts for the waveDuration that setAttackInfo stored in the throw's
    /// attInfos.
    /// </summary>
    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);

        switch (strEvent)
        {
            case "action1_1_finish":
                targetThrow.isPreventAniFinishTriger = true;
                targetThrow.skeletonAnimation.state.SetAnimation(0,"action1_2",true);
                targetThrow.setWaveDamageDurationRator(targetThrow.attInfos.waveDuration);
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
    /// The base search result is discarded. The returned list comes from getTeamList, with true and
    /// multiAttackToSkill as its arguments.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();


        return getTeamList(true, creatureBasic.ability.mAbility.multiAttackToSkill);

    }
   
}
