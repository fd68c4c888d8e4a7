/*
 * Sets up one ranged character and reacts to the base class's action lifecycle callbacks. Awake
 * fixes its stats and fills the throw and effect pools, and a coroutine started on each enable
 * runs BasicUpdate every frame. When toTouch, Action1 or ToSkill_1 completes, setThrowAttack first
 * refreshes the shared attInfos and throwInfos through setAttackInfo and then launches a pooled
 * throw object with its own animation, position, scale and velocity. Hits reported through
 * setTargetAttack rebuild attInfos for that action before the struck creature takes them. The
 * Action1 projectile changes behaviour when it reports "action1_1_finish" through
 * SendThrowEventInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;


public class CharacterAction_1402 : AutoActionDetecter
{
	public CharacterAction_1402()
	{

	}

	void Awake()
	{
		// Base setup with two vectors and a ranged attack type runs first, and the stat lines that
		// follow tune this character.
		BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		//이동속도
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 0.5f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		//사거리
		creatureBasic.ability.mAbility.nBasicRange = 500;

		// Action1 is used from 600 and the skill from 800, both beyond the basic range of 500 set
		// above.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 800;

		// Fills the throw pool for this creature with an argument of 2 before any throw is
		// requested, because setThrowAttack later draws from it through getAbleThrowObj.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(
			creatureBasic,
			creatureBasic.ability,
			2,
			true);

        // Sets up the effect pool for this creature in the same way, with an argument of 2.
        SingleInstance<PrefabManager>.Instance.InitEffectDic(
	        creatureBasic,
	        creatureBasic.ability,
	        2);
	}

	void Start()
	{
		BasicStart();
	}

	void OnEnable()
	{
		BasicOnEnable();
		// Unity stops coroutines when the object is deactivated, so the loop is started again on
		// every enable and runs only while the object is active.
		StartCoroutine(UpdateRator());
	}
	
	IEnumerator UpdateRator()
	{
		// The loop never exits by itself, and yielding null resumes it on the next frame, which
		// gives one BasicUpdate per frame.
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
		// Passes the action that is running now so the base class can tell which attack made the
		// contact.
		ActionTriggerEnter2D(col, activeAction);
	}

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		// Rebuilds attInfos for this action after the base handling, so the damage carries this
		// character's per-action settings, such as the extra option that Action1 adds.
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos);
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		setAttEffect(actionInfo);

		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
		{
			// At the start of toTouch the creature is pushed 50 units along its facing direction.
			if(creatureBasic.facingRight == true)
				creatureBasic.setCreatureAddForce(new Vector2(50.0f, 0.0f));
			else
				creatureBasic.setCreatureAddForce(new Vector2(-50.0f, 0.0f));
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
		// The base runs first. Throws are then fired with activeAction, the action the base class
		// holds as current, and not with the ref argument.
		base.BasicActionDoneFunc(ref actionInfo);

		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
		{
			setThrowAttack(activeAction);
		}
			break;
		
		case BattleInfos.EnumAction.Action1:
		{
			setThrowAttack(activeAction);
		}
			break;
			
		case BattleInfos.EnumAction.ToSkill_1:
		{
			setThrowAttack(activeAction);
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
		{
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

	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);

		switch (action.action)
		{
		case BattleInfos.EnumAction.ToDash_Front:
			// Force is applied only at the first ready stage, and it lasts as long as the dash
			// animation, so the push ends together with that animation.
			if (pStatus == BattleInfos.EnumActionStatus.toReady1)
			{
				Spine.Animation ani = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

				AddForceVelocity forceVel;
				forceVel.onTime = ani.Duration;
				// The sign returned by getDashDirect for the current DashKind sets the direction
				// of the push.
				forceVel.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				forceVel.MaxSpeed = DashMaxSpeed;
				forceVel.pastTime = 0;
				forceVel.isReducing = false;
				forceVel.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(forceVel);
			}
			break;
			
		case BattleInfos.EnumAction.ToDash_Back:
			if (pStatus == BattleInfos.EnumActionStatus.toReady1)
			{
				Spine.Animation ani = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

				AddForceVelocity forceVel;
				forceVel.onTime = ani.Duration;
				forceVel.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				forceVel.MaxSpeed = DashMaxSpeed;
				forceVel.pastTime = 0;
				forceVel.isReducing = false;
				forceVel.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(forceVel);
			}
			break;
			
		case BattleInfos.EnumAction.toTouch:
		{
			switch (pStatus)
			{
				case BattleInfos.EnumActionStatus.toReady1: break;
				case BattleInfos.EnumActionStatus.toReady2: break;
				case BattleInfos.EnumActionStatus.toReady3: break;
				case BattleInfos.EnumActionStatus.toReady4: break;
				case BattleInfos.EnumActionStatus.toReady5: break;
			}
		}
			break;
		
		case BattleInfos.EnumAction.Action1:
			{
			switch (pStatus)
			{
				case BattleInfos.EnumActionStatus.toReady1: break;
				case BattleInfos.EnumActionStatus.toReady2: break;
				case BattleInfos.EnumActionStatus.toReady3: break;
				case BattleInfos.EnumActionStatus.toReady4: break;
				case BattleInfos.EnumActionStatus.toReady5: break;
			}
		}
			break;
			
		case BattleInfos.EnumAction.Action2:
			break;
			
		case BattleInfos.EnumAction.Action3:
			{
				switch (pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1: break;
				case BattleInfos.EnumActionStatus.toReady2: break;
				case BattleInfos.EnumActionStatus.toReady3: break;
				case BattleInfos.EnumActionStatus.toReady4: break;
				case BattleInfos.EnumActionStatus.toReady5: break;
				}
			}
			break;

		case BattleInfos.EnumAction.Action4:
			{
				switch (pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1: break;
				case BattleInfos.EnumActionStatus.toReady2: break;
				case BattleInfos.EnumActionStatus.toReady3: break;
				case BattleInfos.EnumActionStatus.toReady4: break;
				case BattleInfos.EnumActionStatus.toReady5: break;
				}
			}
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			{
				switch (pStatus)
				{
				case BattleInfos.EnumActionStatus.toReady1: break;
				case BattleInfos.EnumActionStatus.toReady2: break;
				case BattleInfos.EnumActionStatus.toReady3: break;
				case BattleInfos.EnumActionStatus.toReady4: break;
				case BattleInfos.EnumActionStatus.toReady5: break;
				}
			}
			break;
		}
	}

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();	

		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
		{
		}
			break;
		
		case BattleInfos.EnumAction.Action1:
		{
		}
			break;
			
		case BattleInfos.EnumAction.Action2:
			break;
			
		case BattleInfos.EnumAction.Action3:
			break;

		case BattleInfos.EnumAction.Action4:
			break;

		case BattleInfos.EnumAction.ToSkill_1:
		{
		}
			break;
		}
	}

	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		// The base values are reset at a 1.0 multiplier first, and the cases below then overwrite
		// the shared attInfos and throwInfos fields. setThrowAttack and setTargetAttack read these
		// fields right after this call, so the call must come before either of them uses the
		// values.
		BasicAttackInfo(actionInfo, 1.0f);

		switch (actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:
		{
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			
			// toTouch hits one target with a 100 by 100 box centred on the throw.
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 100.0f;
			throwInfos.ThrowSizeY = 100.0f;
			throwInfos.ThrowCenterX = 0;
			throwInfos.ThrowCenterY = 0;
			throwInfos.ThrowExRadious = 0.0f;
		}
			break;
		
		case BattleInfos.EnumAction.Action1:
		{
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 100.0f;
			throwInfos.ThrowSizeY = 120.0f;
			throwInfos.ThrowCenterX = 30.0f;
			throwInfos.ThrowCenterY = 45.0f;
			throwInfos.ThrowExRadious = 0.0f;
			// Action1 uses a 100 by 120 box offset by (30, 45) and adds one option entry from
			// BattleDataManager for this action, with a third argument of 1.
			throwInfos.isDontGroundTrigerAble = true;

			attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
		}
			break;
			
		case BattleInfos.EnumAction.Action2:
			break;
			
		case BattleInfos.EnumAction.Action3:
			break;

		case BattleInfos.EnumAction.Action4:
			break;

		case BattleInfos.EnumAction.ToSkill_1:
		{
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			
			// The skill uses the HIT_APEAR kind with a 100 by 150 box raised by 60.
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			throwInfos.ThrowSizeX = 100.0f;
			throwInfos.ThrowSizeY = 150.0f;
			throwInfos.ThrowCenterX = 0;
			throwInfos.ThrowCenterY = 60.0f;
			throwInfos.ThrowExRadious = 0.0f;
			throwInfos.isDontGroundTrigerAble = true;
		}
			break;
		}
	}

	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo(actionInfo);

		// Without a PrefabManager instance only the attack info is refreshed and no throw is
		// spawned.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			switch (actionInfo.action)
			{
			case BattleInfos.EnumAction.toTouch:
			{
				ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
				Vector3 pos = creatureBasic.creatureTransform.localPosition;
				float posy = Mathf.Abs(pos.y);

				SkeletonAnimation sa = throwObj.skeletonAnimation;
				// The throw receives the attack and throw info that setAttackInfo has just filled
				// in, so the order of these two calls matters.
				throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				sa.state.SetAnimation(0, "attack1_1", true);
				
				// Example: a creature at (200, -50) with direct 1 spawns the throw at (300, 100),
				// and the throw moves with velocity (40, 30).
				pos.y += 150;
				pos.x += 100 * direct;
				throwObj.SetThrowTypeBasic(pos, new Vector3(1.0f, 1.0f, 1.0f), new Vector2(40 * direct, 30), true, 1.0f, 0);
				// Random.Range with int arguments leaves out its upper bound, so the first value
				// passed to Throw_Wave lies between 110 and 149.
				StartCoroutine(Throw_Wave(throwObj, UnityEngine.Random.Range(10, 50) + 100, 0.2f));
			}
				break;
			
			case BattleInfos.EnumAction.Action1:
			{
				ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
				Vector3 pos = creatureBasic.creatureTransform.localPosition;
				float posy = Mathf.Abs(pos.y);

				SkeletonAnimation sa = throwObj.skeletonAnimation;
				throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				// Plays action1_1 once. The event sent when it finishes is handled in
				// SendThrowEventInfo.
				sa.state.SetAnimation(0, "action1_1", false);
				pos.y = pos.y;
				pos.x += 100 * direct;

				Vector3 throwScale = new Vector3(1.0f, 1.0f, 1.0f);
				// The x scale is -1.5 when facing right and 1.5 otherwise, so the sprite is
				// mirrored to match the facing.
				if (creatureBasic.facingRight == true)
				{
					throwScale = new Vector3(-1.5f, 1.5f, 1.0f);
				}
				else
				{
					throwScale = new Vector3(1.5f, 1.5f, 1.0f);
				}

				// Starts with zero velocity. Its movement comes from the AddForce in the
				// "action1_1_finish" handler.
				throwObj.SetThrowTypeBasic(pos, throwScale, new Vector2(0 , 0), false);
			}
				break;
			
			case BattleInfos.EnumAction.ToSkill_1:
			{
                // Nothing is thrown when FindFrontBackOtherTeam(true) returns null.
                CreatureBasic targetCreature =  FindFrontBackOtherTeam(true);
                if (targetCreature != null)
                {   
	                ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
	                Vector3 pos = creatureBasic.creatureTransform.localPosition;
	                float posy = Mathf.Abs(pos.y);

	                SkeletonAnimation sa = throwObj.skeletonAnimation;
	                throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
	                sa.state.SetAnimation(0, "skill_1", false);
	                pos.y = creatureBasic.creatureTransform.localPosition.y;
	                // Placed at the target's x position but at the caster's own y position.
	                pos.x = targetCreature.creatureTransform.localPosition.x;

	                // Doubled scale. Here x is flipped when facing left, which is the opposite of
	                // Action1's rule.
	                Vector3 throwScale = new Vector3(2.0f, 2.0f, 1.0f);
	                if (creatureBasic.facingRight == false)
	                {
		                throwScale.x *= -1.0f;
	                }

	                throwObj.SetThrowTypeBasic(pos, throwScale, new Vector3(0, 0), true, 0f);
                }
			}
				break;
			}
		}
	}

    void setAttEffect(NoteActionInfo actionInfo)
	{
		string resPath = string.Empty;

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

	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		// Other event names get only the base handling.
		base.SendThrowEventInfo(strEvent, targetThrow);

		switch (strEvent)
		{
			case "action1_1_finish":
			{
				// Sets the flag, switches to a looping action1_2 with the trigger off, and pushes
				// the body 40 units along direct.
				targetThrow.isPreventAniFinishTriger = true;
                targetThrow.skeletonAnimation.state.SetAnimation(0, "action1_2", true);
				targetThrow.setTriggerOn(false);

				targetThrow.body.AddForce(new Vector2(40 * direct, 0.0f));
			}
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
		// The base result is discarded. The targets come from getOtherTeamNearOrderList with
		// multiAttackToSkill and 300.
		base.SkillTargetSearch();

		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 300);
	}
}
