/*
 * Drives a ranged character whose tap attack is the only move that spawns a throw object. Awake
 * sets its stats and registers throw objects with PrefabManager, and a coroutine started from
 * OnEnable calls BasicUpdate every frame. In BasicActionDoneFunc the base done step runs first;
 * then the tap fires a projectile, Action1 sizes the attack collider through setAttColinder, and
 * the skill goes straight to SetSkillRangeTargetAttack. setAttackInfo tunes the hit data per
 * action, and SkillTargetSearch hands back skillRangeTargetList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

/// <summary>
/// 투사 : 원거리 딜 
/// </summary>
public class CharacterAction_1201 : AutoActionDetecter 
{		
	int	randDetectCount = 0;

	/// <summary>
	/// Unity runs Awake before Start, so the stats are set before BasicStart. The skill reach of
	/// 800 is wider than Action1's 600, and both exceed the basic range of 500.
	/// </summary>
	void Awake ()
	{
		BasicAwake(new Vector2(140, 260), new Vector2(0, 0));

		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		creatureBasic.ability.mAbility.nMoveForce = 20.0f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 500;

		actionDistance.Action1		 = 600;		
		actionDistance.Skill1		 = 800;
		actionDistance.SkillMaxRange = 800;

		// setThrowAttack draws its tap projectile from this manager through getAbleThrowObj.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
	}

	void Start ()
	{
		BasicStart();
	}

	/// <summary>
	/// Starts the per-frame loop on each enable; there is no Update method, so BasicUpdate runs
	/// only from UpdateRator.
	/// </summary>
	void OnEnable()
	{
		BasicOnEnable();
		StartCoroutine(UpdateRator());
	}

	IEnumerator UpdateRator()
	{
		// Calls BasicUpdate once per frame until the coroutine is stopped.
		while(true)
		{			
			BasicUpdate();
			yield return null;
		}
	}
	
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{	
	}

	/// <summary>
	/// Passes trigger contacts, together with the currently active action, to the base hit
	/// handling.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		ActionTriggerEnter2D(col, activeAction);
	}

	/// <summary>
	/// setAttackInfo runs between the base step and setDamaged, so the damage uses attInfos tuned
	/// for this action.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		
		setAttackInfo(actionInfo);
		
		colCreature.setDamaged(attInfos);
	}

	/// <summary>
	/// BasicAttackInfo fills the shared values, and the switch then overrides them per action;
	/// actions that are not listed keep the base values.
	/// </summary>
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo(actionInfo, 1);		
		
		switch(actionInfo.action)
		{	
			// Tap: a HIT_ONE throw with a 100 × 100 area and no centre offset.
			case BattleInfos.EnumAction.toTouch		:	attInfos.attType		 = AttackEffectType.RANGE;
							attInfos.attForceType	 = ATTACK_FORCE_KIND.NONE;
							throwInfos.throwKind	 = ThrowObject.THROW_KIND.HIT_ONE;
							throwInfos.ThrowSizeX	 = 100.0f;	// x사이즈
							throwInfos.ThrowSizeY	 = 100.0f;	// y사이즈
							throwInfos.ThrowCenterX	 = 0.0f;	
							throwInfos.ThrowCenterY	 = 0.0f;	
							throwInfos.ThrowExRadious= 0.0f;		// 추가 반경   
							throwInfos.isArrowAngle  = true;
							break;
									
			// Action1 only adds an x force of 50; every other field keeps its BasicAttackInfo
			// value.
			case BattleInfos.EnumAction.Action1		:	attInfos.addForceToX = 50.0f;
							break;
							
			// Only the hit with trigeredDoneCount 2 becomes a down attack; hit 1 and hits 3 onward
			// do not.
			case BattleInfos.EnumAction.ToSkill_1	:	if(actionInfo.trigeredDoneCount == 2)
							{
								attInfos.isDownAttack 	 = true;
							}
							break;
		}
	}
	
	/// <summary>
	/// Called from BasicActionDoneFunc for Action1. It resets the collider through BasicAttColinder
	/// and then passes setAttFinish vectors chosen per action and hit count.
	/// </summary>
	void setAttColinder(NoteActionInfo actionInfo)
	{	
		BasicAttColinder ();
		
		switch(actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch		: break;
						
			// The first hit (trigeredDoneCount 1) uses (200, 150) as the second vector; any other
			// count, including 0 or 2, uses (600, 150). The first vector stays (400, 300).
			case BattleInfos.EnumAction.Action1		: 	switch(actionInfo.trigeredDoneCount)
														{
															case 1	: 	setAttFinish(new Vector2(400, 300), new Vector2(200, 150), false);
																		break;
																		
															default	: 	setAttFinish(new Vector2(400, 300), new Vector2(600, 150), false);
																		break;
														}
							break;
							
			case BattleInfos.EnumAction.Action2		: break;
							
			case BattleInfos.EnumAction.Action3		: break;
							
			case BattleInfos.EnumAction.Action4		: break;
							
			// The skill case keeps the same first vector and widens the second to (660, 150).
			case BattleInfos.EnumAction.ToSkill_1	: setAttFinish(new Vector2(400, 300), new Vector2(660, 150), false);
									      			  break;
		}
	}

	/// <summary>
	/// Only the base start step has an effect; every case is empty.
	/// </summary>
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		
		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch		: break; 
			case BattleInfos.EnumAction.Action1		: break; 
			case BattleInfos.EnumAction.Action2		: break; 
			case BattleInfos.EnumAction.Action3		: break; 
			case BattleInfos.EnumAction.Action4		: break; 
			case BattleInfos.EnumAction.ToSkill_1	: break;
		}
	}

	/// <summary>
	/// Here the base done step runs first for every action, before the per-action work below.
	/// </summary>
	public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		
		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch		: 	setThrowAttack(actionInfo);
							break;
	            			
			case BattleInfos.EnumAction.Action1		: 	setAttColinder(actionInfo);
							break;
							
			// The skill calls SetSkillRangeTargetAttack right away; no throw object is involved.
			case BattleInfos.EnumAction.ToSkill_1	: SetSkillRangeTargetAttack(actionInfo);
							break;			
		}
	}
	
	/// <summary>
	/// Only the base finish step has an effect; every case is empty.
	/// </summary>
	public override void BasicActionFinishFunc (NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);

		switch (action.action)
		{
			case BattleInfos.EnumAction.toTouch		: break; 
			case BattleInfos.EnumAction.Action1		: break; 
			case BattleInfos.EnumAction.Action2		: break; 
			case BattleInfos.EnumAction.Action3		: break; 
			case BattleInfos.EnumAction.Action4		: break; 
			case BattleInfos.EnumAction.ToSkill_1   : break;
		}
	}
	
	/// <summary>
	/// At toReady1 of a dash, pushes the creature for the dash animation's Duration. The force is
	/// DashForce scaled by getDashDirect for DashKind, capped at DashMaxSpeed, and pastTime 0
	/// restarts the timer for each dash.
	/// </summary>
	public override void BasicActionReadyFunc (NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
		base.BasicActionReadyFunc(action, pStatus);

		switch (action.action)
		{
			case BattleInfos.EnumAction.ToDash_Front:
						if(pStatus == BattleInfos.EnumActionStatus.toReady1)
						{
							Spine.Animation dashMove = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);

	                        AddForceVelocity addVelocity = new AddForceVelocity();
	                        addVelocity.onTime = dashMove.Duration;
	                        addVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
	                        addVelocity.MaxSpeed = DashMaxSpeed;
	                        addVelocity.pastTime = 0;
	                        addVelocity.isReducing = false;
	                        addVelocity.isPreventAutoStop = false;
	                        creatureBasic.setAddForceVelocity(addVelocity);
						}
						break;

			case BattleInfos.EnumAction.ToDash_Back:
						if(pStatus == BattleInfos.EnumActionStatus.toReady1)
						{
							Spine.Animation dashMove = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);

	                        AddForceVelocity addVelocity = new AddForceVelocity();	
	                        addVelocity.onTime = dashMove.Duration;
	                        addVelocity.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
	                        addVelocity.MaxSpeed = DashMaxSpeed;
	                        addVelocity.pastTime = 0;
	                        addVelocity.isReducing = false;
	                        addVelocity.isPreventAutoStop = false;
	                        creatureBasic.setAddForceVelocity(addVelocity);
						}
						break;
		
			// The other actions add nothing to the base ready step.
			case BattleInfos.EnumAction.toTouch:
						switch(pStatus)
						{
							case BattleInfos.EnumActionStatus.toReady1: break;
							case BattleInfos.EnumActionStatus.toReady2: break;
							case BattleInfos.EnumActionStatus.toReady3: break;
							case BattleInfos.EnumActionStatus.toReady4: break;
							case BattleInfos.EnumActionStatus.toReady5: break;
						}
						break;
			
			case BattleInfos.EnumAction.Action1:
						switch(pStatus)
						{
							case BattleInfos.EnumActionStatus.toReady1: break;
							case BattleInfos.EnumActionStatus.toReady2: break;
							case BattleInfos.EnumActionStatus.toReady3: break;
							case BattleInfos.EnumActionStatus.toReady4: break;
							case BattleInfos.EnumActionStatus.toReady5: break;
						}
						break;
			
			case BattleInfos.EnumAction.Action2:
						switch(pStatus)
						{
							case BattleInfos.EnumActionStatus.toReady1: break;
							case BattleInfos.EnumActionStatus.toReady2: break;
							case BattleInfos.EnumActionStatus.toReady3: break;
							case BattleInfos.EnumActionStatus.toReady4: break;
							case BattleInfos.EnumActionStatus.toReady5: break;
						}
						break;
			
			case BattleInfos.EnumAction.Action3:
						switch(pStatus)
						{
							case BattleInfos.EnumActionStatus.toReady1: break;
							case BattleInfos.EnumActionStatus.toReady2: break;
							case BattleInfos.EnumActionStatus.toReady3: break;
							case BattleInfos.EnumActionStatus.toReady4: break;
							case BattleInfos.EnumActionStatus.toReady5: break;
						}
						break;
			
			case BattleInfos.EnumAction.Action4:
						switch(pStatus)
						{
							case BattleInfos.EnumActionStatus.toReady1: break;
							case BattleInfos.EnumActionStatus.toReady2: break;
							case BattleInfos.EnumActionStatus.toReady3: break;
							case BattleInfos.EnumActionStatus.toReady4: break;
							case BattleInfos.EnumActionStatus.toReady5: break;
						}
						break;
			
			case BattleInfos.EnumAction.ToSkill_1:
						switch(pStatus)
						{
							case BattleInfos.EnumActionStatus.toReady1: break;
							case BattleInfos.EnumActionStatus.toReady2: break;
							case BattleInfos.EnumActionStatus.toReady3: break;
							case BattleInfos.EnumActionStatus.toReady4: break;
							case BattleInfos.EnumActionStatus.toReady5: break;
						}
						break;
		}
    }

	/// <summary>
	/// setAttackInfo runs first so that throwInfos and attInfos match the action. If no
	/// PrefabManager instance exists, nothing spawns.
	/// </summary>
	void setThrowAttack(NoteActionInfo actionInfo)
	{				
		setAttackInfo(actionInfo);

		if (SingleInstance<PrefabManager>.IsInstanceNotNull())
		{	
			// The start position is read once before the switch; only the tap case offsets and
			// uses it.
			Vector3 toPos = creatureBasic.cachedTransform.localPosition;
			float posY = Mathf.Abs(toPos.y);

			switch(actionInfo.action)
			{
				// Tap: one throw playing the looping attack1_1 animation. For example, with the
				// caster at (100, 0) and direct 1, it starts at (280, 180) with velocity argument
				// (350, 30).
				case BattleInfos.EnumAction.toTouch		: 	ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);	
															
															SkeletonAnimation throwSkeletonAnimation = throwObj.skeletonAnimation;
															
															throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
															throwSkeletonAnimation.state.SetAnimation(0, "attack1_1", true);
															
															toPos.y += 180.0f;
															toPos.x += 180.0f * direct;
															throwObj.SetThrowTypeBasic(toPos, new Vector3(1, 1, 1), new Vector3(350.0f * direct, 30.0f), true, 1.4f);
															break;
							
				// Action1 and ToSkill_1 spawn nothing here; their hits come from setAttColinder
				// and SetSkillRangeTargetAttack in BasicActionDoneFunc.
				case BattleInfos.EnumAction.Action1		: 	
															break;
							
				case BattleInfos.EnumAction.ToSkill_1	: 	
															break;
			}
		}
	}

	/// <summary>
	/// Starts SetRemoteEffectRator, which yields a single frame and then ends.
	/// </summary>
	public void SetRemoteEffect(NoteActionInfo actionInfo, Vector3 toPos)
	{
		StartCoroutine(SetRemoteEffectRator(actionInfo, toPos));
	}
	
	IEnumerator SetRemoteEffectRator(NoteActionInfo actionInfo, Vector3 toPos)
	{
		yield return null;
	}

	public override void BasicSkillEventFunc (string[] strEvent)
	{
		base.BasicSkillEventFunc(strEvent);
	}

	public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc(pAction, strEvent);
	}

	/// <summary>
	/// Runs the base search and getOtherTeamNearOrderList, ignoring both return values. It returns
	/// the skillRangeTargetList field as it stands after those calls.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch ()
	{
		base.SkillTargetSearch();
		
		getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
		
		return skillRangeTargetList;
	}
}
