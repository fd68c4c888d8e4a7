using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// 전투 한 판의 공용 데이터와 계산 (씬 컨트롤, 스테이지 크기/위치, 전투 상태 플래그, 부가효과, 결과)
/// PlayGameManager 가 전투를 시작/끝낼 때 Destroy 로 초기화한다
/// </summary>
public class BattleDataManager : SingleInstance<BattleDataManager>
{
	/// <summary>
	/// Values follow declaration order: LOSE 0, WIN 1, DRAW 2. Reordering changes any stored or
	/// compared number.
	/// </summary>
	public enum ENUM_BATTLE_RESULT
	{
		LOSE,
		WIN,
		DRAW,
	}

	private SceneControl sceneControl;

	#region 고정값
	public int MinMilleDistance = 150;					// 근접 공격 최소 거리
	public float GroundBasicY = -250f;					// 바닥 높이
	public float GroundThrowBasicY = -230f;				// 바닥에 떨어지는 투사체 높이
	public float StartCreaturesMoveValue = 600f;		// 시작할 때 걸어 들어오는 거리
	public float StageWaveDistance = 3000f;				// 웨이브 사이 간격
	public float SkillHealMinHpRate = 0.7f;				// 회복 스킬 대상이 되는 체력 비율
	public float GiantGainValue = 0.01f;				// 초당 오르는 대마수 게이지
	public float GiantSummonTimerDelay = 1f;			// 소환 게이지 갱신 간격
	public float GiantSummonTimerValue = 1f;			// 간격마다 오르는 소환 영력
	public float GiantDurationTime = 20f;				// 대마수 소환 유지 시간
	public List<float> AreaChainPowerRate = new List<float> { 1.05f, 1.1f, 1.15f, 1.2f, 1.25f, 1.3f };	// 등급별 지역 체인 능력치 배율

	public int OrderPlayerSmall = 100;
	public int OrderThrow = 300;
	public int OrderThrowParticle = 310;
	public int OrderRewardItem = 400;
	#endregion

	#region 전투 상태
	public bool isBattleStatus;
	public bool isSkillReadyStopIng;
	public bool IsSkillTimePauseStopIng;
	public bool isAlianceAllDeadCheck;
	public bool isTestDataStatus;
	public bool IsExecuteGiantSummon;
	public bool IsGiantSummonGagePrevent;
	public bool IsAllStop { get; private set; }

	public int mapSkinNo;
	public int dropBoxNormalCount;
	public int dropBoxGoodCount;
	public int skillUseCountAliance;
	public int skillUseCountEnemy;
	public int aliaceDeadCount;
	public Vector3 saveDeadAliancePos;

	/// <summary>
	/// Reset from originRimitAreaSize each stage. SetStageSizeInfo widens it 1.5 times for giant
	/// waves.
	/// </summary>
	public float RimitAreaSize = 1600f;					// 현재 웨이브에서 움직일 수 있는 폭
	private float originRimitAreaSize = 1600f;
	private int optionDuplicateTag;
	private float allGameTimeScale = 1f;
	#endregion

	// 충돌체로 크리처 찾기 (CreatureBasic.initDataAwake 가 등록한다)
	public Dictionary<Collider2D, CreatureBasic> colCreatureBodyDic = new Dictionary<Collider2D, CreatureBasic>();
	public Dictionary<Collider2D, CreatureBasic> colCreatureAttDic = new Dictionary<Collider2D, CreatureBasic>();
	public Dictionary<Collider2D, CreatureBasic> colCreatureSkeletonDic = new Dictionary<Collider2D, CreatureBasic>();

	/// <summary>
	/// Time.timeScale is restored here because AllGameTimeScale writes it directly. A paused or
	/// sped-up battle would otherwise carry into the next scene.
	/// </summary>
	public override void Destroy()
	{
		base.Destroy();
		sceneControl = null;
		colCreatureBodyDic.Clear();
		colCreatureAttDic.Clear();
		colCreatureSkeletonDic.Clear();
		Time.timeScale = 1f;
	}

	#region 씬 컨트롤
	public void setSceneControl(SceneControl control)
	{
		sceneControl = control;
	}

	public SceneControl getSceneControl()
	{
		return sceneControl;
	}
	#endregion

	/// <summary>
	/// 전체 게임 속도 (0 이면 스킬 준비 중 정지)
	/// </summary>
	public float AllGameTimeScale
	{
		get { return allGameTimeScale; }
		// This writes Unity's global Time.timeScale, so it slows or pauses every time-scaled
		// update, not only this battle.
		set
		{
			allGameTimeScale = value;
			Time.timeScale = value;
		}
	}

