/*
 * Drives one ranged character: Awake sets its movement and range stats and registers throw objects
 * with PrefabManager, and a coroutine started in OnEnable calls BasicUpdate every frame. When the
 * base class reports an action step, the overrides fill attInfos and throwInfos for that action
 * and spawn throw objects taken from PrefabManager. The tap attack fires one moving projectile,
 * and Action1 places one projectile on each chosen enemy. The skill launches one throw whose
 * "actDone" animation event later runs the base done step and SetSkillRangeTargetAttack, so the
 * skill's hit is timed by the throw rather than by the caster's done callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CharacterAction_12 : AutoActionDetecter
{		
	int	randDetectCount = 0;

	private	static	Dictionary<string, int> act_Rand;

	/// <summary>
	/// Unity runs Awake before Start, so these stats and the PrefabManager registration are in
	/// place before BasicStart and before any attack spawns throws; Action1 and Skill1 reach 1000,
	/// beyond the basic range of 650.
	/// </summary>
	void Awake ()
	{
		BasicAwake(new Vector2(140, 260), new Vector2(0, 0));

		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

		creatureBasic.ability.mAbility.nMoveForce = 20.0f;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 650;

		actionDistance.Action1		= 1000;		
		actionDistance.Skill1		= 1000;
		actionDistance.SkillMaxRange	= 1000;

		// setThrowAttack later draws its projectiles from this same manager through
		// getAbleThrowObj.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 5, true);
	}

	void Start ()
	{
		BasicStart();		
	}

	/// <summary>
	/// Each enable calls BasicOnEnable and then starts the per-frame loop; the class has no Update
	/// method, so BasicUpdate runs only through UpdateRator.
	/// </summary>
	void OnEnable()
	{
		BasicOnEnable();
		StartCoroutine(UpdateRator());
	}

	IEnumerator UpdateRator()
	{
		// Calls BasicUpdate once and yields one frame on each pass, until the coroutine is
		// stopped.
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
	/// Passes any 2D trigger contact to the base class together with the action active at that
	/// moment, so hit handling depends on activeAction when the contact happens.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		ActionTriggerEnter2D(col, activeAction);
	}

	/// <summary>
	/// Applies a hit to colCreature. setAttackInfo runs between the base step and setDamaged, so
	/// the damage uses the attInfos built for this action.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		
		setAttackInfo(actionInfo);
		
		colCreature.setDamaged(attInfos);
	}

	/// <summary>
	/// BasicAttackInfo supplies the shared values first, and the switch then overrides them per
	/// action; actions that are not listed keep only the base values.
	/// </summary>
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo(actionInfo, 1);		
		
		switch(actionInfo.action)
		{	
			case BattleInfos.EnumAction.toTouch		:	attInfos.attType = AttackEffectType.RANGE;
							attInfos.attForceType	 = ATTACK_FORCE_KIND.NONE;
							throwInfos.throwKind	 = ThrowObject.THROW_KIND.HIT_ONE;
							throwInfos.ThrowSizeX	 = 150.0f;	// x사이즈
							throwInfos.ThrowSizeY	 = 120.0f;	// y사이즈
							// The centre offset follows the width: 150 × 0.2 gives an x offset of
							// 30.
							throwInfos.ThrowCenterX	 = throwInfos.ThrowSizeX * 0.2f;	
							throwInfos.ThrowCenterY	 = 0.0f;	
							throwInfos.ThrowExRadious= 0.0f;		// 추가 반경            
							throwInfos.isArrowAngle  = true;
							break;
													
			case BattleInfos.EnumAction.Action1		:	attInfos.attType		= AttackEffectType.RANGE;
							attInfos.attForceType	 = ATTACK_FORCE_KIND.NONE;
							// Each time this case runs, one entry is appended to etcOptionList,
							// looked up from BattleDataManager for this creature and action with
							// argument 1.
							attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
							throwInfos.throwKind	 = ThrowObject.THROW_KIND.HIT_APEAR;
							throwInfos.ThrowSizeX	 = 100.0f;	// x사이즈
							throwInfos.ThrowSizeY	 = 50.0f;	// y사이즈
							throwInfos.ThrowCenterX	 = 00.0f;	
							throwInfos.ThrowCenterY	 = 0.0f;	
							throwInfos.ThrowExRadious= 0.0f;		// 추가 반경                          
							break;
									
			// The shake runs on every skill hit. The knockback and down attack below apply only on
			// the hit whose trigeredDoneCount equals creatureBasic.attackDoneCount.skill1; other
			// hits keep whatever BasicAttackInfo set.
			case BattleInfos.EnumAction.ToSkill_1	:	creatureBasic.setShake(1, 20, 1, true);

							if(actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1)
							{
								attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;

								// Pushes the target 350 on both x and y, using the BASIC force
								// kind.
								attInfos.addForceToX = 350.0f;
								attInfos.addForceToY = 350.0f;

								attInfos.isDownAttack = true;
							}
							break;
		}		
	}
	
	/// <summary>
	/// Resets the attack collider through BasicAttColinder. For ToSkill_1 it then passes zero
	/// vectors to setAttFinish; other actions keep the base collider.
	/// </summary>
	void setAttColinder(NoteActionInfo actionInfo)
	{	
		BasicAttColinder ();
		
		switch(actionInfo.action)
		{
			case BattleInfos.EnumAction.ToSkill_1:
				setAttFinish(new Vector2(000, 0), new Vector2(0, 0), false);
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
	/// The base done step is called here only for toTouch and Action1. ToSkill_1 leaves it to
	/// SendThrowEventInfo, and any other action gets no base call at all from this override.
	/// </summary>
	public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
	{		
		switch (actionInfo.action)
		{
			case BattleInfos.EnumAction.toTouch		: 	base.BasicActionDoneFunc(ref actionInfo);
							setThrowAttack(actionInfo);
	            			break;
	            			
			case BattleInfos.EnumAction.Action1		: 	base.BasicActionDoneFunc(ref actionInfo);
							setThrowAttack(actionInfo);
							break;

			// Spawns the skill throw now; the done step and the range attack wait for that throw's
			// actDone event.
			case BattleInfos.EnumAction.ToSkill_1	: setThrowAttack(actionInfo);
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
			case BattleInfos.EnumAction.toTouch: break; 
			case BattleInfos.EnumAction.Action1: break; 
			case BattleInfos.EnumAction.Action2: break; 
			case BattleInfos.EnumAction.Action3: break; 
			case BattleInfos.EnumAction.Action4: break; 
			case BattleInfos.EnumAction.ToSkill_1: break;
		}
	}
	
	/// <summary>
	/// Dash setup runs once, at toReady1. The added velocity uses force DashForce scaled by
	/// getDashDirect for the current DashKind, capped at DashMaxSpeed.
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
	                        // onTime is the dash animation's Duration, so the push lasts as long
	                        // as that animation. pastTime 0 starts the timer fresh for each dash.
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
		
			// The remaining actions add nothing to the base ready step; every status case is
			// empty.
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
	/// setAttackInfo runs first so the attInfos and throwInfos handed to setThrowInfos match the
	/// current action. Throws spawn only when a PrefabManager instance exists; without one, the
	/// call does nothing beyond setAttackInfo.
	/// </summary>
	void setThrowAttack(NoteActionInfo actionInfo)
	{				
		setAttackInfo(actionInfo);

		if (SingleInstance<PrefabManager>.IsInstanceNotNull())
		{	
			switch(actionInfo.action)
			{
				case BattleInfos.EnumAction.toTouch:
							// Tap attack: one throw playing the looping attack1 animation, started
							// above and ahead of the caster. For example, with the caster at (0,
							// 0) and direct -1, it starts at (-180, 170) with velocity argument
							// (-350, 30).
							ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);	
							Vector3 toPos = creatureBasic.cachedTransform.localPosition;
							float posY = Mathf.Abs(toPos.y);
							
							throwObj.thisTransform.localScale = new Vector3(1, 1, 1);
							SkeletonAnimation throwSkeletonAnimation = throwObj.skeletonAnimation;
							
							throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
							throwSkeletonAnimation.state.SetAnimation(0, "attack1", true);
							
							toPos.y += 170.0f;
							toPos.x += 180.0f * direct;
							throwObj.SetThrowTypeBasic(toPos, new Vector3(1, 1, 1), new Vector3(350.0f * direct, 30.0f), true, 1.4f);
							break;
							
				case BattleInfos.EnumAction.Action1:
							// getTeamList picks the targets using multiAttackToAction1. An empty
							// list spawns nothing; otherwise each target gets its own throw.
							List<DistanceCreature> targetEnemyList = this.getTeamList(false, creatureBasic.ability.mAbility.multiAttackToAction1, true);
							
							if(targetEnemyList.Count > 0)
							{
								for(int cnt = 0; cnt < targetEnemyList.Count; cnt++)
								{
									CreatureBasic _targetCreature = targetEnemyList[cnt].targetCreature;
	
									ThrowObject throwObj_1 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);	
									Vector3 toPos_1 = creatureBasic.cachedTransform.localPosition;
									float posY_1 = Mathf.Abs(toPos_1.y);
	
									throwObj_1.thisTransform.localScale = new Vector3(1, 1, 1);
									SkeletonAnimation throwSkeletonAnimation_1 = throwObj_1.skeletonAnimation;
	
									throwObj_1.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
									throwSkeletonAnimation_1.state.SetAnimation(0, "action1", false);

									// Each throw's forceOnlyTarget holds the creature it was
									// spawned for.
									throwObj_1.forceOnlyTarget.Add(_targetCreature);

									Vector3 creaturePivotPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(_targetCreature);
									// Raises the spawn point by a fifth of the target's collider
									// height, so a collider 200 tall puts it 40 above the pivot.
									// The throw is given zero velocity.
									creaturePivotPos.y += _targetCreature.CreatureCol.size.y * 0.2f;
									throwObj_1.SetThrowTypeBasic(creaturePivotPos, new Vector3(1, 1, 1), new Vector3(0, 0, 0), true, 0);
								}
							}
							
							break;
							
				case BattleInfos.EnumAction.ToSkill_1:
							ThrowObject throwObj_2 = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);	
							Vector3 toPos_2 = creatureBasic.cachedTransform.localPosition;
							float posY_2 = Mathf.Abs(toPos_2.y);

							throwObj_2.thisTransform.localScale = new Vector3(1, 1, 1);
							SkeletonAnimation throwSkeletonAnimation_2 = throwObj_2.skeletonAnimation;
							
							throwObj_2.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
							throwSkeletonAnimation_2.state.SetAnimation(0, "skill", false);
							throwSkeletonAnimation_2.IgnoreTimeScale = true;
							
							// Places the skill throw 700 in front of the caster and mirrors its x
							// scale by direct. For example, direct -1 puts it at x - 700 with
							// scale (-1, 1, 1).
							Vector3 targetPos = creatureBasic.cachedTransform.localPosition + new Vector3(700.0f * direct, 0, 0);
							throwObj_2.SetThrowTypeBasic(targetPos, new Vector3(1 * direct, 1, 1), new Vector3(0, 0, 0), false, 0);
							break;
			}
		}
	}
	
	/// <summary>
	/// Handles animation events sent by spawned throws; only an actDone event from a ToSkill_1
	/// throw triggers work here.
	/// </summary>
	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo(strEvent, targetThrow);

		switch(targetThrow.throwAction.action)
		{
			case BattleInfos.EnumAction.ToSkill_1:
						switch(strEvent)
						{
							case "actDone":
										// Calls base.BasicActionDoneFunc directly, not this
										// class's override, because the override's ToSkill_1 case
										// would spawn another skill throw. The throw's own action
										// info is passed by ref.
										base.BasicActionDoneFunc(ref targetThrow.throwAction);
										SetSkillRangeTargetAttack(targetThrow.throwAction);
										break;
						}
						break;
		}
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
	/// Runs the base search and ignores its return value. It then returns the list from
	/// getOtherTeamNearOrderList, called with multiAttackToSkill.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch ()
	{
		base.SkillTargetSearch();
		
		return getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
	}
}
