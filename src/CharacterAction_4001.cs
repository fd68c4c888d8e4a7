/*
 * Configures and drives a melee battle character on AutoActionDetecter whose attacks are all
 * direct hit boxes, with no throw objects or hit effects. Awake writes fixed ability and distance
 * values, and OnEnable starts a coroutine that calls BasicUpdate every frame. At an action's done
 * phase, toTouch and Action1 open hit boxes through setAttColinder, and ToSkill_1 uses the base
 * range attack. When a creature is struck, setTargetAttack rebuilds attInfos through setAttackInfo
 * before damaging it. SkillTargetSearch runs the near-enemy search and returns the inherited
 * skillRangeTargetList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BattleInfos;
public class CharacterAction_4001 : AutoActionDetecter
{
    #region Initialize
    #region Unity_Callbacks
    void Awake()
    {
        BasicAwake(new Vector2(250f, 320f), new Vector2(0f, 0f));
        // Marks the character as MILLE with the battle manager's minimum melee distance. The
        // vectors passed to BasicAwake differ from other characters' values.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
        
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;

        // Written after the two Basic calls, so these values stay in place after Awake.
        // nAttMaxCount is 2 and the basic range is 100.
        creatureBasic.ability.mAbility.nAttMaxCount = 2;
        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Action1 reaches 200, twice nBasicRange. The skill uses 200 with an upper limit of 500.
        actionDistance.Action1 = 200;
        actionDistance.Skill1 = 200;
        actionDistance.SkillMaxRange = 500;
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
        // Starts the per-frame update loop each time the component is enabled.
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Loops forever, calling BasicUpdate and then yielding null, so BasicUpdate runs once per
    /// frame while the coroutine lives.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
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
        // Passes each 2D trigger entry, together with the active action, to the shared handler.
        ActionTriggerEnter2D(col, activeAction);
    }
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        // attInfos is refilled before setDamaged, so each hit carries the current action's force
        // and shake settings. No effect object is placed here.
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    #endregion

    #region Ani_Start_Parts
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // toTouch adds a force of 50 toward the side the character faces.
                if (creatureBasic.facingRight)
                    creatureBasic.setCreatureAddForce(new Vector2(50f, 0f), _isAdded: true);
                else
                    creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f), _isAdded: true);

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
            // toTouch and Action1 both open hit boxes at the done phase, and ToSkill_1 delegates
            // to the base range attack.
            case EnumAction.toTouch:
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
            // Front and back dashes differ only in the animation whose Duration times the force.
            // Both take their direction from getDashDirect for DashKind and run only on the first
            // ready stage.
            case EnumAction.ToDash_Front:

                if (pStatus == EnumActionStatus.toReady1)
                {
                    Spine.Animation ani = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

                    // This is a local struct that must have every field assigned before it is
                    // passed on. Both dash branches set the same six fields.
                    AddForceVelocity AFV;
                    AFV.onTime = ani.Duration;
                    AFV.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                    AFV.MaxSpeed = DashMaxSpeed;
                    AFV.pastTime = 0;
                    AFV.isReducing = false;
                    AFV.isPreventAutoStop = false;

                    creatureBasic.setAddForceVelocity(AFV);
                }

                break;

            case EnumAction.ToDash_Back:

                if (pStatus == EnumActionStatus.toReady1)
                {
                    Spine.Animation ani = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

                    AddForceVelocity AFV;
                    AFV.onTime = ani.Duration;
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
        // BasicAttColinder runs before setAttFinish sets size, offset, a false flag and 0.1.
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                // The toTouch and Action1 boxes are both 350 by 400 with a vertical offset of 200,
                // half their height. toTouch sits at 105, and Action1 sits further out at 375.
                setAttFinish(new Vector2(350f, 400f), new Vector2(105.00001f, 200f), false, 0.1f);
                break;

            case EnumAction.Action1:
                setAttFinish(new Vector2(350f, 400f), new Vector2(375f, 200f), false, 0.1f);
                break;

            case EnumAction.Action2:
                break;

            case EnumAction.Action3:
                break;

            case EnumAction.Action4:
                break;

            case EnumAction.ToSkill_1:
                setAttFinish(new Vector2(500f, 400f), new Vector2(275f, 200f), false, 0.1f);
                break;
        }
    }

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo runs first, and the cases below then override attInfos fields for the
        // current action.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            //AI_Attack
            case EnumAction.toTouch:
                // toTouch hits use the BASIC force kind with an X push of 150.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 150f;
                break;

            case EnumAction.Action1:
                // Action1 pushes by 50 and also shakes the attacker for 0.3 seconds at strength 10
                // on each hit.
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50f;
                creatureBasic.setShake(0.3f, 10f);
                break;

            case EnumAction.Action2:
                break;

            case EnumAction.Action3:
                break;

            case EnumAction.Action4:
                break;

            case EnumAction.ToSkill_1:
                // Hit 1 adds the etc option entry, a BASIC push of 200 and a one-second shake of
                // 30. Hit 2 only shakes, and hits from 3 on get neither.
                switch(actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 200f;
                        creatureBasic.setShake(1f, 30f);
                        break;
                    case 2:
                        creatureBasic.setShake(1f, 30f);
                        break;
                }
                
                break;
        }
    }
    #endregion Attack_Action_Parts

    #region AttEffect

    void setAttEffect(NoteActionInfo actionInfo)
    {
        switch (actionInfo.action)
        {
            case EnumAction.Action1:
            case EnumAction.Action2:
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
        }
    }
    #endregion BasicTracer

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

        // The search runs with multiAttackToSkill and 0, but its returned list is not used. The
        // method returns the inherited skillRangeTargetList instead.
        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0);

        return skillRangeTargetList;
    }
}
