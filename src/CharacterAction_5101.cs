/*
 * Sets up a heavier melee character on AutoActionDetecter, using the same hook structure as the
 * other character actions. Awake sets a larger collider, a lower top speed and a skill range of
 * 200 to 500. The base class calls the start, done, finish and ready hooks, and each switches on
 * the action kind. Touch pushes the character forward as it starts. Touch and Action1 build melee
 * hit boxes at the done stage, while ToSkill_1 hands its hit to SetSkillRangeTargetAttack. When
 * setTargetAttack receives a hit, setAttackInfo picks knockback, down-attack and screen shake from
 * the hit count, and SkillTargetSearch picks targets with getOtherTeamNearOrderList.
 */
#define USE_HEAL_PREDICTION

using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Spine;
/// <summary>
/// No throw objects are used, so unlike the throw-based character there is no InitThrowDic call and
/// no SendThrowEventInfo override.
/// </summary>
public class CharacterAction_5101 : AutoActionDetecter
{
    public CharacterAction_5101()
    {

    }

    void Awake()
    {
        BasicAwake(new Vector2(250, 320), new Vector2(0, 0));
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;   //생성시 높이
        creatureBasic.ability.mAbility.nBasicRange = 100;

        actionDistance.Action1 = 200;
        // Skill1 and SkillMaxRange give the skill a window of 200 to 500, in the same units as
        // Action1's range of 200.
        actionDistance.Skill1 = 200;                      //min
        actionDistance.SkillMaxRange = 500;          //max
    }
    // Use this for initialization
    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // Restarted on each enable because deactivating the GameObject stops its coroutines.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        // Runs BasicUpdate once per frame until Unity stops the coroutine.
        while (true)
        {
            BasicUpdate();

            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
   
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        // Contacts are judged against the action held in activeAction at the moment the trigger
        // fires.
        ActionTriggerEnter2D(col, activeAction);
    }

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        // Rebuilt on every hit, because setAttackInfo chooses force and shake from the current
        // trigeredDoneCount.
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);

    }

    //--------------------------0-------------------------//
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // The sign follows facing, so the 50-unit push always points where the character
                // looks: +50 when facing right, -50 otherwise.
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50.0f, 0.0f));
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50.0f, 0.0f));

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

    //--------------------------1-------------------------//
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // toTouch and Action1 place a melee box. ToSkill_1 instead uses the base range
                // attack below.
                setAttColinder(actionInfo);
                break;

            case BattleInfos.EnumAction.Action1:
                setAttColinder(actionInfo);
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // The skill's hit goes through the base class's range attack, not through a
                // collider built in setAttColinder.
                SetSkillRangeTargetAttack(actionInfo);
                break;
        }
    }

    //--------------------------2-------------------------//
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
    //--------------------------3-------------------------//
    public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
                // Set only at toReady1, so each dash gets its force exactly once.
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    Spine.Animation tmpAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    // This struct local must have every field assigned before use, and the six
                    // lines below do so.
                    AddForceVelocity tmpForce;

                    tmpForce.onTime = tmpAni.Duration;
                    // The direction factor from getDashDirect for the current DashKind sets the
                    // sign and size of DashForce.
                    tmpForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    tmpForce.MaxSpeed = DashMaxSpeed;

                    tmpForce.pastTime = 0;
                    tmpForce.isReducing = false;
                    tmpForce.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(tmpForce);
                }
                break;
            case BattleInfos.EnumAction.ToDash_Back:
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    // Same as the front dash, but the push lasts for the back-dash animation's
                    // duration.
                    Spine.Animation tmpAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                    AddForceVelocity tmpForce;

                    tmpForce.onTime = tmpAni.Duration;
                    tmpForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    tmpForce.MaxSpeed = DashMaxSpeed;

                    tmpForce.pastTime = 0;
                    tmpForce.isReducing = false;
                    tmpForce.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(tmpForce);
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


    //--------------------------4-------------------------//

    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Fixed height of 400 with a y offset of 200, half the height, instead of using
                // the character collider size.
                setAttFinish(new Vector2(350, 400), new Vector2(105.00001f, 200), false, 0.1f);
                break;

            case BattleInfos.EnumAction.Action1:
                // Same size as the touch box but pushed further out: the x offset is 375 instead
                // of 105.00001.
                setAttFinish(new Vector2(350, 400), new Vector2(375, 200), false, 0.1f);
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // A 500-wide box whose x offset of 275 is a little over half its width.
                setAttFinish(new Vector2(500, 400), new Vector2(275, 200), false, 0.1f);
                break;
        }
    }
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // Base values come first; each case below overrides only the fields it names.
        BasicAttackInfo(actionInfo, 1.0f);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 150.0f;
                break;

            case BattleInfos.EnumAction.Action1:

                // The hit count picks the stage of the combo. Hit 1 pushes 200 along x with a
                // shake of strength 10. Hit 2 pushes 300 along x and 400 along y, marks a down
                // attack and shakes at 15. A third or later hit keeps only the base values.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 200.0f;
                        creatureBasic.setShake(0.3f, 10.0f, 1.0f, false);
                        break;
                    case 2:
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 300.0f;
                        attInfos.addForceToY = 400.0f;
                        attInfos.isDownAttack = true;
                        creatureBasic.setShake(0.3f, 15.0f, 1.0f, false);
                        break;
                }
                break;
            case BattleInfos.EnumAction.Action2:
                break;
            case BattleInfos.EnumAction.Action3:
                break;
            case BattleInfos.EnumAction.Action4:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                // Only the first hit adds the option from BattleDataManager and a shake. setShake
                // is called with three arguments here, so its fourth parameter takes its default.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                        creatureBasic.setShake(1f, 30.0f, 1.0f);
                        break;
                }
                break;
        }

    }

    void setAttEffect(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4:

                break;

            case BattleInfos.EnumAction.ToSkill_1:

                break;
        }
    }

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch (triggerCount)
        {
            case 1:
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

    public override List<DistanceCreature> SkillTargetSearch()
    {
        // The base result is thrown away. The call is kept only for whatever the base does.
        base.SkillTargetSearch();

        // Targets come from the opposing team ordered by nearness, with the count taken from
        // multiAttackToSkill.
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
