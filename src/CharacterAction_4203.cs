using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;

/// <summary>
/// Character action_4203.
/// </summary>
public class CharacterAction_4203 : AutoActionDetecter 
{
	private static Dictionary<string, int> throwMarmotEventList = new Dictionary<string, int>(StringComparer.Ordinal){
		{"MarmotThrow1_1", 1},	
		{"MarmotThrow2_1", 1},	
		{"MarmotThrow3_1", 1},	
	};

	private static Dictionary<string, int> bombEventList = new Dictionary<string, int>(StringComparer.Ordinal){
		{"attDone", 2},	
	};


	// Use this for initialization
	void Awake()
	{
		// 에디터에서 bundle 을 사용할때
		#if BUNDLE_USE
		if( UnityEditor.EditorPrefs.GetBool("UseBundleMecanim") )
		{
			creatureBasic.loadingAnimator = true;
			setMecanimMotionCode(EnumMecAnim.SlotA_Character, 0, "panda");
			SingleMecanimManager.SearchAnimationClip(true, new EnumMecAnim[] { EnumMecAnim.SlotA_Character }, 0);
		}
		else
		{
			creatureBasic.loadingAnimator = false;
		}
		#endif

		BasicAwake(new Vector2(140.0f, 260.0f), new Vector2(0.0f, 0.0f));
		BasicAttType( ENUM_ATTACK_TYPE.RANGE, 1, 100 );

		creatureBasic.ability.mAbility.nMoveForce		= 20.0f;
		creatureBasic.ability.mAbility.fMaxSpeed		= 1.3f;
		creatureBasic.ability.mAbility.nAttMaxCount		= 1;

		creatureBasic.ability.mAbility.fFlyHeight 		=  0;
		creatureBasic.ability.mAbility.nBasicRange		 = 650;
		actionDistance.Action1 = 700;
		actionDistance.Skill1	= 0;

		SingleInstance<PrefabManager>.Instance.InitThrowDic( creatureBasic, creatureBasic.ability, m_iMaxEnemyCnt, true );
	}

	// Use this for initialization
	void Start()
	{
		BasicStart();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		BasicOnEnable();
		StartCoroutine( UpdateRator() );
	}


	IEnumerator UpdateRator()
	{
		while (true)
		{
			BasicUpdate();
			yield return null;
		}
	}

	public void setAutoDetecterRange( int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature )
	{

	}

	void OnTriggerEnter2D(Collider2D col)
	{
		ActionTriggerEnter2D( col,activeAction );
	}

	public override void setTargetAttack( CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null )
	{
		base.setTargetAttack( colCreature, actionInfo, throwObj );
		setAttackInfo( actionInfo );
		colCreature.setDamaged( attInfos, true );
	}