	public Vector2 ScreenSize
	{
		get { return SingleInstance<PopupManager>.Instance.ScreenSize; }
	}

	public NoteActionInfo NewNoteActionInfo()
	{
		return new NoteActionInfo();
	}

	/// <summary>
	/// 부가 효과 중복 방지 태그를 새로 만든다
	/// </summary>
	public int CreateOptionDuplicateTag
	{
		// Pre-increment, so tags handed out after StageStartInitDatas start at 1.
		get { return ++optionDuplicateTag; }
	}

	#region 스테이지 초기화
	/// <summary>
	/// Resets per-stage state. The collider dictionaries are cleared here, so a creature is found
	/// by collider only if its initDataAwake runs after this call.
	/// </summary>
	public void StageStartInitDatas()
	{
		isBattleStatus = false;
		isSkillReadyStopIng = false;
		IsSkillTimePauseStopIng = false;
		isAlianceAllDeadCheck = false;
		isTestDataStatus = false;
		IsExecuteGiantSummon = false;
		IsGiantSummonGagePrevent = false;
		IsAllStop = false;
		dropBoxNormalCount = 0;
		dropBoxGoodCount = 0;
		skillUseCountAliance = 0;
		skillUseCountEnemy = 0;
		aliaceDeadCount = 0;
		optionDuplicateTag = 0;
		saveDeadAliancePos = Vector3.zero;
		RimitAreaSize = originRimitAreaSize;
		// Set through the property so Time.timeScale is reset as well.
		AllGameTimeScale = 1f;
		colCreatureBodyDic.Clear();
		colCreatureAttDic.Clear();
		colCreatureSkeletonDic.Clear();
	}

	/// <summary>
	/// 전투 기록 초기화 (모든 크리처의 BattleDataInfo)
	/// </summary>
	public void InitBattleDataInfo()
	{
		aliaceDeadCount = 0;
		foreach (CreatureBasic creature in SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().Values)
		{
			if (creature != null && creature.ability != null)
				creature.ability.mBattleDataInfo = new BattleDataInfo();
		}
	}

	/// <summary>
	/// 웨이브의 이동 가능 폭을 정한다 (대마수가 나오는 웨이브는 넓다)
	/// </summary>
	public void SetStageSizeInfo(int waveNo)
	{
		float size = originRimitAreaSize;
		List<MonsterInfo> monsters = SingleInstance<BattleStageManager>.Instance.readyMonsterList;
		for (int i = 0; i < monsters.Count; i++)
		{
			// One giant in the wave is enough to widen the area: 1600 becomes 2400.
			if (monsters[i].monIncomeStage == waveNo && monsters[i].isGiant)
			{
				size = originRimitAreaSize * 1.5f;
				break;
			}
		}
		RimitAreaSize = size;
	}

