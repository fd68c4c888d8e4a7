/*
 * Sets up one ranged combatant on top of AutoActionDetecter and fills in that base class's
 * per-action hooks. Awake sets size, attack type and movement stats, then has PrefabManager
 * prepare thrown objects, and OnEnable starts a loop that runs BasicUpdate once per frame. When an
 * action's done step fires, the touch attack launches a projectile shaped by setAttackInfo,
 * Action1 adds buff/debuff entry 1 to each creature from getTeamList, and the skill adds entries 1
 * and 2 to each creature in skillRangeTargetList. The AI may choose the skill only while some
 * living creature's hp amount is at or below a heal threshold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using BattleInfos;

public class CharacterAction_3403 : AutoActionDetecter {
	public CharacterAction_3403()
	{
	}
	
	void Awake() {
		BasicAwake(new Vector2(140,290),new Vector2(0,0));
		BasicAttType(ENUM_ATTACK_TYPE.RANGE,1,100);
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 600;
		
		// Action1's trigger distance equals nBasicRange (600), so it becomes available at the same
		// distance as the base range.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 0;

		// Throw objects must be prepared here, because setThrowAttack later takes one from
		// PrefabManager with getAbleThrowObj for this creature.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic,creatureBasic.ability,1,true);
	}

	void Start () {
		BasicStart();
	}
	
	void OnEnable() {
		BasicOnEnable();
		// Deactivating the GameObject stops this coroutine, so each activation starts a fresh
		// loop.
		StartCoroutine(UpdateRator());
	}

	IEnumerator UpdateRator()
	{
		// Yielding null resumes the loop on the next frame, so BasicUpdate runs once per frame for
		// as long as the coroutine lives.
		while (true) {
			BasicUpdate();
			yield return null;
		}
	}
	
	public void setAutoDetecterRange(int nearEnemyRangeX,int nearEnemyRangeY,CreatureBasic enemyCreature)
	{
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		ActionTriggerEnter2D(col,activeAction);
	}

	public override void setTargetAttack(CreatureBasic colCreature,NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack(colCreature,actionInfo,throwObj);
		// attInfos is refreshed for this action before setDamaged reads it, so the hit carries
		// this action's type and force settings rather than the previous action's.
		setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos,true);
	}
	
	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		setAttEffect(actionInfo);
		
		switch (actionInfo.action){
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
	
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc(ref actionInfo);

		switch (actionInfo.action){
		case EnumAction.toTouch:
			setThrowAttack(actionInfo);
			break;
		case EnumAction.Action1:
			// Each creature returned here gets buff/debuff entry 1 tied to Action1; an empty list
			// applies nothing.
			List<DistanceCreature> targetList = getTeamList(true,creatureBasic.ability.mAbility.multiAttackToAction1,true,true);
			for (int i = 0; i < targetList.Count; i++) {
				CreatureBasic cb = targetList[i].targetCreature;
				AddBuffDebuffTarget(cb,actionInfo.action,1);

			}
			break;
		case EnumAction.Action2:
			break;
		case EnumAction.Action3:
			break;
		case EnumAction.Action4:
			break;
		case EnumAction.ToSkill_1:
			// Each target receives two separate entries, 1 and 2, for the skill action; with an
			// empty list no buff is applied.
			if (skillRangeTargetList.Count > 0) {
				for (int i = 0; i < skillRangeTargetList.Count; i++) {
					CreatureBasic cb = skillRangeTargetList[i].targetCreature;
					AddBuffDebuffTarget(cb,actionInfo.action,1);
					AddBuffDebuffTarget(cb,actionInfo.action,2);
				}
			}
			
			break;
		}
	}
	
	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		
		switch (action.action){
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
	
	public override void BasicActionReadyFunc(NoteActionInfo action,EnumActionStatus pStatus)
	{
		// adv is filled only in the two dash cases, and every one of its fields is set there
		// before it is handed to setAddForceVelocity.
		AddForceVelocity adv;
		base.BasicActionReadyFunc(action, pStatus);
		switch (action.action){
		case EnumAction.ToDash_Front:
			// The push is applied only at the first ready stage, so later stages of the same dash
			// do not add force again.
			if (pStatus == EnumActionStatus.toReady1) {	
				Spine.Animation tempAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
				// The force lasts exactly as long as the dash animation, so the movement ends
				// together with the animation.
				adv.onTime = tempAni.Duration;
				// getDashDirect scales the force by DashKind, so front and back dashes share one
				// formula and differ only in the animation whose length is read.
				adv.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				adv.MaxSpeed = DashMaxSpeed;
				adv.pastTime = 0;
				adv.isReducing = false;
				adv.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(adv);
			}
			break;
		case EnumAction.ToDash_Back:
			if (pStatus == EnumActionStatus.toReady1) {	
				Spine.Animation tempAni = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
				adv.onTime = tempAni.Duration;
				adv.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
				adv.MaxSpeed = DashMaxSpeed;
				adv.pastTime = 0;
				adv.isReducing = false;
				adv.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity(adv);
			}
			break;
		case EnumAction.toTouch:		
			switch (pStatus) {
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
			switch (pStatus) {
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
			break;
		case EnumAction.Action3:
			switch (pStatus) {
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
			switch (pStatus) {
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
			switch (pStatus) {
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
	
	void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();
		
		switch (actionInfo.action){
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
	
	void setAttackInfo(NoteActionInfo actionInfo)
	{
		// Base values are written first and the touch case then overrides only the fields it
		// needs.
		BasicAttackInfo(actionInfo);
		
		switch (actionInfo.action) {
		case EnumAction.toTouch:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150;
			throwInfos.ThrowSizeY = 120;
			// With a width of 150, the hit box centre sits 30 units along x.
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
			throwInfos.ThrowCenterY = 0;
			throwInfos.ThrowExRadious = 0;
			throwInfos.isArrowAngle = true;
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
	
	void setAttEffect(NoteActionInfo actionInfo){
		switch (actionInfo.action){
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

	void setThrowAttack(NoteActionInfo actionInfo) {
		setAttackInfo(actionInfo);
		// With no PrefabManager instance nothing is thrown, although attack info has already been
		// set.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull()) {
			ThrowObject throwBasic = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
			Vector3 vpos = creatureBasic.cachedTransform.localPosition;
			float vabs = Mathf.Abs(vpos.y);
			throwBasic.thisTransform.localScale = new Vector3(1,1,1);
			switch (actionInfo.action) {
			case EnumAction.toTouch:
				SkeletonAnimation sAni = throwBasic.skeletonAnimation;
				throwBasic.setThrowInfos(creatureBasic,actionInfo,buffDebuffInfos,attInfos,throwInfos);
				sAni.state.SetAnimation(0,"attack1_1",true);
				// The spawn point is 150 above and 180 ahead of the creature. With direct = -1 it
				// starts at x - 180 and moves with velocity (-350, 30), so both the offset and the
				// flight follow the facing.
				vpos.y += 150;
				vpos.x += 180 * direct;
				throwBasic.SetThrowTypeBasic(vpos,new Vector3(1,1,1),new Vector2(350 * direct,30),true,1.4f);
				break;
			case EnumAction.ToSkill_1:
				break;
			}
		}
	}

	public override bool CheckAiActionAble(EnumAction targetAction)
	{
		// The base result is discarded; only the skill case can return true, and every other
		// action gets false.
		base.CheckAiActionAble(targetAction);
		bool retValue = false;
		switch (targetAction){
		case EnumAction.Action1:
			break;
		case EnumAction.ToSkill_1:
			// Creatures are fetched with ids 1 to maxTeam. For example, with a count of 3, ids 1,
			// 2 and 3 are checked, and null or dead ones are skipped.
			int	maxTeam = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
			for (int i = 0; i < maxTeam; i++) {
				CreatureBasic cb = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i+1);
				if (cb != null && cb.IsDead == false) {
					if (cb.battleOrigin.hpAmount <= SingleInstance<BattleDataManager>.Instance.SkillHealMinHpRate) {
						retValue = true;
						// This leaves only the for loop on the first creature at or below
						// SkillHealMinHpRate; the outer break then leaves the switch.
						break;
					}
				}
			}
			break;
		}
		return retValue;
	}

	public override void BasicSkillEventFunc(string[] strEvent)
	{
		base.BasicSkillEventFunc(strEvent);
	}

	public override void BasicActionEventFunc(NoteActionInfo pAction,string[] strEvent)
	{
		base.BasicActionEventFunc(pAction,strEvent);
	}
			
	public override List<DistanceCreature> SkillTargetSearch()
	{
		// The base search result is ignored; targets come from getTeamList using the skill's
		// multiAttackToSkill value.
		base.SkillTargetSearch();
		return getTeamList(true,creatureBasic.ability.mAbility.multiAttackToSkill,true,true);
	}
}