	public override void BasicActionStartFunc(NoteActionInfo actionInfo)
	{
		base.BasicActionStartFunc(actionInfo);
		setAttEffect( actionInfo );

		switch( actionInfo.action )
		{
		case BattleInfos.EnumAction.toTouch:
			{
				if (creatureBasic.facingRight) 
				{
					creatureBasic.setCreatureAddForce( new Vector2( 50, 0 ), true, 1, 0.0f );
				}
				else
				{
					creatureBasic.setCreatureAddForce( new Vector2( -50, 0 ), true, 1, 0.0f );
				}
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

	public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
	{
		base.BasicActionDoneFunc (ref actionInfo);

		switch (actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			setThrowAttack( actionInfo );
			break;
		case BattleInfos.EnumAction.Action1:
			setThrowAttack( actionInfo );
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			setThrowAttack( actionInfo );
			break;
		}
	}

	public override void BasicActionFinishFunc(NoteActionInfo action)
	{
		base.BasicActionFinishFunc(action);
		switch (action.action) {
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

	public override void BasicActionReadyFunc( NoteActionInfo action, BattleInfos.EnumActionStatus pStatus )
	{
		base.BasicActionReadyFunc (action, pStatus);

		switch (action.action) {
		case BattleInfos.EnumAction.ToDash_Front:
			if( pStatus == BattleInfos.EnumActionStatus.toReady1 )
			{
				Spine.Animation currentAnim = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_front );
				AddForceVelocity addVelocity;
				addVelocity.onTime = currentAnim.Duration;
				addVelocity.MaxForce = DashForce*getDashDirect( creatureBasic.DashKind ); 
				addVelocity.MaxSpeed = DashMaxSpeed;
				addVelocity.pastTime = 0;
				addVelocity.isReducing = false;
				addVelocity.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity( addVelocity );
			}
			break;
		case BattleInfos.EnumAction.ToDash_Back:
			if( pStatus == BattleInfos.EnumActionStatus.toReady1 )
			{
				Spine.Animation currentAnim = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_back );
				
				AddForceVelocity addVelocity;
				addVelocity.onTime = currentAnim.Duration;
				addVelocity.MaxForce = DashForce*getDashDirect( creatureBasic.DashKind ); 
				addVelocity.MaxSpeed = DashMaxSpeed;
				addVelocity.pastTime = 0;
				addVelocity.isReducing = false;
				addVelocity.isPreventAutoStop = false;
				creatureBasic.setAddForceVelocity( addVelocity );
			}
			break;
			
		case BattleInfos.EnumAction.toTouch:
			switch ( pStatus ) {
			case BattleInfos.EnumActionStatus.toReady1:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				{
				}
				break;
			}
			break;
			
		case BattleInfos.EnumAction.Action1:
			switch ( pStatus ) {
			case BattleInfos.EnumActionStatus.toReady1:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				{
				}
				break;
			}
			break;

		case BattleInfos.EnumAction.Action2:
			break;

		case BattleInfos.EnumAction.Action3:
			switch ( pStatus ) {
			case BattleInfos.EnumActionStatus.toReady1:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				{
				}
				break;
			}
			break;

		case BattleInfos.EnumAction.Action4:
			switch ( pStatus ) {
			case BattleInfos.EnumActionStatus.toReady1:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				{
				}
				break;
			}
			break;

		case BattleInfos.EnumAction.ToSkill_1:
			switch ( pStatus ) {
			case BattleInfos.EnumActionStatus.toReady1:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady2:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady3:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady4:
				{
				}
				break;
			case BattleInfos.EnumActionStatus.toReady5:
				{
				}
				break;
			}
			break;
		}
	}

	private void setThrowAttack(NoteActionInfo actionInfo)
	{
		setAttackInfo(actionInfo);

		if (SingleInstance<PrefabManager>.IsInstanceNotNull() == true) 
		{
			switch (actionInfo.action) 
			{
			case BattleInfos.EnumAction.toTouch:
				{
					ThrowObject _tObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
					Vector3 targetPosition = creatureBasic.cachedTransform.localPosition;
					float yOrder = Mathf.Abs( targetPosition.y );
					_tObj.thisTransform.localScale = new Vector3( 1.0f, 1.0f,1.0f );
					SkeletonAnimation skeleton = _tObj.skeletonAnimation;

					_tObj.setThrowInfos(creatureBasic, actionInfo,buffDebuffInfos,attInfos,throwInfos );

					skeleton.state.SetAnimation(0, "attack1_1", true );

					targetPosition.y += 170.0f;
					targetPosition.x += 180.0f * direct;
					_tObj.SetThrowTypeBasic( targetPosition, new Vector3( 1.0f, 1.0f,1.0f ), new Vector2( 350.0f * direct, 30.0f ), true, 1.0f, 0 );
				}
				break;
			case BattleInfos.EnumAction.Action1:
				{
					CreatureBasic frontTarget = FindFrontBackOtherTeam( true );
					if( frontTarget != null )
					{
						ThrowObject _tObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
						Vector3 targetPosition = creatureBasic.cachedTransform.localPosition;
						float yOrder = Mathf.Abs( targetPosition.y );
						_tObj.thisTransform.localScale = new Vector3( 1.0f, 1.0f,1.0f );
						SkeletonAnimation skeleton = _tObj.skeletonAnimation;

						_tObj.setThrowInfos(creatureBasic, actionInfo,buffDebuffInfos,attInfos,throwInfos );

						skeleton.state.SetAnimation(0, "action1_1", false );

						targetPosition = frontTarget.cachedTransform.localPosition;
						targetPosition.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
						_tObj.SetThrowTypeBasic( targetPosition, new Vector3( 1.0f, 1.0f,1.0f ), new Vector2( 0.0f, 0.0f ), false, 0.0f, 0 );
					}
				}
				break;
			case BattleInfos.EnumAction.ToSkill_1:
				{
					if( skillRangeTargetList.Count > 0 )
					{
						CreatureBasic firstTarget = skillRangeTargetList[0].targetCreature;
						if( firstTarget != null )
						{
							ThrowObject _tObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
							Vector3 targetPosition = creatureBasic.cachedTransform.localPosition;
							float yOrder = Mathf.Abs( targetPosition.y );
							_tObj.thisTransform.localScale = new Vector3( 1.0f, 1.0f,1.0f );
							SkeletonAnimation skeleton = _tObj.skeletonAnimation;

							_tObj.setThrowInfos(creatureBasic, actionInfo,buffDebuffInfos,attInfos,throwInfos );

							skeleton.state.SetAnimation(0, "skill", false );

							for( int i = 0; i < skillRangeTargetList.Count; i++ )
							{
								_tObj.forceOnlyTarget.Add( skillRangeTargetList[i].targetCreature );
							}

							skeleton.IgnoreTimeScale = true;
							skeleton.cachedRenderer.sortingOrder = creatureBasic.skeletonAnimation.cachedRenderer.sortingOrder;

							targetPosition = firstTarget.cachedTransform.localPosition;
							targetPosition.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
							_tObj.SetThrowTypeBasic( targetPosition, new Vector3( 1.0f, 1.0f,1.0f ), new Vector2( 0.0f, 0.0f ), false, 0.0f, 0 );
						}
					}
				}
				break;
			}
		}
	}

	private void setAttColinder(NoteActionInfo actionInfo)
	{
		BasicAttColinder();

		switch (actionInfo.action) {

		case BattleInfos.EnumAction.ToSkill_1:
			setAttFinish(new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f),false,0.1f);
			break;
		}
	}

	private void setAttackInfo(NoteActionInfo actionInfo)
	{
		BasicAttackInfo( actionInfo, 1.0f );

		switch (actionInfo.action) 
		{
		case BattleInfos.EnumAction.toTouch:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150.0f;
			throwInfos.ThrowSizeY = 120.0f;
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.2f;
			throwInfos.ThrowCenterY = 0.0f;
			throwInfos.ThrowExRadious = 0.0f;
			throwInfos.isArrowAngle = true;
			break;
		case BattleInfos.EnumAction.Action1:
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
			throwInfos.ThrowSizeX = 400.0f;
			throwInfos.ThrowSizeY = 300.0f;
			throwInfos.ThrowCenterX = 0.0f;
			throwInfos.ThrowCenterY = 120.0f;
			throwInfos.ThrowExRadious = 0.0f;
			throwInfos.isDontGroundTrigerAble = true;
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			if (actionInfo.trigeredDoneCount == creatureBasic.attackDoneCount.skill1) 
			{
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.isDownAttack = true;
				attInfos.addForceToX = 0.0f;
				attInfos.addForceToY = 120.0f;
			}
			break;
		}
	}

	private void setAttEffect(NoteActionInfo actionInfo)
	{
		switch (actionInfo.action) 
		{
		case BattleInfos.EnumAction.Action1:
		case BattleInfos.EnumAction.Action2:
		case BattleInfos.EnumAction.Action3:
		case BattleInfos.EnumAction.Action4:
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			break;
		}
	}

	public override void SendThrowEventInfo (string strEvent, ThrowObject targetThrow)
	{
		base.SendThrowEventInfo (strEvent, targetThrow);

		switch( targetThrow.throwAction.action )
		{
		case BattleInfos.EnumAction.Action1:
			{
				switch( strEvent )
				{
				case "actDone":
					{
						targetThrow.setTriggerOff();
						targetThrow.setTriggerOn( false );
					}
					break;
				}
			}
			break;
		case BattleInfos.EnumAction.ToSkill_1:
			{
				switch( strEvent )
				{
				case "actDone":
					{
						SetSkillRangeTargetAttack( targetThrow.throwAction );
					}
					break;
				}
			}
			break;
		}
	}

	public override void BasicSkillEventFunc (string[] strEvent)
	{
		base.BasicSkillEventFunc (strEvent);
	}

	public override void BasicActionEventFunc (NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc (pAction, strEvent);
	}


	public override List< DistanceCreature > SkillTargetSearch()
	{
		base.SkillTargetSearch();
		return getOtherTeamFarOrderList(creatureBasic.ability.mAbility.multiAttackToSkill, 300, true);
	}
}
