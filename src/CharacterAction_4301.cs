/*
 * Drives one ranged character on top of AutoActionDetecter. Awake sets its stats and reach, and a
 * coroutine started on enable calls the base update every frame. The base class calls the start,
 * ready, done and finish hooks. A touch action pushes the creature along its facing on start and
 * fires a pooled projectile when done. Action1 applies a buff or debuff to allies from
 * getTeamList, and skill 1 hits the gathered skill targets. setAttackInfo writes the shared
 * attInfos and throwInfos fields, so it must run before damage is applied or a projectile is
 * configured.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleInfos;

public class CharacterAction_4301 : AutoActionDetecter {
	//-----------------
	private static Dictionary<string,int> eventMapping_a;
	//-------------------
	public CharacterAction_4301():base(){
	}

	//--------------------
	void Awake(){
		// Base setup runs before the ability assignments below, so any value it gives those same
		// fields is replaced by the numbers set here.
		this.BasicAwake(new Vector2(140,260), new Vector2(0,0));
		this.BasicAttType (ENUM_ATTACK_TYPE.RANGE, 1, 100);
		this.creatureBasic.ability.mAbility.nMoveForce = 20;
		this.creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0;
		this.creatureBasic.ability.mAbility.nBasicRange = 650;

		// Trigger distances for Action1 and skill 1; SkillMaxRange is set equal to Skill1 here.
		this.actionDistance.Action1 = 700;
		this.actionDistance.Skill1 = 1000;
		this.actionDistance.SkillMaxRange = 1000;
		// Registers throw objects for this creature after its ability fields are final;
		// setThrowAttack later takes one through getAbleThrowObj.
		SingleInstance<PrefabManager>.Instance.InitThrowDic (this.creatureBasic,this.creatureBasic.ability,1,true);
	}

	void Start(){
		this.BasicStart ();
	}
	void OnEnable(){
		this.BasicOnEnable ();
		// BasicUpdate is driven from this coroutine rather than an Update method.
		this.StartCoroutine (this.UpdateRator());
	}


	IEnumerator UpdateRator() {
		while (true){
			// yield return null resumes the loop on the next frame, so the base update runs once
			// per frame while the coroutine lives.
			this.BasicUpdate();
			yield return null;
		}
	}
	public void setAutoDetecterRange(int nearEnemyRangeX,int nearEnemyRangeY,CreatureBasic enemyCreature){
	}

	//충돌 되었을때.
	void OnTriggerEnter2D(Collider2D col) {
		// Collisions are forwarded with whichever action is active at the moment of contact.
		this.ActionTriggerEnter2D (col, this.activeAction);
	}
	public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null){
		// After the base handling, attInfos is refreshed for this action before setDamaged reads
		// it; swapping these two lines would deal damage with the previous action's values.
		base.setTargetAttack (colCreature, actionInfo, throwObj);
		this.setAttackInfo (actionInfo);
		colCreature.setDamaged(this.attInfos,true);
	}
	//------------------
	public override void BasicActionStartFunc(NoteActionInfo actionInfo){
		base.BasicActionStartFunc (actionInfo);
		this.setAttEffect (actionInfo);
		switch (actionInfo.action) {
		// Touch gives a small push in the facing direction, e.g. facingRight gives (50,0) and
		// facing left gives (-50,0).
		case  EnumAction.toTouch:
			if(this.creatureBasic.facingRight){
				this.creatureBasic.setCreatureAddForce(new Vector2(50,0),true,1,0f);
			}else{
				this.creatureBasic.setCreatureAddForce(new Vector2(-50,0),true,1,0f);
			}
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
		default:
			break;
		}
	}
	//------------------
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo){
		base.BasicActionDoneFunc (ref actionInfo);
		switch (actionInfo.action) {
		case  EnumAction.toTouch:
			// The touch projectile is spawned when the action is done, not when it starts.
			this.setThrowAttack(actionInfo);
			break;
		case  EnumAction.Action1:
			// getTeamList is given multiAttackToAction1, and every returned ally gets a buff or
			// debuff; an empty list applies nothing.
			List<DistanceCreature> teamList = this.getTeamList (true, this.creatureBasic.ability.mAbility.multiAttackToAction1, true,true);
			for(int i=0; i < teamList.Count; i++){
				CreatureBasic target = teamList[i].targetCreature;
				// The last argument is 2 in PvP battles and 1 in any other mode.
				if(SingleInstance<BattleDataManager>.Instance.IsPvpBattleMode()){
					this.AddBuffDebuffTarget(target,actionInfo.action,2);
				}else{
					this.AddBuffDebuffTarget(target,actionInfo.action,1);
				}
			}
			break;
		case EnumAction.ToSkill_1:
			this.SetSkillRangeTargetAttack(actionInfo);
			break;
		default:
			break;
		}
	}
	//------------------
	public override void BasicActionFinishFunc(NoteActionInfo action){
		base.BasicActionFinishFunc (action);
		switch (action.action) {
		case  EnumAction.toTouch:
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
		default:
			break;
		}
	}
	//------------------
	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus){
		base.BasicActionReadyFunc (action, pStatus);
		switch (action.action) {
		case EnumAction.ToDash_Front:
			// The dash force is set only at the first ready status, and it lasts exactly as long
			// as the front dash animation.
			if(pStatus == EnumActionStatus.toReady1){
				Spine.Animation anim = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_front);
				this.creatureBasic.setAddForceVelocity(new AddForceVelocity{
					onTime = anim.Duration,
					MaxForce = this.DashForce * this.getDashDirect(this.creatureBasic.DashKind),
					MaxSpeed = this.DashMaxSpeed,
					pastTime = 0,
					isReducing = false,
					isPreventAutoStop = false
				});
			}
			break;
		case EnumAction.ToDash_Back:
			// Same setup as the front dash but timed by the back dash animation; both multiply
			// DashForce by the same direction helper.
			if(pStatus == EnumActionStatus.toReady1){
				Spine.Animation anim = this.creatureBasic.isExistAnimation(this.creatureBasic.actionStruct.act_dash_back);
				this.creatureBasic.setAddForceVelocity(new AddForceVelocity{
					onTime = anim.Duration,
					MaxForce = this.DashForce * this.getDashDirect(this.creatureBasic.DashKind) ,
					MaxSpeed = this.DashMaxSpeed ,
					pastTime = 0,
					isReducing = false,
					isPreventAutoStop = false
				});
			}
			break;
		case  EnumAction.toTouch:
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
			default:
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
			default:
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
			default:
				break;
			}
			break;
		case  EnumAction.Action4:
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
			default:
				break;
			}
			break;
		case  EnumAction.ToSkill_1:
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
			default:
				break;
			}
			break;
		default:
			break;
		}
	}
	//--------------------------
	private void setThrowAttack(NoteActionInfo actionInfo) {
		// Attack and throw infos are filled first because setThrowInfos receives them.
		this.setAttackInfo (actionInfo);
		// Without a PrefabManager instance nothing is thrown.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull ()) {
			ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);
			Vector3 toCreaturePos = this.creatureBasic.cachedTransform.localPosition;
			float yAbs = Mathf.Abs(toCreaturePos.y);
			// Scale is reset to 1 because the object comes from a reused pool.
			throwObj.thisTransform.localScale = new Vector3(1,1,1);
			SkeletonAnimation skl;
			switch (actionInfo.action) {
			case EnumAction.toTouch:
				skl = throwObj.skeletonAnimation;

				throwObj.setThrowInfos(this.creatureBasic,actionInfo,this.buffDebuffInfos,this.attInfos,this.throwInfos);
				skl.state.SetAnimation(0,"attack1",true);
				// Spawn offset from the creature, e.g. a creature at (100,-20) with direct 1
				// spawns at (280,150), and with direct -1 at (-80,150).
				toCreaturePos.y += 170;
				toCreaturePos.x += 180 * this.direct;
				// Launch velocity mirrors with direct: (350,30) facing right, (-350,30) facing
				// left.
				throwObj.SetThrowTypeBasic (toCreaturePos,new Vector3(1,1,1),new Vector2(350*direct,30), true,1.0f);
				break;
			}
		} else {
			
		}
	}
	//-------------
	private void setAttColinder(NoteActionInfo actionInfo){
		this.BasicAttColinder ();
		switch (actionInfo.action) {
		case EnumAction.ToSkill_1:
			// For skill 1 the attack finish is set with zero vectors and a 0.1 time value; other
			// actions get only the base collider setup.
			this.setAttFinish(new Vector2(0,0),new Vector2(0,0),false,0.1f);
			break;
		default:
			break;
		}
	}
	//-----------
	private void setAttackInfo(NoteActionInfo actionInfo){
		// Base values are written first, then the switch overrides them per action.
		this.BasicAttackInfo (actionInfo);
		switch (actionInfo.action) {
		case  EnumAction.toTouch:
			this.attInfos.attType = AttackEffectType.RANGE;
			this.attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			this.throwInfos.ThrowSizeX = 150;
			this.throwInfos.ThrowSizeY = 120;
			// Center is 20% of the width along x, e.g. 150 * 0.2 = 30.
			this.throwInfos.ThrowCenterX = this.throwInfos.ThrowSizeX * 0.2f;
			this.throwInfos.ThrowCenterY = 0;
			this.throwInfos.ThrowExRadious = 0;
			this.throwInfos.isArrowAngle = true;

			break;
		case EnumAction.Action1:
			break;
		case EnumAction.ToSkill_1:
			// The shake runs on every skill 1 hit.
			this.creatureBasic.setShake(1,35,1,true);
			// Knockback of 350 on both axes and the down-attack flag apply only on the hit whose
			// trigeredDoneCount equals the skill's configured done count; earlier hits keep the
			// base values.
			if (actionInfo.trigeredDoneCount == this.creatureBasic.attackDoneCount.skill1) {
				this.attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				this.attInfos.addForceToX = 350;
				this.attInfos.addForceToY = 350;
				this.attInfos.isDownAttack = true;
			}
			break;
		default:
			break;
		}

	}
	//----------
	private void setAttEffect(NoteActionInfo actionInfo){
		switch (actionInfo.action) {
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
		default:
			break;
		}
	}

	public override void SendThrowEventInfo (string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo (strEvent, targetThrow);
		switch (strEvent) {
		case "actDone":
			// On "actDone" the trigger is switched off first and then setTriggerOn is called with
			// false; any other event gets only the base handling.
			targetThrow.setTriggerOff();
			targetThrow.setTriggerOn(false);
			break;
		default:
			break;
		}
	}
	//---------------------------

	public override void BasicSkillEventFunc(string[] strEvent){
		base.BasicSkillEventFunc (strEvent);
	}

	//---------------------------
	public override void BasicActionEventFunc(NoteActionInfo pAction,string[] strEvent){
		base.BasicActionEventFunc (pAction,strEvent);
	}

	public override List<DistanceCreature> SkillTargetSearch(){
		// The base return value is discarded; the method returns the skillRangeTargetList field
		// after getOtherTeamNearOrderList runs with the skill's multi-attack count.
		base.SkillTargetSearch ();
		this.getOtherTeamNearOrderList (this.creatureBasic.ability.mAbility.multiAttackToSkill, 0, true);
		return this.skillRangeTargetList;
	}
}
