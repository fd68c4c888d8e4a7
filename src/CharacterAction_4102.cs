/*
 * Sets up and runs a melee character built on AutoActionDetecter. Awake sets its body sizes,
 * attack type, movement and range stats, and OnEnable starts a loop that calls BasicUpdate once
 * per frame. Each action hook calls its base version first and then adds per-action work. toTouch
 * pushes forward on start and ToSkill_1 buffs the creature itself. When done, toTouch and Action1
 * build a hit box and ToSkill_1 attacks through SetSkillRangeTargetAttack. The first ready step of
 * a front or back dash applies a dash force. When a trigger reaches a creature, setTargetAttack
 * fills attInfos through setAttackInfo and then hands it to that creature's setDamaged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleInfos;

public class CharacterAction_4102 : AutoActionDetecter
{
    //------------------[ Character Ready 시 불려지는 함수 ]---------------------
    private void Awake()
    {
        // BasicAwake runs before the ability fields below are written, so whatever it stores in
        // them is overwritten here; the body vector passed is 250 by 300, with a zero vector as
        // the second argument.
        BasicAwake(new Vector2(250f, 300f), new Vector2(0f, 0f));

        // Melee type, with 1 as the second argument and the shared MinMilleDistance from
        // BattleDataManager as the third, so this character's melee distance follows that global
        // setting rather than a value in this file.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Action1 and Skill1 both use 200, and SkillMaxRange is 500, so the skill's distance stays
        // inside its maximum.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;
        actionDistance.SkillMaxRange = 500;
    }

    private void Start()
    {
        BasicStart();
    }

    private void OnEnable()
    {
        BasicOnEnable();
        // Deactivating the GameObject stops its coroutines, so the loop is started again on each
        // enable; it then calls BasicUpdate once per frame.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        while(true)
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
        // The contact is passed on together with activeAction, the action running at the moment of
        // the trigger.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // Order matters: after the base call, setAttackInfo writes attInfos for this action, and
        // only then is attInfos passed to the hit creature; calling setDamaged first would send
        // attInfos before this action's values were written.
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
                // toTouch nudges the creature 50 units along its facing: (50, 0) when facing right
                // and (-50, 0) otherwise; the remaining arguments true, 1 and 0 are the same in
                // both branches.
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
                // ToSkill_1 applies its buff or debuff to the creature itself when the skill
                // starts, with 1 as the last argument.
                AddBuffDebuffTarget(creatureBasic, actionInfo.action, 1);
                break;
        }
    }

    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // toTouch and Action1 both build their hit box through setAttColinder when the
                // action is done; Action2 to Action4 add nothing beyond the base.
                setAttColinder(actionInfo);
                break;
            case EnumAction.Action1:
                setAttColinder(actionInfo);
                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                // ToSkill_1 builds no hit box here and attacks through SetSkillRangeTargetAttack
                // instead.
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
                        // AddForceVelocity is declared without new, so every field must be
                        // assigned before it is passed below or the code will not compile; a new
                        // field on that type needs an assignment here and in the ToDash_Back
                        // branch.
                        AddForceVelocity pAddVelocity;
                        // The push lasts as long as the act_dash_front animation, and MaxForce is
                        // DashForce scaled by getDashDirect of the creature's DashKind.
                        pAddVelocity.onTime = animationToFollow.Duration;
                        pAddVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                        pAddVelocity.MaxSpeed = DashMaxSpeed;

                        // Elapsed time starts at 0, and the force starts neither reducing nor
                        // shielded from auto stop.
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

    void setAttColinder(NoteActionInfo actionInfo)
    {
        // BasicAttColinder runs first, then setAttFinish gets a size and an offset for the action.
        // For toTouch the offset x is 350 * 0.3 = 105 and y is 200, which is half of the 400
        // height.
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                setAttFinish(new Vector2(350f, 400f), new Vector2(350f * 0.3f, 200f), false, 0.1f);
                break;
            case EnumAction.Action1:
                // Action1 keeps the 350 by 400 size but uses an offset x of 350 + 25 = 375, which
                // is 270 further out than toTouch's 105.
                setAttFinish(new Vector2(350f, 400f), new Vector2(350f + 25, 200f), false, 0.1f);
                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                setAttFinish(new Vector2(500f, 400f), new Vector2(500f / 2 + 25, 200f), false, 0.1f);
                break;
        }
    }

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo with 1f runs first and each case then overrides the force fields.
        // setAttackInfo runs once for every creature hit through setTargetAttack, so the Action1
        // and ToSkill_1 shake starts once per creature hit.
        BasicAttackInfo(actionInfo, 1f);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                // toTouch knocks back with 150 on x and no shake, three times the 50 used by
                // Action1 and ToSkill_1.
                attInfos.addForceToX = 150;
                break;
            case EnumAction.Action1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50;
                creatureBasic.setShake(0.3f, 10f, 1f);
                break;
            case EnumAction.Action2:
                break;
            case EnumAction.Action3:
                break;
            case EnumAction.Action4:
                break;
            case EnumAction.ToSkill_1:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50;
                creatureBasic.setShake(0.3f, 10f, 1f);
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

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
                break;
        }
    }

    //------------------[ ANIMATION EVENT ]---------------------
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
        // The base result is discarded. The search uses the ability's multiAttackToSkill, 0 and
        // true, its own return value is ignored too, and the skillRangeTargetList field is what
        // callers receive.
        base.SkillTargetSearch();

        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);

        return skillRangeTargetList;
    }
}
