/*
 * Drives one melee character on top of AutoActionDetecter. Awake writes its collider, attack type,
 * movement and action-distance values into the creatureBasic ability data, and OnEnable starts a
 * loop that calls BasicUpdate every frame. The base class calls the override hooks at each stage
 * of an action. The start hook pushes the body forward on a touch attack, the done hook builds a
 * hit box or runs the skill's range attack, and the ready hook launches dashes. When a hit is
 * confirmed, setTargetAttack fills the shared attInfos for that action and trigger count before
 * handing it to the target's setDamaged.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_6102 : AutoActionDetecter
{ 
    #region Initialize

    public CharacterAction_6102()
    {
    }

    void Awake()
    {
        BasicAwake(new Vector2(200, 230), new Vector2(0f, 0f));

        // Melee type, with its distance argument taken from the BattleDataManager singleton's
        // MinMilleDistance, so changing that shared setting changes this character as well.
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 5, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        //moving speed
        creatureBasic.ability.mAbility.nMoveForce = 15f;
        // These assignments overwrite fields of creatureBasic.ability.mAbility after BasicAwake
        // and BasicAttType have run, so these literal values are the ones in place when Awake
        // returns.
        creatureBasic.ability.mAbility.fMaxSpeed = 1.7f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;

        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Values go into the base-class actionDistance field, and this class only sets them: 200
        // for Action1, 300 for the skill, and 600 as SkillMaxRange.
        actionDistance.Action1 = 200;

        actionDistance.Skill1 = 300;
        actionDistance.SkillMaxRange = 600;
    }

    void Start()
    {
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();

        // StartCoroutine runs the body up to its first yield at once, so the first BasicUpdate
        // happens inside OnEnable, right after BasicOnEnable.
        StartCoroutine(UpdateRator());
    }

    /// <summary>
    /// Endless loop. Each yield return null resumes it on the next frame, so BasicUpdate runs once
    /// per frame until Unity stops the coroutine, for example when the GameObject is deactivated or
    /// destroyed.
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

    /// <summary>
    /// Unity calls this when another 2D collider enters this object's trigger. The collider is
    /// passed to the base handler together with the action that is active at that moment.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// Order matters here. The base call runs first, then setAttackInfo rewrites attInfos for this
    /// action and trigger count, and only then is attInfos passed to setDamaged. Calling setDamaged
    /// earlier would send whatever attInfos last held.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo,
        ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
    }

    #endregion

    #region Action Part

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        setAttEffect(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // A touch attack nudges the body 50 along x in the facing direction: +50 when
                // facing right and -50 otherwise.
                if (creatureBasic.facingRight)
                {
                    creatureBasic.setCreatureAddForce(new Vector2(50f, 0f), true);
                }
                else
                {
                    creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f), true);
                }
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
        // actionInfo is passed by ref, and the base runs first, so the switch below sees any
        // change the base makes to it.
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                // Touch and Action1 both build their hit box through setAttColinder. The skill
                // instead calls SetSkillRangeTargetAttack with the same action info.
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

    public override void BasicActionReadyFunc(NoteActionInfo action,
        BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:

                // The dash push is set only at the first ready stage, toReady1, so later ready
                // stages of the same dash do not restart it. It lasts anim.Duration, the length of
                // the dash animation, and its force is DashForce scaled by
                // getDashDirect(DashKind).
                if (pStatus == BattleInfos.EnumActionStatus.toReady1)
                {
                    Spine.Animation anim = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                    // The struct is declared without new, so C# requires every field to be
                    // assigned before it is passed on. A field added to AddForceVelocity needs a
                    // matching assignment here and in the back-dash case.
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
                    // This is the same push as the front dash, but timed by the back-dash
                    // animation. Its direction still comes only from getDashDirect(DashKind), not
                    // from which case ran.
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

    void setAttColinder(NoteActionInfo actionInfo)
    {
        // BasicAttColinder runs before setAttFinish in every case. Each case then passes two
        // vectors whose y values come from the character collider height ChaColSize.y.
        BasicAttColinder();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:

                // For the touch attack the first vector is (350, ChaColSize.y). The second is (350
                // × 0.3 = 105, ChaColSize.y × 0.5).
                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350 * 0.3f, ChaColSize.y * 0.5f));
                break;

            case BattleInfos.EnumAction.Action1:

                // Action1 uses a wider first vector, 550, and its second x is half of that: 550 ×
                // 0.5 = 275.
                setAttFinish(new Vector2(550, ChaColSize.y), new Vector2(550 * 0.5f, ChaColSize.y * 0.5f));
                break;

            case BattleInfos.EnumAction.Action2:
                break;

            case BattleInfos.EnumAction.Action3:
                break;

            case BattleInfos.EnumAction.Action4:
                break;

            case BattleInfos.EnumAction.ToSkill_1:

                setAttFinish(new Vector2(350, ChaColSize.y), new Vector2(350 * 0.3f, ChaColSize.y * 0.5f));
                break;
        }
    }

    void setAttackInfo(NoteActionInfo actionInfo)
    {
        // BasicAttackInfo fills attInfos first. The cases below overwrite only the fields they
        // name, so every other field keeps what BasicAttackInfo set.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 50f;
                break;

            case BattleInfos.EnumAction.Action1:
                // Action1 can trigger more than once. Only its second trigger (trigeredDoneCount
                // 2) gets the launch of 150 on x, 200 on y and a down attack, and any other count
                // keeps the base values.
                switch(actionInfo.trigeredDoneCount)
                {
                    case 2:
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 150f;
                        attInfos.addForceToY = 200f;
                        attInfos.isDownAttack = true;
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

                switch(actionInfo.trigeredDoneCount)
                {
                    // Only the skill's first trigger launches by (300, 300) and knocks down. It
                    // also appends to etcOptionList the option that BattleDataManager looks up for
                    // this creature, action and trigger count.
                    case 1:
                        attInfos.attForceType = attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 300f;
                        attInfos.addForceToY = 300f;
                        attInfos.isDownAttack = true;
                        attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, actionInfo.trigeredDoneCount));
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

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
    {
        switch(triggerCount)
        {
            case 1:
                
                break;
        }
    }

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
        // The list returned is the one from getOtherTeamNearOrderList, called with
        // multiAttackToSkill, not the result of the base call.
        base.SkillTargetSearch();

        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
    }

    #endregion

}
