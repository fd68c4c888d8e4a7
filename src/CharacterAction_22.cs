/*
 * Sets up and runs one ranged battle character on top of AutoActionDetecter. Awake fixes its body
 * size, attack type, movement and range stats, and fills effect and throw pools. OnEnable starts a
 * loop that calls BasicUpdate every frame, and the base class calls back into the overridden
 * ready, start, done and finish hooks. Most of the work happens in the done hook: a touch launches
 * a projectile whose hit data comes from setAttackInfo, Action1 buffs or debuffs each creature
 * from getTeamList and plays a ground effect under it, and skill 1 applies two buff/debuff entries
 * to each skill target. The status panel is hidden while the skill runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleInfos;

public class CharacterAction_22 : AutoActionDetecter
{

	private int randDetectCount = 0;

	// Use this for initialization

	void Awake()
	{
		BasicAwake (new Vector2 (140f, 240f), new Vector2 (0, 0));
		BasicAttType (ENUM_ATTACK_TYPE.RANGE, 1, 100);

		// Stats go straight into the ability struct. nBasicRange and actionDistance.Action1 are
		// both 600 but are set separately, so changing one leaves the other as it is.
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = -150f;

		creatureBasic.ability.mAbility.nBasicRange = 600;
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 0;

		// The pools hold five effects and one throw object. Action1 takes one effect per target
		// from getAbleEffectObj, and each touch takes one throw object.
		SingleInstance<PrefabManager>.Instance.InitEffectDic (creatureBasic, creatureBasic.ability, 5);
		SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability, 1);
	}

	void Start()
	{
		BasicStart ();
	}

	void OnEnable()
	{
		BasicOnEnable ();

		// A new coroutine is started on every enable. Unity stops coroutines when the GameObject
		// is deactivated, but not when only this component is disabled.
		StartCoroutine (UpdateRator ());
	}

	/// <summary>
	/// yield return null resumes on the next frame, so BasicUpdate runs once per frame for as long
	/// as the coroutine lives.
	/// </summary>
	IEnumerator UpdateRator()
	{
		while (true) {

			BasicUpdate ();

			yield return null;
		}
	}

	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
	{

	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Trigger hits are forwarded together with activeAction, the action currently running in
		// the base class.
		ActionTriggerEnter2D (col, activeAction);
	}


	/// <summary>
	/// attInfos is a shared field. setAttackInfo refills it for the actionInfo passed here, and
	/// then the hit creature is damaged with that data.
	/// </summary>
	public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		base.setTargetAttack (colCreature, actionInfo, throwObj);

		setAttackInfo (actionInfo);

		colCreature.setDamaged (attInfos);
	}

	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		// BasicAttackInfo runs first with a factor of 1f. The switch then overrides fields, and
		// only the touch case changes anything.
		BasicAttackInfo (actionInfo, 1f);

		switch (actionInfo.action)
		{
		//-------------------------------- normal move
		case EnumAction.toTouch:
		{
			//---- 공통정의----------------
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150f;
			throwInfos.ThrowSizeY = 120f;			//-----------이팩트 높이 
			// The center is half the width, 150 * 0.5 = 75. If the width changes, the center
			// follows it.
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX*0.5f;
			throwInfos.ThrowCenterY = 0f;
			throwInfos.ThrowExRadious = 0f;
			//---------------------------------
			throwInfos.isArrowAngle = true;
		
		}
			break;
		case EnumAction.ToSkill_1:

			break;
		case EnumAction.Action1:

			break;
		}
	}

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder ();

		switch (actionInfo.action)
		{
		//-------------------------------- normal move
		case EnumAction.toTouch:
		
			break;

		//-------------------------------- normal attack
		case EnumAction.Action1:
			
			break;

		// ------------------------------ bonus att
		case EnumAction.Action2:
		
			break;

		// ------------------------------ bonus att
		case EnumAction.Action3:
		
			break;

		// ------------------------------ bonus att
		case EnumAction.Action4:
		
			break;

		// ------------------------------ bonus att
		case EnumAction.ToSkill_1:

			break;
		}
	}

	public override void BasicActionStartFunc (NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

		switch (actionInfo.action)
		{
		//-------------------------------- 
		case EnumAction.toTouch:

			break;

		//-------------------------------- 
		case EnumAction.Action1:

			break;

		// ------------------------------ 
		case EnumAction.Action2:

			break;

		// ------------------------------ 
		case EnumAction.Action3:

			break;

		// ------------------------------ 
		case EnumAction.Action4:

			break;

		// ------------------------------ 
		case EnumAction.ToSkill_1:
			// Hides the battle status panel when the skill starts. Only the ToSkill_1 case of
			// BasicActionFinishFunc sets alpha back to 1, so the two must change together.
			SingleInstance<BattleDataManager>.Instance.getSceneControl().battleStatusAreaPanel.alpha = 0;
			break;
		}


	}


	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);

		switch (actionInfo.action)
		{
		//-------------------------------- 
		case EnumAction.toTouch:
			// The projectile is built from the activeAction field, not from the actionInfo
			// parameter.
			setThrowAttack (activeAction);
			break;

		case EnumAction.Action1:
		{
			// multiAttackToAction1 is passed as the second argument of getTeamList. Each creature
			// returned gets buff/debuff entry 1 of Action1.
			List<DistanceCreature> pList = getTeamList (false, creatureBasic.ability.mAbility.multiAttackToAction1 , true, true);

			for (int i = 0; i < pList.Count; i++) {
				
				CreatureBasic tCreature = pList [i].targetCreature;
				AddBuffDebuffTarget (tCreature, actionInfo.action, 1);

				// The effect step runs only while the PrefabManager singleton exists. The buff
				// above is applied either way.
				if (SingleInstance<PrefabManager>.IsInstanceNotNull ())
				{
					EffectObject pEff = SingleInstance<PrefabManager>.Instance.getAbleEffectObj (this.creatureBasic);
					pEff.setThrowForEffect (tCreature, EnumAction.NoneAction, null, 0);

					// The effect takes the target's x and z but is pinned to GroundBasicY, so it
					// plays on the ground line even under a target standing higher.
					Vector3 tPivotPos = tCreature.cachedTransform.localPosition;
					tPivotPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
					pEff.cachedTransform.localPosition = tPivotPos;
					pEff.cachedTransform.localScale = new Vector3 (1f, 1f, 1f);

					// "action1_1" is played once, not looped.
					pEff.effectSkeleton.state.SetAnimation (0,"action1_1", false);
				}
			}
		}
			break;
		//-------------------------------- 
		case EnumAction.ToSkill_1:

			if (skillRangeTargetList.Count > 0)
			{
				// Every creature in skillRangeTargetList receives both entry 1 and entry 2 of the
				// skill's buff/debuff set.
				for (int i = 0; i < skillRangeTargetList.Count; i++)
				{

					CreatureBasic tCreature = skillRangeTargetList [i].targetCreature;
					AddBuffDebuffTarget (tCreature, actionInfo.action, 1);
					AddBuffDebuffTarget (tCreature, actionInfo.action, 2);
				}
			}

			break;
		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc (action);

		switch (action.action)
		{
		//-------------------------------- 
		case EnumAction.toTouch:

			break;

		case EnumAction.Action1:

			break;

		// ------------------------------ 
		case EnumAction.Action2:

			break;

		// ------------------------------ 
		case EnumAction.Action3:

			break;

		// ------------------------------ 
		case EnumAction.Action4:

			break;

		// ------------------------------ 
		case EnumAction.ToSkill_1:
			SingleInstance<BattleDataManager>.Instance.getSceneControl().battleStatusAreaPanel.alpha = 1f;
			break;
		}
	}

	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
	{

		base.BasicActionReadyFunc(action, pStatus);

		switch (action.action)
		{
		case EnumAction.ToDash_Front:
			{
				// Dash force is applied only on toReady1. Any other status returns at once.
				if (pStatus != EnumActionStatus.toReady1)
					return;

				// The push lasts as long as the dash animation. Its force is DashForce times
				// getDashDirect(DashKind), so the direction comes from DashKind and not from which
				// dash case this is.
				Spine.Animation pAni = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);

				AddForceVelocity pSetData;
				pSetData.onTime = pAni.Duration;
				pSetData.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				pSetData.MaxSpeed = DashMaxSpeed;
				pSetData.pastTime = 0;
				pSetData.isReducing = false;
				pSetData.isPreventAutoStop = false;

				creatureBasic.setAddForceVelocity (pSetData);
			}
			break;


		//---------------- 청크 대쉬백넘기기
		case EnumAction.ToDash_Back:
			{
				// The back dash uses the same formula as the front dash. Only the animation used
				// for the push duration differs.
				if (pStatus != EnumActionStatus.toReady1)
					return;

				Spine.Animation pAni = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);

				AddForceVelocity pSetData;
				pSetData.onTime = pAni.Duration;
				pSetData.MaxForce = DashForce * getDashDirect (creatureBasic.DashKind);
				pSetData.MaxSpeed = DashMaxSpeed;
				pSetData.pastTime = 0;
				pSetData.isReducing = false;
				pSetData.isPreventAutoStop = false;

				creatureBasic.setAddForceVelocity (pSetData);
			}
			break;


		case EnumAction.toTouch:

			switch (pStatus)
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


		//---------------------------------------------normal attack
		case EnumAction.Action1:

			switch (pStatus)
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
			
			switch (pStatus)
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
			
			switch (pStatus)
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

			switch (pStatus)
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
		//------------------------------------------------- skill att
		case EnumAction.ToSkill_1:

			switch (pStatus)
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


	//-------------------------------- cached funcrion

	//--------------------------------------------- attack
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo (actionInfo);

		if (SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			//--------------------------- create throw
			ThrowObject pTObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic );

			// The start point is taken from creatureTransform, while the effect code above reads
			// cachedTransform.
			Vector3 pTpos = creatureBasic.creatureTransform.localPosition;
			float targetZ = Mathf.Abs (pTpos.y);

			switch (actionInfo.action)
			{
			case EnumAction.ToSkill_1:

				break;

			case EnumAction.toTouch:
				{
					// The pooled throw object gets this character's projectile skeleton on every
					// shot, before setThrowInfos and the animation are set.
					SingleInstance<SpineManager>.Instance.ChangeEffectSpine (pTObj.skeletonAnimation ,
						"ThrowEffect_22" , "throw_22.skel", "EffectSkeletonData", "EffectAtlas");
					
					SkeletonAnimation tSke = pTObj.skeletonAnimation;

					// setThrowInfos receives the attInfos and throwInfos that setAttackInfo has
					// just filled for this action.
					pTObj.setThrowInfos (this.creatureBasic, actionInfo , buffDebuffInfos, attInfos, throwInfos);
					tSke.state.SetAnimation(0,"attack1_1", true);
					// The spawn point is 180 above and 180 ahead of the character. With direct =
					// -1 and x = 400, the projectile starts at x = 220.
					pTpos.y += 180f;
					pTpos.x += 180f * direct ;

					// The velocity is 350 * direct across and 30 upward, so the projectile travels
					// forward with a slight rise.
					pTObj.SetThrowTypeBasic (pTpos , new Vector3(1f,1f,1f), new Vector2(350f*direct, 30f), true ,1.1f , 0);
					
				}
				break;

			case EnumAction.Action1:

				break;
			}
			
		}
	}

	public override void BasicSkillEventFunc( string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);
	}

	public override void BasicActionEventFunc( NoteActionInfo pAction ,  string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);
	}


	//-------------------------------------------- enemy logic
	public override List<DistanceCreature> SkillTargetSearch()
	{
		// The base result is thrown away. The returned list comes from getOtherTeamNearOrderList
		// with multiAttackToSkill, 0 and true.
		base.SkillTargetSearch ();

		return getOtherTeamNearOrderList (creatureBasic.ability.mAbility.multiAttackToSkill,  0 , true);
	}
}
