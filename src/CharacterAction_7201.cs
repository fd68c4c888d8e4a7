/*
 * Sets up a ranged character whose touch attack fires a projectile, whose Action1 is a long hit
 * box and whose skill uses the inherited range-target attack. Awake writes the stats and registers
 * throw objects, and OnEnable starts a coroutine that calls BasicUpdate every frame. The base
 * class calls the overridden start, ready and done hooks. For touch, the done step calls
 * setThrowAttack, which fills the shared attInfos and throwInfos and then launches a pooled throw.
 * Skill targets are searched in far-first order.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BattleInfos;

public class CharacterAction_7201 : AutoActionDetecter
{

	public CharacterAction_7201() {
    }

    private void Awake() {
        
        // Runs before the overrides below, so these stat and distance values are the last ones
        // written in Awake.
        BasicAwake(new Vector2(140f,260f), new Vector2(0f , 0f));

        //계열 
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;

        // Basic range 650 and Action1 distance 600 keep this character attacking from far away.
        creatureBasic.ability.mAbility.nBasicRange = 650;
       
        actionDistance.Action1 = 600;

        actionDistance.Skill1 = 0;
        actionDistance.SkillMaxRange = 0;

        // Registers throw objects for this creature; setThrowAttack takes one for each touch shot,
        // so this must run before the first attack.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, "ThrowEffect_7201", "throw_7201.skel", 2);

    }

    // Use this for initialization
    void Start() {
        BasicStart();

    }

    void OnEnable() {
        BasicOnEnable();
        // Unity stops coroutines when the GameObject is deactivated, so each activation starts one
        // new update loop.
        StartCoroutine(UpdateRator());
    }

    IEnumerator UpdateRator()
    {        
        // Calls BasicUpdate once per frame until the coroutine is stopped.
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    public void setAutoDetecterRange( int nearEnemyRangeX , int nearEnemyRangeY , CreatureBasic enemyCreature)
    {
        
    }

    void OnTriggerEnter2D(Collider2D col) {
                
        ActionTriggerEnter2D(col, activeAction);
    }
    
    #region ABSTRACT_FUNC
	override public void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo , ThrowObject throwObj = null) {
		// The base runs first; setAttackInfo then rebuilds attInfos for this action and hit count
		// before damage is applied. Shakes set there therefore fire once per creature hit.
		base.setTargetAttack( colCreature, actionInfo,  throwObj);
		
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos, true);
	}

	override public void BasicActionStartFunc(NoteActionInfo actionInfo) {

        base.BasicActionStartFunc(actionInfo);       

        setAttEffect(actionInfo);

        switch (actionInfo.action) {
			case EnumAction.toTouch :
                // Touch nudges 50 units toward the facing side, even though its damage comes from
                // a projectile.
                if (creatureBasic.facingRight) {
                    creatureBasic.setCreatureAddForce(new Vector2(50f, 0f), true, 1, 0);
                }
                else {
                    creatureBasic.setCreatureAddForce(new Vector2(-50f, 0f), true, 1, 0);
                }
                break;

			case EnumAction.Action1 :
			break;

			case EnumAction.Action2 :
			break;

			case EnumAction.Action3 :
			break;

			case EnumAction.Action4 :
			break;

			case EnumAction.ToSkill_1 :
			break;
		}
    }

	override public void BasicActionDoneFunc(ref NoteActionInfo actionInfo) {

        base.BasicActionDoneFunc(ref actionInfo);
		
        switch (actionInfo.action) {
			case EnumAction.toTouch :
				// Touch fires a projectile, Action1 builds a hit box and the skill hands off to
				// the inherited SetSkillRangeTargetAttack.
				setThrowAttack(actionInfo);
                break;

			case EnumAction.Action1 :                
                setAttColinder(actionInfo);
			break;

			case EnumAction.Action2 :
			break;

			case EnumAction.Action3 :
			break;

			case EnumAction.Action4 :
			break;

			case EnumAction.ToSkill_1 :
                SetSkillRangeTargetAttack(actionInfo);
				break;
		}
    }
    
	override public void BasicActionFinishFunc(NoteActionInfo action) {

        base.BasicActionFinishFunc(action);

        switch (action.action) {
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

	override public void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus) {

        base.BasicActionReadyFunc(action, pStatus);

       

		switch (action.action) {		        
            
			
			
			case EnumAction.ToDash_Front:
				switch (pStatus) {
					case EnumActionStatus.toReady1:
						// Only toReady1 applies the dash. The force lasts for the dash animation's
						// Duration, and its sign comes from getDashDirect(DashKind).
						Spine.Animation ac1 = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_front);
						AddForceVelocity afv1 = new AddForceVelocity();
						afv1.onTime = ac1.Duration ;
						afv1.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
						afv1.MaxSpeed = DashMaxSpeed;
						afv1.pastTime = 0f;                        
                        afv1.isReducing = false;
                        afv1.isPreventAutoStop = false;
                        creatureBasic.setAddForceVelocity(afv1);
                        break;
				}

				break;


			case EnumAction.ToDash_Back:
				switch (pStatus) {
					case EnumActionStatus.toReady1:
						// Same as the front dash, timed by the back-dash animation.
						Spine.Animation ac2 = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_back);
						AddForceVelocity afv2 = new AddForceVelocity();
						afv2.onTime = ac2.Duration ;
						afv2.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
						afv2.MaxSpeed = DashMaxSpeed;
						afv2.pastTime = 0f;                        
                        afv2.isReducing = false;
                        afv2.isPreventAutoStop = false;
                        creatureBasic.setAddForceVelocity(afv2);
						break;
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

    #endregion

    void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder();

        switch (actionInfo.action)
        {
            #region TOUCH_COLLIDER

            case EnumAction.toTouch:
                break;
            #endregion
            #region ACTION_1_COLLIDER
            case EnumAction.Action1:
                // Box 700×400 with its offset at 700×0.15 + 445 = 550, far in front of the
                // character to match the 600 Action1 distance.
                setAttFinish(new Vector2(700f, 400f), new Vector2(700f * .15f + 445f, 200f), false , 0.1f);
                break;
            #endregion
            #region ACTION_2_COLLIDER
            case EnumAction.Action2:
                break;
            #endregion
            #region ACTION_3_COLLIDER
            case EnumAction.Action3:
                break;
            #endregion
            #region ACTION_4_COLLIDER
            case EnumAction.Action4:
                break;
            #endregion
            #region SKILL_1_ATTACK
            case EnumAction.ToSkill_1:                
                break;
            #endregion
        }

    }

    /// <summary>
    /// 각각의 공격에 대한 정보들
    /// 공통으로 쓸 수있는것은 BasicAttackInfo를 호출해주면 됨
    /// 인수로는 NoteActionInfo / 멀티 공격률 (일부 캐릭터만 사용가능)
    /// BasicAttackInfo 주의사항
    /// - damage / levelUpDamage는 관련 공식이 있으므로 변경하면 안됨
    /// - damage에 곱셈을 한 결과를 더해준 결과가 실제 공격력이 됨 (데미지 증폭)
    /// - levelUpDamage 는 각성도에 따른 데미지 배율임 세밀하게 계산 하려면 참조
    /// -- 참조시에는 addDamage에 공식에 의해서(정해진 숫자가아니라 공식임) 계속 증가하는 값이 있음 계산시 참고 바람
    /// -- 초기값을 널 사용해도 됨
    /// attType -> 타입에 따라 다른 이펙트를 보여줌 (attType.attEffect와 혼동X)
    /// attEfecttype - > 타입에 따라 다른 공격시 이펙트 보여줌
    /// attEffect -> 타입에 따라 다른 이펙트를 보여줌
    /// - attEffect.effectScale -> 이펙트 크기 조정
    /// - attEffect.effectScaleRandomRate -> 이펙트의 크기를 범위에서 가변적으로 변하게 함   
    /// attForceType 
    /// - BASIC -> 기본적인 힘을 줌
    /// - BASIC_TOWARD -> 바라보는 방향에따라 좌우 변동( addForceX가 바뀜 )
    /// - HOLD -> 잠시 잡는 효과 ( addForceX 0 )
    /// isDownAttack -> 공중에서 맞았을때 낙하 공격인지
    /// isMultiAttack -> 멀티어택 유무
    /// isUpAttack -> 딜레이 무의미
    /// isFloatForceAttack -> 딜레이의 계수만큼 강도 조정
    /// 
    /// </summary>
    /// <param name="actionInfo"></param>
    void setAttackInfo(NoteActionInfo actionInfo) {

        // Called first, so the per-action values below overwrite whatever it assigned.
        BasicAttackInfo(actionInfo);

        switch (actionInfo.action)
        {
            #region TOUCH_ATTACK
            case EnumAction.toTouch:
                // The touch projectile uses a range effect and applies no knockback.
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

                // It hits a single target with a 150×120 box whose center x is 150×0.2 = 30, and
                // it is angled as an arrow.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 150f;
                throwInfos.ThrowSizeY = 120f;
                throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * .2f;
                throwInfos.ThrowCenterY = 0;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isArrowAngle = true;
                break;
            #endregion
            #region ACTION_1_ATTACK
            case EnumAction.Action1:
                // Action1 pushes 200 on x with a light shake of (0.3, 10).
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 200f;
                creatureBasic.setShake(.3f, 10f, 1f, false);
                break;
            #endregion
            #region ACTION_2_ATTACK
            case EnumAction.Action2:
                break;
            #endregion
            #region ACTION_3_ATTACK
            case EnumAction.Action3:
                break;
            #endregion
            #region ACTION_4_ATTACK
            case EnumAction.Action4:
                break;
            #endregion
            case EnumAction.ToSkill_1:
                // Only the first skill trigger adds anything. It appends the etc option that
                // CheckEtcOptionLevelInfo returns for argument 1 and applies a strong shake of (1,
                // 30); other counts keep the base values.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.etcOptionList.Add(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, actionInfo.action, 1));
                    

                        creatureBasic.setShake(1f, 30f, 1f, true);

                        break;

                }
                break;
        }
    }

    void setThrowAttack(NoteActionInfo actionInfo) {

        // Must come first, because setThrowInfos below receives attInfos and throwInfos and they
        // must already hold the touch values.
        setAttackInfo(actionInfo);

        // No projectile is fired when the PrefabManager instance is absent; the attack info above
        // has still been written.
        if ( SingleInstance<PrefabManager>.IsInstanceNotNull() ) {

            ThrowObject targetThrow = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
            Vector3 targetPos = creatureBasic.cachedTransform.localPosition;
            float pastY = Mathf.Abs(targetPos.y);
            targetThrow.thisTransform.localScale = new Vector3(1f, 1f, 1f);

            switch (actionInfo.action)
            {
                case EnumAction.toTouch:
                    SkeletonAnimation targetAnimation = targetThrow.skeletonAnimation;

                    targetThrow.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos,  attInfos, throwInfos);
                    // "attack1_1" loops for the whole flight.
                    targetAnimation.state.SetAnimation(0, "attack1_1", true);

                    // Spawns 170 units up and 180 units ahead: from (0, 0) with direct 1 the shot
                    // starts at (180, 170). It then moves at (350×direct, 30), slightly upward.
                    targetPos.y += 170;
                    targetPos.x += 180f * direct;

                    targetThrow.SetThrowTypeBasic(targetPos, new Vector3(1f, 1f, 1f), new Vector2(350f * direct, 30f), true, 1.4f);
                    
                    break;
            }

        }
    }

    void setAttEffect(NoteActionInfo actionInfo) {

        switch (actionInfo.action) {
            #region ACTION_1_ATTACK
            case EnumAction.Action1:
            break;
            #endregion
            #region ACTION_2_ATTACK
            case EnumAction.Action2:
            break;
            #endregion
            #region ACTION_3_ATTACK
            case EnumAction.Action3:
            break;
            #endregion
            #region ACTION_4_ATTACK
            case EnumAction.Action4:
            break;
            #endregion
            case EnumAction.ToSkill_1:
                break;
        }
    }

    public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount) {
        switch (triggerCount) {
            case 1:
                break;
        }
    }

	public override void BasicSkillEventFunc(string[] strEvent) {
        base.BasicSkillEventFunc(strEvent);
	}

	override public void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent) {
        base.BasicActionEventFunc(pAction , strEvent);
	}

    override public List<DistanceCreature> SkillTargetSearch()
    {
        // Targets come back far-first, capped by multiAttackToSkill, and that list is returned
        // directly.
        base.SkillTargetSearch();        

        return getOtherTeamFarOrderList(
            creatureBasic.ability.mAbility.multiAttackToSkill
            );
    }
}
