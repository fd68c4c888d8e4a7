/*
 * Sets up a ranged character whose basic attack fires a fast projectile and whose Action1 and
 * skill apply buffs or debuffs instead of throwing. Awake fixes its stats and fills a single throw
 * pool, and a coroutine started on each enable runs BasicUpdate every frame. When the base class
 * reports a completed action, toTouch launches a pooled projectile through setThrowAttack. Action1
 * applies an effect to team members from getTeamList, and the skill applies one to every creature
 * in skillRangeTargetList. Hits rebuild attInfos through setAttackInfo before the struck creature
 * takes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;


public class CharacterAction_1403 : AutoActionDetecter
{
	public CharacterAction_1403()
	{

	}

	void Awake()
	{
		BasicAwake(new Vector2(140, 260), new Vector2(0, 0));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		//이동속도
		creatureBasic.ability.mAbility.nMoveForce = 20;
		// Moves faster here at 1.3, and the basic range below is 600.
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		//사거리
		creatureBasic.ability.mAbility.nBasicRange = 600;

		actionDistance.Action1 = 600;
		// The skill distance is 0, and SkillTargetSearch also passes 0 when it builds its list.
		actionDistance.Skill1 = 0;

		// Fills one throw pool for this creature with an argument of 1 and no effect pool. Only
		// toTouch draws from it.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(
			creatureBasic,
			creatureBasic.ability,
			1,
			true);
	}

	void Start()
	{
		BasicStart();
	}

	void OnEnable()
	{
		BasicOnEnable();
		// Unity stops coroutines on deactivation, so the per-frame loop is started again on each
		// enable.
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

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
		
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Passes the current action so the base class can tell which attack made the contact.
		ActionTriggerEnter2D(col, activeAction);
	}

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		// Only toTouch sets fields beyond the base values in setAttackInfo, so other actions deal
		// damage with the base attack info.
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
		base.BasicActionDoneFunc(ref actionInfo);

		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
			{
				// The projectile is built from activeAction, the base class's current action, and
				// not from the ref argument.
				setThrowAttack(activeAction);
			}
				break;
		
			case BattleInfos.EnumAction.Action1:
			{
				// For each creature that getTeamList returns, Action1 calls AddBuffDebuffTarget
				// with a third argument of 2 in PvP mode and 1 otherwise. An empty list applies
				// nothing.
				List<DistanceCreature> teamList = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1, true);
				if (teamList.Count > 0)
				{
					for(int i=0;i<teamList.Count;++i)
					{
						CreatureBasic teamCreature = teamList[i].targetCreature;

						if(SingleInstance<BattleDataManager>.Instance.IsPvpBattleMode())
						{
							AddBuffDebuffTarget (teamCreature, actionInfo.action, 2);
						}
						else
						{
							AddBuffDebuffTarget (teamCreature, actionInfo.action, 1);
						}
					}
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
			{
		        // Uses whatever skillRangeTargetList holds when the action finishes, and an empty
		        // list means the skill affects no one.
		        if (skillRangeTargetList.Count > 0)
		        {
					for(int i=0;i<skillRangeTargetList.Count;++i)
					{
						CreatureBasic teamCreature = skillRangeTargetList[i].targetCreature;
						AddBuffDebuffTarget (teamCreature, actionInfo.action, 1);
					}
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
			// Force is applied only at the first ready stage and lasts for the dash animation's
			// duration, with its sign taken from getDashDirect.
			if (pStatus == BattleInfos.EnumActionStatus.toReady1)
			{
				Spine.Animation ani = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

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

	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		// The base values are reset at a 1.0 multiplier, and only toTouch then sets its own attack
		// type and throw box.
		BasicAttackInfo(actionInfo, 1.0f);

		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch:
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				
				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
				// toTouch hits one target with a 150 by 150 box centred on the throw.
				throwInfos.ThrowSizeX = 150.0f;
				throwInfos.ThrowSizeY = 150.0f;
				throwInfos.ThrowCenterX = 0;
				throwInfos.ThrowCenterY = 0;
				throwInfos.ThrowExRadious = 0.0f;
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

	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		// Attack info is filled before the throw is created, so setThrowInfos passes on toTouch's
		// values.
		setAttackInfo(actionInfo);

		if (SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			// The position is read once before the switch, and only the toTouch branch uses it.
			Vector3 pos = creatureBasic.creatureTransform.localPosition;
			float posy = Mathf.Abs(pos.y);

			switch (actionInfo.action)
			{
			case BattleInfos.EnumAction.ToSkill_1:
			{
			}
				break;

			case BattleInfos.EnumAction.toTouch:
			{
				ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
				SkeletonAnimation sa = throwObj.skeletonAnimation;
				throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				sa.state.SetAnimation(0, "attack1_1", true);
				
				// Example: a creature at (200, -50) with direct 1 spawns the projectile at (380,
				// 130) with velocity (350, 30).
				pos.y += 180;
				pos.x += 180f * direct;
				throwObj.SetThrowTypeBasic(pos, new Vector3(1.0f, 1.0f, 1.0f), new Vector2(350 * direct, 30), true);
			}
				break;
			
			case BattleInfos.EnumAction.Action1:
			{
			}
				break;
			}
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

		// The base result is discarded. The targets come from getOtherTeamNearOrderList with
		// multiAttackToSkill and 0.
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 0);
	}
}
