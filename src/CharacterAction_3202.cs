/*
 * Sets up one creature's movement, attack stats and ranged attacks on top of AutoActionDetecter,
 * and runs its per-frame update. Awake writes the stats and prepares the creature's throw-object
 * pool. When an action completes, BasicActionDoneFunc sends touch, Action1 and ToSkill_1 to
 * setThrowAttack, which rebuilds attInfos and throwInfos through setAttackInfo and launches a
 * pooled throw object. Hits come back through setTargetAttack, which rebuilds attInfos for the
 * hitting action before handing them to the struck creature. ToSkill_1 damage waits until the
 * thrown skill animation sends "actDone" to SendThrowEventInfo. Dash actions push the creature for
 * as long as the dash animation lasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Spine;
using Spine.Unity;

public class CharacterAction_3202 : AutoActionDetecter
{
	private int	randDetectCount = 0;
	private static Dictionary<string,int> actMaxDic = new Dictionary<string, int>() {
		{"act_atk_toTouch", 1 },
		{"act_atk_actA", 4 },
		{"act_atk_actB", 1 },
		{"act_atk_actC", 1 },
		{"act_atk_actD", 1 },
		{"skillA_ready1", 1 },
		{"skill_A", 1 },
	};
	private static Dictionary<string,int> changeSpineDic = new Dictionary<string, int>(){
		{"normal", 0 },
		{"atk", 1 },
	};

	public CharacterAction_3202 ()
	{
	}
	
	private void Awake()
	{
		// The ability fields below are assigned after BasicAwake and BasicAttType. Any value those
		// calls put in the same fields is therefore replaced by the ones set here.
		BasicAwake(new Vector2(140.0f, 280.0f), new Vector2(0.0f,  0.0f));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		this.creatureBasic.ability.mAbility.nMoveForce = 20f;
		this.creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0f;
		this.creatureBasic.ability.mAbility.nBasicRange = 650;
		this.actionDistance.Action1 = 1000;
		this.actionDistance.Skill1 = 1000;
		this.actionDistance.SkillMaxRange = 1000;
		// Prepares the throw-object pool that setThrowAttack later draws from with
		// getAbleThrowObj. The count argument is m_iMaxEnemyCnt + 1 here, whereas
		// CharacterAction_3206 passes a fixed 1.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(this.creatureBasic, this.creatureBasic.ability, this.m_iMaxEnemyCnt + 1, true);
	}
	
	private void Start()
	{
		BasicStart();
	}
	
	private void OnEnable()
	{
		this.BasicOnEnable();
		// Each OnEnable starts a new UpdateRator loop, which calls BasicUpdate once per frame
		// until Unity stops the coroutine.
		StartCoroutine(UpdateRator());		
	}

	private IEnumerator UpdateRator()
	{
		// The loop never ends by itself: yield return null hands control back to Unity and resumes
		// on the next frame.
		for(;;)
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
		// Passes every 2D trigger contact to the base handler together with the action that is
		// active at that moment.
		ActionTriggerEnter2D(col, activeAction);
	}
	
	/// <summary>
	/// The order matters. setAttackInfo rebuilds attInfos for this action before setDamaged reads
	/// them. Otherwise the target would receive whatever the previously configured action left in
	/// attInfos.
	/// </summary>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		setAttackInfo(actionInfo);
		colCreature.setDamaged(this.attInfos);
		
	}

	/// <summary>
	/// Starts from BasicAttackInfo and then overwrites fields for each action. Actions with empty
	/// cases (Action2–4, ToSkill_2) keep only what BasicAttackInfo produced. setTargetAttack and
	/// setThrowAttack both call this, so both the hit and the throw see the same settings.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo(actionInfo);
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:		//creature Touch Action...
			this.attInfos.attType = AttackEffectType.RANGE;
			this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			this.throwInfos.ThrowSizeX = 120.0f;
			this.throwInfos.ThrowSizeY = 250.0f;
			this.throwInfos.ThrowCenterX = 0.0f;
			this.throwInfos.ThrowCenterY = 0.0f;
			this.throwInfos.ThrowExRadious = 0.0f;
			break;
			
		case BattleInfos.EnumAction.Action1:		//FrontBack 
			this.attInfos.attType = AttackEffectType.RANGE;
			this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			this.throwInfos.ThrowSizeX = 40.0f;
			this.throwInfos.ThrowSizeY = 40.0f;
			this.throwInfos.ThrowCenterX = 0.0f;
			this.throwInfos.ThrowCenterY = 0.0f;
			this.throwInfos.ThrowExRadious = 0.0f;
			this.throwInfos.isDontGroundTrigerAble = true;
			// Only the fourth trigger of Action1 appends a level-1 etc option to
			// attInfos.etcOptionList. Triggers 1–3 get the plain HIT_ONE settings above. This
			// count also picks the fourth throw pattern in setThrowAttack.
			switch(actionInfo.trigeredDoneCount)
			{
			case 4:	//radius 改造은 마지막 트리거 시도에서 사용된다. 
				this.attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(this.creatureBasic, 
				                                                                                                   actionInfo.action, 1));//level 1 radius
				break;
			}
			break;
			
		case BattleInfos.EnumAction.Action2:		//backfront
			break;
			
		case BattleInfos.EnumAction.Action3:		//downup
			break;
			
		case BattleInfos.EnumAction.Action4:		//up
			break;
			
		case BattleInfos.EnumAction.ToSkill_1:		//range skill
			// Knockback and down-attack apply only on the trigger whose count equals
			// attackDoneCount.skill1. For example, if skill1 is 3, then only the third trigger
			// pushes the target by (300, 300). Earlier triggers keep the BasicAttackInfo settings.
			if(actionInfo.trigeredDoneCount == this.creatureBasic.attackDoneCount.skill1)
			{
				this.attInfos.attType = AttackEffectType.RANGE;
				this.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				this.attInfos.addForceToX = 300.0f;
				this.attInfos.addForceToY = 300.0f;
				this.attInfos.isDownAttack = true;
			}
			break;
			
		case BattleInfos.EnumAction.ToSkill_2:		//melee skill
			break;
		}
	}

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.ToSkill_1:			//CreatureRangeAttack
			setAttFinish(new Vector2(3000.0f, 150.0f), new Vector2(1500.0f, 75.0f), false, 0.1f);
			break;
			
		case BattleInfos.EnumAction.ToSkill_2:			//CreatureRangeAttack
			break;
		}
	}
	
	
	/// <summary>
	/// Basic action start func. is call basic attack startevent
	/// <param name="actionInfo">,Action info.</param>
	/// </summary>
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:		//creature Touch Action...
			break;
			
		case BattleInfos.EnumAction.Action1:		//FrontBack 
			break;
			
		case BattleInfos.EnumAction.Action2:		//backfront
			break;
			
		case BattleInfos.EnumAction.Action3:		//downup
			break;
			
		case BattleInfos.EnumAction.Action4:		//up
			break;
			
		case BattleInfos.EnumAction.ToSkill_1:		//CreatureRangeAttack
			break;
			
		case BattleInfos.EnumAction.ToSkill_2:		//CreatureRangeAttack
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Basic action done func. if duplicated multi hit... don't override this if u want
	/// <param name="actionInfo">,Action info.</param>
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		// Only three actions do anything here, and other actions skip even the base call.
		// ToSkill_1 does not call the base here: base.BasicActionDoneFunc runs later from
		// SendThrowEventInfo, when the thrown skill animation raises "actDone".
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:			//creature Touch Action...
			base.BasicActionDoneFunc(ref actionInfo);
			setThrowAttack(actionInfo);
			break;
			
		case BattleInfos.EnumAction.Action1:			//FrontBack 
			base.BasicActionDoneFunc(ref actionInfo);
			setThrowAttack(actionInfo);
			break;
			
		case BattleInfos.EnumAction.ToSkill_1:			//CreatureRangeAttack
			setThrowAttack(actionInfo);
			break;
		}
	}
	
	/// <summary>
	/// Basic action action fiish func. only activeTrig casted action onnly call n normal ret action...
	/// <param name="actionInfo">,Action info.</param>
	/// </summary>
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		switch(action.action)
		{
		case BattleInfos.EnumAction.toTouch:			//creature Touch Action...
			break;
			
		case BattleInfos.EnumAction.Action1:			//FrontBack 
			break;
			
		case BattleInfos.EnumAction.Action2:			//backfront
			break;
		
		case BattleInfos.EnumAction.Action3:			//backfront
			break;
			
		case BattleInfos.EnumAction.Action4:			//backfront
			break;
			
		case BattleInfos.EnumAction.ToSkill_1:			//CreatureRangeAttack
			break;
		}
	}
	
	/// <summary>
	/// Basic action ready func.
	/// <param name="actionInfo">,Action info.</param>
	/// </summary>
	public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
	{
		// The base ready handling runs before any dash force is applied.
		base.BasicActionReadyFunc(action, pStatus);
		switch(action.action)
		{
		// The dash force is applied once, on toReady1 only. It lasts for the front-dash
		// animation's Duration. Its strength is DashForce scaled by getDashDirect for the
		// creature's DashKind, and its speed is capped at DashMaxSpeed.
		case BattleInfos.EnumAction.ToDash_Front:			//creature Touch Action...
			if(pStatus == BattleInfos.EnumActionStatus.toReady1) 
			{
				// The animation is used without a null check, so act_dash_front must name an
				// existing animation, or reading Duration fails.
				Spine.Animation	act_dash = creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front);
				// AddForceVelocity is a struct declared without new. C# therefore requires every
				// field below to be assigned before it can be passed to setAddForceVelocity.
				AddForceVelocity tAddForceVelocity;
				tAddForceVelocity.onTime = act_dash.Duration;
				tAddForceVelocity.MaxForce = this.DashForce * this.getDashDirect(this.creatureBasic.DashKind);
				tAddForceVelocity.MaxSpeed = this.DashMaxSpeed;
				tAddForceVelocity.pastTime = 0f;
				tAddForceVelocity.isReducing = false;
				tAddForceVelocity.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(tAddForceVelocity);
			}
			break;
		case BattleInfos.EnumAction.ToDash_Back:			//creature Touch Action...
			if(pStatus == BattleInfos.EnumActionStatus.toReady1) 
			{
				// This mirrors the front dash but times the force by the back-dash animation. The
				// direction still comes only from getDashDirect(DashKind), not from which dash
				// case was taken.
				Spine.Animation	act_dash = creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity tAddForceVelocity;
				tAddForceVelocity.onTime = act_dash.Duration;
				tAddForceVelocity.MaxForce = this.DashForce * this.getDashDirect(this.creatureBasic.DashKind);
				tAddForceVelocity.MaxSpeed = this.DashMaxSpeed;
				tAddForceVelocity.pastTime = 0f;
				tAddForceVelocity.isReducing = false;
				tAddForceVelocity.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(tAddForceVelocity);
			}
			break;
		case BattleInfos.EnumAction.toTouch:			//creature Touch Action...
			switch(pStatus)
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
		case BattleInfos.EnumAction.Action1:			//FrontBack 
			switch(pStatus)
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
			switch(pStatus)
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
			switch(pStatus)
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
			switch(pStatus)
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
			switch(pStatus)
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
	/// setAttackInfo runs first so that setThrowInfos copies this action's attInfos and throwInfos
	/// into the throw object. Nothing is spawned when no PrefabManager instance exists.
	/// </summary>
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo(actionInfo);
		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			switch(actionInfo.action)
			{
			case BattleInfos.EnumAction.toTouch:			//locker Skill
			{
				// The touch throw starts at the creature's pivot, 50 up and 170 in the facing
				// direction. For example, with pivot (0, 0) and direct -1 it starts at (-170, 50).
				// It flies at (350 × direct, 30) with a looping "attack1_1" animation.
				ThrowObject targetThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
				//set throw target
				Vector3 createForce = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(creatureBasic);
				
				targetThrowObj.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				SkeletonAnimation objectAnim = targetThrowObj.skeletonAnimation;
				targetThrowObj.setThrowInfos(this.creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);
				objectAnim.state.SetAnimation(0, "attack1_1", true);
				createForce.y += 50.0f;
				createForce.x += (170.0f * this.direct);
				targetThrowObj.SetThrowTypeBasic(createForce, new Vector3(1.0f, 1.0f, 1.0f),
				                                 new Vector2((350.0f * this.direct), 30.0f), true, 1.0f, 0);
			}
				break;
				
			case BattleInfos.EnumAction.Action1:			//FrontBack Action...
			{
				// Action1 spawns a throw only when FindFrontBackOtherTeam returns a target. If it
				// finds none, the action ends without a projectile.
				CreatureBasic targetCreature = FindFrontBackOtherTeam(true);
				if(targetCreature != null)
				{
					ThrowObject targetThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
					//set throw target
					Vector3 createForce = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(creatureBasic);
					
					targetThrowObj.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					SkeletonAnimation objectAnim = targetThrowObj.skeletonAnimation;

					targetThrowObj.setThrowInfos(this.creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);
					objectAnim.state.SetAnimation(0, "action1_1", true);
					
					float moveDistance = 1.0f;
					// The distance is measured from the unshifted pivot to the throw's target
					// point, before the per-trigger offsets below are added.
					float distanceOfTarget = Vector3.Distance(createForce, targetThrowObj.GetTargetPos(targetCreature));
					// The ratio of target distance to the Action1 range becomes the move distance.
					// For example, a target 500 away with a range of 1000 gives moveDistance 0.5.
					// The divisor must not be zero.
					float distanceRatio = distanceOfTarget / this.creatureBasic.actionDector.actionDistance.Action1;
					moveDistance *= distanceRatio;
					Vector2 tVect2 = new Vector2(0.0f, 0.0f);
					// The trigger count picks start offset, scale and path shape. Trigger 1 uses
					// +400 forward, +50 up, scale 1.3 and a Basic path. Trigger 2 uses +200
					// forward, +100 up and MoveUp. Trigger 3 uses +200 forward, -70 and MoveDown.
					// Trigger 4 uses +200 forward, +20 and Basic. Any other count leaves the throw
					// configured and animated but never positioned or moved.
					switch(actionInfo.trigeredDoneCount)
					{
					case 1:		//강공격.
					{
						Vector3 scale = new Vector3(1.3f, 1.3f, 1.0f);
						createForce.y += 50.0f;
						createForce.x += (400.0f * this.direct);
						// The launch velocity is zero. Motion comes from setPoinyToMove, which
						// moves the throw from createForce toward the target creature.
						targetThrowObj.SetThrowTypeBasic(createForce, scale, tVect2, true, 0f, 0);
						targetThrowObj.setPoinyToMove(targetThrowObj, targetCreature, createForce, 
						                              new Vector3(0.0f, 0.0f, 0.0f), ThrowObject.PointToPointType.Basic, 0f, 0f, moveDistance);
						
					}
						break;
					case 2:		//t약공격 
					{
						Vector3 scale = new Vector3(1.1f, 1.1f, 1.0f);
						createForce.y += 100.0f;
						createForce.x += (200.0f * this.direct);
						targetThrowObj.SetThrowTypeBasic(createForce, scale, tVect2, true, 0f, 0);
						targetThrowObj.setPoinyToMove(targetThrowObj, targetCreature, createForce, 
						                              new Vector3(0.0f, 0.0f, 0.0f), ThrowObject.PointToPointType.MoveUp, 100f, 0f, moveDistance);
						
					}
						break;
					case 3:		//중공격 
					{
						Vector3 scale = new Vector3(1.1f, 1.1f, 1.0f);
						createForce.y -= 70.0f;
						createForce.x += (200.0f * this.direct);
						targetThrowObj.SetThrowTypeBasic(createForce, scale, tVect2, true, 0f, 0);
						targetThrowObj.setPoinyToMove(targetThrowObj, targetCreature, createForce, 
						                              new Vector3(0.0f, 0.0f, 0.0f), ThrowObject.PointToPointType.MoveDown, 100f, 0f, moveDistance);
						
					}
						break;
					case 4:		//중공격~강공격
					{
						Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);
						createForce.y += 20.0f;
						createForce.x += (200.0f * this.direct);
						targetThrowObj.SetThrowTypeBasic(createForce, scale, tVect2, true, 0f, 0);
						targetThrowObj.setPoinyToMove(targetThrowObj, targetCreature, createForce, 
						                              new Vector3(0.0f, 0.0f, 0.0f), ThrowObject.PointToPointType.Basic, 0f, 0f, moveDistance);
					}
						break;
					}
				}
			}
				break;
				
			case BattleInfos.EnumAction.ToSkill_1:			//locker Skill
			{
				// The skill throw also needs a target. Unlike the others, it is not launched; it
				// is placed on the creature's own local position.
				CreatureBasic targetCreature = FindFrontBackOtherTeam(true);
				
				if(targetCreature != null)
				{
					ThrowObject targetThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
					//set throw target
					Vector3 createForce = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(creatureBasic);
					
					targetThrowObj.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					SkeletonAnimation objectAnim = targetThrowObj.skeletonAnimation;
					targetThrowObj.setThrowInfos(this.creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);
					
					
					// The "skill" animation plays once, not looped. Its "actDone" event, handled
					// in SendThrowEventInfo, is what applies the skill's damage.
					objectAnim.state.SetAnimation(0, "skill", false);
					objectAnim.IgnoreTimeScale = true;
					// When the creature faces right, the throw's x scale is set to -1, and
					// otherwise to 1, so the skill art follows the creature's facing.
					if(creatureBasic.facingRight)
					{
						targetThrowObj.cachedTransform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
					}
					else
					{
						targetThrowObj.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					}
					targetThrowObj.cachedTransform.localPosition = creatureBasic.creatureTransform.localPosition;
				}
			}
				break;
			}
		}

	}
	
	//if am throw object is recieve event fron spine animation, throw spine call this function
	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		// The base handling runs first. Each throw's own action decides how its Spine events are
		// handled, and unlisted events or actions do nothing beyond the base call.
		base.SendThrowEventInfo(strEvent, targetThrow);
		switch(targetThrow.throwAction.action)
		{
		case BattleInfos.EnumAction.Action1:
			switch(strEvent)
			{
			case "action1_2_finish":
				// When Action1's "action1_2_finish" event arrives, the throw switches to the
				// looping "action1_3" animation on track 0.
				targetThrow.skeletonAnimation.state.SetAnimation(0, "action1_3", true);
				break;
			}
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			switch(strEvent)
			{
			case "actDone":
				// This is the deferred done handling for ToSkill_1. throwAction is passed by ref,
				// so changes the base makes land on the throw's own action info before
				// SetSkillRangeTargetAttack uses it.
				base.BasicActionDoneFunc(ref targetThrow.throwAction);
				SetSkillRangeTargetAttack(targetThrow.throwAction);
				break;
			}
			break;
		}
	}

	public override void BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc(strEvent);
	}

	public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc(pAction, strEvent);
	}

	
	/// <summary>
	/// Skills the target search.
	/// </summary>
	/// <returns>The target search.</returns>
	public override List<DistanceCreature> SkillTargetSearch ()
	{
		// The base result is discarded, so only its side effects matter. The returned list comes
		// from getOtherTeamNearOrderList, with multiAttackToSkill as the count argument.
		base.SkillTargetSearch();
		return getOtherTeamNearOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
	
}
