/*
 * Drives one ranged character built on AutoActionDetecter. Awake sets its movement stats, attack
 * ranges and projectile pool, and OnEnable starts a loop that runs the shared base update once per
 * frame. The overridden hooks react to each action's ready, start, done and finish stages. When a
 * touch attack is done it launches a projectile. When Action1 or ToSkill_1 is done, buffs and
 * debuffs go to teammates and to one skill target. The AI allows the skill only while some living
 * teammate's HP is at or below the heal threshold, and the skill targets the teammates with the
 * lowest HP.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleInfos;
using Spine;

public class CharacterAction_3301 : AutoActionDetecter {
	private int randDetectCount = 0;
	
	public CharacterAction_3301()
	{
	}

	//생성(Active true)될때?
	private void Awake() {
		// Base setup runs first, so the ability fields assigned below take effect over any values
		// it sets for the same fields.
		BasicAwake(new Vector2(140.0f, 240.0f), new Vector2(0.0f, 0.0f));

		BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
		
		//유닛 움직임 속도.
		creatureBasic.ability.mAbility.nMoveForce = 20.0f;
		
		//기본 최대 속도.
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		
		//유닛이 공격하기 전에 얼만큼 뛰어다니는가?
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		
		creatureBasic.ability.mAbility.fFlyHeight = 0;

		//기본 공격 사거리.
		creatureBasic.ability.mAbility.nBasicRange = 600;
		// Action1 uses the same 600 reach as the basic range, while Skill1 gets a distance of 0.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 0;

		//던지기 오브젝트 생성.
			//Skill Throw Dic
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
	}
	
	// Use this for initialization
	void Start () {
		BasicStart();
	}
	
	//이벤트가 추가(Active true)될때?
	void OnEnable ()
	{
		BasicOnEnable();
		
		// Deactivating the GameObject stops its coroutines, so each activation starts one fresh
		// update loop rather than stacking loops.
		StartCoroutine(UpdateRator());
	}
	
	#region private - Update 함수.
	private IEnumerator UpdateRator()
	{
		while(true)
		{
			BasicUpdate();
			
			// Yielding null resumes on the next frame, so BasicUpdate runs once per frame while
			// the object is active.
			yield return null;
		}
	}
	#endregion
	
	/// <summary>
	/// 가까운 적군 범위 설정
	/// </summary>
	/// <param name="nearEnemyRangeX">Near enemy range x.</param>
	/// <param name="nearEnemyRangeY">Near enemy range y.</param>
	/// <param name="enemyCreature">적군의 타입체크 / ex. 건물인지, 유닛인지 체크.</param>
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{

	}
	
	private void OnTriggerEnter2D(Collider2D col)
	{
		// Passes the currently active action along with the collider, so the trigger is handled in
		// the context of that action.
		ActionTriggerEnter2D(col, activeAction);
	}

	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature, actionInfo, throwObj);
		
		setAttackInfo(actionInfo);

		// setAttackInfo must fill attInfos before the target reads it here, or the damage would
		// use values from the previous action.
		colCreature.setDamaged(attInfos, true);
	}
	
	/// <summary>
	/// Starts from the base attack info and then overrides it per action; only toTouch is changed,
	/// and every other action keeps the base values.
	/// </summary>
	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo(actionInfo);

		//attInfos - damage 변경 부분.
		switch(actionInfo.action)
		{
		case EnumAction.toTouch:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType  = ATTACK_FORCE_KIND.NONE;
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150.0f;
			throwInfos.ThrowSizeY = 120.0f;
			// The centre is derived from the size, so with a width of 150 it becomes 75.
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
			throwInfos.ThrowCenterY = 0.0f;
			throwInfos.ThrowExRadious = 0.0f;
			throwInfos.isArrowAngle = true;
			break;
		}
	}

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		
		//어택 콜라이더위치 및 사이즈, 범위 수정확인.
		switch(actionInfo.action)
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

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		
		switch(actionInfo.action)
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
	
	//액션이 끝난 후 타겟처리관련 초기화.
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);
		
		switch(actionInfo.action)
		{
		case EnumAction.toTouch:
			// The touch attack deals no damage here; it spawns a projectile through setThrowAttack
			// using the active action.
			setThrowAttack(activeAction);
			break;
		case EnumAction.Action1:
			//액션 1:
			List<DistanceCreature> teamList = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1, true);
			for(int i=0; i < teamList.Count; i++)
			{
				CreatureBasic targetCreature = teamList[i].targetCreature;
				//버프
				AddBuffDebuffTarget(targetCreature, actionInfo.action);
				//디버프
				AddBuffDebuffTarget(targetCreature, actionInfo.action, 2);
			}
			break;
		case EnumAction.ToSkill_1:
			//skill_1 : 타겟 1인 디버프
			if(skillRangeTargetList.Count > 0)
			{
				// The count check guards index 0, so an empty target list skips the single-target
				// call instead of throwing.
				AddBuffDebuffTarget(skillRangeTargetList[0].targetCreature, actionInfo.action);
			}

			//skill_1 : 전체 XX초 동안 버프
			teamList = getTeamList(true, 0, true);
			
			// teamList was declared in the Action1 section, and C# scopes it to the whole switch,
			// so it is assigned again here with 0 as the count argument.
			for(int i=0; i < teamList.Count; i++)
			{
				CreatureBasic targetCreature = teamList[i].targetCreature;
				//버프
				AddBuffDebuffTarget(targetCreature, actionInfo.action, 2);
			}
			break;
		}
	}
	
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		
		switch(action.action)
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


	//Action 관련 추가함수.
	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
	{
		base.BasicActionReadyFunc(action, pStatus);
		
		switch(action.action)
		{
		case EnumAction.ToDash_Front:
			// The dash force is applied once, at the first ready stage, and lasts as long as the
			// front-dash animation.
			if(pStatus == EnumActionStatus.toReady1)
			{
				Spine.Animation tempAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				AddForceVelocity afv;
				afv.onTime = tempAni.Duration;
				// The direction from getDashDirect sets the sign of the force, based on the
				// creature's DashKind.
				afv.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				afv.MaxSpeed = DashMaxSpeed;
				afv.pastTime = 0.0f;
				afv.isReducing = false;
				afv.isPreventAutoStop = false;
				
				creatureBasic.setAddForceVelocity(afv);
			}
			break;
		case EnumAction.ToDash_Back:
			if(pStatus == EnumActionStatus.toReady1)
			{
				// Matches the front dash except that the back-dash animation sets the duration.
				Spine.Animation tempAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				AddForceVelocity afv;
				afv.onTime = tempAni.Duration;
				afv.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				afv.MaxSpeed = DashMaxSpeed;
				afv.pastTime = 0.0f;
				afv.isReducing = false;
				afv.isPreventAutoStop = false;
				
				creatureBasic.setAddForceVelocity(afv);
			}
			break;
		case EnumAction.toTouch:
			switch(pStatus)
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
			switch(pStatus)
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
			switch(pStatus)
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
		case EnumAction.Action3:
			switch(pStatus)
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
			switch(pStatus)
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
			switch(pStatus)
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
	
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo(actionInfo);
		
		// Spawning a projectile needs the PrefabManager singleton, so nothing is thrown when it
		// doesn't exist.
		if(SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			Vector3 selfPos = creatureBasic.creatureTransform.localPosition;
			float offsetY = Mathf.Abs(selfPos.y);

			switch(actionInfo.action)
			{
			case EnumAction.ToSkill_1:
				break;
			case EnumAction.toTouch:
				ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
				throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				// Loops the projectile's own animation on track 0 while it is in flight.
				throwObj.skeletonAnimation.state.SetAnimation(0, "attack1_1", true);

				// The spawn point is lifted 180 units and moved 150 units forward, with direct
				// flipping the side, for example x − 150 when direct is −1.
				selfPos.y += 180.0f;
				selfPos.x += 150.0f*direct;
				throwObj.SetThrowTypeBasic(selfPos, new Vector3(1.0f, 1.0f, 1.0f),
				                           new Vector2(50.0f * direct, 30.0f), true, 1.0f);

				// The integer overload of Random.Range excludes its upper bound, so the second
				// argument is between 110 and 199 inclusive.
				StartCoroutine(Throw_Wave(throwObj, Random.Range(10,100)+100, 0.2f));
				break;
			case EnumAction.Action1:
				break;
			}
		}
	}
	
	// AI 액션 가능 체크
	public override bool CheckAiActionAble(EnumAction targetAction)
	{
		base.CheckAiActionAble(targetAction);
		
		// Starts as false, so Action1 and any action not handled below are never allowed by this
		// check.
		bool isActAble = false;

		switch(targetAction)
		{
		case EnumAction.Action1:
			break;
		case EnumAction.ToSkill_1:
			int teamCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
			for(int i=0; i<teamCount; i++)
			{
				// Creatures are fetched with i+1 while the loop count comes from
				// GetCharacterCreatureCount(0).
				CreatureBasic teamCreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i+1);

				if(teamCreature != null)
				{
					if(!teamCreature.IsDead)
					{
						// Dead or null teammates are skipped, so a fallen ally never triggers the
						// heal skill.
						if(teamCreature.battleOrigin.hpAmount <= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate)
						{
							isActAble = true;
							// This break leaves only the for loop at the first match; the break
							// after the loop then leaves the switch.
							break;
						}
					}
				}
			}
			break;
		}
		
		return isActAble;
	}

	public override void BasicSkillEventFunc (string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);
	}

	public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);
	}

	public override List<DistanceCreature> SkillTargetSearch ()
	{
		base.SkillTargetSearch ();
		
		//hp가 적은 아군을 리턴함
		return getTeamMinHpList(true, creatureBasic.ability.mAbility.multiAttackToSkill);
	}
}