	public void InitMoveAbleStageAreaSize()
	{
		SetStageSizeInfo(SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
	}

	/// <summary>
	/// 웨이브 중심 위치
	/// </summary>
	public Vector3 getBasicStagePos(int waveNo)
	{
		// Waves sit StageWaveDistance apart from x = 0: wave 1 is at 0, wave 3 at 6000. Wave
		// numbers below 1 count as wave 1.
		return new Vector3(StageWaveDistance * (Mathf.Max(waveNo, 1) - 1), 0f, 0f);
	}

	/// <summary>
	/// 웨이브의 등장 위치 (아군은 왼쪽, 적은 오른쪽)
	/// </summary>
	public Vector3 getBasicSpawnPos(int waveNo, bool isAliance = false)
	{
		Vector3 pos = getBasicStagePos(waveNo);
		// 30% of the current width: 480 for 1600, 720 for a giant wave of 2400. It depends on
		// SetStageSizeInfo having run for this wave.
		float side = RimitAreaSize * 0.3f;
		pos.x += isAliance ? -side : side;
		pos.y = GroundBasicY;
		return pos;
	}
	#endregion

	#region 크리처 위치 / 상태
	/// <summary>
	/// 크리처의 몸 중심 (캐릭터 영역 좌표)
	/// </summary>
	public Vector3 getCreaturePivotPos(CreatureBasic creature)
	{
		Vector3 pos = creature.creatureTransform.localPosition;
		// The collider offset marks the body center. Without a collider the transform position is
		// used as it is.
		if (creature.CreatureCol != null)
		{
			pos.x += creature.CreatureCol.offset.x;
			pos.y += creature.CreatureCol.offset.y;
		}
		return pos;
	}

	/// <summary>
	/// 크리처의 몸 중심 (크리처 기준 좌표)
	/// </summary>
	public Vector3 getCreatureLocalPivotPos(CreatureBasic creature)
	{
		return getCreaturePivotPos(creature) - creature.creatureTransform.localPosition;
	}

	/// <summary>
	/// 도발에 걸렸다면 도발한 크리처
	/// </summary>
	public CreatureBasic getProvokeTargetCreature(CreatureBasic creature)
	{
		CreatureBasic provoker = creature.provokeCreature;
		// A provoker that has died or been deactivated no longer holds the target. The reference
		// stays set but is ignored.
		if (provoker == null || provoker.IsDead || !provoker.cachedGameObject.activeSelf)
			return null;
		return provoker;
	}

	/// <summary>
	/// 전투에 참여중인지 (AI 동작 또는 전투 체크 상태)
	/// </summary>
	public bool GetBattleAiStatus(CreatureBasic creature)
	{
		return creature.IsAutoControl || creature.IsBattleCheckStatus;
	}

	/// <summary>
	/// 대마수 연출 등으로 모든 크리처를 멈추거나 다시 움직인다
	/// </summary>
	public void SetAllStop(bool isStop)
	{
		IsAllStop = isStop;
		foreach (CreatureBasic creature in SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().Values)
		{
			if (creature == null || creature.skeletonAnimation == null)
				continue;
			// Skeletons that ignore time scale keep running.
			if (!creature.skeletonAnimation.IgnoreTimeScale)
				creature.skeletonAnimation.isSkeletonForceStop = isStop;
		}
	}

	public bool IsPvpBattleMode()
	{
		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
			case BattleStageMode.ARENA_BATTLE:
			case BattleStageMode.RUMBLE_BATTLE:
			case BattleStageMode.GUILD_GREAT_BATTLE:
				return true;
		}
		return false;
	}

	/// <summary>
	/// 팀의 다음 자리 크리처와 속성이 같으면 지역 체인
	/// </summary>
	public bool IsAbleTeamChain(CreatureBasic creature)
	{
		// Area chains apply only to ally-side creatures.
		if (!creature.isOriginAliance() || creature.ability == null)
			return false;
		return creature.ability.IsAreaChain(SingleInstance<BattleStageManager>.Instance.teamType);
	}

	/// <summary>
	/// 조합 패시브 : 짝 크리처가 같이 출전했다면 서로 combiCreatureList 에 넣는다
	/// </summary>
	public void CreaturePassiveSetting()
	{
		List<CreatureBasic> creatures = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
		if (creatures == null)
			return;
		for (int i = 0; i < creatures.Count; i++)
		{
			CreatureBasic creature = creatures[i];
			// Cleared first so running this again does not stack partners.
			creature.combiCreatureList.Clear();
			for (int p = 0; p < creature.ability.mPassiveList.Count; p++)
			{
				PassiveCombi combi = creature.ability.mPassiveList[p] as PassiveCombi;
				// Combination passives below their required rarity are skipped.
				if (combi == null || combi.EnableRarity > creature.ability.CharRarity)
					continue;
				// The partner is the first other creature in the list with the matching CharNo.
				// The Contains check adds each partner only once.
				CreatureBasic partner = creatures.Find(target => target != creature && target.ability.mInfo.CharNo == combi.PassiveCombiCreatureNo);
				if (partner != null && !creature.combiCreatureList.Contains(partner))
					creature.combiCreatureList.Add(partner);
			}
		}
	}

	/// <summary>
	/// 행동(슬라이드/스킬) 이름을 화면 위쪽(아군/적군)에 보여준다 (기본 공격은 제외)
	/// </summary>
	public void SetActionTextEvent(CreatureBasic creature, BattleInfos.EnumAction action)
	{
		if (sceneControl == null)
			return;
		string actKey = GetActionKey(action);
		// Basic attacks, and actions with no key, show no name.
		if (string.IsNullOrEmpty(actKey) || action == BattleInfos.EnumAction.toTouch)
			return;
		ActionNameArea area = creature.isOriginAliance() ? sceneControl.actionNameAreaAliance : sceneControl.actionNameAreaEnemy;
		if (area == null)
			return;
		string name = string.Empty;
		Ability ability = creature.ability;
		// Relies on Action1..Action4 being consecutive enum values, so Action3 gives index 2.
		// Skills ignore this index and use mSkill1.
		int index = (int)action - (int)BattleInfos.EnumAction.Action1;
		if (actKey == "skill")
			name = ability.mSkill1 != null ? ability.mSkill1.Name : string.Empty;
		else if (index >= 0 && index < ability.mSlideList.Count && ability.mSlideList[index] != null)
			name = ability.mSlideList[index].Name;
		area.SetActionName(creature.ability, name);
	}
	#endregion

