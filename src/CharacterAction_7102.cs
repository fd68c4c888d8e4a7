/*
 * Sets up one melee character, drives it each frame and turns its action lifecycle into pushes,
 * hit boxes and a skill throw. Awake writes the stats, the coroutine started in OnEnable calls
 * BasicUpdate every frame, and the base class calls the overridden start, ready and done hooks.
 * Touch and Action1 build hit boxes at their done step; setTargetAttack then rebuilds the shared
 * attInfos for each creature struck and applies damage. ToSkill_1 fills attInfos and throwInfos,
 * then places a throw object on the ground. When that throw later sends "actFinish", it switches
 * to a looping animation and deals wave damage.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using BattleInfos;

public class CharacterAction_7102 : AutoActionDetecter {

	/// <summary>
	/// Declared static, so a single dictionary is shared by every instance of this class.
	/// </summary>
	private static Dictionary<string , int> dicActionJump;

    public CharacterAction_7102() {
    }

    private void Awake() {

        // Called before the per-character overrides below, so within Awake these stat and distance
        // values are the last ones written.
        BasicAwake(new Vector2(250f,320f), new Vector2(0f , 0f));

        //계열 
        BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        creatureBasic.ability.mAbility.nMoveForce = 20;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;

        creatureBasic.ability.mAbility.nBasicRange = 100;

        // Action1 can be used from 300 units away, while Skill1 and SkillMaxRange stay at 0.
        actionDistance.Action1 = 300;
        actionDistance.Skill1 = 0;
        actionDistance.SkillMaxRange = 0;

        // Registers throw objects for this creature under the given effect and skeleton names. The
        // ToSkill_1 done step takes one through getAbleThrowObj, so this registration has to
        // happen before any skill fires.
        SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, "ThrowEffect_7102", "Throw_7102.skel", 1);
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
        // Runs BasicUpdate once per frame; yield return null resumes the loop on the next frame
        // until the coroutine is stopped.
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
                
        // Every trigger contact is passed on together with whichever action is active at that
        // moment.
        ActionTriggerEnter2D(col, activeAction);
    }

	override public void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo , ThrowObject throwObj = null) {
        // attInfos is a shared field rebuilt on each call, so every creature struck gets values
        // for this action and its current trigeredDoneCount. Any shake set inside setAttackInfo
        // also runs once per creature hit.
        setAttackInfo(actionInfo);
		colCreature.setDamaged(attInfos, true);
	}
    
    #region ABSTRACT_FUNC
	override public void BasicActionStartFunc(NoteActionInfo actionInfo) {

        base.BasicActionStartFunc(actionInfo);       

        setAttEffect(actionInfo);

        switch (actionInfo.action) {
            case EnumAction.toTouch :
                // Touch nudges the character 50 units toward the side it faces: +50 when facing
                // right, -50 when facing left.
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
                // Touch and Action1 only create their hit boxes at the done step; damage then
                // arrives through setTargetAttack when the box hits a creature.
                setAttColinder(actionInfo);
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
                // Must run before setThrowInfos below, because that call receives attInfos and
                // throwInfos and they must already hold the skill values.
                setAttackInfo(actionInfo);
                // Nothing is thrown unless skillRangeTargetList holds at least one target; with an
                // empty list the skill's done step has no effect.
                if (skillRangeTargetList.Count > 0) {
                    ThrowObject targetThrow = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);

                    Vector3 targetPos = creatureBasic.cachedTransform.localPosition;
                    float pastY = Mathf.Abs(targetPos.y);

                    // Scale is reset to 1 before placement so a scale left on the object from an
                    // earlier use does not carry over.
                    targetThrow.thisTransform.localScale = new Vector3(1, 1, 1);

                    SkeletonAnimation autoSkeleton = targetThrow.skeletonAnimation;

                    targetThrow.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos , throwInfos);

                    // Plays "skill_1" once without looping; the "actFinish" event handled in
                    // SendThrowEventInfo then switches to a looping "skill_2".
                    autoSkeleton.state.SetAnimation(0, "skill_1", false);
                    targetThrow.setTriggerOff();

                    // Puts the throw on the ground line, 300 units ahead. For example, from x 1000
                    // with direct 1 it lands at 1300; with direct -1 it lands at 700.
                    targetPos.y = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
                    targetPos.x += 300f * direct;

                    // If a front or back enemy is found, x snaps to that enemy's pivot and
                    // replaces the 300-unit offset; y stays on the ground line.
                    CreatureBasic frontBackTargetCreature = FindFrontBackOtherTeam(true);
                    if (frontBackTargetCreature != null) targetPos.x = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(frontBackTargetCreature).x;

                    // The x scale is -1.5 times direct, so direct 1 gives -1.5 and mirrors the
                    // throw horizontally. A zero velocity vector is passed.
                    targetThrow.SetThrowTypeBasic(targetPos, new Vector3(-1.5f * direct, 1.5f, 1f), new Vector2(0f, 0f), false, 0f);

                }				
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
						// Only toReady1 applies the dash. onTime is the dash animation's Duration,
						// so the force lasts as long as the animation, and getDashDirect(DashKind)
						// sets the sign of MaxForce.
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
						// Same setup as the front dash but timed by the back-dash animation; the
						// direction still comes only from getDashDirect.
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
        // BasicAttColinder runs before each per-action setAttFinish call below.
        BasicAttColinder();

        switch (actionInfo.action)
        {
            #region TOUCH_COLLIDER

            case EnumAction.toTouch:
                // Touch box is 350×400 with its offset at (350×0.3, 200) = (105, 200).
                setAttFinish(new Vector2(350f, 400f), new Vector2(350f * .3f , 200f), false , 0.1f);
                break;
            #endregion
            #region ACTION_1_COLLIDER
            case EnumAction.Action1:
                // Same 350×400 box as touch, moved 270 further forward: 105 + 270 = 375.
                setAttFinish(new Vector2(350f, 400f), new Vector2(350f * .3f + 270f, 200f), false , 0.1f);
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
                // Skill box is 500×400 at offset 500×0.3 + 125 = 275.
                setAttFinish(new Vector2(500f, 400f), new Vector2(500f * .3f + 125f, 200f), false , 0.1f);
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
                attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                attInfos.addForceToX = 150f;
                break;
            #endregion
            #region ACTION_1_ATTACK
            case EnumAction.Action1:
                // The hit count selects the values. Hit 1 pushes 200 on x with a light shake (0.3,
                // 10). Hit 2 pushes 300 on x and 400 on y, marks a down attack and shakes harder
                // (0.3, 15). Any other count keeps the BasicAttackInfo values.
                switch (actionInfo.trigeredDoneCount)
                {
                    case 1:
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 200f;
                        creatureBasic.setShake(.3f , 10f , 1f , false);
                        break;
                    case 2:
                        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
                        attInfos.addForceToX = 300f;
                        attInfos.addForceToY = 400f;
                        attInfos.isDownAttack = true;
                        creatureBasic.setShake(.3f, 15f, 1f, false);
                        break;
                }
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
                // The skill applies no knockback. It uses a wave effect, replaces damage with
                // resultAttBasicSetting and takes the wave duration from the battle manager.
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                attInfos.attType = AttackEffectType.WAVE;
                attInfos.damage = creatureBasic.resultAttBasicSetting;
                attInfos.waveDuration = SingleInstance<BattleDataManager>.Instance.GetWaveDuearionAction(creatureBasic, actionInfo.action);
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                // The throw's hit area is 300×200, with its center raised 100 units.
                throwInfos.ThrowSizeX = 300f;
                throwInfos.ThrowSizeY = 200f;
                throwInfos.ThrowCenterX = 0f;
                throwInfos.ThrowCenterY = 100f;
                throwInfos.ThrowExRadious = 0f;
                throwInfos.isDontGroundTrigerAble = true;
                throwInfos.isPreventDetectRemove = true;
                break;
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

    override public List<DistanceCreature> SkillTargetSearch() {
        base.SkillTargetSearch();
        // Returns the skillRangeTargetList field, the same list the ToSkill_1 done step checks for
        // emptiness, not the value of the call above.
        getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
        return skillRangeTargetList;
    }

    public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        base.SendThrowEventInfo(strEvent , targetThrow);

        // On "actFinish" the throw stops its animation-finish trigger, loops "skill_2" and runs
        // wave damage for the waveDuration carried in its own attInfos, which was set in the
        // ToSkill_1 branch of setAttackInfo. Other events go only to the base.
        switch (strEvent)
        {                  
            case "actFinish":
                targetThrow.isPreventAniFinishTriger = true;
                targetThrow.skeletonAnimation.state.SetAnimation(0, "skill_2", true);
                targetThrow.setWaveDamageDurationRator(targetThrow.attInfos.waveDuration);
                break;
        }
    }
}
