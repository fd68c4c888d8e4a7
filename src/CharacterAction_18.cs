/*
 * Sets up a ranged character whose basic attack leaves a ground effect under the target, whose
 * Action1 buffs teammates, and whose skill strikes through a projectile. In Awake it writes its
 * stats and readies the PrefabManager effect and throw dictionaries, which setThrowAttack and
 * setTargetHitEffect draw objects from later. On ToSkill_1's done phase, setThrowAttack places one
 * throw object carrying the attack data on the nearest enemy and adds plain effect copies on the
 * next enemies. The damage itself arrives later, when that throw object sends "actDone" back to
 * SendThrowEventInfo. OnEnable starts a per-frame BasicUpdate loop, the same as for other
 * characters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CharacterAction_18 : AutoActionDetecter
{
    private static Dictionary<string, int> bfm = null;

	public CharacterAction_18() 
	{
	}
	void Awake()
	{
        // Base setup is called first with (140, 230) and a zero second vector, and the values
        // below are written after it.
        BasicAwake(new Vector2(140, 230), new Vector2(0f, 0f));
		// Ranged attack type with count 1 and a distance value of 100.
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0;
		// Basic range and Action1 reach are both 600; Skill1 reach is 0.
		creatureBasic.ability.mAbility.nBasicRange = 600;
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 0;

		// The effect dictionary is given 6 and the throw dictionary 1 for this creature, matching
		// getAbleEffectObj and getAbleThrowObj calls made later in this class.
		SingleInstance<PrefabManager>.Instance.InitEffectDic(creatureBasic, creatureBasic.ability, 6);
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1);
    }

    void Start() {
        BasicStart();
    }

	void OnEnable()
	{
		BasicOnEnable();
        // A deactivated GameObject loses its coroutines, so each OnEnable starts a new update
        // loop.
        StartCoroutine(UpdateRator());
	}

    /// <summary>
    /// Calls BasicUpdate once per frame; yield return null resumes on the next frame.
    /// </summary>
    System.Collections.IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

	public void setAutoDetecterRange( int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature )
    {
    }

	void OnTriggerEnter2D( Collider2D col) 
	{
		ActionTriggerEnter2D(col, activeAction);
	}

	/// <summary>
	/// Damage is applied from attInfos after setAttackInfo fills it, and then a hit effect is
	/// spawned for the target.
	/// </summary>
	public override void setTargetAttack( CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null )
	{
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos);
		setTargetHitEffect(colCreature, actionInfo);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
        base.BasicActionStartFunc(actionInfo);
		setAttEffect(actionInfo);
		switch( actionInfo.action )
		{
		// toTouch pushes the character 50 units toward the side it faces.
		case BattleInfos.EnumAction.toTouch:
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
			break;
		}
	}

	/// <summary>
	/// Done phase: toTouch places its hit area, Action1 buffs teammates, and ToSkill_1 launches the
	/// projectile.
	/// </summary>
	public override void BasicActionDoneFunc( ref NoteActionInfo actionInfo )
	{
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action) {
		case BattleInfos.EnumAction.toTouch:
			// The hit area is built from activeAction, not from the actionInfo passed to this
			// method.
			setAttColinder(activeAction);
			break;

		case BattleInfos.EnumAction.Action1:
			// Gets a team list sized by GetEtcTargetCount for Action1 with a base of 1; a null
			// list skips the buff, and each creature in the list receives Action1's buff or
			// debuff.
			List<DistanceCreature> dcforhp = getTeamList(true, GetEtcTargetCount(actionInfo.action, 1), true, true);
			if (dcforhp != null)
			{
				for (int t = 0; t < dcforhp.Count; t++)
				{
					CreatureBasic ccreature = dcforhp[t].targetCreature;
					this.AddBuffDebuffTarget(ccreature, actionInfo.action);
				}
			}
			break;

		case BattleInfos.EnumAction.Action2:
			break;

		case BattleInfos.EnumAction.Action3:
			break;

		case BattleInfos.EnumAction.Action4:
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			setThrowAttack(actionInfo);
			break;
		}
	}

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
	/// Ready phases: only toReady1 of ToDash_Front does any work, adding a dash force timed to the
	/// front-dash animation.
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
				// onTime is the dash animation's duration, and MaxForce is DashForce multiplied by
				// the direction from the current DashKind.
				Spine.Animation dummyAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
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
	/// toTouch's hit area is 800 wide at offset x 500 and half the collider height; every other
	/// action leaves it as BasicAttColinder set it.
	/// </summary>
	private void setAttColinder( NoteActionInfo actionInfo )
	{
		BasicAttColinder();
		switch( actionInfo.action )
		{
		case BattleInfos.EnumAction.toTouch:
			setAttFinish(new Vector2( 800, ChaColSize.y ), new Vector2( 500, ChaColSize.y*0.5f ), false);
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
	/// toTouch hits are marked as a RANGE effect with no knock force; the skill's final hit instead
	/// launches the target with force (200, 250), knocks it down and adds the skill's etc option.
	/// </summary>
	private void setAttackInfo( NoteActionInfo actionInfo )
	{
		BasicAttackInfo(actionInfo, 1);
		switch( actionInfo.action )
		{
		case BattleInfos.EnumAction.toTouch:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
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
			if(actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
            {
                attInfos.addForceToX = 200f;
                attInfos.addForceToY = 250f;
                attInfos.isDownAttack = true;
				attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, BattleInfos.EnumAction.ToSkill_1));

			}
			break;
		}
	}

	/// <summary>
	/// attInfos is filled before any projectile is created, because the throw object receives
	/// attInfos through setThrowInfos.
	/// </summary>
	private void setThrowAttack( NoteActionInfo actionInfo )
	{
		this.setAttackInfo(actionInfo);
		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			switch( actionInfo.action )
			{
				case BattleInfos.EnumAction.ToSkill_1:
					// Targets come back nearest first, up to multiAttackToSkill of them; an empty
					// list spawns nothing.
					List<DistanceCreature> projectileList = getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
					if (projectileList.Count > 0)
					{
						ThrowObject mainTh = null;
						for (int i = 0; i < projectileList.Count; i++)
						{
							SkeletonAnimation skele = null;
							CreatureBasic find = projectileList[i].targetCreature;
							// Index 0 must be handled first, since it creates mainTh, and the
							// later effect objects copy mainTh's sorting order. For example, three
							// targets give one throw object and two effect-only copies.
							if (i == 0)
							{
								mainTh = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
								skele = mainTh.skeletonAnimation;
								mainTh.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
							} else
							{
								EffectObject effect = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
								skele = effect.effectSkeleton;
								effect.setThrowForEffect(creatureBasic, BattleInfos.EnumAction.ToSkill_1, null, mainTh.skeleton.cachedRenderer.sortingOrder);
							}
							// Each object plays "skill" once, unaffected by time scale, and sits
							// at its target's position. Its x scale is -1 when the character faces
							// right and 1 otherwise.
							skele.state.SetAnimation(0, "skill", false);
							skele.IgnoreTimeScale = true;
							if (creatureBasic.facingRight)
								skele.cachedTransform.localScale = new Vector3(-1, 1, 1);
							else
								skele.cachedTransform.localScale = new Vector3(1, 1, 1);
							skele.cachedTransform.localPosition = find.creatureTransform.localPosition;
						}
					}
					break;
			}
		}
	}

	/// <summary>
	/// When a ToSkill_1 throw object reports "actDone", the range attack uses that throw's own
	/// action info; all other events get only the base handling.
	/// </summary>
	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
		base.SendThrowEventInfo(strEvent, targetThrow);
		switch (targetThrow.throwAction.action)
		{
			case BattleInfos.EnumAction.ToSkill_1:
				switch (strEvent)
				{
					case "actDone":
						SetSkillRangeTargetAttack(targetThrow.throwAction);
						break;
				}
				break;
		}
	}


	/// <summary>
	/// Only toTouch has a case, and it is empty, so sEffectName is never used and no effect is set.
	/// </summary>
	private void setAttEffect( NoteActionInfo actionInfo )
	{
		string sEffectName = string.Empty;
		switch( actionInfo.action )
		{
		case BattleInfos.EnumAction.toTouch:
			break;
		}
	}

	/// <summary>
	/// Only toTouch spawns a hit effect, and only when the PrefabManager instance exists.
	/// </summary>
	private void setTargetHitEffect( CreatureBasic targetCreature, NoteActionInfo actionInfo )
	{
		switch( actionInfo.action )
		{
		case BattleInfos.EnumAction.toTouch:
			if(SingleInstance<PrefabManager>.IsInstanceNotNull())
			{
				EffectObject effect = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(creatureBasic);
                effect.setThrowForEffect(targetCreature, BattleInfos.EnumAction.NoneAction, null,0,true);
                // The effect takes the target's x and z position but sits on the ground line from
                // GroundBasicY, at unit scale, and plays "attack1" once.
                Vector3 posEffect = targetCreature.cachedTransform.localPosition;
				posEffect.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
				effect.cachedTransform.localPosition = posEffect;
				effect.cachedTransform.localScale = new Vector3(1,1,1);
				effect.effectSkeleton.state.SetAnimation(0, "attack1", false);
			}
			break;
		}
	}
    
	/// <summary>
	/// Case 1 is empty, so no trigger count causes any action.
	/// </summary>
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		switch( triggerCount )
		{
		case 1:
			break;
		}
	}

    /// <summary>
    /// Skill and action events are passed straight to the base handlers.
    /// </summary>
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }

    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc(pAction, strEvent);
    }
    /// <summary>
    /// The base search runs, but its result is dropped; the returned list holds the nearest enemies
    /// up to multiAttackToSkill, the same search setThrowAttack uses.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
        return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
    }
}
