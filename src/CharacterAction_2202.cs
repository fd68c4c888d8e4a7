/*
 * Sets up and runs a ranged battle character on AutoActionDetecter. Touch, Action1 and skill 1
 * each launch a pooled throw object from the done hook. Awake sets stats and sizes only the throw
 * pool, by m_iMaxEnemyCnt. setAttackInfo fills the shared attInfos and throwInfos before each
 * launch, and again before setTargetAttack damages a creature. Touch and Action1 fire moving
 * projectiles. The skill places a still wave object on the ground at a nearby enemy or 300 ahead
 * and plays "skill_1" with its trigger off. When the throw reports "skill_1_finish" through
 * SendThrowEventInfo, it switches to looping "skill_2" and starts wave damage for the duration
 * stored at launch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleInfos;

public class CharacterAction_2202 : AutoActionDetecter
{

	// Use this for initialization

	void Awake()
	{
		BasicAwake (new Vector2 (140f, 260f), new Vector2 (0, 0));
		BasicAttType (ENUM_ATTACK_TYPE.RANGE, 1, 100);

		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount = 1;
		creatureBasic.ability.mAbility.fFlyHeight = -100;
		// The Action1 distance of 1000 is twice nBasicRange, which is 500. The two are set
		// separately.
		creatureBasic.ability.mAbility.nBasicRange = 500;
		actionDistance.Action1 = 1000;
		actionDistance.Skill1 = 0;

		// Pool size comes from m_iMaxEnemyCnt, and every launch from setThrowAttack takes one
		// object from the pool.
		SingleInstance<PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability, m_iMaxEnemyCnt);
	}

	void Start()
	{
		BasicStart ();
	}

	void OnEnable()
	{
		BasicOnEnable ();

		StartCoroutine (UpdateRator ());
	}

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
		ActionTriggerEnter2D (col, activeAction);
	}

	public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
	{
		// The base hook runs first. attInfos is then refilled for this action, and the hit
		// creature is damaged with it.
		base.setTargetAttack (colCreature, actionInfo, throwObj);

		setAttackInfo (actionInfo);

		colCreature.setDamaged (attInfos);
	}

	public override void BasicActionStartFunc (NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc (actionInfo);

		setAttEffect (actionInfo);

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

			// Touch, Action1 and ToSkill_1 all go through setThrowAttack, which picks position,
			// animation and velocity by action.
			setThrowAttack (actionInfo);
			break;

		//-------------------------------- 
		case EnumAction.Action1:
			
			setThrowAttack (actionInfo);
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
			{

				// The skill throw is created only when skillRangeTargetList has entries. Otherwise
				// the skill's done step launches nothing.
				setThrowAttack (actionInfo);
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
				if (pStatus != EnumActionStatus.toReady1)
					return;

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

	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		// BasicAttackInfo runs with factor 1f before the per-action overrides. Touch, Action1 and
		// the skill each set their own hit box and throw kind.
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
				throwInfos.ThrowSizeY = 150f;
				throwInfos.ThrowCenterX = 0f;
				throwInfos.ThrowCenterY = 0f;
				throwInfos.ThrowExRadious = 0f;
				//---------------------------------
			}
			break;

		//-------------------------------- normal attack
		case EnumAction.Action1:
		{
			//---- 공통정의----------------
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			// Action1 uses a narrow 50 by 100 HIT_APEAR box, and isDontGroundTrigerAble is set for
			// it.
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			throwInfos.ThrowSizeX = 50f;
			throwInfos.ThrowSizeY = 100f;
			throwInfos.ThrowCenterX = 0f;
			throwInfos.ThrowCenterY = 0f;
			throwInfos.ThrowExRadious = 0f;
			throwInfos.isDontGroundTrigerAble = true;
		}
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
			{
				//---- 공통정의----------------
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
				attInfos.attType = AttackEffectType.WAVE;
				// The skill's damage is assigned after BasicAttackInfo has run, using the
				// creature's resultAttBasicSetting.
				attInfos.damage = creatureBasic.resultAttBasicSetting ;

				// This wave duration goes out with the throw's attInfos. SendThrowEventInfo reads
				// it back when "skill_1_finish" arrives.
				attInfos.waveDuration = SingleInstance<BattleDataManager>.Instance.GetWaveDuearionAction (this.creatureBasic, actionInfo.action);
				//----------------------------------

				throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
				throwInfos.ThrowSizeX = 300f;		//--------------skill 코리더 크기
				throwInfos.ThrowSizeY = 200f;	//------------------던짐 높이깊이
				throwInfos.ThrowCenterX = 0f;
				// The vertical center is 100, half of the 200 height set just above.
				throwInfos.ThrowCenterY = 100f;
				throwInfos.ThrowExRadious = 0f;
				throwInfos.isDontGroundTrigerAble = true;
				// The skill box also sets isPreventDetectRemove, which the other two boxes do not.
				throwInfos.isPreventDetectRemove = true;
			}
			break;
		}
	}

	//--------------------------------------------- attack
	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo (actionInfo);

		if (SingleInstance<PrefabManager>.IsInstanceNotNull())
		{
			switch (actionInfo.action)
			{
			case EnumAction.toTouch:
				{
					ThrowObject pTObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);

					Vector3 pTpos = creatureBasic.cachedTransform.localPosition;
					float targetZ = Mathf.Abs (pTpos.y);

					// The scale is set back to 1 here because the skill case sets its throw object
					// to a mirrored scale of 1.5.
					pTObj.thisTransform.localScale = new Vector3(1f,1f,1f);

					SkeletonAnimation tSke = pTObj.skeletonAnimation;

					pTObj.setThrowInfos (this.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

					tSke.state.SetAnimation(0,"attack1_1", true);
					// The touch projectile starts 70 up and 180 ahead. It moves at 350 * direct
					// across with no vertical speed.
					pTpos.y += 70f;
					pTpos.x += 180f * direct ;

					pTObj.SetThrowTypeBasic (pTpos , new Vector3(1f,1f,1f), new Vector2(350f*direct, 0f), true,1f , 0);
				}
				break;

			case EnumAction.Action1:
				{

					ThrowObject pTObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(this.creatureBasic);

					Vector3 pTpos = creatureBasic.cachedTransform.localPosition;
					float targetZ = Mathf.Abs (pTpos.y);

					pTObj.thisTransform.localScale = new Vector3(1f,1f,1f);

					SkeletonAnimation tSke = pTObj.skeletonAnimation;

					pTObj.setThrowInfos (this.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
					// Action1 starts from the same offset as touch but moves slower, at 150 *
					// direct, and passes 0f where touch passes 1f.
					tSke.state.SetAnimation(0,"action1_1", true);
					pTpos.y += 70f;
					pTpos.x += 180f * direct ;

					pTObj.SetThrowTypeBasic (pTpos , new Vector3(1f,1f,1f), new Vector2(150f*direct, 0), true,0f , 0);
				}
				break;

			case EnumAction.ToSkill_1:
				//----------------------------- dash skill att
				{
					if (skillRangeTargetList.Count > 0)
					{
						ThrowObject pTObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (this.creatureBasic);

						Vector3 pTpos = creatureBasic.cachedTransform.localPosition;
						float targetZ = Mathf.Abs (pTpos.y);

						pTObj.thisTransform.localScale = new Vector3 (1f, 1f, 1f);

						SkeletonAnimation tSke = pTObj.skeletonAnimation;

						pTObj.setThrowInfos (this.creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);

						tSke.state.SetAnimation(0, "skill_1", false);
						// The trigger stays off while "skill_1" plays. Damage begins only when the
						// wave starts on "skill_1_finish".
						pTObj.setTriggerOff ();

						// The wave sits on the ground line, 300 ahead of the character by default.
						pTpos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
						pTpos.x += 300f * direct;

						// If FindFrontBackOtherTeam(true) finds a creature, x snaps to that
						// creature's pivot. For example, at x = 100 with direct = 1 the default is
						// 400, and a target pivot at 250 moves it to 250.
						CreatureBasic tCrea = FindFrontBackOtherTeam (true);

						if (tCrea != null)
						{
							pTpos.x = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos (tCrea).x;
						}

						// A scale of -1.5 * direct draws the art at 1.5 size, mirrored against
						// facing. Zero velocity and false keep the wave in place.
						pTObj.SetThrowTypeBasic (pTpos, new Vector3 (-1.5f * direct, 1.5f, 1f), new Vector2 (0f, 0), false, 0, 0);
					}
				}
				break;
			}
		}
	}

	void setAttEffect(NoteActionInfo actionInfo)
	{
		switch (actionInfo.action)
		{
		case EnumAction.Action1:
		case EnumAction.Action2:
		case EnumAction.Action3:
		case EnumAction.Action4:

			break;

		case EnumAction.ToSkill_1:

			break;
		}
	}

	//bonus-----------------------------------------event listen from call throw

	public void ListenPhysicObjectTrigger(GameObject detectedObject , int triggerCount)
	{
		switch (triggerCount)
		{
		//--------------------------------------------------------- excute
		case 1:

			break;

		default:
			break;
		}
	}

	public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo (strEvent, targetThrow);

		// Throw objects report animation events here by name. Only "skill_1_finish" acts on the
		// throw.
		switch (strEvent)
		{
		case "skill_1_finish":
			// The throw is first set not to treat animation completion as a trigger. Then the
			// looping "skill_2" starts, and wave damage is started with the waveDuration that
			// setAttackInfo stored.
			targetThrow.isPreventAniFinishTriger = true;
			targetThrow.skeletonAnimation.state.SetAnimation (0, "skill_2", true);
			targetThrow.setWaveDamageDurationRator (targetThrow.attInfos.waveDuration);
			break;

		case "skill_2_done":

			break;

		case "skill_2_finish":

			break;

		default:

			break;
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
		base.SkillTargetSearch ();

		// Unlike the other character, the search uses fixed arguments of 0 and 300 rather than an
		// ability value.
		return getOtherTeamNearOrderList ( 0, 300 , true);
	} 
}
