/*
 * Sets up another creature's stats and actions on AutoActionDetecter, with its per-frame update in
 * a coroutine. Every completed action first runs the base done handling. Touch then fires a
 * straight throw through setThrowAttack, Action1 applies a level-1 buff or debuff to each creature
 * that getTeamList returns, and ToSkill_1 applies the range skill right away. setAttackInfo fills
 * attInfos and throwInfos per action, and both setTargetAttack and setThrowAttack rebuild them
 * through it before use. Dash actions push the creature for the length of the dash animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Spine;
using Spine.Unity;

public class CharacterAction_3206 : AutoActionDetecter
{
	public CharacterAction_3206 ()
	{
	}
	
	private void Awake()
	{
		// The ability values below are written after BasicAwake and BasicAttType, so they replace
		// anything those calls put in the same fields.
		BasicAwake(new Vector2(140.0f, 260.0f), new Vector2(0.0f,  0.0f));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		this.creatureBasic.ability.mAbility.nMoveForce = 20f;
		this.creatureBasic.ability.mAbility.fMaxSpeed = 1.1f;
		this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0f;
		this.creatureBasic.ability.mAbility.nBasicRange = 500;
		this.actionDistance.Action1 = 1000;
		this.actionDistance.Skill1 = 700;
		this.actionDistance.SkillMaxRange = 700;
		// This creature's throw pool is prepared with a fixed count of 1.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(this.creatureBasic, this.creatureBasic.ability, 1, true);
	}
	
	private void Start()
	{
		BasicStart();
	}
	
	private void OnEnable()
	{
		this.BasicOnEnable();
		// Each enable starts a loop that calls BasicUpdate once per frame until Unity stops the
		// coroutine.
		StartCoroutine(UpdateRator());		
	}
	
	private IEnumerator UpdateRator()
	{
		for(;;)
		{
			BasicUpdate();
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Sets the auto detecter range.
	/// </summary>
	/// <returns>The auto detecter range.</returns>
	/// <param name="nearEnemyRangeX">Near enemy range x.</param>
	/// <param name="nearEnemyRangeY">Near enemy range y.</param>
	/// <param name="enemyCreature">Enemy creature.</param>
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{
	}
	
	/// <summary>
	/// Raises the trigger enter2 d event.
	/// </summary>
	/// <returns>The trigger enter2 d.</returns>
	/// <param name="col">Col.</param>
	void OnTriggerEnter2D(Collider2D col)
	{
		// Trigger contacts go to the base handler together with the currently active action.
		ActionTriggerEnter2D(col, activeAction);
	}
	
	/// <summary>
	/// Sets the target attack.
	/// </summary>
	/// <param name="colCreature">Col creature.</param>
	/// <param name="actionInfo">Action info.</param>
	/// <param name="throwObj">Throw object.</param>
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		// attInfos are rebuilt for the hitting action before setDamaged reads them, so the target
		// never receives settings left over from another action.
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		setAttackInfo(actionInfo);
		colCreature.setDamaged(this.attInfos);
		
	}

	/// <summary>
	/// Basic action start func. is call basic attack startevent
	/// <param name="actionInfo">,Action info.</param>
	/// </summary>
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		setAttEffect(actionInfo);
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
		// Unlike CharacterAction_3202, the base done handling runs first for every action here,
		// including the ones with empty cases.
		base.BasicActionDoneFunc(ref actionInfo);
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:			//creature Touch Action...
			setThrowAttack(actionInfo);
			break;
			
		case BattleInfos.EnumAction.Action1:			//FrontBack 
		{
			// The throw is replaced by a buff or debuff. Each creature in the list from
			// getTeamList gets level 1 of Action1's effect through AddBuffDebuffTarget, and an
			// empty list adds nothing.
			List<DistanceCreature> targetList = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1, true, true);
			if(targetList.Count > 0)
			{
				for(int i = 0 ; i < targetList.Count ; i++)
				{
					CreatureBasic target = targetList[i].targetCreature;
					AddBuffDebuffTarget(target, actionInfo.action, 1);
				}
			}
		}
			break;
			
		case BattleInfos.EnumAction.Action2:			//backfront
			break;
			
		case BattleInfos.EnumAction.Action3:			//downup
			break;
			
		case BattleInfos.EnumAction.Action4:			//up
			break;
			
		case BattleInfos.EnumAction.ToSkill_1:			//CreatureRangeAttack
			// The range skill lands at action completion itself, with no wait for a throw
			// animation event.
			SetSkillRangeTargetAttack(actionInfo);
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
		// On toReady1 only, the dash force is pushed for the front-dash animation's Duration. Its
		// strength is DashForce scaled by getDashDirect for DashKind, capped at DashMaxSpeed. The
		// animation must exist because Duration is read without a null check.
		case BattleInfos.EnumAction.ToDash_Front:			//creature Touch Action...
			if(pStatus == BattleInfos.EnumActionStatus.toReady1) 
			{
				Spine.Animation	act_dash = creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front);
				// This struct local is declared without new, so C# requires all its fields to be
				// assigned before it is passed on.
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
				// This matches the front dash but is timed by the back-dash animation. The
				// direction still comes from DashKind alone.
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
		case BattleInfos.EnumAction.Action2:			//FrontBack 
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
			
		case BattleInfos.EnumAction.Action3:			//FrontBack 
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
			
		case BattleInfos.EnumAction.Action4:			//FrontBack 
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
	
	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		switch(actionInfo.action)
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
		case BattleInfos.EnumAction.ToSkill_1:		//RangeSkill
			break;
		}
	}

	/// <summary>
	/// The method runs two switches after BasicAttackInfo. The first sets toTouch to HIT_ONE. The
	/// second sets Action1 and ToSkill_1 to HIT_APEAR. Each action is configured in only one of
	/// them. If both ever set the same action, the second switch's values would win.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo(actionInfo);
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:				//ground magic attack
			this.attInfos.attType = AttackEffectType.RANGE;
			this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			this.throwInfos.ThrowSizeX = 100.0f;
			this.throwInfos.ThrowSizeY = 150.0f;
			this.throwInfos.ThrowCenterX = 0.0f;
			this.throwInfos.ThrowCenterY = 0.0f;
			this.throwInfos.ThrowExRadious = 0.0f;
			break;
		// This case is left empty because ToSkill_1 is configured in the second switch below.
		case BattleInfos.EnumAction.ToSkill_1:				//ice cry
			break;
			
		default:
			break;
		}

		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.toTouch:				//ground magic attack
			break;
		case BattleInfos.EnumAction.Action1:			//FrontBack Action...
			this.attInfos.attType = AttackEffectType.RANGE;
			this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			this.throwInfos.ThrowSizeX = 50.0f;
			this.throwInfos.ThrowSizeY = 100.0f;
			this.throwInfos.ThrowCenterX = 0.0f;
			this.throwInfos.ThrowCenterY = 0.0f;
			this.throwInfos.ThrowExRadious = 0.0f;
			this.throwInfos.isDontGroundTrigerAble = true;
			break;
		case BattleInfos.EnumAction.Action2:
			break;
		case BattleInfos.EnumAction.Action3:
			break;
		case BattleInfos.EnumAction.Action4:
			break;
			
		// The skill area is 300 × 200 with its center raised by 100 on y. isDontGroundTrigerAble
		// is set as it is for Action1.
		case BattleInfos.EnumAction.ToSkill_1:				//RangeSkill
			this.attInfos.attType = AttackEffectType.RANGE;
			this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			this.throwInfos.ThrowSizeX = 300.0f;
			this.throwInfos.ThrowSizeY = 200.0f;
			this.throwInfos.ThrowCenterX = 0.0f;
			this.throwInfos.ThrowCenterY = 100.0f;
			this.throwInfos.ThrowExRadious = 0.0f;
			this.throwInfos.isDontGroundTrigerAble = true;
			break;
		}

	}

	
	/// <summary>
	/// Sets the throw attack.
	/// </summary>
	/// <returns>The throw attack.</returns>
	/// <param name="actionInfo">,Action info.</param>
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		// setAttackInfo runs first so that setThrowInfos copies this action's settings. Nothing
		// happens without a PrefabManager instance.
		setAttackInfo(actionInfo);
		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			// The start point is the creature's local position, not the pivot from
			// BattleDataManager that CharacterAction_3202 uses.
			Vector3 attPos = this.creatureBasic.cachedTransform.localPosition;
			float bonusY = Mathf.Abs(attPos.y);
			// The throw object is taken from the pool and reset to unit scale before the action is
			// checked, so every call draws one. Only toTouch and ToSkill_1 then configure and
			// launch it.
			ThrowObject targetThrowObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
			targetThrowObj.thisTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			switch(actionInfo.action)
			{
			case BattleInfos.EnumAction.toTouch:			//charge Skill
			{
				SkeletonAnimation objectAnim = targetThrowObj.skeletonAnimation;
				targetThrowObj.setThrowInfos(this.creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);
				objectAnim.state.SetAnimation(0, "skill_1", true);
				// The touch throw starts 180 up and 180 in the facing direction and flies at (350
				// × direct, 20). For example, from (100, 0) with direct 1 it starts at (280, 180).
				attPos.y += 180.0f;
				attPos.x += (180.0f * this.direct);
				targetThrowObj.SetThrowTypeBasic(attPos, new Vector3(1.0f, 1.0f, 1.0f),
				                                 new Vector2((350.0f * this.direct), 20.0f), true, 1.0f, 0);
			}
				break;
			case BattleInfos.EnumAction.ToSkill_1:			//charge Skill
			{
				SkeletonAnimation objectAnim = targetThrowObj.skeletonAnimation;
				targetThrowObj.setThrowInfos(this.creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);
				objectAnim.state.SetAnimation(0, "skill_1", true);
				attPos.y += 150.0f;
				// The skill throw's height is 150 plus a per-trigger offset: +0, +90, -70, +40,
				// -60 and +10 for triggers 1–6. For example, trigger 3 starts 80 up. Other counts
				// stay at 150. All triggers start 150 forward and fly at (250 × direct, 0).
				switch(actionInfo.trigeredDoneCount)
				{
				case 1:
					break;
				case 2:
					attPos.y += 90.0f;
					break;
				case 3:
					attPos.y -= 70.0f;
					break;
				case 4:
					attPos.y += 40.0f;
					break;
				case 5:
					attPos.y -= 60.0f;
					break;
				case 6:
					attPos.y += 10.0f;
					break;
				}
				attPos.x += (150.0f * this.direct);
				targetThrowObj.SetThrowTypeBasic(attPos, new Vector3(1.0f, 1.0f, 1.0f),
				                                 new Vector2((250.0f * this.direct), 0.0f), true, 0.0f, 0);
			}
				break;
			}
		}

	}
	
	private void setAttEffect(NoteActionInfo actionInfo)
	{
		switch(actionInfo.action)
		{
		case BattleInfos.EnumAction.Action1:			//FrontBack Action...
		case BattleInfos.EnumAction.Action2:			//FrontBack Action...
		case BattleInfos.EnumAction.Action3:			//FrontBack Action...
		case BattleInfos.EnumAction.Action4:			//FrontBack Action...
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			break;
		}
	}
	
	/// <summary>
	/// Raises the detected collider.
	/// </summary>
	/// <returns>The detected collider.</returns>
	/// <param name="detectedObject">Detected object.</param>
	/// <param name="triggerCount">Trigger count.</param>
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
	{
		switch(triggerCount)
		{
		case 1:
			break;
		}
	}
	
	/// <summary>
	/// Sends the throw event info.
	/// </summary>
	/// <returns>The throw event info.</returns>
	/// <param name="strEvent">String event.</param>
	/// <param name="targetThrow">Target throw.</param>
	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		// The base event handling runs first. No event on this creature's throws triggers any
		// extra step here.
		base.SendThrowEventInfo(strEvent, targetThrow);
		switch(targetThrow.throwAction.action)
		{
		case BattleInfos.EnumAction.Action1:
			
			break;
		}
	}
	
	/// <summary>
	/// Basics the skill event func.
	/// </summary>
	/// <returns>The skill event func.</returns>
	/// <param name="strEvent">String event.</param>
	public override void BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc(strEvent);
	}
	
	/// <summary>
	/// Basics the action event func.
	/// </summary>
	/// <returns>The action event func.</returns>
	/// <param name="pAction">P action.</param>
	/// <param name="strEvent">String event.</param>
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
		// The base result is discarded. The targets are the list from getOtherTeamNearOrderList,
		// with multiAttackToSkill as the count argument.
		base.SkillTargetSearch();
		return getOtherTeamNearOrderList(this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
	}
}