	#region 부가효과 (버프/디버프)
	/// <summary>
	/// 행동 이름 키 (statusInfoJson 의 키)
	/// </summary>
	public static string GetActionKey(BattleInfos.EnumAction action)
	{
		switch (action)
		{
			case BattleInfos.EnumAction.toTouch: return "attack";
			case BattleInfos.EnumAction.Action1: return "action1";
			case BattleInfos.EnumAction.Action2: return "action2";
			case BattleInfos.EnumAction.Action3: return "action3";
			case BattleInfos.EnumAction.Action4: return "action4";
			case BattleInfos.EnumAction.ToSkill_1:
			case BattleInfos.EnumAction.ToSkill_2:
			case BattleInfos.EnumAction.ToSkillTarget: return "skill";
		}
		return string.Empty;
	}

	/// <summary>
	/// 행동의 레벨 (슬라이드 레벨, 스킬 레벨)
	/// </summary>
	int GetActionLevel(CreatureBasic creature, BattleInfos.EnumAction action)
	{
		// Levels below 1 count as 1, so the level growth in CheckEtcOptionLevelInfo never goes
		// negative.
		Ability ability = creature.ability;
		int index = -1;
		switch (action)
		{
			case BattleInfos.EnumAction.Action1: index = 0; break;
			case BattleInfos.EnumAction.Action2: index = 1; break;
			case BattleInfos.EnumAction.Action3: index = 2; break;
			case BattleInfos.EnumAction.Action4: index = 3; break;
			case BattleInfos.EnumAction.ToSkill_1:
			case BattleInfos.EnumAction.ToSkill_2:
			case BattleInfos.EnumAction.ToSkillTarget:
				return ability.mSkill1 != null ? Mathf.Max(ability.mSkill1.Level, 1) : 1;
		}
		if (index >= 0 && index < ability.mSlideList.Count)
			return Mathf.Max(ability.mSlideList[index].Level, 1);
		return 1;
	}

	/// <summary>
	/// 행동의 부가효과 정보 : statusInfoJson[행동]["etc{n}"] = [종류, 값, 지속시간, 확률, 값기준]
	/// "etc{n}_level" 이 있으면 레벨마다 값이 그만큼 오른다. 없으면 효과 없음(NONE)
	/// </summary>
	public EtcOption CheckEtcOptionLevelInfo(CreatureBasic creature, BattleInfos.EnumAction action, int etcInfoNo = 1)
	{
		string actKey = GetActionKey(action);
		JSONNode info = creature.ability.mAbility.statusInfoJson;
		// A missing action key or missing JSON gives a NONE option, which SetAddBuffDebuff
		// ignores.
		if (string.IsNullOrEmpty(actKey) || info == null || info[actKey] == null)
			return new EtcOption(EtcOption.ENUM_ETC_TYPE.NONE, 0f, 0f, 0f, EtcOption.ENUM_ETC_VALUE_TYPE.DEFAULT, false);

		JSONNode etc = info[actKey]["etc" + etcInfoNo];
		// An entry needs at least type, value, duration and rate. The fifth value, the value type,
		// is optional.
		if (etc == null || etc.Count < 4)
			return new EtcOption(EtcOption.ENUM_ETC_TYPE.NONE, 0f, 0f, 0f, EtcOption.ENUM_ETC_VALUE_TYPE.DEFAULT, false);

		EtcOption.ENUM_ETC_VALUE_TYPE valueType = EtcOption.ENUM_ETC_VALUE_TYPE.DEFAULT;
		if (etc.Count > 4)
			valueType = SingleInstance<ClientDataManager>.Instance.ConvertEtcOptionValueType(etc[4]);
		float value = etc[1].AsFloat;
		JSONNode levelNode = info[actKey]["etc" + etcInfoNo + "_level"];
		// Growth starts at level 2. For example, value 10 with etc1_level 2 at level 3 gives 10 +
		// 2 × 2 = 14.
		if (levelNode != null)
			value += levelNode.AsFloat * (GetActionLevel(creature, action) - 1);
		return new EtcOption(etc[0].AsInt, value, etc[2].AsFloat, etc[3].AsFloat, valueType, false);
	}

