/*
 * Sets up a melee character and supplies its per-action behaviour to the AutoActionDetecter base,
 * which calls these overrides at each phase of an action. Awake writes the stats and action
 * distances, and OnEnable starts a coroutine that drives BasicUpdate every frame. When an action
 * is done, toTouch and Action1 build a hit area through setAttColinder, and ToSkill_1 strikes its
 * skill-range targets instead. Trigger contacts go to ActionTriggerEnter2D with the current
 * activeAction, and setTargetAttack turns each hit into attInfos and damage on the target. The
 * only ready-phase work is a timed dash force on toReady1 of a front or back dash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction_17 : AutoActionDetecter
{
    public CharacterAction_17() 
	{
	}

	void Awake()
	{
        // Base setup is called first with the vectors (260, 310) and (0, 0), and the ability and
        // distance values below are written after it.
        BasicAwake(new Vector2(260, 310), new Vector2(0f, 0f));
		// Melee attack type with count 1, using the shared minimum melee distance held by
		// BattleDataManager.
		BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        // Movement tuning for this character: move force 20, top speed 1.2, one attack at a time,
        // and a fly height of 0.
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 100;
		// Per-action reach, increasing from Action1 (200) to Skill1 (300) to the skill's maximum
		// range (500).
		actionDistance.Action1 = 200;
		actionDistance.Skill1 = 300;
        actionDistance.SkillMaxRange = 500;
    }

    void Start() {
        BasicStart();
    }

	void OnEnable()
	{
		BasicOnEnable();
        // Unity stops a MonoBehaviour's coroutines when its GameObject is deactivated, so
        // activating the object again starts a fresh update loop here.
        StartCoroutine(UpdateRator());
	}

    /// <summary>
    /// Calls BasicUpdate once per frame for as long as the coroutine runs; yield return null
    /// resumes it on the next frame.
    /// </summary>
    System.Collections.IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

	/// <summary>
	/// Takes a range and an enemy but has no body in this class.
	/// </summary>
	public void setAutoDetecterRange( int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature )
    {
    }

	/// <summary>
	/// Every 2D trigger contact goes to the shared handler together with whichever action is active
	/// at that moment.
	/// </summary>
	void OnTriggerEnter2D( Collider2D col) 
	{
		ActionTriggerEnter2D(col, activeAction);
	}

	/// <summary>
	/// The order matters: setAttackInfo must fill attInfos before setDamaged reads it, otherwise
	/// the target would receive the values left from the previous hit.
	/// </summary>
	public override void setTargetAttack( CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null )
	{
        base.setTargetAttack(colCreature, actionInfo, throwObj);
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos);
        
	}

	/// <summary>
	/// Start phase of an action: the base handling runs first, then setAttEffect, then any
	/// per-action start work.
	/// </summary>
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
        base.BasicActionStartFunc(actionInfo);
		setAttEffect(actionInfo);
		switch( actionInfo.action )
		{
		case BattleInfos.EnumAction.toTouch:
			// toTouch pushes the character 50 units toward the side it faces, for example (-50, 0)
			// when it faces left.
			if( creatureBasic.facingRight )
				creatureBasic.setCreatureAddForce(new Vector2( 50, 0 ), true);
			else
				creatureBasic.setCreatureAddForce(new Vector2( -50, 0 ), true);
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
			// The skill applies its buff or debuff to this character itself, with a count of 1.
			AddBuffDebuffTarget(creatureBasic, actionInfo.action, 1);
			break;
		}
	}

	/// <summary>
	/// Done phase: toTouch and Action1 place a hit area, ToSkill_1 hits through
	/// SetSkillRangeTargetAttack, and the other actions do nothing beyond the base handling.
	/// </summary>
	public override void BasicActionDoneFunc( ref NoteActionInfo actionInfo )
	{
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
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

	/// <summary>
	/// Finish phase: nothing is added here beyond the base handling.
	/// </summary>
	public override void BasicActionFinishFunc( NoteActionInfo action  )
	{
        base.BasicActionFinishFunc(action);

        switch ( action.action )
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
	/// Ready phases: toReady1 of ToDash_Front and ToDash_Back are the only cases with any work.
	/// </summary>
	public override void BasicActionReadyFunc( NoteActionInfo action, BattleInfos.EnumActionStatus pStatus )
	{
        base.BasicActionReadyFunc(action, pStatus);

        switch ( action.action )
		{
		case BattleInfos.EnumAction.ToDash_Front:
			switch( pStatus )
			{
			case BattleInfos.EnumActionStatus.toReady1:
				// The duration of the front dash animation becomes onTime, so the added force
				// lasts exactly as long as that animation plays.
				Spine.Animation dummyAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity addForceVelocity = new AddForceVelocity();
				addForceVelocity.onTime = dummyAnimation.Duration;
				// The force magnitude comes from DashForce, and its direction comes from
				// getDashDirect applied to the current DashKind.
				addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				addForceVelocity.MaxSpeed = DashMaxSpeed;
				addForceVelocity.pastTime = 0f;
				addForceVelocity.isReducing = false;
				addForceVelocity.isPreventAutoStop = false;

				creatureBasic.setAddForceVelocity(addForceVelocity);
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

		case BattleInfos.EnumAction.ToDash_Back:
			switch( pStatus )
			{
			case BattleInfos.EnumActionStatus.toReady1:
				// Same dash setup as the front dash, but timed to the back-dash animation.
				Spine.Animation dummyAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity addForceVelocity = new AddForceVelocity();
				addForceVelocity.onTime = dummyAnimation.Duration;
				addForceVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				addForceVelocity.MaxSpeed = DashMaxSpeed;
				addForceVelocity.pastTime = 0f;
				addForceVelocity.isReducing = false;
				addForceVelocity.isPreventAutoStop = false;

				creatureBasic.setAddForceVelocity(addForceVelocity);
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

		case BattleInfos.EnumAction.toTouch:
			switch( pStatus )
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
			switch( pStatus )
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
			switch( pStatus )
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
			switch( pStatus )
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
			switch( pStatus )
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

	/// <summary>
	/// BasicAttColinder runs first, then setAttFinish gives the hit area its size and offset for
	/// the action: toTouch gets width 350 at offset x 105.00001, and Action1 gets width 550 at
	/// offset x 275 (175 + 100), both at half the character's collider height.
	/// </summary>
	private void setAttColinder( NoteActionInfo actionInfo )
	{
		BasicAttColinder();
		switch( actionInfo.action )
		{
		case BattleInfos.EnumAction.toTouch:
			setAttFinish(new Vector2( 350, ChaColSize.y ), new Vector2( 105.00001f, ChaColSize.y*0.5f ), false);
			break;

		case BattleInfos.EnumAction.Action1:
			setAttFinish(new Vector2( 550, ChaColSize.y ), new Vector2( 175 + 100, ChaColSize.y*0.5f ), false);
			break;

		case BattleInfos.EnumAction.Action2:
			break;

		case BattleInfos.EnumAction.Action3:
			break;

		case BattleInfos.EnumAction.Action4:
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			setAttFinish(new Vector2( 350, ChaColSize.y ), new Vector2( 105.00001f, ChaColSize.y*0.5f ), false);
			break;
		}
	}
	/// <summary>
	/// BasicAttackInfo fills attInfos for one hit, and the per-action cases then change it in
	/// place.
	/// </summary>
	private void setAttackInfo( NoteActionInfo actionInfo )
	{
		BasicAttackInfo(actionInfo, 1);
		switch( actionInfo.action )
		{
		case BattleInfos.EnumAction.toTouch:
			attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
			attInfos.addForceToX = 50f;
			break;

		case BattleInfos.EnumAction.Action1:
			// Action1's first hit adds the etc option from BattleDataManager, and its last hit
			// knocks the target down. Because this is an else-if, a first hit that is also the
			// last hit (action1 count of 1) gets only the option.
			if (actionInfo.trigeredDoneCount == 1)
            {
                attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, BattleInfos.EnumAction.Action1));
            } else if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.action1)
            {
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 150f;
                attInfos.addForceToY = 300;
                attInfos.isDownAttack = true;
            }
			break;

		case BattleInfos.EnumAction.Action2:
			break;

		case BattleInfos.EnumAction.Action3:
			break;

		case BattleInfos.EnumAction.Action4:
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			// Only the skill's final hit, when the count equals attackDoneCount.skill1, launches
			// the target with force (150, 300) and knocks it down.
			if(actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
            {
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 150f;
                attInfos.addForceToY = 300;
                attInfos.isDownAttack = true;
            }
			break;
		}
	}

	/// <summary>
	/// All cases are empty, so no attack effect is set for any action.
	/// </summary>
	private void setAttEffect( NoteActionInfo actionInfo )
	{
		switch( actionInfo.action )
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

	/// <summary>
	/// Accepts a detected object and trigger count, but case 1 is empty, so nothing happens for any
	/// count.
	/// </summary>
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		switch( triggerCount )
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
        base.BasicActionEventFunc(pAction, strEvent);
    }

	/// <summary>
	/// The base search is called, but its result is discarded; the returned list holds up to
	/// multiAttackToSkill enemies, ordered by nearness.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch()
	{
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
