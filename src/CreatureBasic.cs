/*
 * Drives one creature in battle, such as an ally, monster, summon or giant. initDataAwake
 * registers its colliders with BattleDataManager and resets its state, and setCreatureOn then
 * starts CreatureUpdateRator. That coroutine ticks cooldowns, the giant timer and walking every
 * frame, and UpdateAi picks a skill, one of actions 1 to 4, or a basic attack. Every action goes
 * through setAction, which starts its cooldown, plays a Spine animation and tells actionDector.
 * Spine events and the Complete callback then route back through OnSpineEvent and FinishAction.
 * Damage, death, revival and buffs are handled by setDamaged, SetDeadStatus, setCreatureRevive and
 * AddEtcOption, and OnDestroy removes the collider registrations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// 전투 크리처 (아군 캐릭터, 몬스터, 소환수, 대마수)
/// CreateCharacterManager.CreateCreature 가 프리팹으로 만들고, 행동 클래스(CharacterAction_N : AutoActionDetecter)는 AttackObj 에 붙는다.
/// 이동/행동 선택(AI), 행동 애니메이션과 이벤트 전달, 쿨타임, 데미지/회복/사망/부활, 부가효과, 대마수 소환 시간을 맡는다.
/// </summary>
public class CreatureBasic : CreatureBasicInfo
{
	/// <summary>
	/// 쿨타임 : cooldownX = 남은 시간(초), coolAmountX = 준비 정도(1 이면 사용 가능)
	/// </summary>
	public class CoolDownStruct
	{
		/// <summary>
		/// Seconds left before each slot is ready. StartCoolDown sets it to the slot's total and
		/// TickCoolDown counts it down; it defaults to 0.
		/// </summary>
		public float cooldownAction1, cooldownAction2, cooldownAction3, cooldownAction4, cooldownSkill1;
		/// <summary>
		/// These start at 1, so a fresh struct leaves every action and the skill ready.
		/// IsActionReady and isAbleStatusSkill test for at least 1.
		/// </summary>
		public float coolAmountAction1 = 1f, coolAmountAction2 = 1f, coolAmountAction3 = 1f, coolAmountAction4 = 1f, coolAmountSkill1 = 1f;
	}

	/// <summary>
	/// 행동별로 actDone 이 몇 번 일어났는지
	/// </summary>
	public class AttackDoneCount
	{
		/// <summary>
		/// ActDone increments these, including the ActDone that FinishAction makes up when no
		/// actDone event arrived. "attack" counts toTouch, and ToSkill_2 has no counter.
		/// </summary>
		public int attack, action1, action2, action3, action4, skill1;
	}

	/// <summary>
	/// 행동별 애니메이션 이름
	/// </summary>
	public class ActionStruct
	{
		/// <summary>
		/// These are Spine animation names. SetWinAction can append a number to act_win, for
		/// example "win2", and GetActionAnimation appends "_2" to act_skill for the second skill.
		/// </summary>
		public string act_idle = "idle";
		public string act_move = "move";
		public string act_attack = "attack";
		public string act_action1 = "action1";
		public string act_action2 = "action2";
		public string act_action3 = "action3";
		public string act_action4 = "action4";
		public string act_skill = "skill";
		public string act_dash_front = "dash_front";
		public string act_dash_back = "dash_back";
		public string act_damage = "damage";
		public string act_die = "die";
		public string act_win = "win";
	}

	#region 3D 변환 (스테이지 배경이 3D 일 때)
	/// <summary>
	/// Static, so one value is shared by every creature; in this class it is only stored and read.
	/// </summary>
	static bool is3DConverting;
	public static bool Is3DConverting
	{
		get { return is3DConverting; }
	}
	public static void Set3DConvert(bool isOn)
	{
		is3DConverting = isOn;
	}
	#endregion

	#region 프리팹 구성
	/// <summary>
	/// Awake gives this object a BoxCollider2D if it lacks one, and initDataAwake maps that
	/// collider to this creature in colCreatureAttDic.
	/// </summary>
	public GameObject AttackObj;
	public SkeletonAnimation skeletonAnimation;
	public SkeletonAnimation etcSkeleton1;
	public SkeletonAnimation etcSkeleton2;
	public Transform CharacterGroundCheck;
	public Stand CreatureStand;
	public rewardItemInfo rewardItem;
	public BoxCollider2D CreatureCol;
	public BoxCollider2D PhysicCol;
	public Common_Action skeletonAction;
	public GameObject particleArea;
	public ParticleControl bossParticleControl;
	public ParticleControl giantCreatureParticle;
	#endregion

	#region 생성할 때 채워지는 참조
	/// <summary>
	/// Supplies base stats, slides and skills. initDataAwake (for giants), AttackRange, HasSlide
	/// and HasSkill read it without a null check, so it must be set before those run.
	/// </summary>
	public Ability ability;
	public AutoActionDetecter actionDector { get; set; }
	public AutoDetecter autoDecter { get; set; }
	public BuffControl buffControl { get; set; }
	public CharacterScript creatureCharacterScript { get; set; }
	public MonsterScript creatureMonsterScript { get; set; }
	public SceneControl sceneColtrol { get; set; }
	public FollowCamera followCamera { get; set; }
	public Transform shadowPanelTransform { get; set; }
	public Transform battleStatusAreaTransform { get; set; }
	public BossHpArea bossHpArea { get; set; }
	public CharacterEnter characterEnter { get; set; }
	public PrefabBasic followPlayer { get; set; }
	public PrefabBasic battleStatus { get; set; }
	public ParticleControl electronicAirParticle { get; set; }
	#endregion

	#region 상태
	public int IncomeStageInfo;
	public int InterfaceNo;
	public int physicLayer;
	public int aniSortOrder;
	public bool isGiantCreature;
	public bool IsAliancePlayer;
	public bool IsAreaChainStatus;
	public bool IsBattleCheckStatus;
	public bool PreventAllControl;
	public bool IsImmuneDamageStatus;
	public bool isSkillReady;
	public bool isSkillTargetStatus;
	public bool facingRight = true;
	public AniEventInfo.DASH_KIND DashKind = AniEventInfo.DASH_KIND.FRONT;
	public ENUM_ATTACK_TYPE attType = ENUM_ATTACK_TYPE.MILLE;
	public int milleTypeValue = 1;
	/// <summary>
	/// Basic attack reach for melee creatures. Ranged creatures use the larger of this and the
	/// ability's nBasicRange, as shown in AttackRange.
	/// </summary>
	public int milleWaitRange = 100;
	public CreatureBasic provokeCreature { get; set; }

	/// <summary>
	/// battleOrigin holds live values such as hp, hpTotal, cri, block and cooldowns. battleAddRate
	/// adds to att, def and cooldowns in the derived properties below.
	/// </summary>
	public BattleDataStruct battleOrigin = new BattleDataStruct();
	public BattleDataStruct battleAddRate = new BattleDataStruct();
	public AbilityStruct battleBuffRate;
	public AbilityStruct battlePvpRate;
	public CoolDownStruct coolDownStruct = new CoolDownStruct();
	public AttackDoneCount attackDoneCount = new AttackDoneCount();
	public ActionStruct actionStruct = new ActionStruct();
	public SummonGiantTimerInfo summonGiantTimerInfo;
	/// <summary>
	/// Each entry adds 5% to resultAttBasicSetting.
	/// </summary>
	public List<CreatureBasic> combiCreatureList = new List<CreatureBasic>();
	public List<EtcOption> SaveOnlyOnceEtcOption = new List<EtcOption>();

	/// <summary>
	/// Stored with IsDead; the setter also mirrors it into creatureFlag.
	/// </summary>
	bool isDead;
	bool isAutoControl;
	bool giantModeOn;
	/// <summary>
	/// True from setAction until FinishAction. It blocks free walking and AI, and SetMove will not
	/// change animation while it is set.
	/// </summary>
	bool isActing;
	/// <summary>
	/// Records whether the current animation sent actDone. If not, FinishAction hits once on its
	/// own when the animation completes.
	/// </summary>
	bool isActDoneReceived;
	/// <summary>
	/// Never cleared in this class, so setCreatureOn applies the starting skill cooldown only the
	/// first time it runs on this component.
	/// </summary>
	bool isCoolDownStarted;
	/// <summary>
	/// Bitmask of stored flags, changed only through SetCreatureFlag. Stun, freeze and control lock
	/// are added live in IsCreatureFlagContain.
	/// </summary>
	int creatureFlag;
	NoteActionInfo activeAction;
	/// <summary>
	/// Target of a scripted walk set by basicPosition. isRemoteMoving is true while UpdateMoving
	/// walks toward it.
	/// </summary>
	Vector3 remotePosition;
	bool isRemoteMoving;
	DIRECTION moveDirection = DIRECTION.NONE;
	/// <summary>
	/// The Spine state whose Event and Complete this creature has subscribed to. It is kept so
	/// ListenSpineEvents does not subscribe twice to the same state.
	/// </summary>
	Spine.AnimationState listenState;
	/// <summary>
	/// The running hit-flash coroutine, kept so a new hit can stop the old flash first.
	/// </summary>
	IEnumerator whiteEffectRator;
	List<CreatureBasic> skillTargetList = new List<CreatureBasic>();
	#endregion

	#region 속성
	public Transform creatureTransform
	{
		get { return cachedTransform; }
	}

	/// <summary>
	/// The setter also mirrors the value into creatureFlag, so IsCreatureFlagContain(Flag_IsDead)
	/// agrees with this field.
	/// </summary>
	public bool IsDead
	{
		get { return isDead; }
		set
		{
			isDead = value;
			SetCreatureFlag(CreaturePlayFlag.Flag_IsDead, value);
		}
	}

	public bool IsAutoControl
	{
		get { return isAutoControl; }
	}

	/// <summary>
	/// The duration is reset to GiantDurationTime only on a false-to-true change. Setting true
	/// again while already on keeps the remaining time.
	/// </summary>
	public bool isGiantModeOn
	{
		get { return giantModeOn; }
		set
		{
			if (value && !giantModeOn)
			{
				summonGiantTimerInfo.giantDurationTotal = SingleInstance<BattleDataManager>.Instance.GiantDurationTime;
				summonGiantTimerInfo.giantDurationTime = summonGiantTimerInfo.giantDurationTotal;
				summonGiantTimerInfo.giantDurationAmount = 1f;
			}
			giantModeOn = value;
		}
	}

	/// <summary>
	/// 얼어 있는 동안 true (얼음 상태에서는 공중 높이 조절을 멈춘다)
	/// </summary>
	public bool IsImmuneDamageFreez
	{
		get { return buffControl != null && buffControl.IsFreez; }
	}

	/// <summary>
	/// 스킬을 쓸 수 있는 상태인지 (살아 있고 쿨타임이 다 찼다)
	/// </summary>
	public bool isAbleStatusSkill
	{
		// Also needs isSkillReady to be false, so the AI does not start a skill while another one
		// is still in progress.
		get { return !IsDead && cachedGameObject.activeSelf && coolDownStruct.coolAmountSkill1 >= 1f && !isSkillReady; }
	}

	/// <summary>
	/// With no ability, this uses IsAliancePlayer. Otherwise player characters and allied summons
	/// count as allies, and every other kind counts as an enemy.
	/// </summary>
	public bool isOriginAliance()
	{
		if (ability == null)
			return IsAliancePlayer;
		return ability.mAbility.nKind == BattleInfos.EnumCharacterKind.kindCharacter || ability.mAbility.nKind == BattleInfos.EnumCharacterKind.kindSummonAliance;
	}

	public int originAtt
	{
		get { return battleOrigin.att + battleBuffRate.nAtt + battleAddRate.att; }
	}

	public int originDef
	{
		get
		{
			// battlePvpRate's defence counts only in PvP mode; its attack part is not used here.
			int def = battleOrigin.def + battleBuffRate.nDef + battleAddRate.def;
			if (SingleInstance<BattleDataManager>.Instance.IsPvpBattleMode())
				def += battlePvpRate.nDef;
			return def;
		}
	}

	/// <summary>
	/// 행동 공격력 : 기본 공격력에 지역 체인/조합 보너스를 더한 값
	/// </summary>
	public int resultAttBasicSetting
	{
		get
		{
			float att = originAtt;
			// Example: originAtt 1000 with two combi creatures gives 1000 × 1.10 = 1100. The int
			// cast truncates any fraction.
			if (combiCreatureList.Count > 0)
				att *= 1f + 0.05f * combiCreatureList.Count;
			return (int)att;
		}
	}

	public float originMass
	{
		get
		{
			// Awake adds a Rigidbody2D when missing, so the fallback mass of 1 is used only if
			// that body was removed later.
			Rigidbody2D body = GetComponent<Rigidbody2D>();
			return body != null ? body.mass : 1f;
		}
	}

	/// <summary>
	/// The full cooldown of each slot is the base plus the added time. StartCoolDown uses it as the
	/// reset value and TickCoolDown uses it as the divisor.
	/// </summary>
	public float resultAddCoolDownAction1 { get { return battleOrigin.coolDownAction1 + battleAddRate.coolDownAction1; } }
	public float resultAddCoolDownAction2 { get { return battleOrigin.coolDownAction2 + battleAddRate.coolDownAction2; } }
	public float resultAddCoolDownAction3 { get { return battleOrigin.coolDownAction3 + battleAddRate.coolDownAction3; } }
	public float resultAddCoolDownAction4 { get { return battleOrigin.coolDownAction4 + battleAddRate.coolDownAction4; } }
	public float resultAddCoolDownSkill { get { return battleOrigin.coolDownSkill + battleAddRate.coolDownSkill; } }

	/// <summary>
	/// 카메라가 화면 옆에 남겨둘 여유 : 크리처 몸 폭의 절반
	/// </summary>
	public float creaturePosSideRate
	{
		// Half the body collider's width is subtracted from centre distance in UpdateAi and
		// HitWithoutEvent, so range is measured to the target's near edge. Without a collider, 100
		// is used.
		get { return CreatureCol != null ? CreatureCol.size.x * 0.5f : 100f; }
	}
	#endregion

	#region 초기화
	/// <summary>
	/// Adds missing components so later GetComponent calls find them. initDataAwake reads
	/// BuffControl, and movement and knockback use the Rigidbody2D.
	/// </summary>
	void Awake()
	{
		if (GetComponent<BuffControl>() == null)
			gameObject.AddComponent<BuffControl>();
		if (GetComponent<Rigidbody2D>() == null)
			gameObject.AddComponent<Rigidbody2D>();
		if (AttackObj != null && AttackObj.GetComponent<BoxCollider2D>() == null)
			AttackObj.AddComponent<BoxCollider2D>();
	}

	/// <summary>
	/// 생성 직후 : 충돌체 등록, 데이터 초기화
	/// </summary>
	public void initDataAwake()
	{
		// Registers each collider in the manager's dictionaries so a collider can be mapped back
		// to this creature. The indexer overwrites instead of throwing, so calling this again is
		// allowed; OnDestroy removes the entries.
		if (buffControl == null)
			buffControl = GetComponent<BuffControl>();
		buffControl.targetCreature = this;

		BattleDataManager manager = SingleInstance<BattleDataManager>.Instance;
		if (CreatureCol != null)
			manager.colCreatureSkeletonDic[CreatureCol] = this;
		if (PhysicCol != null)
			manager.colCreatureBodyDic[PhysicCol] = this;
		if (AttackObj != null)
		{
			BoxCollider2D attCol = AttackObj.GetComponent<BoxCollider2D>();
			if (attCol != null)
				manager.colCreatureAttDic[attCol] = this;
		}

		IsDead = false;
		isActing = false;
		// Allies start facing right and enemies face left.
		facingRight = isOriginAliance();
		// Fresh structs make every action ready and clear the hit counters.
		coolDownStruct = new CoolDownStruct();
		attackDoneCount = new AttackDoneCount();
		summonGiantTimerInfo = default(SummonGiantTimerInfo);
		// For a giant, soulToSkill1 sets the soul total needed to summon; zero or negative falls
		// back to 100.
		if (isGiantCreature)
		{
			int soul = ability.mAbility.soulToSkill1;
			summonGiantTimerInfo.giantSummonSoulTotal = soul > 0 ? soul : 100f;
		}
		// Spine events need a Common_Action on the skeleton object, so one is added when none was
		// assigned.
		if (skeletonAction == null && skeletonAnimation != null)
			skeletonAction = NGUITools.AddMissingComponent<Common_Action>(skeletonAnimation.cachedGameObject);
	}

	/// <summary>
	/// 전투에 들어선다 : 보이게 하고 갱신 루틴 시작. isAiStart 면 바로 AI 도 켠다
	/// </summary>
	public void setCreatureOn(bool isAiStart)
	{
		if (!isCoolDownStarted)
		{
			// 스킬은 처음 나설 때부터 차오른다 (저장된 대마수 쿨타임이 있으면 그 값에서)
			isCoolDownStarted = true;
			// A saved giant cooldown wins over the full skill cooldown. Example: full 20 s with no
			// saved value gives 20 s left and amount 0. A saved 5 s with full 20 gives amount 1 −
			// 5/20 = 0.75. If both are 0, the skill stays ready.
			float startCool = summonGiantTimerInfo.giantStartSkillCool > 0f ? summonGiantTimerInfo.giantStartSkillCool : resultAddCoolDownSkill;
			if (startCool > 0f)
			{
				coolDownStruct.cooldownSkill1 = startCool;
				coolDownStruct.coolAmountSkill1 = resultAddCoolDownSkill > 0f ? Mathf.Clamp01(1f - startCool / resultAddCoolDownSkill) : 0f;
			}
		}
		// Activates the object before starting coroutines, because Unity cannot start a coroutine
		// on an inactive object.
		cachedGameObject.SetActive(true);
		if (CreatureCol != null)
			CreatureCol.enabled = true;
		if (PhysicCol != null)
			PhysicCol.enabled = true;
		ListenSpineEvents();
		// The update loop is started by name so this name-based stop can end an earlier run;
		// without it, re-entering would run two loops.
		StopCoroutine("CreatureUpdateRator");
		StartCoroutine("CreatureUpdateRator");
		if (!isActing)
			setIdleAnimation();
		// The boss HP bar is bound only when AI starts and only for a monster whose type is BOSS.
		if (isAiStart && bossHpArea != null && creatureMonsterScript != null && creatureMonsterScript.monType == ENUM_MONSTER_TYPE.BOSS)
			bossHpArea.SetBossCreature(this);
		AutoControl(isAiStart);
	}

	public void AutoControl(bool isOn)
	{
		// A dead creature cannot be put under AI. Turning AI off stops free walking but leaves a
		// scripted walk running.
		isAutoControl = isOn && !IsDead;
		if (!isAutoControl && !isRemoteMoving)
			SetMove(DIRECTION.NONE);
	}

	/// <summary>
	/// 행동/AI 를 멈추고 갱신 루틴을 끝낸다 (전투 종료)
	/// </summary>
	public void StopCretureUpdateRutine(bool isStopAction)
	{
		// Cooldowns, the giant timer and scripted walks tick inside this same coroutine, so they
		// stop with it.
		StopCoroutine("CreatureUpdateRator");
		isAutoControl = false;
		if (isStopAction)
			ClearCreatureAction();
	}

	/// <summary>
	/// 인터페이스 교체 등으로 다시 나설 때 기본 상태로
	/// </summary>
	public void setCreatureBasicSetting(bool isAiStart)
	{
		ClearCreatureAction();
		PreventAllControl = false;
		isSkillReady = false;
		if (skeletonAnimation != null)
		{
			// Restores full opacity after DeadFadeRator and releases a forced skeleton stop before
			// re-entering battle.
			skeletonAnimation.SpineColor = new Color(1f, 1f, 1f, 1f);
			skeletonAnimation.isSkeletonForceStop = false;
		}
		setCreatureOn(isAiStart);
	}

	public void ResetActionSkillCoolDown()
	{
		// Makes every slot ready. setCreatureOn will not apply the starting skill cooldown again,
		// because isCoolDownStarted stays true.
		coolDownStruct = new CoolDownStruct();
	}

	public void checkAbleSkillStatus(bool isForceReady)
	{
		// With isForceReady false, this method changes nothing.
		if (isForceReady)
		{
			coolDownStruct.cooldownSkill1 = 0f;
			coolDownStruct.coolAmountSkill1 = 1f;
		}
	}
	#endregion

	#region 플래그
	void SetCreatureFlag(int flag, bool isOn)
	{
		if (isOn)
			creatureFlag |= flag;
		else
			creatureFlag &= ~flag;
	}

	public bool IsCreatureFlagContain(int flag)
	{
		// Stun and freeze come from buffControl and the control lock from PreventAllControl; they
		// are merged with the stored bits. A mask with several bits is true when any one of them
		// is set.
		int now = creatureFlag;
		if (buffControl != null && buffControl.IsStun)
			now |= CreaturePlayFlag.Flag_IsStun;
		if (IsImmuneDamageFreez)
			now |= CreaturePlayFlag.Flag_IsFreez;
		if (PreventAllControl)
			now |= CreaturePlayFlag.Flag_IsPreventControl;
		return (now & flag) != 0;
	}
	#endregion

	#region 갱신 (쿨타임, 이동, AI)
	IEnumerator CreatureUpdateRator()
	{
		while (true)
		{
			float delta = Time.deltaTime;
			BattleDataManager manager = SingleInstance<BattleDataManager>.Instance;
			// While dead or while the manager is IsAllStop, nothing ticks, so cooldowns and
			// walking pause rather than continue.
			if (!IsDead && !manager.IsAllStop)
			{
				UpdateCoolDown(delta);
				UpdateGiantTimer(delta);
				UpdateMoving(delta);
				// AI runs only when it is on, the creature is not locked, acting or walking a
				// script, the battle is live, and no bit in Flag_Sum_FlagIsAbleIdleAction is set.
				if (isAutoControl && !PreventAllControl && !isActing && !isRemoteMoving && manager.isBattleStatus
					&& !IsCreatureFlagContain(CreaturePlayFlag.Flag_Sum_FlagIsAbleIdleAction))
				{
					UpdateAi();
				}
			}
			yield return null;
		}
	}

	static void TickCoolDown(ref float remain, ref float amount, float total, float delta)
	{
		// A ready slot is skipped. Example: total 10, remain 4, delta 0.5 gives remain 3.5 and
		// amount 0.65. A total of zero or less completes at once.
		if (amount >= 1f)
			return;
		remain -= delta;
		if (remain <= 0f || total <= 0f)
		{
			remain = 0f;
			amount = 1f;
		}
		else
		{
			amount = 1f - remain / total;
		}
	}

	void UpdateCoolDown(float delta)
	{
		// c refers to the same CoolDownStruct object, so the ref arguments write straight into
		// coolDownStruct.
		CoolDownStruct c = coolDownStruct;
		TickCoolDown(ref c.cooldownAction1, ref c.coolAmountAction1, resultAddCoolDownAction1, delta);
		TickCoolDown(ref c.cooldownAction2, ref c.coolAmountAction2, resultAddCoolDownAction2, delta);
		TickCoolDown(ref c.cooldownAction3, ref c.coolAmountAction3, resultAddCoolDownAction3, delta);
		TickCoolDown(ref c.cooldownAction4, ref c.coolAmountAction4, resultAddCoolDownAction4, delta);
		TickCoolDown(ref c.cooldownSkill1, ref c.coolAmountSkill1, resultAddCoolDownSkill, delta);
	}

	void UpdateGiantTimer(float delta)
	{
		// Runs only in giant mode with a positive total. Once time reaches 0 during battle,
		// GiantBattleOff is called on every frame until something turns the mode off.
		if (!isGiantModeOn || summonGiantTimerInfo.giantDurationTotal <= 0f)
			return;
		summonGiantTimerInfo.giantDurationTime = Mathf.Max(0f, summonGiantTimerInfo.giantDurationTime - delta);
		summonGiantTimerInfo.giantDurationAmount = summonGiantTimerInfo.giantDurationTime / summonGiantTimerInfo.giantDurationTotal;
		if (summonGiantTimerInfo.giantDurationTime <= 0f && sceneColtrol != null && SingleInstance<BattleDataManager>.Instance.isBattleStatus)
			sceneColtrol.GiantBattleOff(this);
	}

	float MoveSpeed
	{
		// moveSpeed has a floor of 1 and is scaled by 150 units per second. Example: moveSpeed 2
		// gives 300.
		get { return Mathf.Max(battleOrigin.moveSpeed, 1f) * 150f; }
	}

	void UpdateMoving(float delta)
	{
		Vector3 pos = cachedTransform.localPosition;
		if (isRemoteMoving)
		{
			// A scripted walk goes at 1.5 times speed and snaps to the target when within one
			// step, so it does not overshoot. Example: 300 × 1.5 × 0.02 s gives a 9-unit step.
			float step = MoveSpeed * 1.5f * delta;
			float dx = remotePosition.x - pos.x;
			if (Mathf.Abs(dx) <= step)
			{
				pos.x = remotePosition.x;
				cachedTransform.localPosition = pos;
				isRemoteMoving = false;
				moveDirection = DIRECTION.NONE;
				setIdleAnimation();
				if (sceneColtrol != null)
					sceneColtrol.setBasicMovingFinish(this);
			}
			else
			{
				pos.x += Mathf.Sign(dx) * step;
				cachedTransform.localPosition = pos;
			}
			return;
		}
		// Free walking pauses during an action. Position is clamped to RimitAreaSize centred on
		// the current wave's stage position; a 2000 size keeps x within ±1000 of that centre.
		if (moveDirection != DIRECTION.NONE && !isActing)
		{
			float dir = moveDirection == DIRECTION.RIGHT ? 1f : -1f;
			pos.x += dir * MoveSpeed * delta;
			float half = SingleInstance<BattleDataManager>.Instance.RimitAreaSize * 0.5f;
			float center = SingleInstance<BattleDataManager>.Instance.getBasicStagePos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo).x;
			pos.x = Mathf.Clamp(pos.x, center - half, center + half);
			cachedTransform.localPosition = pos;
		}
	}

	/// <summary>
	/// 가장 앞의 적에게 다가가 사거리 안이면 행동을 고른다
	/// </summary>
	void UpdateAi()
	{
		// A provoke target comes first. Otherwise the front enemy is used for allies and the front
		// ally for enemies.
		CreatureBasic target = SingleInstance<BattleDataManager>.Instance.getProvokeTargetCreature(this);
		if (target == null && sceneColtrol != null)
			target = isOriginAliance() ? sceneColtrol.FindFrontBackEnemy(true) : sceneColtrol.FindFrontBackAliance(true);
		if (target == null || target.IsDead)
		{
			SetMove(DIRECTION.NONE);
			return;
		}

		float dx = target.creatureTransform.localPosition.x - creatureTransform.localPosition.x;
		Flip(dx >= 0f);
		// Distance to the target's near edge: the gap between centres minus the target's half
		// width.
		float distance = Mathf.Abs(dx) - target.creaturePosSideRate;

		// 스킬 (적군은 항상, 아군은 자동 모드일 때)
		if (isAbleStatusSkill && (!isOriginAliance() || SingleInstance<GameManager>.Instance.IsAutoStatus) && HasSkill())
		{
			if (setSkillAction(1, false, false, false) == 0)
				return;
		}

		// 행동 1~4
		for (int i = 1; i <= 4; i++)
		{
			int range = ActionRange(i);
			if (IsActionReady(i) && HasSlide(i) && distance <= range)
			{
				NoteActionInfo info = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
				info.action = (BattleInfos.EnumAction)((int)BattleInfos.EnumAction.Action1 + i - 1);
				if (setAction(info, false))
					return;
			}
		}

		// 기본 공격
		if (distance <= AttackRange)
		{
			SetMove(DIRECTION.NONE);
			NoteActionInfo touch = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
			touch.action = BattleInfos.EnumAction.toTouch;
			setAction(touch, false);
		}
		else
		{
			SetMove(dx >= 0f ? DIRECTION.RIGHT : DIRECTION.LEFT);
		}
	}

	float AttackRange
	{
		get
		{
			if (attType == ENUM_ATTACK_TYPE.MILLE)
				return milleWaitRange;
			// Ranged creatures use the larger of the ability's base range and milleWaitRange.
			return Mathf.Max(ability.mAbility.nBasicRange, milleWaitRange);
		}
	}

	int ActionRange(int actionNo)
	{
		int range = 0;
		if (actionDector != null)
		{
			switch (actionNo)
			{
				case 1: range = actionDector.actionDistance.Action1; break;
				case 2: range = actionDector.actionDistance.Action2; break;
				case 3: range = actionDector.actionDistance.Action3; break;
				case 4: range = actionDector.actionDistance.Action4; break;
			}
		}
		// Falls back to AttackRange when there is no detector or the detector gives 0 or less.
		return range > 0 ? range : (int)AttackRange;
	}

	bool HasSlide(int actionNo)
	{
		// mSlideList is 0-based, so action N reads entry N − 1. A missing entry or a level of 0
		// disables that action.
		return ability.mSlideList.Count >= actionNo && ability.mSlideList[actionNo - 1] != null && ability.mSlideList[actionNo - 1].Level > 0;
	}

	bool HasSkill()
	{
		return ability.mSkill1 != null;
	}

	bool IsActionReady(int actionNo)
	{
		switch (actionNo)
		{
			case 1: return coolDownStruct.coolAmountAction1 >= 1f;
			case 2: return coolDownStruct.coolAmountAction2 >= 1f;
			case 3: return coolDownStruct.coolAmountAction3 >= 1f;
			case 4: return coolDownStruct.coolAmountAction4 >= 1f;
		}
		// Numbers outside 1 to 4 are treated as ready.
		return true;
	}

	void StartCoolDown(BattleInfos.EnumAction action)
	{
		// Empties the slot and sets its full time. toTouch and dashes have no cooldown, so they
		// fall through unchanged.
		CoolDownStruct c = coolDownStruct;
		switch (action)
		{
			case BattleInfos.EnumAction.Action1: c.coolAmountAction1 = 0f; c.cooldownAction1 = resultAddCoolDownAction1; break;
			case BattleInfos.EnumAction.Action2: c.coolAmountAction2 = 0f; c.cooldownAction2 = resultAddCoolDownAction2; break;
			case BattleInfos.EnumAction.Action3: c.coolAmountAction3 = 0f; c.cooldownAction3 = resultAddCoolDownAction3; break;
			case BattleInfos.EnumAction.Action4: c.coolAmountAction4 = 0f; c.cooldownAction4 = resultAddCoolDownAction4; break;
			case BattleInfos.EnumAction.ToSkill_1: c.coolAmountSkill1 = 0f; c.cooldownSkill1 = resultAddCoolDownSkill; break;
		}
	}
	#endregion

	#region 이동
	public void Flip(bool isRight)
	{
		facingRight = isRight;
		if (skeletonAnimation != null)
		{
			Vector3 scale = skeletonAnimation.cachedTransform.localScale;
			// Facing right is drawn with a negative x scale on the skeleton; the magnitude is
			// kept.
			scale.x = Mathf.Abs(scale.x) * (isRight ? -1f : 1f);
			skeletonAnimation.cachedTransform.localScale = scale;
		}
	}

	public void SetMove(DIRECTION direction)
	{
		// The early return stops a repeated direction from restarting the move animation every
		// frame. During an action only the field changes, and no animation is played.
		if (moveDirection == direction)
			return;
		moveDirection = direction;
		if (isActing || IsDead)
			return;
		if (direction == DIRECTION.NONE)
		{
			Rigidbody2D body = GetComponent<Rigidbody2D>();
			if (body != null)
				body.velocity = new Vector2(0f, body.velocity.y);
			setIdleAnimation();
		}
		else
		{
			Flip(direction == DIRECTION.RIGHT);
			PlayAnimation(actionStruct.act_move, true);
		}
	}

	/// <summary>
	/// 정해진 위치로 걸어간다. 도착하면 SceneControl.setBasicMovingFinish 에 알린다.
	/// isStartNow 가 false 면 위치만 정해두고 StartGoToRemotePosition 에서 출발한다
	/// </summary>
	public void basicPosition(BasicMovingType type, Vector3 toPosition, bool isStartNow = true)
	{
		basicMovingType = type;
		remotePosition = toPosition;
		if (isStartNow)
			StartGoToRemotePosition();
	}

	public void StartGoToRemotePosition()
	{
		if (IsDead)
			return;
		if (!cachedGameObject.activeSelf)
			cachedGameObject.SetActive(true);
		// Cancels the current action, then restarts the update loop because the walk is driven
		// from there, even if the loop had been stopped.
		ClearCreatureAction();
		isRemoteMoving = true;
		Flip(remotePosition.x >= cachedTransform.localPosition.x);
		PlayAnimation(actionStruct.act_move, true);
		StopCoroutine("CreatureUpdateRator");
		StartCoroutine("CreatureUpdateRator");
	}

	/// <summary>
	/// 대시 : onTime 동안 MaxForce 방향으로 밀고 속도는 MaxSpeed(초당 100 단위)로 제한
	/// </summary>
	public void setAddForceVelocity(AddForceVelocity velocity)
	{
		// Restarting by name keeps only one dash running; ClearCreatureAction stops it by the same
		// name.
		StopCoroutine("AddForceVelocityRator");
		StartCoroutine("AddForceVelocityRator", velocity);
	}

	IEnumerator AddForceVelocityRator(AddForceVelocity velocity)
	{
		// MaxForce gives only the direction, and speed is MaxSpeed × 100. With isReducing the
		// speed falls linearly to 0 at onTime. Example: MaxSpeed 5 moves 500 units per second at
		// first. pastTime is advanced on the passed object.
		float dir = Mathf.Sign(velocity.MaxForce);
		while (velocity.pastTime < velocity.onTime)
		{
			float delta = Time.deltaTime;
			velocity.pastTime += delta;
			float rate = velocity.isReducing ? 1f - velocity.pastTime / Mathf.Max(velocity.onTime, 0.0001f) : 1f;
			Vector3 pos = cachedTransform.localPosition;
			pos.x += dir * velocity.MaxSpeed * 100f * rate * delta;
			cachedTransform.localPosition = pos;
			yield return null;
		}
	}

	/// <summary>
	/// 밀어내기 : _isAdded 면 지금 속도에 더하고, 아니면 속도를 바꾼다. count 번 delay 간격으로
	/// </summary>
	public void setCreatureAddForce(Vector2 force, bool _isAdded = false, int count = 1, float delay = 0f)
	{
		// Dead creatures and giants ignore knockback. count is raised to at least 1.
		if (IsDead || isGiantCreature)
			return;
		StartCoroutine(AddForceRator(force, _isAdded, Mathf.Max(count, 1), delay));
	}

	IEnumerator AddForceRator(Vector2 force, bool isAdded, int count, float delay)
	{
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		for (int i = 0; i < count; i++)
		{
			if (delay > 0f)
				yield return new WaitForSeconds(delay);
			if (body != null)
			{
				// Velocity gets force × 0.01 and x moves at once by force.x × 0.2. Example:
				// force.x 500 gives a velocity of 5 and a 100-unit shift per push.
				if (isAdded)
					body.velocity += force * 0.01f;
				else
					body.velocity = force * 0.01f;
			}
			Vector3 pos = cachedTransform.localPosition;
			pos.x += force.x * 0.2f;
			cachedTransform.localPosition = pos;
		}
	}

	/// <summary>
	/// 화면 흔들기 (카메라)
	/// </summary>
	public void setShake(float duration, float amount, float increaseRate = 1f, bool isForce = false)
	{
		if (followCamera != null)
			followCamera.setShake(duration, amount, increaseRate, isForce, 0f);
	}

	public void setCameraZoom(FollowCamera.ZoomStatus status, bool isForce, bool isIgnoreTimeScale)
	{
		if (followCamera != null)
			followCamera.setZoom(status, isForce, isIgnoreTimeScale);
	}
	#endregion

	#region 애니메이션 / 행동
	void ListenSpineEvents()
	{
		// Subscribes only when the skeleton's state object differs from the one already
		// subscribed.
		if (skeletonAnimation == null || skeletonAnimation.state == null || listenState == skeletonAnimation.state)
			return;
		listenState = skeletonAnimation.state;
		listenState.Event += OnSpineEvent;
		listenState.Complete += OnSpineComplete;
	}

	void PlayAnimation(string aniName, bool isLoop)
	{
		if (skeletonAnimation == null || skeletonAnimation.state == null || string.IsNullOrEmpty(aniName))
			return;
		ListenSpineEvents();
		// A looping animation that is already playing is not restarted. One-shot animations always
		// restart.
		if (isLoop && skeletonAnimation.AnimationName == aniName)
			return;
		skeletonAnimation.state.SetAnimation(0, aniName, isLoop);
	}

	public Spine.Animation isExistAnimation(string aniName)
	{
		if (skeletonAnimation == null || skeletonAnimation.state == null)
			return null;
		return skeletonAnimation.state.isExistAnimation(aniName);
	}

	public void SetAnimation(int trackIndex, string aniName, bool isLoop, BattleInfos.EnumAction action)
	{
		if (skeletonAnimation == null || skeletonAnimation.state == null)
			return;
		ListenSpineEvents();
		// Passing a real action marks the creature as acting and opens a new activeAction, so
		// Spine events and Complete are handled as that action. NoneAction only plays the
		// animation.
		if (action != BattleInfos.EnumAction.NoneAction)
		{
			activeAction = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
			activeAction.action = action;
			isActing = true;
			isActDoneReceived = false;
		}
		skeletonAnimation.state.SetAnimation(trackIndex, aniName, isLoop);
	}

	public void setIdleAnimation()
	{
		if (IsDead)
			return;
		PlayAnimation(actionStruct.act_idle, true);
	}

	public void SetWinAction(int winKind)
	{
		ClearCreatureAction();
		// When winKind is above 1 and an animation such as "win3" exists, that is played;
		// otherwise plain act_win is used.
		PlayAnimation(winKind > 1 && isExistAnimation(actionStruct.act_win + winKind) != null ? actionStruct.act_win + winKind : actionStruct.act_win, true);
	}

	string GetActionAnimation(BattleInfos.EnumAction action)
	{
		switch (action)
		{
			case BattleInfos.EnumAction.toTouch: return actionStruct.act_attack;
			case BattleInfos.EnumAction.Action1: return actionStruct.act_action1;
			case BattleInfos.EnumAction.Action2: return actionStruct.act_action2;
			case BattleInfos.EnumAction.Action3: return actionStruct.act_action3;
			case BattleInfos.EnumAction.Action4: return actionStruct.act_action4;
			case BattleInfos.EnumAction.ToSkill_1:
			case BattleInfos.EnumAction.ToSkillTarget: return actionStruct.act_skill;
			case BattleInfos.EnumAction.ToSkill_2: return actionStruct.act_skill + "_2";
			case BattleInfos.EnumAction.ToDash_Front: return actionStruct.act_dash_front;
			case BattleInfos.EnumAction.ToDash_Back: return actionStruct.act_dash_back;
		}
		return actionStruct.act_idle;
	}

	/// <summary>
	/// 행동 시작 : 쿨타임이 찼고 다른 행동 중이 아니면(isForce 면 끊고) 애니메이션을 틀고 행동 클래스에 알린다
	/// </summary>
	public bool setAction(NoteActionInfo info, bool isForce)
	{
		// Refused when stunned or frozen (either flag is enough), dead, or without a detector.
		if (info == null || IsDead || actionDector == null || IsCreatureFlagContain(CreaturePlayFlag.Flag_IsStun | CreaturePlayFlag.Flag_IsFreez))
			return false;
		// Without isForce a running action wins. With it, the running action ends through
		// FinishAction(false), which gives no fallback hit.
		if (isActing && !isForce)
			return false;
		if (!actionDector.CheckAiActionAble(info.action))
			return false;
		switch (info.action)
		{
			case BattleInfos.EnumAction.Action1: if (!IsActionReady(1)) return false; break;
			case BattleInfos.EnumAction.Action2: if (!IsActionReady(2)) return false; break;
			case BattleInfos.EnumAction.Action3: if (!IsActionReady(3)) return false; break;
			case BattleInfos.EnumAction.Action4: if (!IsActionReady(4)) return false; break;
		}
		if (isActing)
			FinishAction(false);

		// Walking is cleared without idle, because the action animation takes over.
		moveDirection = DIRECTION.NONE;
		switch (info.action)
		{
			case BattleInfos.EnumAction.ToDash_Front: DashKind = AniEventInfo.DASH_KIND.FRONT; break;
			case BattleInfos.EnumAction.ToDash_Back: DashKind = AniEventInfo.DASH_KIND.BACK; break;
		}
		activeAction = info;
		isActing = true;
		isActDoneReceived = false;
		// The cooldown starts when the action starts, not when it ends.
		StartCoolDown(info.action);
		PlayAnimation(GetActionAnimation(info.action), false);
		actionDector.BasicActionStartFunc(info);
		return true;
	}

	/// <summary>
	/// 스킬 사용. 0 = 시작함, 1 = 쓸 수 없는 상태, 2 = 쿨타임, 3 = 다른 스킬 준비 중
	/// </summary>
	public int setSkillAction(int skillNo, bool isUserTouch, bool isIgnoreCoolDown, bool isForce)
	{
		if (IsDead || actionDector == null || PreventAllControl || IsCreatureFlagContain(CreaturePlayFlag.Flag_IsStun | CreaturePlayFlag.Flag_IsFreez))
			return 1;
		if (!isIgnoreCoolDown && coolDownStruct.coolAmountSkill1 < 1f)
			return 2;
		if (isSkillReady && !isForce)
			return 3;

		// Targets are highlighted before the action starts and restored through ClearSkillTargets
		// if setAction refuses.
		skillTargetList.Clear();
		List<DistanceCreature> targets = actionDector.SkillTargetSearch();
		if (targets != null)
		{
			for (int i = 0; i < targets.Count; i++)
			{
				if (targets[i].targetCreature != null)
				{
					targets[i].targetCreature.SetSkillTargetEffect(this, true);
					skillTargetList.Add(targets[i].targetCreature);
				}
			}
		}

		NoteActionInfo info = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo();
		info.action = skillNo == 2 ? BattleInfos.EnumAction.ToSkill_2 : BattleInfos.EnumAction.ToSkill_1;
		// Set before setAction and rolled back on refusal. Once set, isAbleStatusSkill is false,
		// so the AI cannot start another skill.
		isSkillReady = true;
		if (!setAction(info, true))
		{
			isSkillReady = false;
			ClearSkillTargets();
			return 1;
		}
		// Resets the skill slot here as well, because StartCoolDown covers only ToSkill_1, not
		// ToSkill_2.
		coolDownStruct.coolAmountSkill1 = 0f;
		coolDownStruct.cooldownSkill1 = resultAddCoolDownSkill;
		if (isOriginAliance())
			SingleInstance<BattleDataManager>.Instance.skillUseCountAliance++;
		else
			SingleInstance<BattleDataManager>.Instance.skillUseCountEnemy++;
		if (isUserTouch && sceneColtrol != null)
			sceneColtrol.SetSkillReadyStart(this);
		return 0;
	}

	void ClearSkillTargets()
	{
		for (int i = 0; i < skillTargetList.Count; i++)
		{
			if (skillTargetList[i] != null)
				skillTargetList[i].SetSkillTargetEffect(this, false);
		}
		skillTargetList.Clear();
	}

	public void SetSkillTargetEffect(CreatureBasic attacker, bool isOn)
	{
		isSkillTargetStatus = isOn;
		// A highlighted target takes the attacker's sorting order and returns to its own when
		// cleared.
		if (skeletonAnimation != null && skeletonAnimation.cachedRenderer != null)
			skeletonAnimation.cachedRenderer.sortingOrder = isOn ? attacker.aniSortOrder : aniSortOrder;
	}

	public void setSkillReadyParticle()
	{
		if (bossParticleControl != null)
		{
			bossParticleControl.cachedGameObject.SetActive(true);
			bossParticleControl.Play();
		}
	}

	void OnSpineEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (!isActing || activeAction == null || actionDector == null || e == null || e.Data == null)
			return;
		string name = e.Data.Name;
		// "readyN" events with one digit give a step of N − 1, clamped to 0 to 4. Example:
		// "ready3" gives 2 and "ready0" gives 0.
		if (name.StartsWith("ready") && name.Length == 6 && char.IsDigit(name[5]))
		{
			int step = name[5] - '1';
			actionDector.BasicActionReadyFunc(activeAction, (BattleInfos.EnumActionStatus)Mathf.Clamp(step, 0, 4));
		}
		else if (name == "actDone")
		{
			ActDone();
		}
		else if (activeAction.action == BattleInfos.EnumAction.ToSkill_1 || activeAction.action == BattleInfos.EnumAction.ToSkill_2)
		{
			actionDector.BasicSkillEventFunc(name.Split('_'));
		}
		else
		{
			actionDector.BasicActionEventFunc(activeAction, name.Split('_'));
		}
	}

	void ActDone()
	{
		isActDoneReceived = true;
		switch (activeAction.action)
		{
			case BattleInfos.EnumAction.toTouch: attackDoneCount.attack++; break;
			case BattleInfos.EnumAction.Action1: attackDoneCount.action1++; break;
			case BattleInfos.EnumAction.Action2: attackDoneCount.action2++; break;
			case BattleInfos.EnumAction.Action3: attackDoneCount.action3++; break;
			case BattleInfos.EnumAction.Action4: attackDoneCount.action4++; break;
			case BattleInfos.EnumAction.ToSkill_1: attackDoneCount.skill1++; break;
		}
		actionDector.BasicActionDoneFunc(ref activeAction);
	}

	void OnSpineComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Only a track 0 completion ends an action. A looping animation that completes while not
		// acting is ignored.
		if (trackIndex != 0 || !isActing || activeAction == null)
			return;
		FinishAction(true);
	}

	/// <summary>
	/// 행동 끝. 애니메이션에 actDone 이벤트가 없었다면 끝날 때 한 번 타격한다
	/// </summary>
	void FinishAction(bool isComplete)
	{
		NoteActionInfo action = activeAction;
		// Cleared first, so detector callbacks made below already see the creature as not acting.
		isActing = false;
		if (action == null || actionDector == null)
			return;

		// The fallback hit happens only on natural completion, while alive, for attack-type
		// actions whose animation sent no actDone.
		if (isComplete && !isActDoneReceived && !IsDead && IsAttackAction(action.action))
		{
			ActDone();
			HitWithoutEvent(action);
		}
		actionDector.BasicActionFinishFunc(action);

		if (action.action == BattleInfos.EnumAction.ToSkill_1 || action.action == BattleInfos.EnumAction.ToSkill_2)
		{
			isSkillReady = false;
			ClearSkillTargets();
		}
		// A giant that listens for this ends giant mode as soon as any action finishes.
		if (summonGiantTimerInfo.isGiantActionFinishListener && sceneColtrol != null)
			sceneColtrol.GiantBattleOff(this);
		// Idle is played only after natural completion, because interrupting callers set their own
		// animation.
		if (!IsDead && isComplete)
			setIdleAnimation();
	}

	static bool IsAttackAction(BattleInfos.EnumAction action)
	{
		switch (action)
		{
			// Only these three are not attacks, so skills and actions all get the fallback hit.
			case BattleInfos.EnumAction.NoneAction:
			case BattleInfos.EnumAction.ToDash_Front:
			case BattleInfos.EnumAction.ToDash_Back:
				return false;
		}
		return true;
	}

	/// <summary>
	/// 이벤트 없는 애니메이션의 타격 : 스킬은 스킬 대상들, 그 밖은 사거리 안의 가장 앞 적
	/// </summary>
	void HitWithoutEvent(NoteActionInfo action)
	{
		if (action.action == BattleInfos.EnumAction.ToSkill_1 || action.action == BattleInfos.EnumAction.ToSkill_2)
		{
			// Skills hit a copy of the detector's current skill-range list.
			actionDector.SkillSearchTargetAttack(new List<DistanceCreature>(actionDector.skillRangeTargetList), action);
			return;
		}
		CreatureBasic target = SingleInstance<BattleDataManager>.Instance.getProvokeTargetCreature(this);
		if (target == null && sceneColtrol != null)
			target = isOriginAliance() ? sceneColtrol.FindFrontBackEnemy(true) : sceneColtrol.FindFrontBackAliance(true);
		if (target == null || target.IsDead)
			return;
		float distance = Mathf.Abs(target.creatureTransform.localPosition.x - creatureTransform.localPosition.x) - target.creaturePosSideRate;
		// toTouch uses AttackRange; action N uses the larger of AttackRange and ActionRange(N);
		// both get 50 units of leeway. Example: AttackRange 100 and action 2 range 250 hit at a
		// distance up to 300.
		if (distance <= Mathf.Max(AttackRange, action.action == BattleInfos.EnumAction.toTouch ? 0 : ActionRange((int)action.action - (int)BattleInfos.EnumAction.Action1 + 1)) + 50f)
			actionDector.setTargetAttack(target, action);
	}

	/// <summary>
	/// 지금 행동을 끊고 대기 상태로
	/// </summary>
	public void ClearCreatureAction()
	{
		StopCoroutine("AddForceVelocityRator");
		// An interrupted action gets no fallback hit.
		if (isActing)
			FinishAction(false);
		isRemoteMoving = false;
		moveDirection = DIRECTION.NONE;
		if (actionDector != null)
			actionDector.initAttCol(false);
		setIdleAnimation();
	}

	public void initAttackCol(bool isTriggerCheck, bool isResetCol, bool isFinishStatus)
	{
		// Does nothing unless isResetCol is true.
		if (actionDector != null && isResetCol)
			actionDector.initAttCol(isTriggerCheck);
	}
	#endregion

	#region 데미지 / 회복 / 사망
	/// <summary>
	/// 피격 : 치명/막기, 방어력 감소 (공격력² / (공격력 + 방어력)), 부가효과, 밀어내기, 사망 처리
	/// isForceDamage 면 막기를 무시한다
	/// </summary>
	public void setDamaged(AttackInfos attInfos, bool isForceDamage = false)
	{
		if (attInfos == null || IsDead || IsImmuneDamageStatus || !cachedGameObject.activeSelf)
			return;
		CreatureBasic attacker = attInfos.attackerCreature;

		// Defence reduction is damage² / (damage + defence). Example: 300 damage against 100
		// defence gives 90000 / 400 = 225.
		float damage = Mathf.Max(attInfos.damage, 0);
		float def = Mathf.Max(originDef, 0);
		if (damage + def > 0f)
			damage = damage * damage / (damage + def);

		// A crit ×1.5 is rolled first from the attacker's cri. Block ×0.5 is rolled only when
		// there is no crit and the damage isn't forced. Example: 225 crit gives 337.5, which
		// rounds to 338.
		if (attacker != null && Random.Range(0f, 100f) < attacker.battleOrigin.cri)
			damage *= 1.5f;
		else if (!isForceDamage && Random.Range(0f, 100f) < battleOrigin.block)
			damage *= 0.5f;

		// At least 1 damage lands.
		int result = Mathf.Max(1, Mathf.RoundToInt(damage));
		battleOrigin.hp -= result;
		battleOrigin.hpAmount = battleOrigin.hpTotal > 0 ? Mathf.Clamp01((float)battleOrigin.hp / battleOrigin.hpTotal) : 0f;
		if (ability != null && ability.mBattleDataInfo != null)
			ability.mBattleDataInfo.totalReceiveDamage += result;
		if (attacker != null && attacker.ability != null && attacker.ability.mBattleDataInfo != null)
			attacker.ability.mBattleDataInfo.totalAttackDamage += result;

		// Allies also report the hit to the player interface by their InterfaceNo.
		if (isOriginAliance() && sceneColtrol != null && sceneColtrol.InterfacePlayer != null)
			sceneColtrol.InterfacePlayer.setDamage(InterfaceNo);

		// A killing hit skips buffs, knockback and the flash.
		if (battleOrigin.hp <= 0)
		{
			battleOrigin.hp = 0;
			SetDeadStatus(attacker);
			return;
		}

		if (attInfos.etcOptionList != null)
		{
			for (int i = 0; i < attInfos.etcOptionList.Count; i++)
				SingleInstance<BattleDataManager>.Instance.SetAddBuffDebuff(attInfos.etcOptionList[i], this, attacker);
		}
		if (attInfos.attForceType == ATTACK_FORCE_KIND.BASIC && attacker != null)
		{
			// Knockback x follows the attacker's facing, so it pushes away from the attacker.
			float dir = attacker.facingRight ? 1f : -1f;
			setCreatureAddForce(new Vector2(attInfos.addForceToX * dir, attInfos.addForceToY), true);
		}
		StartDamageWhiteEffect();
	}

	void StartDamageWhiteEffect()
	{
		// Stops any running flash so each hit restarts it from full white.
		StopDamageWhiteEffect();
		if (skeletonAnimation == null || !cachedGameObject.activeInHierarchy)
			return;
		whiteEffectRator = DamageWhiteRator();
		StartCoroutine(whiteEffectRator);
	}

	IEnumerator DamageWhiteRator()
	{
		// The flash fades from 1 to 0 over 0.15 s.
		skeletonAnimation.WhiteValue = 1f;
		float timer = 0f;
		while (timer < 0.15f)
		{
			timer += Time.deltaTime;
			skeletonAnimation.WhiteValue = 1f - timer / 0.15f;
			yield return null;
		}
		skeletonAnimation.WhiteValue = 0f;
		whiteEffectRator = null;
	}

	public void StopDamageWhiteEffect()
	{
		if (whiteEffectRator != null)
			StopCoroutine(whiteEffectRator);
		whiteEffectRator = null;
		if (skeletonAnimation != null)
			skeletonAnimation.WhiteValue = 0f;
	}

	/// <summary>
	/// 체력 회복 (최대 체력까지)
	/// </summary>
	public void setRecoverHp(int value, bool isShowLabel, bool isEffect, bool isIgnoreDead, bool isCountHeal)
	{
		// Dead creatures and non-positive values are ignored.
		if (IsDead || value <= 0)
			return;
		int before = battleOrigin.hp;
		// Capped at hpTotal. The heal counted is the actual gain: hp 900 of 1000 plus 300 gives
		// 1000 and counts 100.
		battleOrigin.hp = Mathf.Min(battleOrigin.hpTotal, battleOrigin.hp + value);
		battleOrigin.hpAmount = battleOrigin.hpTotal > 0 ? (float)battleOrigin.hp / battleOrigin.hpTotal : 0f;
		if (isCountHeal && ability != null && ability.mBattleDataInfo != null)
			ability.mBattleDataInfo.totalHeal += battleOrigin.hp - before;
	}

	void SetDeadStatus(CreatureBasic attacker)
	{
		// Guards against dying twice, which would double the kill and dead counters.
		if (IsDead)
			return;
		IsDead = true;
		isAutoControl = false;
		// Ends the action without a fallback hit, before the die animation plays.
		if (isActing)
			FinishAction(false);
		isSkillReady = false;
		isGiantModeOn = false;
		setEtcOptionAllClear(true);
		PlayAnimation(actionStruct.act_die, false);
		if (attacker != null && attacker.ability != null && attacker.ability.mBattleDataInfo != null)
			attacker.ability.mBattleDataInfo.killCount++;

		BattleDataManager manager = SingleInstance<BattleDataManager>.Instance;
		// Allies add to the dead count, and their position is kept in saveDeadAliancePos.
		if (isOriginAliance())
		{
			manager.aliaceDeadCount++;
			manager.saveDeadAliancePos = cachedTransform.localPosition;
		}
		if (sceneColtrol != null)
		{
			sceneColtrol.CheckMonsterDeadStatus(this);
			sceneColtrol.SetSceneCreatureDead(this);
		}
	}

	public void SetCreatureForceDead()
	{
		if (IsDead)
			return;
		battleOrigin.hp = 0;
		battleOrigin.hpAmount = 0f;
		SetDeadStatus(null);
	}

	/// <summary>
	/// 죽은 뒤 : 충돌을 끄고 사라진다 (몬스터는 비활성, 아군은 부활할 수 있게 남는다)
	/// </summary>
	public void setDeadCreatureSetting()
	{
		// Colliders are turned off at once. The fade waits 1 s, then fades alpha over 0.5 s and
		// stops early if the creature is revived.
		if (CreatureCol != null)
			CreatureCol.enabled = false;
		if (PhysicCol != null)
			PhysicCol.enabled = false;
		if (cachedGameObject.activeInHierarchy)
			StartCoroutine(DeadFadeRator());
	}

	IEnumerator DeadFadeRator()
	{
		yield return new WaitForSeconds(1f);
		float timer = 0f;
		while (timer < 0.5f && IsDead)
		{
			timer += Time.deltaTime;
			if (skeletonAnimation != null)
				skeletonAnimation.SpineColor = new Color(1f, 1f, 1f, 1f - timer / 0.5f);
			yield return null;
		}
		// Only non-allies are deactivated; dead allies stay in place so they can be revived.
		if (IsDead && !isOriginAliance())
			cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// 몬스터 보상 상자를 떨어뜨린다
	/// </summary>
	public void setMonsterItem()
	{
		if (rewardItem == null || rewardItem.RewardObject == null)
			return;
		// The reward object is moved to the creature's parent at its position, so it stays behind
		// when the creature is hidden.
		rewardItem.cachedTransform.parent = cachedTransform.parent;
		rewardItem.cachedTransform.localPosition = cachedTransform.localPosition;
		rewardItem.cachedGameObject.SetActive(true);
		rewardItem.setStartShow();
		if (sceneColtrol != null)
			sceneColtrol.setAddDropBox(rewardItem.kind);
	}

	/// <summary>
	/// 부활 : 체력을 hpRate 비율로 채우고 다시 보이게 한다. 죽어 있지 않았으면 false
	/// </summary>
	public bool setCreatureRevive(bool isRevive, float hpRate, bool isEffect)
	{
		// Example: hpTotal 1000 with hpRate 0.3 gives 300 HP, with a minimum of 1.
		if (!isRevive || !IsDead)
			return false;
		IsDead = false;
		cachedGameObject.SetActive(true);
		battleOrigin.hp = Mathf.Max(1, (int)(battleOrigin.hpTotal * hpRate));
		battleOrigin.hpAmount = battleOrigin.hpTotal > 0 ? (float)battleOrigin.hp / battleOrigin.hpTotal : 0f;
		if (skeletonAnimation != null)
			skeletonAnimation.SpineColor = new Color(1f, 1f, 1f, 1f);
		// AI resumes only when a battle is live.
		bool isBattle = SingleInstance<BattleDataManager>.Instance.isBattleStatus;
		setCreatureOn(isBattle);
		IsBattleCheckStatus = isBattle;
		return true;
	}
	#endregion

	#region 부가효과
	public void AddEtcOption(EtcOption option, CreatureBasic executer)
	{
		if (buffControl == null || IsDead)
			return;
		// The provoke source is kept in provokeCreature; setEtcOptionAllClear clears it.
		if (option.etcType == EtcOption.ENUM_ETC_TYPE.DEBUFF_PROVOKE)
			provokeCreature = executer;
		buffControl.AddEtcOption(option);
		// A new stun or freeze cuts off the current action right away.
		if (buffControl.IsStun || buffControl.IsFreez)
			ClearCreatureAction();
	}

	public bool isExistEtcOption(ENUM_ETC_OPTION option)
	{
		// The int cast expects ENUM_ETC_OPTION values to match EtcOption.ENUM_ETC_TYPE
		// numerically.
		return buffControl != null && buffControl.IsExist((EtcOption.ENUM_ETC_TYPE)(int)option);
	}

	public void setRemoveEtcOption(ENUM_ETC_OPTION option)
	{
		if (buffControl != null)
			buffControl.RemoveEtcOption((EtcOption.ENUM_ETC_TYPE)(int)option);
	}

	public void setEtcOptionAllClear(bool isForce)
	{
		provokeCreature = null;
		if (buffControl != null)
			buffControl.setEtcOptionAllClear(isForce);
	}

	/// <summary>
	/// 전투에서 한 번만 쓰이는 효과를 저장해 둔다
	/// </summary>
	public void SetSaveOnlyOnceEtcInfo(EtcOption option)
	{
		// A clone is stored, so later changes to the passed option don't affect it.
		if (option != null)
			SaveOnlyOnceEtcOption.Add(option.Clone());
	}
	#endregion

	void OnDestroy()
	{
		// Checked first, so nothing is done when no manager instance exists; otherwise the entries
		// made in initDataAwake are removed.
		if (!SingleInstance<BattleDataManager>.IsInstanceNotNull())
			return;
		BattleDataManager manager = SingleInstance<BattleDataManager>.Instance;
		if (CreatureCol != null)
			manager.colCreatureSkeletonDic.Remove(CreatureCol);
		if (PhysicCol != null)
			manager.colCreatureBodyDic.Remove(PhysicCol);
		if (AttackObj != null && AttackObj.GetComponent<BoxCollider2D>() != null)
			manager.colCreatureAttDic.Remove(AttackObj.GetComponent<BoxCollider2D>());
	}
}
