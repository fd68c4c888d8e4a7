/*
 * Sets up and runs a melee character on top of AutoActionDetecter. Awake fills in hit-area,
 * attack-type and movement numbers, Start and OnEnable hand off to the base setup routines, and a
 * coroutine calls BasicUpdate once per frame. The base action cycle calls the override hooks with
 * a NoteActionInfo. Each override calls its base version first, then switches on the action; in
 * those switches only the forward touch push and the two dash pushes do any work. When a target is
 * struck, setTargetAttack fills attInfos through setAttackInfo and hands that same data to the
 * target's setDamaged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;

/// <summary>
/// The fields and Basic* routines used here (creatureBasic, actionDistance, attInfos, activeAction,
/// DashForce and others) are not declared in this class, so they come from the AutoActionDetecter
/// chain; this class only tunes values and fills in per-action hooks.
/// </summary>
public class CharacterAction_Default : AutoActionDetecter
{
  //==================================================
  //  초기 데이터 셋업
  //==================================================
  void Awake()
  {
    //========================
    //  기본 피격체 설정.
    BasicAwake(new Vector2(200, 260), new Vector2(0, 0));
    //========================

    //========================
    //  기본 공격체 셋업.
    //  (공격 타입에 따른 단순 Range 정보 입력)
    BasicAttType(ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);
    //========================

    //========================
    //  다른 데이터 셋업에 따른 공격 Range 변경
    creatureBasic.ability.mAbility.nMoveForce = 20;
    // These assignments come after BasicAwake and BasicAttType, so they win over anything those
    // calls store in the same mAbility fields; moving them above those calls would change that.
    creatureBasic.ability.mAbility.fMaxSpeed = 1.5f;
    creatureBasic.ability.mAbility.nAttMaxCount = 1;
    creatureBasic.ability.mAbility.fFlyHeight = 0;
    //========================

    creatureBasic.ability.mAbility.nBasicRange = 100;
    // Both distances are 200, twice the basic range of 100 set on the line above.
    actionDistance.Action1 = 200;
    actionDistance.Skill1 = 200;
  }
  //==================================================
  //  데이터 셋에 따른 모델 장착.
  //==================================================
  void Start()
  {
    //========================
    //  기본 행동 데이터의 초기 셋업.
    BasicStart();
    //========================
  }

  //==================================================
  //=====================================
  //   Character Activation NOTIFY.
  //=====================================
  void OnEnable()
  {
    //========================
    //  기본 행동 데이터의 초기 셋업.
    BasicOnEnable();
    // A new UpdateRator is started on every enable, after BasicOnEnable, so the first BasicUpdate
    // always sees the state that BasicOnEnable prepared.
    StartCoroutine(UpdateRator());
    //========================
  }
  /// <summary>
  /// Unity runs the body up to its first yield inside StartCoroutine, so the first BasicUpdate
  /// happens during OnEnable itself and then once per frame after that.
  /// </summary>
  IEnumerator UpdateRator()
  {
    // The loop has no exit of its own; it ends only when Unity stops the coroutine, for example
    // when the GameObject is deactivated or destroyed.
    while (true)
    {
      BasicUpdate();
      yield return null;
    }
  }
  //==================================================
  //==================================================
  //  AI 동작 갱신함수.
  //==================================================
  //==================================================
  //  STEP 1
  //  적 인식범위 자동 적용
  //  (SingleInstance<BattleDataManager>.Instance.EnemySearchMaxRange 과 Min, Max 값 적용)
  public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
  {

  }

  //==================================================
  //  STEP 2
  //  적 인식시 작동 및 회피하여 타격하는 실질 행동.
  //  (타겟 타격 시 자동으로 setTargetAttack 발동됨.)
  void OnTriggerEnter2D(Collider2D col)
  {
    // Every 2D trigger contact is passed on together with whatever activeAction holds at that
    // moment.
    ActionTriggerEnter2D(col, activeAction);
  }

  #region==================================================
  #endregion===============================================

  //==================================================
  //==================================================
  //  타격 관련 함수.
  //==================================================
  //==================================================
  //  STEP 1
  //  타격 On
  public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
  {
    // The order matters: the base runs first, then attInfos is filled for this action, and only
    // then is the target damaged with it.
    base.setTargetAttack(colCreature, actionInfo, throwObj);
    setAttackInfo(actionInfo);
    // setDamaged receives the attInfos field just filled by setAttackInfo; this method makes no
    // copy of it.
    colCreature.setDamaged(attInfos);
  }

  //==================================================
  //==================================================
  //  기본 동작 함수.
  //==================================================
  //==================================================
  //  STEP 1
  //  동작 Frame 시작시.
  //==================================================
  public override void BasicActionStartFunc(NoteActionInfo actionInfo)
  {
    base.BasicActionStartFunc(actionInfo);
    // setAttEffect runs for every action at frame start, before the per-action switch below.
    setAttEffect(actionInfo);

    switch (actionInfo.action)
    {
      case BattleInfos.EnumAction.toTouch:
        // The touch attack nudges the body forward in the facing direction. For example, with
        // facingRight false the force is (-50, 0), a push to the left.
        if (creatureBasic.facingRight)
          creatureBasic.setCreatureAddForce(new Vector2(50, 0));
        else
          creatureBasic.setCreatureAddForce(new Vector2(-50, 0));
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

  //==================================================
  //  STEP 4
  //  동작 Frame 도중.
  //==================================================
  public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
  {
    // Only the base behaviour runs here; every case in the switch below is an empty placeholder.
    base.BasicActionDoneFunc(ref actionInfo);
    switch (actionInfo.action)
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
      case BattleInfos.EnumAction.ToSkill_1:
        break;
    }
  }

  //==================================================
  //  STEP 3
  //  동작 Frame 종료.
  //==================================================
  public override void BasicActionFinishFunc(NoteActionInfo action)
  {
    // As with the mid-frame hook, all the finish work comes from the base call, and the cases only
    // break.
    base.BasicActionFinishFunc(action);
    switch (action.action)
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
      case BattleInfos.EnumAction.ToSkill_1:
        break;
    }
  }

  //==================================================
  //  준비동작 별도 처리.
  public override void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
  {
    base.BasicActionReadyFunc(action, pStatus);
    switch (action.action)
    {
      case BattleInfos.EnumAction.ToDash_Front:
        // Only the first ready stage starts the push, so a dash gets one force setup even if later
        // ready stages are reported.
        if (pStatus == BattleInfos.EnumActionStatus.toReady1)
        {
          // The push lasts exactly as long as the front-dash animation, so retiming that animation
          // changes how long the dash force is applied.
          Spine.Animation tempAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
          // This local struct is declared without new, so every field must be assigned before it
          // is passed on. A field added to AddForceVelocity must therefore also be set here and in
          // the back-dash branch.
          AddForceVelocity addForce;
          addForce.onTime = tempAnimation.Duration;
          // DashForce is scaled by whatever getDashDirect returns for the creature's DashKind, so
          // the direction depends on DashKind, not on which dash case was taken; the back dash
          // uses the same expression.
          addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
          addForce.MaxSpeed = DashMaxSpeed;
          // pastTime starts at 0 so the elapsed time for the new push is counted from this moment
          // against onTime.
          addForce.pastTime = 0;
          addForce.isReducing = false;
          addForce.isPreventAutoStop = false;
          creatureBasic.setAddForceVelocity(addForce);
        }
        break;

      // This branch is identical to the front dash except that its duration comes from
      // act_dash_back.
      case BattleInfos.EnumAction.ToDash_Back:
        if (pStatus == BattleInfos.EnumActionStatus.toReady1)
        {
          Spine.Animation tempAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
          AddForceVelocity addForce;
          addForce.onTime = tempAnimation.Duration;
          addForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
          addForce.MaxSpeed = DashMaxSpeed;
          addForce.pastTime = 0;
          addForce.isReducing = false;
          addForce.isPreventAutoStop = false;
          creatureBasic.setAddForceVelocity(addForce);
        }
        break;
      // The nested ready-stage switches for the touch, Action and skill actions are empty slots;
      // each stage only breaks.
      case BattleInfos.EnumAction.toTouch:
        switch (pStatus)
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
      case BattleInfos.EnumAction.Action1:
        switch (pStatus)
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
        break;
      case BattleInfos.EnumAction.Action3:
        switch (pStatus)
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
        switch (pStatus)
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
        switch (pStatus)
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
  //==================================================
  //==================================================
  //  공격 관련 함수.
  //==================================================
  //==================================================
  //  STEP 1
  //  행동에 따른 공격 범위 데이터 셋.
  private void setAttColinder(NoteActionInfo actionInfo)
  {
    // BasicAttColinder sets the shared attack area first; a per-action case would then adjust it,
    // though none does yet.
    BasicAttColinder();
    switch (actionInfo.action)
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
      case BattleInfos.EnumAction.ToSkill_1:
        break;
    }
  }

  //==================================================
  //  STEP 2
  //  행동에 따른 공격 데미지 데이터 셋.
  private void setAttackInfo(NoteActionInfo actionInfo)
  {
    // BasicAttackInfo builds the damage data in attInfos from actionInfo, and setTargetAttack
    // passes it straight to the target. Per-action changes would go in the cases below, after the
    // base values are in place.
    BasicAttackInfo(actionInfo);
    switch (actionInfo.action)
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
      case BattleInfos.EnumAction.ToSkill_1:
        break;
    }
  }

  //==================================================
  //  STEP 3
  //  행동에 따른 타격 이팩트 출력.
  private void setAttEffect(NoteActionInfo actionInfo)
  {
    switch (actionInfo.action)
    {
      // Action1 to Action4 share one case body, so an effect added here plays for all four
      // actions.
      case BattleInfos.EnumAction.Action1:
      case BattleInfos.EnumAction.Action2:
      case BattleInfos.EnumAction.Action3:
      case BattleInfos.EnumAction.Action4:
        break;
      case BattleInfos.EnumAction.ToSkill_1:
        break;
    }
  }

  public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount)
  {
    // Only a triggerCount of 1 has a case, and it does nothing; any other count falls through the
    // switch with no effect.
    switch (triggerCount)
    {
      case 1:
        break;
    }
  }

  //==================================================
  //==================================================
  //  throwObject 반응 함수.
  //==================================================
  //  STEP 1
  //  ThrowObject 의 Event 신호 분류.
  public override void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
  {
    // Throw object events are classified entirely by the base class; this override adds nothing.
    base.SendThrowEventInfo(strEvent, targetThrow);
  }

  //==================================================
  //==================================================
  //  스킬 관련 기본 함수.
  //==================================================
  //==================================================
  //  STEP 1
  //  애니메이션 상의 이벤트에 대한 반응.
  //==================================================
  public override void BasicSkillEventFunc(string[] strEvent)
  {
    // Animation skill events pass straight to the base handler without any per-character handling.
    base.BasicSkillEventFunc(strEvent);
  }

  //==================================================
  //  애니메이션 상의 이벤트에 대한 인터페이스 해결.
  //==================================================
  public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
  {
    // Action events from the animation go to the base together with the action that raised them.
    base.BasicActionEventFunc(pAction, strEvent);
  }

  //==================================================
  //==================================================
  //  특수 스킬 관련 함수.
  //==================================================
  //==================================================
  //  STEP 1
  //  스킬 동작에 관련된 타겟 설정.
  //==================================================
  public override List<DistanceCreature> SkillTargetSearch()
  {
    // The base result is discarded; this override builds its own return value.
    base.SkillTargetSearch();
    // The teammates of other sides are fetched nearest-first into a local list, which nothing
    // below reads.
    List<DistanceCreature> distanceList = getOtherTeamNearOrderList();
    // The shared skillRangeTargetList is emptied and returned as it is, so callers get an empty
    // list, and it is the field itself, not a copy.
    skillRangeTargetList.Clear();

    return skillRangeTargetList;
  }
}
