/*
 * Drives a creature's attack detection and skill targeting as a component on a child of the
 * creature's object. BasicAwake must run first: it takes the parent's CreatureBasic and sizes its
 * body and physics colliders, and the rest of the class reads that reference. During an action,
 * setAttFinish opens this object's box collider for a timed window, and ActionTriggerEnter2D
 * records each creature that enters it, once per creature. stopAttFinish or initAttCol then
 * resolve those entries with a forward raycast, passing each allowed hit to the virtual
 * setTargetAttack up to a per-action cap from maxAttCountStruct. The search methods rebuild team
 * rosters, measure horizontal distances and fill the shared skillRangeTargetList, cutting it down
 * to a provoke target when one exists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using spine = global::Spine.AnimationState;
using DAMAGE_KIND = DamageToColor.DAMAGE_KIND;
using DASH_KIND = AniEventInfo.DASH_KIND;

public class AutoActionDetecter : MonoBehaviour {
    
    /// <summary>
    /// Each member has an explicit number, so stored or compared integer values stay the same even
    /// if members are reordered.
    /// </summary>
    public enum EnumActionType {
        none = 0,
        melee = 1,
        meleeRange = 2,
        range = 3,
        summon = 4
    }
    /// <summary>
    /// Per-action reach values, each held as EncData and converted through EncryptManager on every
    /// read and write. SkillMaxRange is read by the search methods: in getOtherTeamNearOrderList a
    /// value of 0 lets every target through, while in SkillTargetSearchInit a value of 0 counts
    /// every marked target as out of range.
    /// </summary>
    public class ActionDiatance{
        private EncData _Action1;
        private EncData _Action2;
        private EncData _Action3;
        private EncData _Action4;
        private EncData _Skill1;
        private EncData _SkillMaxRange;
        /// <summary>
        /// Each assignment goes through its setter, so every backing field starts as the converted
        /// form of 0 and not as the bare default of EncData.
        /// </summary>
        public ActionDiatance(){
            Action1 = 0;
            Action2 = 0;
            Action3 = 0;
            Action4 = 0;
            Skill1 = 0;
            SkillMaxRange = 0;
        }
        public int Action1{
            // The backing field is passed by ref, so RevertEncInt works on the stored variable
            // itself, not on a local copy.
            get { return EncryptManager.RevertEncInt(ref _Action1); }
            set { _Action1 = EncryptManager.ConvertEncInt(value); }
        }
        public int Action2{
            get { return EncryptManager.RevertEncInt(ref _Action2); }
            set { _Action2 = EncryptManager.ConvertEncInt(value); }
        }
        public int Action3{
            get { return EncryptManager.RevertEncInt(ref _Action3); }
            set { _Action3 = EncryptManager.ConvertEncInt(value); }
        }
        public int Action4{
            get { return EncryptManager.RevertEncInt(ref _Action4); }
            set { _Action4 = EncryptManager.ConvertEncInt(value); }
        }
        public int Skill1{
            get { return EncryptManager.RevertEncInt(ref _Skill1); }
            set { _Skill1 = EncryptManager.ConvertEncInt(value); }
        }
        public int SkillMaxRange{
            get { return EncryptManager.RevertEncInt(ref _SkillMaxRange); }
            set { _SkillMaxRange = EncryptManager.ConvertEncInt(value); }
        }
    }
    /// <summary>
    /// Per-action cap on how many creatures one hit window may strike. BasicStart fills it from the
    /// creature's ability data, and checkTriggerEnterCreature treats a cap of 0 as no limit.
    /// </summary>
    public class ActionAttCount{
        private EncData _Attack;
        private EncData _Action1;
        private EncData _Action2;
        private EncData _Action3;
        private EncData _Action4;
        private EncData _Skill1;
        /// <summary>
        /// Setters are used so each field starts as an encoded 0, which checkTriggerEnterCreature
        /// reads as unlimited if BasicStart has not run yet.
        /// </summary>
        public ActionAttCount(){
            Attack = 0;
            Action1 = 0;
            Action2 = 0;
            Action3 = 0;
            Action4 = 0;
            Skill1 = 0;
        }
        public int Attack{
            get { return EncryptManager.RevertEncInt(ref _Attack); }
            set { _Attack = EncryptManager.ConvertEncInt(value); }
        }
        public int Action1{
            get { return EncryptManager.RevertEncInt(ref _Action1); }
            set { _Action1 = EncryptManager.ConvertEncInt(value); }
        }
        public int Action2{
            get { return EncryptManager.RevertEncInt(ref _Action2); }
            set { _Action2 = EncryptManager.ConvertEncInt(value); }
        }
        public int Action3{
            get { return EncryptManager.RevertEncInt(ref _Action3); }
            set { _Action3 = EncryptManager.ConvertEncInt(value); }
        }
        public int Action4{
            get { return EncryptManager.RevertEncInt(ref _Action4); }
            set { _Action4 = EncryptManager.ConvertEncInt(value); }
        }
        public int Skill1{
            get { return EncryptManager.RevertEncInt(ref _Skill1); }
            set { _Skill1 = EncryptManager.ConvertEncInt(value); }
        }
    }
    /// <summary>
    /// Per-action durations kept in the same encoded form as the other two holders, starting at an
    /// encoded 0 for every action.
    /// </summary>
    public class WaveDamageDuration{
        private EncData _Action1;
        private EncData _Action2;
        private EncData _Action3;
        private EncData _Action4;
        private EncData _Skill1;
        public WaveDamageDuration(){
            Action1 = 0;
            Action2 = 0;
            Action3 = 0;
            Action4 = 0;
            Skill1 = 0;
        }
        public int Action1{
            get { return EncryptManager.RevertEncInt(ref _Action1); }
            set { _Action1 = EncryptManager.ConvertEncInt(value); }
        }
        public int Action2{
            get { return EncryptManager.RevertEncInt(ref _Action2); }
            set { _Action2 = EncryptManager.ConvertEncInt(value); }
        }
        public int Action3{
            get { return EncryptManager.RevertEncInt(ref _Action3); }
            set { _Action3 = EncryptManager.ConvertEncInt(value); }
        }
        public int Action4{
            get { return EncryptManager.RevertEncInt(ref _Action4); }
            set { _Action4 = EncryptManager.ConvertEncInt(value); }
        }
        public int Skill1{
            get { return EncryptManager.RevertEncInt(ref _Skill1); }
            set { _Skill1 = EncryptManager.ConvertEncInt(value); }
        }
    }

    protected int m_iMaxEnemyCnt = 6;
    /// <summary>
    /// Cursor into saveCreatureList for GetRandOrderTarget. BasicActionStartFunc and
    /// BasicActionFinishFunc reset it to 0.
    /// </summary>
    protected int checkCustomValue;
    private CreatureBasic weakCreature;
    /// <summary>
    /// Preallocated hit buffer for Physics2D.RaycastNonAlloc, so a single ray reports at most 100
    /// hits and no new array is made per check.
    /// </summary>
    private RaycastHit2D[] interceptedArr = new RaycastHit2D[100];

    protected float touchForce;
    protected float slideDownForce;
    protected float slideWideRange;
    protected float slideUpRange;
    protected float slideDownRange;

    public AttackInfos attInfos;
    protected EtcOption buffDebuffInfos;
    protected ThrowInfos throwInfos;

    protected CreatureBasic creatureBasic;
    protected SkeletonAnimation skeletonAnimation;
    protected BoxCollider2D AttCol = null;
    /// <summary>
    /// Default body collider size and offset; BasicAwake overwrites both with its arguments before
    /// applying them.
    /// </summary>
    public Vector2 ChaColSize = new Vector2(170f, 460f);
    public Vector2 ChaColCenter = new Vector2(0f, 0f);
    /// <summary>
    /// Added on top of the physics collider size computed in BasicCreatureColSize.
    /// </summary>
    public Vector2 PhyColAddSize = Vector2.zero;
    public Vector2 PhyColAddCenter = Vector2.zero;
    /// <summary>
    /// Counts done events in the current action. BasicActionDoneFunc raises it and
    /// ActionTriggerEnter2D stamps it onto the recorded action info.
    /// </summary>
    protected int actDoneCount = 0;
    /// <summary>
    /// Action time scaled by the skeleton's customTimeScale; cleared at each action start.
    /// </summary>
    protected float actionTimer = 0f;
    protected FollowCamera followCamera = null;
    protected Transform throwObjArea = null;

    //Attack colider
    private Vector2 attColSize;
    private Vector2 attColCenter;
    private float colWaitTime;
    /// <summary>
    /// Number of creatures struck since the last action start or done event, checked against the
    /// per-action cap.
    /// </summary>
    private int nowAttCount;

    public ActionAttCount maxAttCountStruct = null;
    /// <summary>
    /// Creatures that entered the attack collider in the current window, keyed by each target's
    /// CreatureCol so a creature is recorded once. Cleared when the window is resolved, discarded
    /// or a new action starts.
    /// </summary>
    protected Dictionary<BoxCollider2D, NoteActionInfo> triggerEnterCreatureDic = new Dictionary<BoxCollider2D, NoteActionInfo>();
    protected List<DistanceCreature> saveCreatureList = new List<DistanceCreature>();
    /// <summary>
    /// Shared result list: getCreatureListCount and the near and far order searches add into this
    /// same list and return it, so callers holding an earlier result see it change on the next
    /// search.
    /// </summary>
    public List<DistanceCreature> skillRangeTargetList = new List<DistanceCreature>();
    protected List<GameObject> attackEffectList = new List<GameObject>();
    public ActionDiatance actionDistance = new ActionDiatance();
    protected NoteActionInfo activeAction = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();    //actAnimationEvent에서 update error를 방지
    protected float direct = 1f;                                         //몬스터 움직임 방향 유닛 //1이면 오른쪽 -1이면 왼쪽]
    #region Use Skill Comment...
    private NoteActionInfo checkInfo = new NoteActionInfo();                 //dictionary TryGetValue Temp
    private float dashMaxSpeed = 3.5f;
    private bool iSkillUsingSetted = false;
    #endregion

    private static Dictionary<string, int> bgm;

    #region Teem Map
    /// <summary>
    /// Rosters rebuilt by SkillTargetSearchInit each time a search starts: live, active, AI-enabled
    /// creatures of this creature's side and of the other side.
    /// </summary>
    private List<CreatureBasic> myTeamCreature = new List<CreatureBasic>();
    private List<CreatureBasic> otherTeamCreature = new List<CreatureBasic>();
    #endregion
    #region Protected Variable

    public float DirectInfo{
        get {return direct;}
    }

    /// <summary>
    /// Base force 230 plus three times the creature's originMass; for example a mass of 40 gives
    /// 230 + 120 = 350.
    /// </summary>
    protected float DashForce{
        get { 
            float tempForce = 230f;
            int fMultiNum = 3;
            tempForce += creatureBasic.originMass * fMultiNum;
            return tempForce; 
        }
    }
    
    protected float DashMaxSpeed{
        get { return dashMaxSpeed; }
    }
    #endregion
    #region Protected Function
    /// <summary>
    /// Drops the recorded targets and pending hits so the lists hold no creature references after
    /// teardown.
    /// </summary>
    protected void OnDestroyScript() {
        saveCreatureList.Clear();
        triggerEnterCreatureDic.Clear();
    }

    /// <summary>
    /// Runs the attack through creatureBasic.actionDector, handing it this detector's
    /// skillRangeTargetList.
    /// </summary>
    protected void SetSkillRangeTargetAttack(NoteActionInfo actionInfo){
		creatureBasic.actionDector.SkillSearchTargetAttack(skillRangeTargetList, actionInfo);
    }
    
    /// <summary>
    /// Returns true only the first time a living, registered creature enters during the current
    /// window. The creature is found through the collider that touched, but the duplicate check
    /// uses its CreatureCol, so touching it through any of its colliders still counts once. The
    /// entry keeps the passed action info, stamped with the current done count.
    /// </summary>
    protected bool ActionTriggerEnter2D(Collider2D col, NoteActionInfo activeAction) {
        CreatureBasic colCreature = null;
        if (SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().TryGetValue((col as BoxCollider2D), out colCreature)) {
            if (colCreature.IsDead)
                return false;

            if (!triggerEnterCreatureDic.TryGetValue(colCreature.CreatureCol, out checkInfo)) {
                activeAction.trigeredDoneCount = this.actDoneCount;
                triggerEnterCreatureDic.Add(colCreature.CreatureCol, activeAction);
				return true;
			}
			return false;
        }
		return false;
	}

    /// <summary>
    /// The physics collider takes the body collider's width, a fixed height of 1500, then
    /// PhyColAddSize; for example a body of (170, 460) with an add of (10, 0) gives (180, 1500).
    /// </summary>
    void BasicCreatureColSize(Vector2 colSize, Vector2 colCenter) {
        BoxCollider2D creatureCol = creatureBasic.CreatureCol;
        BoxCollider2D physicCol = creatureBasic.PhysicCol;
        creatureCol.size = colSize;
        creatureCol.offset = colCenter;
        physicCol.size = new Vector2(creatureCol.size.x, 1500) + PhyColAddSize;
    }

    /// <summary>
    /// Looks up the etc option level for this creature's action and option number and applies it
    /// from this creature to the target; a null target is skipped.
    /// </summary>
    protected void AddBuffDebuffTarget(CreatureBasic targetCreature, BattleInfos.EnumAction targetAction, int etcInfoNo = 1) {
        if (targetCreature != null) {
            SingleInstance<BattleDataManager>.Instance.SetAddBuffDebuff(SingleInstance<BattleDataManager>.Instance.CheckEtcOptionLevelInfo(creatureBasic, targetAction, etcInfoNo), targetCreature, creatureBasic);
        }
    }

    /// <summary>
    /// Stores the attack type and its melee settings on the creature, defaulting to a value of 1
    /// and a wait range of 100.
    /// </summary>
    protected void BasicAttType(ENUM_ATTACK_TYPE attType, int milleValue = 1, int milleWaitRange = 100) {
        creatureBasic.attType = attType;
        creatureBasic.milleTypeValue = milleValue;
        creatureBasic.milleWaitRange = milleWaitRange;
    }

    /// <summary>
    /// Orders by ascending distance, nearest first: distances 300 and 100 sort as 100, 300.
    /// </summary>
    public class RecerseDisc_Distance : IComparer, IComparer<DistanceCreature> {
        public int Compare(DistanceCreature value1, DistanceCreature value2) {
            return value1.distance.CompareTo(value2.distance);
        }

        public int Compare(System.Object value1, System.Object value2) {
            return Compare((DistanceCreature)value1, (DistanceCreature)value2);
        }
    }
    
    /// <summary>
    /// The generic overload compares value2 to value1, so List.Sort with this comparer puts the
    /// farthest first: distances 100 and 300 sort as 300, 100.
    /// </summary>
    public class SortDisc_Distance : IComparer, IComparer<DistanceCreature> {
        public int Compare(DistanceCreature value1, DistanceCreature value2) {
            return value2.distance.CompareTo(value1.distance);
        }

        public int Compare(System.Object value1, System.Object value2) {
            return Compare((DistanceCreature)value2, (DistanceCreature)value1);
        }
    }
    
    /// <summary>
    /// Orders by ascending hpAmount, so the lowest HP comes first.
    /// </summary>
    public class RecerseDisc_Hp : IComparer, IComparer<CreatureBasic> {
        public int Compare(CreatureBasic value1, CreatureBasic value2) {
            return (value1).battleOrigin.hpAmount.CompareTo(value2.battleOrigin.hpAmount);
        }

        public int Compare(System.Object value1, System.Object value2) {
            return Compare((CreatureBasic)value1, (CreatureBasic)value2);
        }
    }

    /// <summary>
    /// Needs a parent transform holding a CreatureBasic, found by type name. The WeakReference is
    /// read back at once into the ordinary creatureBasic field, which then holds the reference.
    /// Must run before BasicStart and BasicUpdate, which both use creatureBasic.
    /// </summary>
    protected void BasicAwake(Vector2 colSize, Vector2 colCenter) {
        ChaColSize = colSize;
        ChaColCenter = colCenter;

        WeakReference weakRef = new WeakReference(transform.parent.GetComponent("CreatureBasic") as CreatureBasic);
        this.creatureBasic = weakRef.Target as CreatureBasic;
		BasicCreatureColSize(ChaColSize, ChaColCenter);
    }
    
    /// <summary>
    /// Copies each action's multi-attack count into the cap holder, then caches the camera, the
    /// skeleton and this object's BoxCollider2D used as the attack collider.
    /// </summary>
    protected void BasicStart() {
        maxAttCountStruct = new ActionAttCount();
        maxAttCountStruct.Attack = creatureBasic.ability.mAbility.multiAttackToTouch;
        maxAttCountStruct.Action1 = creatureBasic.ability.mAbility.multiAttackToAction1;
        maxAttCountStruct.Action2 = creatureBasic.ability.mAbility.multiAttackToAction2;
        maxAttCountStruct.Action3 = creatureBasic.ability.mAbility.multiAttackToAction3;
        maxAttCountStruct.Action4 = creatureBasic.ability.mAbility.multiAttackToAction4;
        maxAttCountStruct.Skill1 = creatureBasic.ability.mAbility.multiAttackToSkill;

        followCamera = SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera;
        skeletonAnimation = creatureBasic.skeletonAnimation;
        AttCol = gameObject.GetComponent<BoxCollider2D>();
    }
    
    protected void BasicOnEnable() {
    }

    /// <summary>
    /// Does nothing until BasicAwake has set creatureBasic. Keeps direct in step with facing and
    /// advances actionTimer; for example a deltaTime of 0.02 with a customTimeScale of 1.5 adds
    /// 0.03.
    /// </summary>
    protected void BasicUpdate() {
        if (creatureBasic != null) {
			SkillLayerChecking();
			if(!creatureBasic.facingRight)
				direct = -1f;
			else
				direct = 1f;

		    if(skeletonAnimation != null)
			    actionTimer += Time.deltaTime * skeletonAnimation.customTimeScale;
		}
	}

	/// <summary>
	/// Acts only when isSkillReady changes: it hides the camera's ObjLayer once when the skill
	/// becomes ready and shows it once afterwards. The iSkillUsingSetted flag keeps SetActive from
	/// being called every frame.
	/// </summary>
	void SkillLayerChecking() {
        //스킬준비가 되었을 경우 background
        if (creatureBasic.isSkillReady) {
            if (!iSkillUsingSetted) {
                iSkillUsingSetted = true;
                if (creatureBasic.followCamera.ObjLayer)
                    creatureBasic.followCamera.ObjLayer.SetActive(false);
            }
            // 스킬 사용후에 돌아올 경우
        } else if (iSkillUsingSetted) {
            iSkillUsingSetted = false;
            if (creatureBasic.followCamera.ObjLayer)
                creatureBasic.followCamera.ObjLayer.SetActive(true);
        }
    }
    #endregion
    #region Protected Corutine

    /// <summary>
    /// In skill status the wait counts Time.unscaledDeltaTime, so it is not stretched or stopped by
    /// Time.timeScale, while WaitForSeconds in the other branch runs on scaled time. When the wait
    /// ends, the creature's attack collider is reset through initAttackCol.
    /// </summary>
    IEnumerator attFinish(bool isSkillStatus = false) {
        if(isSkillStatus){
            float timer = 0;
            while (true) {
                timer += Time.unscaledDeltaTime;
                if (timer > colWaitTime) {
                    break;
                }
                yield return null;
            }
        }else {
            yield return new WaitForSeconds(colWaitTime);
        }

        creatureBasic.initAttackCol(false, true, true);
    }

    /// <summary>
    /// Opens the attack collider with the given box and starts the timer. The coroutine is started
    /// by name so stopAttFinish can stop it with StopCoroutine by name; the skill-status flag is
    /// taken at the moment the window opens.
    /// </summary>
    public void setAttFinish(Vector2 size, Vector2 center, bool isIncreaseEffect = false, float fWaitTime = 0.1f) {
        colWaitTime = fWaitTime;
        AttCol.enabled = true;
		AttCol.size = size;
        AttCol.offset = center;
        StartCoroutine("attFinish", creatureBasic.isSkillReady);
    }

    /// <summary>
    /// Resolves the recorded entries into hits, or discards them when the flag is false, and then
    /// stops any running timer.
    /// </summary>
    public void stopAttFinish(bool isTrigerCreatureCheck = true) {
        if (isTrigerCreatureCheck)
            checkTriggerEnterCreature();
		else
			triggerEnterCreatureDic.Clear();
		StopCoroutine("attFinish");
    }

    /// <summary>
    /// Sends each listed target, in list order, through setTargetAttack with the same action info.
    /// </summary>
    public void SkillSearchTargetAttack(List<DistanceCreature> targetList, NoteActionInfo actionInfo) {
		for (int i = 0; i < targetList.Count; i++) {
            setTargetAttack(targetList[i].targetCreature, actionInfo);
        }
    }

    /// <summary>
    /// Casts a 5-unit ray from the creature in its facing direction against the opposing side's
    /// physics layer; Physics2D returns hits nearest first. Only the first min(hits, recorded
    /// entries) hits are looked at, and each must map to a creature recorded in the window. With a
    /// cap of 2 and three recorded, struck creatures, the first two get hits and the loop stops at
    /// nowAttCount 2. Actions missing from the switch get no hit.
    /// </summary>
    void checkTriggerEnterCreature() {
        if (triggerEnterCreatureDic.Count > 0) {
            int iCount = 0;
            Vector3 charPos = creatureBasic.creatureTransform.position;
            Vector2 charV2 = new Vector2(charPos.x, charPos.y);
            LayerMask myColmask = 0;
            
            // An originally allied creature targets the monster physics layer, anything else
            // targets the character layer.
            if (creatureBasic.isOriginAliance())
                myColmask = LayerMask.NameToLayer("PhysicMonster");
			else
                myColmask = LayerMask.NameToLayer("PhysicCharacter");

            int iColCount = Physics2D.RaycastNonAlloc(charV2, Vector2.right * direct, interceptedArr, 5f, 1 << myColmask);
            Physics2D.RaycastNonAlloc(charV2, Vector2.right * direct, interceptedArr, 5f, 1 << myColmask);
            iCount = triggerEnterCreatureDic.Count; 
            if(iColCount < iCount)
                iCount = iColCount;

            var dic = SingleInstance<BattleDataManager>.Instance.colCreatureBodyDic;

            for (int i = 0; i < iCount; i++) {
                RaycastHit2D rayCol = interceptedArr[i];
                CreatureBasic colCreature = null;
                NoteActionInfo actionInfo = new NoteActionInfo();
                if (dic.TryGetValue(rayCol.collider, out colCreature)) {
                    if (triggerEnterCreatureDic.TryGetValue(colCreature.CreatureCol, out actionInfo)) {
                        bool isAttackAble = false;
                        int targetAttCount = 0;
                        switch (actionInfo.action) {
                            case BattleInfos.EnumAction.toTouch:
                                targetAttCount = maxAttCountStruct.Attack;
                                // A cap of 0 means unlimited; otherwise a hit is allowed while
                                // nowAttCount has not passed the cap.
                                if (maxAttCountStruct.Attack == 0 || nowAttCount <= maxAttCountStruct.Attack) {
                                    isAttackAble = true;
                                }                            
                                break;
                            case BattleInfos.EnumAction.Action1:
                                targetAttCount = maxAttCountStruct.Action1;
                                if (maxAttCountStruct.Action1 == 0 || nowAttCount <= maxAttCountStruct.Action1) {
                                    isAttackAble = true;
                                }
                                break;
                            case BattleInfos.EnumAction.Action2:
                                targetAttCount = maxAttCountStruct.Action2;
                                if (maxAttCountStruct.Action2 == 0 || nowAttCount <= maxAttCountStruct.Action2) {
                                    isAttackAble = true;
                                }
                                break;
                            case BattleInfos.EnumAction.Action3:
                                targetAttCount = maxAttCountStruct.Action3;
                                if (maxAttCountStruct.Action3 == 0 || nowAttCount <= maxAttCountStruct.Action3) {
                                    isAttackAble = true;
                                }
                                break;
                            case BattleInfos.EnumAction.Action4:
                                targetAttCount = maxAttCountStruct.Action4;
                                if (maxAttCountStruct.Action4 == 0 || nowAttCount <= maxAttCountStruct.Action4) {
                                    isAttackAble = true;
                                }
                                break;
                            case BattleInfos.EnumAction.ToSkill_1:
                                targetAttCount = maxAttCountStruct.Skill1;
                                if (maxAttCountStruct.Skill1 == 0 || nowAttCount <= maxAttCountStruct.Skill1) {
                                    isAttackAble = true;
                                }
                                break;
                        }
                        
                        if (isAttackAble) {
                            nowAttCount++;
                            setTargetAttack(colCreature, actionInfo);
                        }
                        
                        // With a cap, stop once it is reached; without one, stop once as many hits
                        // have landed as creatures were recorded.
                        if (targetAttCount != 0) {
                            if (nowAttCount >= targetAttCount) {
                                break;
                            }
                        } else {
                            if (nowAttCount >= triggerEnterCreatureDic.Count) {
                                break;
                            }
                        }
                    }
                }

            }
        }
		// Entries are cleared whether or not any hit landed, so the next window starts empty.
		triggerEnterCreatureDic.Clear();
    }
    #endregion
    #region Virtual function...
    /// <summary>
    /// Empty here; hit resolution and SkillSearchTargetAttack route every chosen target through
    /// this method, so an override decides what a hit does.
    /// </summary>
    public virtual void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null) {
        
    }
        
    /// <summary>
    /// Resolves or discards pending entries, then shrinks the collider to zero and disables it. The
    /// collider is fetched here if BasicStart has not cached it yet.
    /// </summary>
    public void initAttCol(bool isTrigerCreatureCheck = true) {
		stopAttFinish(isTrigerCreatureCheck);
		if (AttCol == null)
			AttCol = gameObject.GetComponent<BoxCollider2D>();
		AttCol.size = new Vector2(0, 0);
        AttCol.offset = new Vector2(0, 0);
        AttCol.enabled = false;
    }

    public virtual void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent) {
        
    }

    public virtual void BasicSkillEventFunc(string[] strEvent) {
        
    }

    public virtual void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus status) {
        
    }

    /// <summary>
    /// Resets every per-action counter, the cursor and both target collections, so nothing recorded
    /// in the previous action carries over, then reports the action to the battle UI.
    /// </summary>
    public virtual void BasicActionStartFunc(NoteActionInfo action) {
        checkCustomValue = 0;
        nowAttCount = 0;
        actDoneCount = 0;
        actionTimer = 0;
        activeAction = action;

        saveCreatureList.Clear();
        triggerEnterCreatureDic.Clear();
        //..Action Info UI
        SingleInstance<BattleDataManager>.Instance.SetActionTextEvent(creatureBasic, action.action);
    }

    /// <summary>
    /// Each done event starts a new hit segment: the done count rises, is written back through the
    /// ref parameter, and nowAttCount returns to 0 so the cap applies afresh.
    /// </summary>
    public virtual void BasicActionDoneFunc(ref NoteActionInfo action) {
        actDoneCount++;
		activeAction = action;
        action.trigeredDoneCount = actDoneCount;
        nowAttCount = 0;
    }

    /// <summary>
    /// Restores normal time scale and skeleton timing, hides the scene's color panel, and puts the
    /// caster and every still-active skill target back on their own sorting order.
    /// </summary>
    public void SkillTimePauseOff() {
        SingleInstance<BattleDataManager>.Instance.IsSkillTimePauseStopIng = false;
        SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;
        this.skeletonAnimation.IgnoreTimeScale = false;

        if (SingleInstance<BattleDataManager>.Instance.getSceneControl() != null) {
            SingleInstance<BattleDataManager>.Instance.getSceneControl().colorSpritePanel.sortingOrder = 0;
            SingleInstance<BattleDataManager>.Instance.getSceneControl().colorSpritePanel.alpha = 0f;
        }

        creatureBasic.skeletonAnimation.cachedRenderer.sortingOrder = creatureBasic.aniSortOrder;

		for (int i = 0; i < skillRangeTargetList.Count; i++) {
            CreatureBasic selCreature = skillRangeTargetList[i].targetCreature;
            if (selCreature != null && selCreature.cachedGameObject.activeSelf) {
                selCreature.skeletonAnimation.cachedRenderer.sortingOrder = selCreature.aniSortOrder;
            }
        }
    }

    /// <summary>
    /// Resets the creature's attack collider and clears the saved targets and cursor at the end of
    /// an action.
    /// </summary>
    public virtual void BasicActionFinishFunc(NoteActionInfo action) {
        creatureBasic.initAttackCol(false, true, false);
        saveCreatureList.Clear();
        checkCustomValue = 0;
    }

    /// <summary>
    /// Builds a fresh AttackInfos from the creature's base attack for the given action. The number
    /// of creatures the hit may damage comes from the action's multi-attack value; actions outside
    /// the switch keep 1, and a value of 0 becomes 100, so multiAttackToAction2 of 3 gives 3 while
    /// 0 gives 100.
    /// </summary>
    protected void BasicAttackInfo(NoteActionInfo actionInfo, float forceAttReate = 1f) {
        attInfos = new AttackInfos();
        attInfos.attackerCreature = creatureBasic;
        attInfos.damage = creatureBasic.originAtt;
        attInfos.noteAction = actionInfo;
        attInfos.etcOptionList = new List<EtcOption>();
		attInfos.forceTargetList = new List<CreatureBasic>();
		attInfos.attType = AttackEffectType.MILLE;
        attInfos.trigeredDoneCount = actionInfo.trigeredDoneCount;
        attInfos.damageAbleCount = 1;
        
        switch(actionInfo.action){
            case BattleInfos.EnumAction.toTouch:
            attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToTouch;
            break;
            case BattleInfos.EnumAction.Action1:
            attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToAction1;
            break;
            case BattleInfos.EnumAction.Action2:
            attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToAction2;
            break;
            case BattleInfos.EnumAction.Action3:
            attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToAction3;
            break;
            case BattleInfos.EnumAction.Action4:
            attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToAction4;
            break;
            case BattleInfos.EnumAction.ToSkill_1:
            attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToSkill;
            break;
            case BattleInfos.EnumAction.ToSkillTarget:
            attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToSkill;
            break;
        }
        if(attInfos.damageAbleCount == 0)
            attInfos.damageAbleCount = 100;

        throwInfos = new ThrowInfos();
        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
		attInfos.addForceToX = 50;
        attInfos.addForceToY = 50;
    }

    protected void GetRefAttInfo(ref NoteActionInfo actionInfo){
        
    }

    /// <summary>
    /// Resolves pending entries into hits, then disables the collider without resetting its size.
    /// </summary>
    protected void BasicAttColinder() {
        stopAttFinish();
        AttCol.enabled = false;
    }

    protected void setSmokeCreature(SmokeObject.SmokeType type) {

    } 

    /// <summary>
    /// FRONT gives the facing sign and BACK the opposite; any other kind gives 1. A creature facing
    /// left gets -1 for FRONT and 1 for BACK.
    /// </summary>
    protected int getDashDirect(DASH_KIND kind) {
        int iDirect = 1;
        switch (kind) {
            case DASH_KIND.FRONT:
                if (creatureBasic.facingRight)
                    iDirect = 1;
                else
                    iDirect = -1;
                break;
            case DASH_KIND.BACK:
                if (creatureBasic.facingRight)
                    iDirect = -1;
                else
                    iDirect = 1;
                break;
        }
        return iDirect;
    }

    /// <summary>
    /// Stops any running zoom coroutine before starting a new one, so only the latest zoom request
    /// runs.
    /// </summary>
    protected void AttackEffectControl(FollowCamera.ZoomStatus zoomStatus) {
        StopCoroutine("AttackEffectControlRator");
        StartCoroutine("AttackEffectControlRator", zoomStatus);
    }

    IEnumerator AttackEffectControlRator(FollowCamera.ZoomStatus zoomStatus) {
        followCamera.setZoom(zoomStatus, true, true, 0.3f);
        yield return null;                  
    }

    //스킬시작을위한 타겟팅과 타겟조정
    protected void SkillTargetSearchInit(bool isClearTargetCreature = true) {
		Vector3 pos = creatureBasic.cachedTransform.localPosition;
		for (int i = 0; i < skillRangeTargetList.Count; i++) {
            CreatureBasic selCreature = skillRangeTargetList[i].targetCreature;
            if (selCreature.isSkillTargetStatus) {
                bool isStatus = false;
                int iDist = IsTargetInsideRange(pos, selCreature);
                if (actionDistance.SkillMaxRange == 0 || iDist > actionDistance.SkillMaxRange) {
                    isStatus = true;
                }

                if (selCreature.IsDead || isStatus) {
                    selCreature.SetSkillTargetEffect(creatureBasic, false);
                }
            }
        }

        if (isClearTargetCreature) {
			skillRangeTargetList.Clear();
        }
		
        myTeamCreature.Clear();
        otherTeamCreature.Clear();

        myTeamCreature = GetTempCreature(creatureBasic.isOriginAliance());
        otherTeamCreature = GetTempCreature(!creatureBasic.isOriginAliance());
    }

    /// <summary>
    /// Takes the character list for the allied side and the monster list otherwise, keeping only
    /// active, living creatures whose battle AI status is on. A new list is returned on every call.
    /// </summary>
    List<CreatureBasic> GetTempCreature(bool isAliance) {
        List<CreatureBasic> TeamList = null;
        List<CreatureBasic> tempList = new List<CreatureBasic>();
        
        if (isAliance)
            TeamList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
		else
            TeamList = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
        
        for (int i = 0; i < TeamList.Count; i++) {
            CreatureBasic selCreature = TeamList[i];
            if (selCreature.cachedGameObject.activeSelf && !selCreature.IsDead && SingleInstance<BattleDataManager>.Instance.GetBattleAiStatus(selCreature))
                tempList.Add(selCreature);
        }
        
        return tempList;
    }

    /// <summary>
    /// Returns a distance, not a flag. The target pivot is moved half its body width, to the right
    /// for an allied target and to the left otherwise, and given the attacker's y, so only
    /// horizontal separation counts, truncated to int. An attacker at x 0 and a monster pivot at x
    /// 500 with width 170 gives 415.
    /// </summary>
    int IsTargetInsideRange(Vector3 attackerPos, CreatureBasic targetCreature) {
        Vector3 targetPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(targetCreature);

        if (targetCreature.isOriginAliance())
			targetPos.x += targetCreature.CreatureCol.size.x * 0.5f;
        else
			targetPos.x -= targetCreature.CreatureCol.size.x * 0.5f;

        targetPos.y = attackerPos.y;
		int iDist = (int)Vector3.Distance(attackerPos, targetPos);
        return iDist;
    }
    
    void CheckSkillTargetRemoveStatus(List<CreatureBasic> removeCheckList) {
        for (int i = 0; i < removeCheckList.Count; i++) {
            if (removeCheckList[i].isSkillTargetStatus) {
                bool isStatus = false;
                if(isStatus)
                    removeCheckList[i].SetSkillTargetEffect(creatureBasic, false);
            }
        }
    }

    /// <summary>
    /// A count of 0 takes every creature; otherwise the first count in roster order are taken,
    /// before any sorting. With isAddSkillRangeTarget the entries are appended to
    /// skillRangeTargetList and that shared list is returned; without it a new list is built.
    /// </summary>
    List<DistanceCreature> getCreatureListCount(List<CreatureBasic> targetList, int count, bool isAddSkillRangeTarget = true) {
        List<DistanceCreature> addList = null;
        if(isAddSkillRangeTarget)
            addList = skillRangeTargetList;
        else
            addList = new List<DistanceCreature>();

        for (int i = 0; i < targetList.Count; i++) {
            if (count != 0 && i >= count)
                break;

            DistanceCreature skillInfo = new DistanceCreature();
            skillInfo.targetCreature = targetList[i];
            skillInfo.distance = IsTargetInsideRange(creatureBasic.cachedTransform.localPosition, targetList[i]);
			addList.Add(skillInfo);
        }
        return addList;
    }

    //타입에 따라서 count만큼 리턴
    public List<DistanceCreature> getTeamList(bool isMyTeam, int count = 0, bool isCheckProke = true, bool isClearTargetCreature = true) {
        SkillTargetSearchInit(isClearTargetCreature);
        
        List<DistanceCreature> targetList =null;
		if (isMyTeam) {
            targetList = getCreatureListCount(myTeamCreature, count, isClearTargetCreature);
        } else {
            if(isCheckProke)
                targetList = CheckResultSearchInfo(getCreatureListCount(otherTeamCreature, count, isClearTargetCreature));
            else
                 targetList = getCreatureListCount(otherTeamCreature, count, isClearTargetCreature);
        }

        //거리순 정렬
        targetList.Sort(new SortDisc_Distance());
        
        return targetList;
    }

    //타입에 따라서 count만큼 리턴
    public List<DistanceCreature> getRandTeamList(bool isMyTeam, int count = 0, bool isCheckProke = true, bool isClearTargetCreature = true) {
        List<DistanceCreature> targetList = getTeamList(isMyTeam, count, isCheckProke, isClearTargetCreature);
        //랜덤셔플
        for (int i = 0, iLen = targetList.Count; i < iLen; i++) {
            int iOrderi = UnityEngine.Random.Range(0, targetList.Count);
            DistanceCreature ci = targetList[iOrderi];
            targetList.RemoveAt(iOrderi);
            targetList.Add(ci);
        }
        List<DistanceCreature> tempList = new List<DistanceCreature>();
        for (int i = 0; i < targetList.Count; i++){
            tempList.Add(targetList[i]);
        }
        return tempList;
    }

    /// <summary>
    /// Sorts the roster by ascending HP and takes the first count, so the weakest are chosen; HP
    /// 300, 120 and 500 with a count of 2 gives 120 and 300. Entries are added to
    /// skillRangeTargetList, and for the other team the provoke filter applies.
    /// </summary>
    protected List<DistanceCreature> getTeamMinHpList(bool isMyTeam, int count = 0) {
        SkillTargetSearchInit();
        List<CreatureBasic> targetList = null;

        if (isMyTeam) {
            targetList = myTeamCreature;
        } else {
            targetList = otherTeamCreature;
        }

        if (targetList.Count > 1) {
            targetList.Sort(new RecerseDisc_Hp());
        }
    
        if (isMyTeam) {
            return getCreatureListCount(targetList, count);
        } else {
            return CheckResultSearchInfo(getCreatureListCount(targetList, count));
        }
    }

    /// <summary>
    /// A target is kept when it is closer than SkillMaxRange, when that range is 0, or whenever
    /// boundRange is set, which skips the range check; isCheckActionSkill false keeps every target.
    /// The list is then sorted nearest first and trimmed from the end down to count.
    /// </summary>
    protected List<DistanceCreature> getOtherTeamNearOrderList(int count = 0, int boundRange = 0, bool isCheckActionSkill = true) {
        SkillTargetSearchInit();
        List<DistanceCreature> addList = skillRangeTargetList;
        Vector3 pos = creatureBasic.creatureTransform.localPosition;

        for (int i = 0; i < otherTeamCreature.Count; i++) {
            CreatureBasic skillCreature = otherTeamCreature[i];
            int iDist = IsTargetInsideRange(pos, skillCreature);
            bool isTargetStatus = false;
            if (isCheckActionSkill) {
                if (iDist < actionDistance.SkillMaxRange || actionDistance.SkillMaxRange == 0 || boundRange > 0) {
                    isTargetStatus = true;
                }
            } else {
                isTargetStatus = true;
            }

            if (isTargetStatus) {
                DistanceCreature skillInfo = new DistanceCreature();
                skillInfo.targetCreature = skillCreature;
                skillInfo.distance = iDist;
                addList.Add(skillInfo);
            }
        }

        if (addList.Count > 1)
            addList.Sort(new RecerseDisc_Distance());

        if (count > 0) {
            while (true) {
                if (addList.Count > count)
                    addList.RemoveAt(addList.Count - 1);
                else
                    break;
            }
        }

        // Drops every entry whose distance from the nearest target's pivot exceeds boundRange;
        // with a boundRange of 300, entries measuring 200 are kept and 500 removed. On removal i
        // shrinks and j steps back, so the entry that moves into slot j is checked next.
        if (boundRange > 0 && addList.Count > 0) {
            DistanceCreature firstInfo = addList[0];
            Vector3 firstPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(firstInfo.targetCreature);

            for (int i = addList.Count, j = 1; j < i; j++) {
                DistanceCreature boundInfo = addList[j];
                int iDist = IsTargetInsideRange(firstPos, boundInfo.targetCreature);
                if (iDist > boundRange) {
                    addList.Remove(boundInfo);
                    i--;
                    j--;
                }
            }
        }
        
        // The provoke filter is skipped whenever the creature's actionDector has a positive
        // SkillMaxRange.
        if(creatureBasic.actionDector.actionDistance.SkillMaxRange > 0)
            return addList;
        return CheckResultSearchInfo(addList);
    }

    /// <summary>
    /// Uses the same filtering as the near order search but sorts farthest first, so trimming to
    /// count keeps the farthest targets and boundRange is measured from the farthest one. The
    /// provoke filter always applies.
    /// </summary>
    protected List<DistanceCreature> getOtherTeamFarOrderList(int count = 0, int boundRange = 0, bool isCheckActionSkill = true) {
        SkillTargetSearchInit();
        List<DistanceCreature> addList = skillRangeTargetList;
        Vector3 pos = creatureBasic.creatureTransform.localPosition;

        for (int i = 0; i < otherTeamCreature.Count; i++) {
            CreatureBasic skillCreature = otherTeamCreature[i];
            int iDist = IsTargetInsideRange(pos, skillCreature);
            bool isTargetStatus = false;
            if (isCheckActionSkill) {
                if (iDist < actionDistance.SkillMaxRange || actionDistance.SkillMaxRange == 0 || boundRange > 0) {
                    isTargetStatus = true;
                }
            } else {
                isTargetStatus = true;
            }

            if (isTargetStatus) {
                DistanceCreature skillInfo = new DistanceCreature();
                skillInfo.targetCreature = skillCreature;
                skillInfo.distance = iDist;
                addList.Add(skillInfo);
            }
        }

        if (addList.Count > 1)
            addList.Sort(new SortDisc_Distance());

        if (count > 0) {
            while (true) {
                if (addList.Count > count)
                    addList.RemoveAt(addList.Count - 1);
                else
                    break;
            }
        }

        if (boundRange > 0 && addList.Count > 0) {
            DistanceCreature firstInfo = addList[0];
            Vector3 firstPos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(firstInfo.targetCreature);

            for (int i = addList.Count, j = 1; j < i; j++) {
                DistanceCreature boundInfo = addList[j];
                int iDist = IsTargetInsideRange(firstPos, boundInfo.targetCreature);
                if (iDist > boundRange) {
                    addList.Remove(boundInfo);
                    i--;
                    j--;
                }
            }
        }

        return CheckResultSearchInfo(addList);
    }
    
    /// <summary>
    /// When the creature has a provoke target, every other entry is removed in place, with i
    /// stepped back after each removal; if the provoke target is not in the list, the result is
    /// empty. Because the list is changed in place, skillRangeTargetList is trimmed too when it is
    /// the list passed in.
    /// </summary>
    List<DistanceCreature> CheckResultSearchInfo(List<DistanceCreature> listInfo) {
        if (listInfo.Count > 0) {
            CreatureBasic eyeCreature = SingleInstance<BattleDataManager>.Instance.getProvokeTargetCreature(creatureBasic);
            if (eyeCreature != null) {
                for (int i = 0; i < listInfo.Count; i++) {
                    if (listInfo[i].targetCreature != eyeCreature) {
                        listInfo.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
        return listInfo;
    }

    /// <summary>
    /// Only "actDone" does anything by default, raising the throw object's done count; other event
    /// strings are ignored.
    /// </summary>
    public virtual void SendThrowEventInfo(string strEvent, ThrowObject targetThrow) {
        switch (strEvent) {
            case "actDone" :
                targetThrow.throwDoneCount++;
                break;
        }
    }

    public virtual void ThrowPhysicTrigger2D_Creature(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj) {
        
    }

    public virtual void ThrowPhysicTrigger2D_Throw(bool isSameTeam, ThrowObject trigerThrow, ThrowObject myThrowObj) {
        
    }

    public virtual void ThrowPhysicTrigger2D_AttObj(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj) {
        
    }

    public virtual void SetRemoteEffect(NoteActionInfo actionInfo, Vector3 toPos) {

    }

    /// <summary>
    /// Default allows every action.
    /// </summary>
    public virtual bool CheckAiActionAble(BattleInfos.EnumAction targetAction) {
        return true;
    }

    //각각 환경에 맞는 타겟팅 실시. SkillRangeTargetList 가 최종 타겟 리스트 
    public virtual List<DistanceCreature> SkillTargetSearch() {
        return null;
    }
    #region Search Function
    /// <summary>
    /// Moves through saveCreatureList in order rather than at random, wrapping the cursor to 0 once
    /// it reaches maxTargetCount, and a provoke target overrides the list. With maxTargetCount 3
    /// and two saved creatures, calls return the first, the second, null, then the first again. A
    /// dead or inactive pick also returns null, and the cursor advances either way.
    /// </summary>
    protected CreatureBasic GetRandOrderTarget(int maxTargetCount) {
        CreatureBasic eyeCreature = SingleInstance<BattleDataManager>.Instance.getProvokeTargetCreature(creatureBasic);
        if (eyeCreature == null) {
            if (saveCreatureList != null && saveCreatureList.Count > 0) {
				if (checkCustomValue >= maxTargetCount) {
					checkCustomValue = 0;
				}
				if (saveCreatureList.Count >= checkCustomValue + 1) {
					eyeCreature = saveCreatureList[checkCustomValue].targetCreature;
				}
                checkCustomValue++;
				if (eyeCreature == null || eyeCreature.IsDead || !eyeCreature.cachedGameObject.activeSelf)
					eyeCreature = null;
			}
        }
        return eyeCreature;
    }

    /// <summary>
    /// Picks the front or back creature of this creature's own side through the scene control.
    /// </summary>
    protected CreatureBasic FindFrontBackMyTeam(bool isFront) {
        CreatureBasic selectedCharacter = null;
        if (creatureBasic.isOriginAliance()) {
            selectedCharacter = SingleInstance<BattleDataManager>.Instance.getSceneControl().FindFrontBackAliance(isFront);
        } else {
            selectedCharacter = SingleInstance<BattleDataManager>.Instance.getSceneControl().FindFrontBackEnemy(isFront);
        }
        return selectedCharacter;
    }

    /// <summary>
    /// A provoke target wins; otherwise the front or back creature of the opposing side is
    /// returned.
    /// </summary>
    protected CreatureBasic FindFrontBackOtherTeam(bool isFront) {
        CreatureBasic eyeCreature = SingleInstance<BattleDataManager>.Instance.getProvokeTargetCreature(creatureBasic);
        if (eyeCreature == null) {
            if (creatureBasic.isOriginAliance()) {
                if (isFront) {
                    eyeCreature = SingleInstance<BattleDataManager>.Instance.getSceneControl().FindFrontBackEnemy(true);
                } else {
                    eyeCreature = SingleInstance<BattleDataManager>.Instance.getSceneControl().FindFrontBackEnemy(false);
                }
            } else {
                if (isFront) {
                    eyeCreature = SingleInstance<BattleDataManager>.Instance.getSceneControl().FindFrontBackAliance(true);
                } else {
                    eyeCreature = SingleInstance<BattleDataManager>.Instance.getSceneControl().FindFrontBackAliance(false);
                } 
            }
        }
        return eyeCreature;
    }
    #endregion
    #endregion

    #region Bosud Info

    /// <summary>
    /// Maps the action to a key in the creature's status json and reads the "etc{N}_count" entry
    /// under it; Action2 with etcInfoNo 1 reads ["action2"]["etc1_count"]. Actions missing from the
    /// switch return 0.
    /// </summary>
    protected int GetEtcTargetCount(BattleInfos.EnumAction action, int etcInfoNo) {
        string actKey = string.Empty;

        switch (action) {
            case BattleInfos.EnumAction.Action1:
                actKey = "action1";
                break;
            case BattleInfos.EnumAction.Action2:
                actKey = "action2";
                break;
            case BattleInfos.EnumAction.Action3:
                actKey = "action3";
                break;
            case BattleInfos.EnumAction.Action4:
                actKey = "action4";
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                actKey = "skill";
                break;
            case BattleInfos.EnumAction.toTouch:
                actKey = "attack";
                break;
        }

        if (!string.IsNullOrEmpty(actKey))
            return creatureBasic.ability.mAbility.statusInfoJson[actKey][CommonNew.StrBuilder1.AppendFormat("etc{0}_count", etcInfoNo).ToString()].AsInt;
        
        return 0;
    }
    #endregion

    /// <summary>
    /// After the optional delay, steers a throw object toward a y offset of moveHeightByPos using a
    /// reversed or normal gravity scale of 0.5, holding vertical speed within a random limit of 0.1
    /// to 0.9. Once within 100 units of the target y it starts a new wave with the offset reversed
    /// and ends, so the object swings up and down until it is deactivated.
    /// </summary>
    protected IEnumerator Throw_Wave(ThrowObject throwObj, float moveHeightByPos, float delay) {
		if (delay > 0)
			yield return new WaitForSeconds(delay);
        
        Vector3 toPos = throwObj.cachedTransform.localPosition;
        toPos.y += moveHeightByPos;
        Rigidbody2D body2d = throwObj.body;
        // Random.Range with ints excludes the upper bound, so this picks 1 to 9 and gives a speed
        // limit of 0.1 to 0.9.
        float randVelo = UnityEngine.Random.Range(1, 10) * 0.1f;

        while (true) {
            if (throwObj.cachedGameObject.activeSelf) {
                Vector2 toVelocity = body2d.velocity;
                if (toVelocity.y >= randVelo) {
                    toVelocity.y = randVelo;
                    body2d.velocity = toVelocity;
                } else if (toVelocity.y <= randVelo * -1) {
                    toVelocity.y = randVelo * -1;
                    body2d.velocity = toVelocity;
                }

                Vector3 checkPos = new Vector3(throwObj.cachedTransform.localPosition.x, toPos.y, 0);
                float fCheckValue = Vector3.Distance(checkPos, new Vector3(throwObj.cachedTransform.localPosition.x, throwObj.cachedTransform.localPosition.y, 0f));
                // Starting at y 0 with an offset of 200, the turn comes once y passes 100, and the
                // next wave aims at about 100 − 200 = −100.
                if (fCheckValue < 100f) {
                    StartCoroutine(Throw_Wave(throwObj, moveHeightByPos * -1, 0));
                    break;
                } else {
                    if (moveHeightByPos > 0)
                        body2d.gravityScale = -0.5f;
                    else
                        body2d.gravityScale = 0.5f;
                }
            } else {
                break;
            }
            yield return null;
        }
    }
}
