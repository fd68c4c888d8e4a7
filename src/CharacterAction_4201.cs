/*
 * Sets up and runs a flying ranged character built on AutoActionDetecter. Awake sets its body
 * sizes, a range attack type and its movement and range stats, and prepares throw objects for it
 * through PrefabManager. OnEnable starts a loop that calls BasicUpdate every frame. When toTouch
 * or Action1 is done, setThrowAttack launches a ThrowObject after setAttackInfo has filled
 * attInfos and throwInfos. ToSkill_1 attacks through SetSkillRangeTargetAttack. Direct contact
 * still reaches setTargetAttack, which fills attInfos and hands it to the hit creature, and thrown
 * objects report events back through SendThrowEventInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleInfos;

public class CharacterAction_4201 : AutoActionDetecter
{
    //------------------[ Character Ready 시 불려지는 함수 ]---------------------
    private void Awake()
    {
        // The body is 140 by 260, smaller than the melee character's 250 by 300, with a zero
        // vector as the second argument.
        BasicAwake(new Vector2(140f, 260f), new Vector2(0f, 0f));

        // Range type with 1 and 100 as its second and third arguments; the distance here is a
        // literal 100 rather than the shared melee minimum.
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        // The creature flies at -150 with a basic range of 650, both written after BasicAwake so
        // they replace any value it stored.
        creatureBasic.ability.mAbility.fFlyHeight = -150f;
        creatureBasic.ability.mAbility.nBasicRange = 650;

        // Action1 is used within 600 and the skill within 800, which is also the skill's maximum
        // range.
        actionDistance.Action1 = 600;
        actionDistance.Skill1 = 800;
        actionDistance.SkillMaxRange = 800;

        // PrefabManager prepares throw objects for this creature here, in Awake, before
        // setThrowAttack asks it for one through getAbleThrowObj; 3 and true are passed as given.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 3, true);
    }

    private void Start()
    {
        BasicStart();
    }

    private void OnEnable()
    {
        BasicOnEnable();
        // Deactivating the GameObject stops its coroutines, so the per-frame BasicUpdate loop is
        // started again on each enable.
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

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature) { }
    //------------------[ Character Ready 시 불려지는 함수 ]---------------------
    //------------------[ 기본공격 ]---------------------
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // The base runs first, then setAttackInfo writes attInfos for this action, and only after
        // that is attInfos handed to the hit creature.
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    //------------------[ 기본공격 ]---------------------
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // toTouch nudges the creature 50 units along its facing before the shot, with the
                // same arguments in both directions.
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50f, 0f), true, 1, 0);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f), true, 1, 0);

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

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // toTouch and Action1 attack by launching a throw object when done; actions not
                // listed here add nothing beyond the base.
                setThrowAttack(actionInfo);
                break;
            case EnumAction.Action1:
                setThrowAttack(actionInfo);
                break;
            case EnumAction.ToSkill_1:
                // ToSkill_1 throws nothing and attacks through SetSkillRangeTargetAttack instead.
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

    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case EnumAction.ToDash_Front:

                switch (pStatus)
                {
                    case EnumActionStatus.toReady1:
                        //-------------[ spine 에니메이션에 맞춰 걷기 ]-----------------
                        Spine.Animation animationToFollow = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                        // AddForceVelocity is a struct declared without new, so every field below
                        // must be assigned before the call or the code will not compile.
                        AddForceVelocity pAddVelocity;
                        // The dash lasts as long as the act_dash_front animation, and its force is
                        // DashForce scaled by getDashDirect of the creature's DashKind.
                        pAddVelocity.onTime = animationToFollow.Duration;
                        pAddVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                        pAddVelocity.MaxSpeed = DashMaxSpeed;

                        pAddVelocity.pastTime = 0f;
                        pAddVelocity.isReducing = false;
                        pAddVelocity.isPreventAutoStop = false;

                        creatureBasic.setAddForceVelocity(pAddVelocity);
                        break;
                }

                break;
            case EnumAction.ToDash_Back:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1:
                        //-------------[ spine 에니메이션에 맞춰 걷기 ]-----------------
                        Spine.Animation animationToFollow = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                        AddForceVelocity pAddVelocity;
                        // Same as the front dash, but timed by the act_dash_back animation.
                        pAddVelocity.onTime = animationToFollow.Duration;
                        pAddVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                        pAddVelocity.MaxSpeed = DashMaxSpeed;

                        pAddVelocity.pastTime = 0f;
                        pAddVelocity.isReducing = false;
                        pAddVelocity.isPreventAutoStop = false;

                        creatureBasic.setAddForceVelocity(pAddVelocity);
                        break;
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

    void setThrowAttack(NoteActionInfo actionInfo)
    {
        // setAttackInfo must run first because setThrowInfos below receives the attInfos and
        // throwInfos it fills. Without a PrefabManager instance those fields are still written,
        // but nothing is thrown.
        setAttackInfo(actionInfo);
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            switch (actionInfo.action)
            {
                case EnumAction.toTouch:                 
                    ThrowObject p = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                    Vector3 vMine = creatureBasic.cachedTransform.localPosition;
                    float fCenterY = Mathf.Abs(vMine.y);
                    p.thisTransform.localScale = new Vector3(1f, 1f, 1f);
                    SkeletonAnimation pSkeleton = p.skeletonAnimation;
                    p.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    // The toTouch throw loops attack1_1, whereas the Action1 throw plays action1_1
                    // once.
                    pSkeleton.state.SetAnimation(0, "attack1_1", true);
                    // The start point is offset from the creature by 170 up and 180 times direct
                    // on x. With direct at 1, a creature at (1000, -300) launches from (1180,
                    // -130). The vector (350 * direct, 30) passed next also takes its x sign from
                    // direct.
                    vMine.y += 170f;
                    vMine.x += 180f*direct;
                    p.SetThrowTypeBasic(vMine, new Vector3(1, 1, 1), new Vector2(350 * direct, 30f), true, 1.0f);
                    break;
                case EnumAction.Action1:
                    // Action1 asks for enemies with multiAttackToAction1, 300 and false, and
                    // throws nothing when the list comes back empty.
                    List<DistanceCreature> mAtionRangeTargetList = getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToAction1, 300, false);
                    
                    if(mAtionRangeTargetList.Count > 0)
                    {
                        ThrowObject pThrow = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
                        Vector3 vThrowMine = creatureBasic.cachedTransform.localPosition;
                        float fThrowCenterY = Mathf.Abs(vThrowMine.y);
                        pThrow.thisTransform.localScale = new Vector3(1f, 1f, 1f);
                        SkeletonAnimation pThrowSkeleton = pThrow.skeletonAnimation;
                        pThrow.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        // Every listed target is added to forceOnlyTarget of this one throw
                        // object, so a single object carries all targets.
                        for(int index = 0; index < mAtionRangeTargetList.Count; index++)
                        {
                            pThrow.forceOnlyTarget.Add(mAtionRangeTargetList[index].targetCreature);
                        }
                        pThrowSkeleton.state.SetAnimation(0, "action1_1", false);
                        // The object is placed at the first listed target's x and at
                        // GroundThrowBasicY on y, replacing the creature's own position read
                        // above. It gets a zero vector, false and 0f instead of toTouch's moving
                        // values.
                        vThrowMine = mAtionRangeTargetList[0].targetCreature.cachedTransform.localPosition;
                        vThrowMine.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
                        pThrow.SetThrowTypeBasic(vThrowMine, new Vector3(1f, 1f, 1f), new Vector2(0f, 0f), false, 0f);
                    }
                    break;
                case EnumAction.ToSkill_1:
                    break;
            }
        }
    }

    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case EnumAction.ToSkill_1:
                setAttFinish(new Vector2(0f, 0f), new Vector2(0f, 0f), false, 0.1f);
                break;
        }
    }

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo with 1f runs first. Each case then sets attInfos, and for thrown attacks
        // also the throwInfos that setThrowInfos receives.
        BasicAttackInfo(actionInfo, 1f);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // toTouch sets attack force NONE, so its throw adds no knockback of its own.
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                // A HIT_ONE throw of 150 by 120 with its center x at 150 * 0.2 = 30, no extra
                // radius and isArrowAngle set.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150f;
                throwInfos.ThrowSizeY = 120f;
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
                throwInfos.ThrowCenterY = 0f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;
            case EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                // A HIT_APEAR throw of 400 by 200, centered 100 up, which is half its 200 height,
                // with isDontGroundTrigerAble set.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 400f;
                throwInfos.ThrowSizeY = 200f;
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 100f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isDontGroundTrigerAble = true;
                break;
            case EnumAction.ToSkill_1:
                // Every ToSkill_1 hit shakes with 1, 35, 1 and true. Only the hit whose
                // trigeredDoneCount equals attackDoneCount.skill1 also gets BASIC force of 350 on
                // x and y and isDownAttack. With skill1 at 3, hits at counts 1 and 2 carry only
                // what BasicAttackInfo set, and the hit at count 3 launches.
                creatureBasic.setShake(1f, 35f, 1f, true);
                if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
                {
                    attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                    attInfos.addForceToX = 350;
                    attInfos.addForceToY = 350;
                    attInfos.isDownAttack = true;
                }
                break;
        }
    }

    void setAttEffect(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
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
    //------------------[ ANIMATION EVENT ]---------------------
    static Dictionary<string, int> eventCase = new Dictionary<string, int>()
    {
         {"readwerk0001_bullet1", 1},
         {"readwerk0001_bullet2", 2}
    };

    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent, targetThrow);

        // On actDone the throw's trigger is switched off and then on again with false, in that
        // order; any other event string adds nothing beyond the base.
        switch (strEvent)
        {
            case "actDone":
                targetThrow.setTriggerOff();
                targetThrow.setTriggerOn(false);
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
        base.BasicActionEventFunc(pAction, strEvent);
    }
    //------------------[ ANIMATION EVENT ]---------------------
    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base result is discarded, as is the result of the search call made with
        // multiAttackToSkill, 0 and true; callers receive the skillRangeTargetList field.
        base.SkillTargetSearch();

        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);

        return skillRangeTargetList;
    }
}