	/// <summary>
	/// 대상에게 부가효과를 건다. FORCE_REMOVE 는 걸린 효과를 모두 지운다.
	/// 확률(%)이 있으면 그 확률로만 걸리고, 같은 중복태그의 효과는 새것으로 바뀐다
	/// </summary>
	public void SetAddBuffDebuff(EtcOption option, CreatureBasic target, CreatureBasic executer = null)
	{
		if (option == null || target == null || option.etcType == EtcOption.ENUM_ETC_TYPE.NONE)
			return;
		// Force removal runs before the death check, so it also clears a dead target.
		if (option.etcType == EtcOption.ENUM_ETC_TYPE.FORCE_REMOVE)
		{
			target.setEtcOptionAllClear(true);
			return;
		}
		if (target.IsDead)
			return;
		// A rate of 0 or below, or 100 or above, always applies. A rate of 30 applies when the
		// roll is under 30.
		if (option.etcRate > 0f && option.etcRate < 100f && Random.Range(0f, 100f) >= option.etcRate)
			return;

		EtcOption addOption = option.Clone();
		addOption.etcValue = option.GetResultValue(executer, target);
		target.AddEtcOption(addOption, executer);
	}

	/// <summary>
	/// 크리처 부가효과 준비 : 전투 시작 전에 남은 효과를 지운다
	/// </summary>
	public void ReadyEtcEffectOption(CreatureBasic creature)
	{
		creature.setEtcOptionAllClear(true);
	}

	/// <summary>
	/// 부가효과 표시용 스파인을 감춘 상태로 준비한다
	/// </summary>
	public void CreateEtcEffectOption()
	{
		foreach (CreatureBasic creature in SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().Values)
		{
			if (creature == null)
				continue;
			if (creature.etcSkeleton1 != null)
				creature.etcSkeleton1.SpineColor = new Color(1f, 1f, 1f, 0f);
			if (creature.etcSkeleton2 != null)
				creature.etcSkeleton2.SpineColor = new Color(1f, 1f, 1f, 0f);
		}
	}

	/// <summary>
	/// 파동 공격의 지속시간 : statusInfoJson[행동]["wave_duration"]
	/// </summary>
	public int GetWaveDuearionAction(CreatureBasic creature, BattleInfos.EnumAction action)
	{
		string actKey = GetActionKey(action);
		JSONNode info = creature.ability.mAbility.statusInfoJson;
		// Actions without wave_duration return 0.
		if (string.IsNullOrEmpty(actKey) || info == null || info[actKey] == null || info[actKey]["wave_duration"] == null)
			return 0;
		return info[actKey]["wave_duration"].AsInt;
	}
	#endregion

	#region 전투 결과
	/// <summary>
	/// 결과 : 남은 몬스터가 없으면 승리, 살아 있는 아군이 없으면 패배,
	/// 제한시간이 끝났는데 양쪽이 남아 있으면 무승부, 그 밖에 아군 전멸 처리가 되었으면 패배
	/// </summary>
	public ENUM_BATTLE_RESULT IsBattleResultStatus
	{
		get
		{
			// Checked first, so an empty monster list counts as a win even when no ally is alive.
			if (SingleInstance<BattleStageManager>.Instance.readyMonsterList.Count == 0)
				return ENUM_BATTLE_RESULT.WIN;
			List<CreatureBasic> aliances = SingleInstance<CreateCharacterManager>.Instance.getKindCreatures(true);
			if (!aliances.Exists(target => target != null && !target.IsDead))
				return ENUM_BATTLE_RESULT.LOSE;
			BattleTimer timer = sceneControl != null ? sceneControl.battleTimer : null;
			if (timer != null && timer.IsTimeOver)
				return ENUM_BATTLE_RESULT.DRAW;
			// If neither side is finished and time is not over, the result is LOSE only when the
			// all-dead check is set, and DRAW otherwise.
			return isAlianceAllDeadCheck ? ENUM_BATTLE_RESULT.LOSE : ENUM_BATTLE_RESULT.DRAW;
		}
	}

	public bool IsBattleWin
	{
		get { return IsBattleResultStatus == ENUM_BATTLE_RESULT.WIN; }
	}

	/// <summary>
	/// 스테이지 별 : 1 = 죽은 아군 없음, 2 = 제한시간의 절반 안에 클리어
	/// </summary>
	public bool GetStageStarInfo(int starNo)
	{
		// Stars are given only for a win.
		if (!IsBattleWin)
			return false;
		switch (starNo)
		{
			case 1:
				return aliaceDeadCount == 0;
			case 2:
				BattleTimer timer = sceneControl != null ? sceneControl.battleTimer : null;
				// Half the time or more must be left. With a total of 180, 90 left counts and 89
				// does not. With no timer there is no star.
				return timer != null && timer.NowTimeLeft * 2 >= timer.TotalTime;
		}
		return false;
	}
	#endregion
}
