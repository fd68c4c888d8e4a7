/*
 * Sets up and drives one battle character on top of AutoActionDetecter: Awake tunes the creature's
 * body, speed and range values and prepares effect and throw pools, and a per-frame coroutine
 * keeps the base update running while the object is enabled. The action callbacks are where its
 * behaviour differs from the base class. When a touch or skill action is done, a projectile is
 * spawned and configured from the attack data that setAttackInfo fills in. When Action1 is done,
 * every collected target gets a buff or debuff and an effect placed on it directly. When a dash is
 * ready, a timed force is pushed onto the creature. When the skill projectile reports
 * "skill_1_finish", it switches to a looping wave stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;
using Spine.Unity;
using Spine;

public class CharacterAction_5303 : AutoActionDetecter
{

    static Dictionary<string, int> bgg;

    public CharacterAction_5303 ()
    {
    }

    private void Awake ()
    {
        // Body size 140 by 270 with a zero offset comes first, because the lines below write into
        // creatureBasic.ability and creatureBasic is used by the pool calls.
        BasicAwake (new Vector2 (140f, 270f), new Vector2 (0f, 0f));
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        creatureBasic.ability.mAbility.nBasicRange = 500;
        // Action1 is given a distance of 1000, twice the 500 basic range set above, and Skill1 a
        // distance of 0.
        actionDistance.Action1 = 1000;
        actionDistance.Skill1 = 0;
        // The pools are set up last, so both calls see the ability fields already assigned above;
        // the throw pool is requested with 3 and true.
        SingleInstance <PrefabManager>.Instance.InitEffectDic (creatureBasic, creatureBasic.ability, m_iMaxEnemyCnt);
        SingleInstance <PrefabManager>.Instance.InitThrowDic (creatureBasic, creatureBasic.ability, 3, true);
    }

    private void Start ()
    {
        BasicStart ();
    }

    private void OnEnable ()
    {
        BasicOnEnable ();
        // Deactivating the GameObject stops this coroutine, and reactivating it runs OnEnable
        // again, which starts a new loop here.
        StartCoroutine (UpdateRator ());
    }

    private IEnumerator UpdateRator ()
    {
        // The loop yields one frame per pass, so BasicUpdate runs once per frame for as long as
        // the coroutine is alive, standing in for an Update method.
        while (true) {
            BasicUpdate ();
            yield return null;
        }
    }

    public void setAutoDetecterRange (int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    private void OnTriggerEnter2D (Collider2D col)
    {
        // Each trigger contact is forwarded together with whichever action is active at that
        // moment.
        ActionTriggerEnter2D (col, activeAction);
    }

    //근접킬
    public override void setTargetAttack (CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        // The order matters: base handling runs first, then attInfos is filled for this action,
        // and only then is the collided creature damaged with it; otherwise setDamaged would
        // receive values left from an earlier action.
        base.setTargetAttack (colCreature, actionInfo, throwObj);
        setAttackInfo (actionInfo);
        colCreature.setDamaged (attInfos);
    }

    public override void BasicActionStartFunc (NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc (actionInfo);
        // setAttEffect runs after the base start handling for every action.
        setAttEffect (actionInfo);
        switch (actionInfo.action) {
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

    public override void BasicActionDoneFunc (ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc (ref actionInfo);
        // The touch and ToSkill_1 actions both end by spawning a projectile through
        // setThrowAttack, while Action1 acts on its targets directly, with no projectile.
        switch (actionInfo.action) {


        case BattleInfos.EnumAction.toTouch:
            setThrowAttack (actionInfo);
            break;
        case BattleInfos.EnumAction.Action1:
            // Targets are collected using the ability's multiAttackToAction1 value; a null list
            // skips the whole block, and an empty list applies nothing.
            List<DistanceCreature> enermyTargetList = getTeamList (false, creatureBasic.ability.mAbility.multiAttackToAction1, true);
            if (enermyTargetList != null) {
                for (int eI = 0; eI < enermyTargetList.Count; eI++) {
                    CreatureBasic tagetCreature = enermyTargetList [eI].targetCreature;
                    // The buff or debuff is applied even when PrefabManager has no instance; only
                    // the visual effect below depends on that check.
                    AddBuffDebuffTarget (tagetCreature, actionInfo.action, 1);
                    if (SingleInstance <PrefabManager>.IsInstanceNotNull ()) {
                        EffectObject effObj = SingleInstance <PrefabManager>.Instance.getAbleEffectObj (creatureBasic);
                        // The effect's scale is set back to 1,1,1 each time one is taken, so a
                        // scale left on the object from earlier use does not carry over.
                        effObj.cachedTransform.localScale = new Vector3 (1f, 1f, 1f);
                        SkeletonAnimation effSkeleton = effObj.effectSkeleton;
                        effObj.setThrowForEffect (creatureBasic, actionInfo.action, tagetCreature);
                        // "action1_1" plays once (loop false) on track 0.
                        effSkeleton.state.SetAnimation (0, "action1_1", false);
                        Vector3 pos = SingleInstance <BattleDataManager>.Instance.getCreaturePivotPos (tagetCreature);
                        // The position is written after setThrowForEffect, so the effect ends up
                        // at the target's pivot position as returned by BattleDataManager.
                        effObj.cachedTransform.localPosition = pos;
                    }
                }
            }
            break;
        case BattleInfos.EnumAction.Action2:
            break;
        case BattleInfos.EnumAction.Action3:
            break;
        case BattleInfos.EnumAction.Action4:
            break;
        case BattleInfos.EnumAction.ToSkill_1:
            setThrowAttack (actionInfo);
            break;
        }
    }

    public override void BasicActionFinishFunc (NoteActionInfo action)
    {
        base.BasicActionFinishFunc (action);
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

    public override void BasicActionReadyFunc (NoteActionInfo action, BattleInfos.EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc (action, pStatus);
        switch (action.action) {
        case BattleInfos.EnumAction.ToDash_Front:
            // The dash force is only pushed at the toReady1 status; later ready statuses of the
            // dash add nothing here.
            if (pStatus == BattleInfos.EnumActionStatus.toReady1) {
                Spine.Animation aniState = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_front);
                // Every field of this struct local is assigned before it is passed, as C# requires
                // for an unassigned struct; adding a field to AddForceVelocity would need a line
                // here and in the back-dash case.
                AddForceVelocity addForceVtemp;
                // The force lasts as long as the front-dash animation clip, so motion and
                // animation end together; pastTime at 0 starts that timer fresh.
                addForceVtemp.onTime = aniState.Duration;
                // DashForce is multiplied by whatever getDashDirect returns for the creature's
                // DashKind; the back-dash case uses the same formula and differs only in the clip
                // whose duration it reads.
                addForceVtemp.MaxForce = this.DashForce * getDashDirect (creatureBasic.DashKind);
                addForceVtemp.MaxSpeed = this.DashMaxSpeed;
                addForceVtemp.pastTime = 0f;
                addForceVtemp.isReducing = false;
                addForceVtemp.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity (addForceVtemp);
            }
            break;
        case BattleInfos.EnumAction.ToDash_Back:
            if (pStatus == BattleInfos.EnumActionStatus.toReady1) {
                Spine.Animation aniState = creatureBasic.isExistAnimation (creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity addForceVtemp;
                addForceVtemp.onTime = aniState.Duration;
                addForceVtemp.MaxForce = this.DashForce * getDashDirect (creatureBasic.DashKind);
                addForceVtemp.MaxSpeed = this.DashMaxSpeed;
                addForceVtemp.pastTime = 0f;
                addForceVtemp.isReducing = false;
                addForceVtemp.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity (addForceVtemp);
            }
            break;
        case BattleInfos.EnumAction.toTouch:
            switch (pStatus) {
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
            switch (pStatus) {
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
            switch (pStatus) {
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
            switch (pStatus) {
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
            switch (pStatus) {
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

    private void setAttColinder (NoteActionInfo actionInfo)
    {
        BasicAttColinder ();
        switch (actionInfo.action) {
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

    private void setAttackInfo (NoteActionInfo actionInfo)
    {
        // The base call fills default attack data first, and the cases below override only the
        // fields they name; Action2 to Action4 keep the defaults unchanged.
        base.BasicAttackInfo (actionInfo);
        switch (actionInfo.action) {
        case BattleInfos.EnumAction.toTouch:
            attInfos.attType = AttackEffectType.RANGE;
            attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
            // The touch projectile uses a 150 by 150 hit box with no centre offset.
            throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
            throwInfos.ThrowSizeX = 150;
            throwInfos.ThrowSizeY = 150;
            throwInfos.ThrowCenterX = 0;
            throwInfos.ThrowCenterY = 0;
            throwInfos.ThrowExRadious = 0;
            break;
        case BattleInfos.EnumAction.Action1:
            attInfos.attType = AttackEffectType.RANGE;
            attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
            // Action1 uses a 50 by 100 box with isDontGroundTrigerAble set, although Action1
            // itself spawns no projectile in setThrowAttack.
            throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
            throwInfos.ThrowSizeX = 50;
            throwInfos.ThrowSizeY = 100;
            throwInfos.ThrowCenterX = 0;
            throwInfos.ThrowCenterY = 0;
            throwInfos.ThrowExRadious = 0;
            throwInfos.isDontGroundTrigerAble = true;
            break;
        case BattleInfos.EnumAction.Action2:
            break;
        case BattleInfos.EnumAction.Action3:
            break;
        case BattleInfos.EnumAction.Action4:
            break;
        case BattleInfos.EnumAction.ToSkill_1:
            attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
            attInfos.attType = AttackEffectType.WAVE;
            // Only the skill sets damage explicitly, from resultAttBasicSetting; the other actions
            // keep the value from BasicAttackInfo.
            attInfos.damage = creatureBasic.resultAttBasicSetting;
            // waveDuration is handed to the projectile through setThrowInfos, and
            // SendThrowEventInfo later reads waveDuration from the projectile's attInfos to time
            // the wave stage.
            attInfos.waveDuration = SingleInstance<BattleDataManager>.Instance.GetWaveDuearionAction(creatureBasic, actionInfo.action);
            throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
            throwInfos.ThrowSizeX = 300;
            throwInfos.ThrowSizeY = 200;
            throwInfos.ThrowCenterX = 0;
            // A centre Y of 100 is exactly half of the 200 height, so the box is raised by half
            // its own size.
            throwInfos.ThrowCenterY = 100;
            throwInfos.ThrowExRadious = 0;


            throwInfos.isDontGroundTrigerAble = true;
            throwInfos.isPreventDetectRemove = true;



            break;
        }
    }

    //원거리 투척형 오브젝트 생산 
    private void setThrowAttack (NoteActionInfo actionInfo)
    {
        // Attack data is filled first so that setThrowInfos below receives this action's values;
        // without PrefabManager nothing is spawned.
        setAttackInfo (actionInfo);
        if (SingleInstance <PrefabManager>.IsInstanceNotNull ()) {
            ThrowObject throwObj = SingleInstance <PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
            Vector3 creaturePos = creatureBasic.cachedTransform.localPosition;
            float baseTopy = Mathf.Abs (creaturePos.y);
            // The pooled projectile's scale is reset before the per-action scale in
            // SetThrowTypeBasic is applied.
            throwObj.thisTransform.localScale = new Vector3 (1f, 1f, 1f);

            switch (actionInfo.action) {
            case BattleInfos.EnumAction.toTouch:
                {
                    SkeletonAnimation throwSkeleton = throwObj.skeletonAnimation;
                    throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    // The touch projectile loops "attack1_1" while it travels.
                    throwSkeleton.state.SetAnimation (0, "attack1_1", true);
                    // Example with the creature at (0, 0): when direct is 1, the projectile starts
                    // at (180, 170) with velocity (350, 0) and X scale -1; when direct is -1, it
                    // starts at (-180, 170) with velocity (-350, 0) and X scale 1.
                    creaturePos.y += 170f;
                    creaturePos.x += 180f * this.direct;
                    throwObj.SetThrowTypeBasic (creaturePos, new Vector3 (direct * -1f, 1f, 1f), new Vector2 (350 * direct, 0f), true, 1f, 0); //투척오브젝트 생성 
                }
                break;
            case BattleInfos.EnumAction.Action1:
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                    // The skill projectile is configured only when skillRangeTargetList has at
                    // least one entry, and index 0 is read only under that check.
                    if (skillRangeTargetList.Count > 0) {
                        SkeletonAnimation throwSkeleton = throwObj.skeletonAnimation;
                        throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        throwSkeleton.state.SetAnimation (0, "skill_1", false); 
                        throwSkeleton.IgnoreTimeScale = true;
                        // The projectile starts with its trigger off; damage for this skill is
                        // applied through the wave stage set up in SendThrowEventInfo.
                        throwObj.setTriggerOff ();
                        creaturePos.y = SingleInstance <BattleDataManager>.Instance.GroundBasicY;
                        // Fallback placement: 300 units ahead on the ground line. Example:
                        // creature at x 100 with direct -1 gives x -200, but a non-null first
                        // target with pivot x 450 replaces it with 450.
                        creaturePos.x += 300f * direct;
                        CreatureBasic mainCreatureBasic = skillRangeTargetList[0].targetCreature;
                        if (mainCreatureBasic != null) {
                            creaturePos.x = SingleInstance <BattleDataManager>.Instance.getCreaturePivotPos (mainCreatureBasic).x;
                        }
                        // Zero velocity keeps the skill object in place, and it is drawn at 1.5
                        // times size, mirrored against direct.
                        throwObj.SetThrowTypeBasic (creaturePos, new Vector3 (-1.5f * direct, 1.5f, 1f), new Vector2 (0, 0), false, 0f, 0); //투척오브젝트 생성
                    }
                break;
            }
        }
    }

    //액션에 따른 효과 설정
    private void setAttEffect (NoteActionInfo actionInfo)
    {
        switch (actionInfo.action) {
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

    //================================================================
    //						Collision function
    //================================================================


    public void ListenPhysicObjectTrigger (GameObject detectedObject, int triggerCount)
    {   
        switch (triggerCount) {
        case 1:
            break;
        }
    }

    //================================================================
    //						extra method
    //================================================================

    public override void SendThrowEventInfo (string strEvent, ThrowObject targetThrow)
    {
        // On "skill_1_finish", the projectile stops raising its animation-end trigger, loops
        // "skill_2", and starts wave damage for the stored waveDuration; every other event gets
        // only the base handling.
        base.SendThrowEventInfo (strEvent, targetThrow);
        switch (strEvent) {
        case "skill_1_finish":
            // The flag has to be set before the looping animation starts, so that the end of the
            // first clip does not fire the finish trigger.
            targetThrow.isPreventAniFinishTriger = true; //애니메이션 끝날때 트리거 발생 제거 
            targetThrow.skeletonAnimation.state.SetAnimation (0, "skill_2", true);
            targetThrow.setWaveDamageDurationRator(targetThrow.attInfos.waveDuration);
            break;
                
        default:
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


    public override List<DistanceCreature> SkillTargetSearch ()
    {
        // The base result is discarded, and the returned list comes from getOtherTeamNearOrderList
        // with 0 and 300, the same 300 used as the fallback spawn offset in setThrowAttack.
        base.SkillTargetSearch ();
        return getOtherTeamNearOrderList (0, 300);
    }
}
