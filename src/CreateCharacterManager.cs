/*
 * Registers, looks up and tears down the creatures of a battle. CreateCreature instantiates the
 * CreatureBasic prefab and attaches a character or monster script according to the ability's kind.
 * It then files the creature through AddCharacter, AddMonster, AddSummon or AddGiant, which keep
 * per-side lists, per-stage-number dictionaries and a collider-keyed lookup in step. When a lookup
 * is given a stage number of 0, allies fall back to SelectedCharacterTeamNo and monsters to the
 * BattleStageManager's BattleWaveNo. RemoveCreature undoes that registration and destroys attached
 * objects, and InitManager, also run from Destroy, removes every registered creature.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreateCharacterManager : SingleInstance<CreateCharacterManager>
{
	private CreateCharacterManager pInstance;

	/// <summary>
	/// Default stage key for ally lookups when a caller passes 0; the constructor sets it to 1.
	/// </summary>
	public int SelectedCharacterTeamNo;

	private int orderHeightAliance;

	private int orderHeightEnemy;

	/// <summary>
	/// Summons of both sides share this one list with IncomeStageInfo 0, so getCreatureList
	/// separates them by isOriginAliance.
	/// </summary>
	private List<CreatureBasic> m_SummonList = new List<CreatureBasic>();

	private List<CreatureBasic> m_CharacterList = new List<CreatureBasic>();

	private List<CreatureBasic> m_MonsterList = new List<CreatureBasic>();

	private List<CreatureBasic> m_GiantCreatureList = new List<CreatureBasic>();

	private List<GiantMinimi> m_GiantMinimiList = new List<GiantMinimi>();

	/// <summary>
	/// Allies grouped by IncomeStageInfo; each bucket keeps insertion order, and that order is what
	/// GetCharacterCreature's 1-based charPos indexes.
	/// </summary>
	private Dictionary<int, List<CreatureBasic>> m_CharacterDic = new Dictionary<int, List<CreatureBasic>>();

	private Dictionary<int, List<CreatureBasic>> m_MonsterDic = new Dictionary<int, List<CreatureBasic>>();

	/// <summary>
	/// Every registered creature keyed by its CreatureCol collider, so a collider can be resolved
	/// to its creature; Dictionary.Add throws if two creatures share a collider.
	/// </summary>
	private Dictionary<BoxCollider2D, CreatureBasic> m_AllCreatureList = new Dictionary<BoxCollider2D, CreatureBasic>();

	public Dictionary<int, List<CreatureBasic>> GetCharacterDic
	{
		get
		{
			return this.m_CharacterDic;
		}
	}

	public Dictionary<int, List<CreatureBasic>> GetMonsterDic
	{
		get
		{
			return this.m_MonsterDic;
		}
	}

	public CreateCharacterManager() : base()
	{
		this.SelectedCharacterTeamNo = 1;
	}

	/// <summary>
	/// Runs the base teardown first, then removes and destroys every registered creature.
	/// </summary>
	public override void Destroy()
	{
		base.Destroy();
		this.InitManager();
	}

	/// <summary>
	/// Fills randList with up to count live, active creatures of one side, drawn in random order
	/// from that side's current-stage bucket. The side's first giant is tried last. Outside
	/// DEMO_CREATURE mode only auto-controlled creatures qualify.
	/// </summary>
	public void getRandomCreautre(bool isAliance, int count, List<CreatureBasic> randList)
	{
		List<CreatureBasic> list;
		CreatureBasic creatureBasic;
		if (isAliance)
		{
			list = this.getListCharacter(0);
			creatureBasic = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
		}
		else
		{
			list = this.getListMonster(0);
			creatureBasic = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(false);
		}
		// Works on a copy so the draws below never remove entries from the registered bucket.
		CreatureBasic[] array = new CreatureBasic[list.Count];
		list.CopyTo(array);
		List<CreatureBasic> list2 = new List<CreatureBasic>(array);
		List<CreatureBasic> list3 = new List<CreatureBasic>();
		// Each pass moves one randomly chosen element to list3, so every ordering is possible and
		// none repeats; a bucket of 3 takes exactly 3 passes.
		while (list2.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, list2.Count);
			list3.Add(list2[index]);
			list2.RemoveAt(index);
		}
		// The giant is appended after the shuffle, so it is reached only when fewer than count
		// regular creatures qualified.
		if (creatureBasic != null)
		{
			list3.Add(creatureBasic);
		}
		// The caller's list is reused, so anything it held before is discarded.
		randList.Clear();
		int num = 0;
		bool flag = false;
		if (SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.DEMO_CREATURE)
		{
			flag = true;
		}
		int i = 0;
		while (i < list3.Count)
		{
			CreatureBasic creatureBasic2 = list3[i];
			if (creatureBasic2.cachedGameObject.activeSelf)
			{
				if (flag || creatureBasic2.IsAutoControl)
				{
					CreatureBasic creatureBasic3 = creatureBasic2;
					if (!creatureBasic3.IsDead && creatureBasic3.cachedGameObject.activeSelf)
					{
						randList.Add(creatureBasic3);
						num++;
						// The check runs after an add, so a count of 0 still yields one creature
						// when any qualifies.
						if (num >= count)
						{
							break;
						}
					}
				}
			}
			i++;
		}
	}

	/// <summary>
	/// Returns the flat list for the side, covering every stage number rather than only the current
	/// one.
	/// </summary>
	public List<CreatureBasic> getKindCreatures(bool isAliance)
	{
		if (isAliance)
		{
			return this.m_CharacterList;
		}
		return this.m_MonsterList;
	}

	/// <summary>
	/// A stageInfo of 0 means the selected team; the result is null when no ally was ever
	/// registered under that key.
	/// </summary>
	public List<CreatureBasic> getListCharacter(int stageInfo = 0)
	{
		return this.GetCharacterList(stageInfo);
	}

	public List<CreatureBasic> getListMonster(int stageInfo = 0)
	{
		return this.GetMonsterList(stageInfo);
	}

	public List<CreatureBasic> getListSummon()
	{
		return this.m_SummonList;
	}

	public Dictionary<BoxCollider2D, CreatureBasic> getListAllCreather()
	{
		return this.m_AllCreatureList;
	}

	/// <summary>
	/// Files an ally in its IncomeStageInfo bucket, creating the bucket on first use, and also in
	/// the flat list and the collider lookup. IncomeStageInfo must already be set, as
	/// CreateCreature does.
	/// </summary>
	public void AddCharacter(CreatureBasic obj)
	{
		List<CreatureBasic> list = null;
		if (this.m_CharacterDic.TryGetValue(obj.IncomeStageInfo, out list))
		{
			list.Add(obj);
		}
		else
		{
			list = new List<CreatureBasic>();
			list.Add(obj);
			this.m_CharacterDic.Add(obj.IncomeStageInfo, list);
		}
		this.m_CharacterList.Add(obj);
		this.m_AllCreatureList.Add(obj.CreatureCol, obj);
	}

	public void AddMonster(CreatureBasic obj)
	{
		List<CreatureBasic> list = null;
		if (this.m_MonsterDic.TryGetValue(obj.IncomeStageInfo, out list))
		{
			list.Add(obj);
		}
		else
		{
			list = new List<CreatureBasic>();
			list.Add(obj);
			this.m_MonsterDic.Add(obj.IncomeStageInfo, list);
		}
		this.m_MonsterList.Add(obj);
		this.m_AllCreatureList.Add(obj.CreatureCol, obj);
	}

	/// <summary>
	/// Summons get no stage bucket; they live only in the shared summon list and the collider
	/// lookup.
	/// </summary>
	public void AddSummon(CreatureBasic obj)
	{
		this.m_SummonList.Add(obj);
		this.m_AllCreatureList.Add(obj.CreatureCol, obj);
	}

	/// <summary>
	/// Giants stay out of the character and monster lists, so per-stage counts and position lookups
	/// never include them.
	/// </summary>
	public void AddGiant(CreatureBasic obj)
	{
		this.m_GiantCreatureList.Add(obj);
		this.m_AllCreatureList.Add(obj.CreatureCol, obj);
	}

	/// <summary>
	/// Returns the first giant whose origin side matches, or null when there is none.
	/// </summary>
	public CreatureBasic GetGiantCreature(bool isAliance = true)
	{
		CreatureBasic result = null;
		for (int i = 0; i < this.m_GiantCreatureList.Count; i++)
		{
			CreatureBasic creatureBasic = this.m_GiantCreatureList[i];
			if (creatureBasic.isOriginAliance() == isAliance)
			{
				result = creatureBasic;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Searches only minimis made by CreateGiantMinimi and returns the first of the requested side,
	/// or null.
	/// </summary>
	public GiantMinimi GetGiantMinimi(bool isAliance = true)
	{
		GiantMinimi result = null;
		for (int i = 0; i < this.m_GiantMinimiList.Count; i++)
		{
			GiantMinimi giantMinimi = this.m_GiantMinimiList[i];
			if (giantMinimi.IsAliance == isAliance)
			{
				result = giantMinimi;
				break;
			}
		}
		return result;
	}

	public List<CreatureBasic> GetGiantList()
	{
		return this.m_GiantCreatureList;
	}

	public List<GiantMinimi> GetGiantMinimiList()
	{
		return this.m_GiantMinimiList;
	}

	/// <summary>
	/// Unregisters obj from every collection it may be in, matching by reference and choosing the
	/// side by isOriginAliance. Its GameObject is destroyed only when isDestroy is true. Its
	/// followPlayer and battleStatus companions are destroyed in either case.
	/// </summary>
	public void RemoveCreature(CreatureBasic obj, bool isDestroy = true)
	{
		CreatureBasic item = null;
		if (obj.isGiantCreature)
		{
			item = this.m_GiantCreatureList.Find((CreatureBasic target) => target == obj);
			if (item != null)
			{
				this.m_GiantCreatureList.Remove(item);
			}
		}
		if (obj.isOriginAliance())
		{
			item = this.m_CharacterList.Find((CreatureBasic target) => target == obj);
			if (item != null)
			{
				this.m_CharacterList.Remove(item);
			}
			List<CreatureBasic> list = null;
			if (this.m_CharacterDic.TryGetValue(obj.IncomeStageInfo, out list))
			{
				list.Remove(obj);
			}
		}
		else
		{
			item = this.m_MonsterList.Find((CreatureBasic target) => target == obj);
			if (item != null)
			{
				this.m_MonsterList.Remove(item);
			}
			List<CreatureBasic> list2 = null;
			// For monsters the whole bucket under the creature's stage number is dropped, not only
			// this creature.
			if (this.m_MonsterDic.TryGetValue(obj.IncomeStageInfo, out list2))
			{
				this.m_MonsterDic.Remove(obj.IncomeStageInfo);
			}
		}
		// List.Remove returns false and changes nothing when obj is not a summon.
		this.m_SummonList.Remove(obj);
		if (this.m_AllCreatureList.ContainsKey(obj.CreatureCol))
		{
			this.m_AllCreatureList.Remove(obj.CreatureCol);
		}
		if (isDestroy)
		{
			UnityEngine.Object.Destroy(obj.cachedGameObject);
		}
		if (obj.followPlayer != null)
		{
			obj.followPlayer.DestroyObj();
		}
		if (obj.battleStatus != null)
		{
			obj.battleStatus.DestroyObj();
		}
	}

	/// <summary>
	/// Values are snapshotted first because RemoveCreature deletes entries from m_AllCreatureList,
	/// and changing a dictionary while enumerating its Values throws.
	/// </summary>
	public void InitManager()
	{
		List<CreatureBasic> list = new List<CreatureBasic>(this.m_AllCreatureList.Values);
		for (int i = 0; i < list.Count; i++)
		{
			this.RemoveCreature(list[i], true);
		}
		this.m_CharacterList.Clear();
		this.m_MonsterList.Clear();
		this.m_SummonList.Clear();
		this.m_AllCreatureList.Clear();
		this.m_CharacterDic.Clear();
		this.m_MonsterDic.Clear();
		this.m_GiantCreatureList.Clear();
		// Minimis are reset through DestroyInit but remain in their list.
		for (int j = 0; j < this.m_GiantMinimiList.Count; j++)
		{
			this.m_GiantMinimiList[j].DestroyInit();
		}
	}

	/// <summary>
	/// Number of allies in a stage bucket; 0 picks the selected team, and a missing bucket counts
	/// as 0.
	/// </summary>
	public int GetCharacterCreatureCount(int forceStageIfo = 0)
	{
		if (forceStageIfo == 0)
		{
			forceStageIfo = this.SelectedCharacterTeamNo;
		}
		List<CreatureBasic> list = null;
		this.m_CharacterDic.TryGetValue(forceStageIfo, out list);
		if (list != null)
		{
			return list.Count;
		}
		return 0;
	}

	/// <summary>
	/// Number of monsters in a stage bucket; 0 picks the current wave, and a missing bucket counts
	/// as 0.
	/// </summary>
	public int GetMonsterCreatureCount(int forceStageIfo = 0)
	{
		if (forceStageIfo == 0)
		{
			forceStageIfo = SingleInstance<BattleStageManager>.Instance.BattleWaveNo;
		}
		List<CreatureBasic> list = null;
		this.m_MonsterDic.TryGetValue(forceStageIfo, out list);
		if (list != null)
		{
			return list.Count;
		}
		return 0;
	}

	private List<CreatureBasic> GetCharacterList(int forceStageIfo = 0)
	{
		if (forceStageIfo == 0)
		{
			forceStageIfo = this.SelectedCharacterTeamNo;
		}
		List<CreatureBasic> result = null;
		this.m_CharacterDic.TryGetValue(forceStageIfo, out result);
		return result;
	}

	/// <summary>
	/// charPos is 1-based: with a bucket of 3, charPos 3 returns list[2] and charPos 4 returns
	/// null.
	/// </summary>
	public CreatureBasic GetCharacterCreature(int charPos, int forceStageIfo = 0)
	{
		if (forceStageIfo == 0)
		{
			forceStageIfo = this.SelectedCharacterTeamNo;
		}
		CreatureBasic result = null;
		List<CreatureBasic> list;
		if (this.m_CharacterDic.TryGetValue(forceStageIfo, out list))
		{
			if (charPos <= list.Count)
			{
				result = list[charPos - 1];
			}
		}
		return result;
	}

	private List<CreatureBasic> GetMonsterList(int forceStageIfo = 0)
	{
		if (forceStageIfo == 0)
		{
			forceStageIfo = SingleInstance<BattleStageManager>.Instance.BattleWaveNo;
		}
		List<CreatureBasic> result = null;
		this.m_MonsterDic.TryGetValue(forceStageIfo, out result);
		return result;
	}

	/// <summary>
	/// Same 1-based lookup as GetCharacterCreature, but over monster buckets keyed by wave number.
	/// </summary>
	public CreatureBasic GetMonsterCreature(int charPos, int forceStageIfo = 0)
	{
		if (forceStageIfo == 0)
		{
			forceStageIfo = SingleInstance<BattleStageManager>.Instance.BattleWaveNo;
		}
		CreatureBasic result = null;
		List<CreatureBasic> list;
		if (this.m_MonsterDic.TryGetValue(forceStageIfo, out list))
		{
			if (charPos <= list.Count)
			{
				result = list[charPos - 1];
			}
		}
		return result;
	}

	/// <summary>
	/// Builds a battle creature from abilityInfo in a fixed order. It instantiates and parents the
	/// prefab, attaches the side's script, registers the creature, runs initDataAwake, sets
	/// interface numbering and spines, adds the action and detector components, assigns layers and
	/// finally applies kind-specific transforms. incomeStageInfo is used only for kindCharacter and
	/// kindMonster.
	/// </summary>
	public CreatureBasic CreateCreature(Ability abilityInfo, int incomeStageInfo = 1)
	{
		GameObject gameObject = null;
		GameObject gameObject2 = null;
		string text = string.Empty;
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		bool isGiantCreature = false;
		// A creature counts as a giant solely by its CharType.
		if (abilityInfo.mInfo.CharType == ENUM_CREATURE_TYPE.GIANT)
		{
			isGiantCreature = true;
		}
		bool flag = false;
		// Allied kinds (character and allied summon) and enemy kinds get different layer numbers:
		// num2 for the ground check, num3 for the attack object, num for the body and num4 for the
		// detector. flag records the allied case. text names an action type by CharNo, so CharNo
		// 12 gives "CharacterAction_12".
		if (abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindCharacter || abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindSummonAliance)
		{
			text = CommonNew.StrBuilder.AppendFormat("CharacterAction_{0}", abilityInfo.mInfo.CharNo).ToString();
			num2 = 8;
			num3 = 17;
			num = 23;
			num4 = 12;
			flag = true;
		}
		else if (abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindMonster || abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindSummonEnemy)
		{
			text = CommonNew.StrBuilder.AppendFormat("CharacterAction_{0}", abilityInfo.mInfo.CharNo).ToString();
			num2 = 9;
			num3 = 18;
			num = 24;
			num4 = 13;
		}
		// The generic prefab is instantiated at the origin and parented under the scene's
		// characterEnter, then given references to the shared scene objects.
		gameObject = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CreatureInfo/CreatureBasic"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject);
		Transform transform = gameObject.transform;
		transform.localScale = new Vector3(1f, 1f, 1f);
		transform.parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().characterEnter.cachedTransform;
		CreatureBasic creatureBasic = gameObject.GetComponent<CreatureBasic>();
		SceneControl sceneControl = SingleInstance<BattleDataManager>.Instance.getSceneControl();
		creatureBasic.sceneColtrol = sceneControl;
		creatureBasic.followCamera = sceneControl.followCamera;
		creatureBasic.shadowPanelTransform = sceneControl.shadowAreaTransrofm;
		creatureBasic.battleStatusAreaTransform = sceneControl.battleStatusAreaPanel.cachedTransform;
		creatureBasic.bossHpArea = sceneControl.bossHpArea;
		creatureBasic.characterEnter = sceneControl.characterEnter;
		CreatureBasic creatureBasic2 = null;
		// Only kindCharacter is filed by stage; an allied summon is forced to IncomeStageInfo 0
		// and goes to the summon list.
		if (abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindCharacter || abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindSummonAliance)
		{
			gameObject.AddComponent<CharacterScript>();
			creatureBasic2 = gameObject.GetComponent<CreatureBasic>();
			creatureBasic2.creatureCharacterScript = gameObject.GetComponent<CharacterScript>();
			creatureBasic2.ability = abilityInfo;
			creatureBasic2.isGiantCreature = isGiantCreature;
			if (abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindCharacter)
			{
				creatureBasic2.IncomeStageInfo = incomeStageInfo;
				if (isGiantCreature)
				{
					this.AddGiant(creatureBasic2);
				}
				else
				{
					this.AddCharacter(creatureBasic2);
				}
			}
			else
			{
				creatureBasic2.IncomeStageInfo = 0;
				this.AddSummon(creatureBasic2);
			}
		}
		else if (abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindMonster || abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindSummonEnemy)
		{
			gameObject.AddComponent<MonsterScript>();
			creatureBasic2 = gameObject.GetComponent<CreatureBasic>();
			creatureBasic2.creatureMonsterScript = gameObject.GetComponent<MonsterScript>();
			creatureBasic2.ability = abilityInfo;
			creatureBasic2.isGiantCreature = isGiantCreature;
			if (abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindMonster)
			{
				creatureBasic2.IncomeStageInfo = incomeStageInfo;
				// In GIANT_BATTLE mode a giant monster is filed as an ordinary monster, so wave
				// counts and position lookups include it; in other modes it joins the giant list.
				if (isGiantCreature && SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.GIANT_BATTLE)
				{
					this.AddGiant(creatureBasic2);
				}
				else
				{
					this.AddMonster(creatureBasic2);
				}
			}
			else
			{
				creatureBasic2.IncomeStageInfo = 0;
				this.AddSummon(creatureBasic2);
			}
			if (abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindMonster)
			{
				// The reward item is parented to the monster so it follows the monster's
				// transform.
				creatureBasic2.rewardItem.cachedTransform.parent = creatureBasic2.cachedTransform;
			}
		}
		creatureBasic2.AttackObj.layer = num3;
		// Runs after ability, giant flag and registration are set, so initialisation sees them.
		creatureBasic2.initDataAwake();
		// InterfaceNo is assigned only for allied kinds. In GIANT_BATTLE it is the total ally
		// count across all stages. In other modes it is the selected team's bucket count, and
		// giants are skipped. Rumble and guild modes leave it unset. The creature is already
		// registered, so the first ally filed under the selected team gets 1.
		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
		case BattleStageMode.RUMBLE_BATTLE:
		case BattleStageMode.GUILD_GREAT_BATTLE:
			break;
		case BattleStageMode.GIANT_BATTLE:
			if (flag)
			{
				int count = this.getKindCreatures(true).Count;
				creatureBasic2.InterfaceNo = count;
			}
			break;
		default:
			if (flag)
			{
				int characterCreatureCount = this.GetCharacterCreatureCount(0);
				if (!isGiantCreature)
				{
					creatureBasic2.InterfaceNo = characterCreatureCount;
				}
			}
			break;
		}
		switch (abilityInfo.mAbility.nKind)
		{
		case BattleInfos.EnumCharacterKind.kindCharacter:
		case BattleInfos.EnumCharacterKind.kindSummonAliance:
			creatureBasic2.IsAliancePlayer = true;
			break;
		}
		// gameObject2 is the skeleton's own GameObject; the detector and detector layer go there,
		// not on the root.
		gameObject2 = creatureBasic2.skeletonAnimation.cachedGameObject;
		SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(creatureBasic2.skeletonAnimation, abilityInfo);
		// The skeleton is mirrored by a negative x scale.
		creatureBasic2.skeletonAnimation.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
		SingleInstance<SpineManager>.Instance.ChangeEffectSpine(creatureBasic2.etcSkeleton1, "EtcEffect_Common", "etc_effect.skel", "EtcSkeletonData", "EtcAtlas");
		// Both effect skeletons start fully transparent (alpha 0) and ignore time scale, so their
		// playback is not slowed or sped up with the game.
		creatureBasic2.etcSkeleton1.SpineColor = new Color(1f, 1f, 1f, 0f);
		creatureBasic2.etcSkeleton1.IgnoreTimeScale = true;
		SingleInstance<SpineManager>.Instance.ChangeEffectSpine(creatureBasic2.etcSkeleton2, "EtcEffect_Common", "etc_effect.skel", "EtcSkeletonData", "EtcAtlas");
		creatureBasic2.etcSkeleton2.SpineColor = new Color(1f, 1f, 1f, 0f);
		creatureBasic2.etcSkeleton2.IgnoreTimeScale = true;
		// Only enemies get the second effect skeleton mirrored.
		if (!flag)
		{
			creatureBasic2.etcSkeleton2.cachedTransform.localScale = new Vector3(-1f, 1f, 1f);
		}
		creatureBasic2.AttackObj.AddComponent(System.Type.GetType(text) ?? typeof(CharacterAction_Default)); // 전용 액션이 없는 크리처는 기본 액션
		gameObject2.AddComponent<AutoDetecter>();
		gameObject2.GetComponent<AutoDetecter>().kind = abilityInfo.mAbility.nKind;
		gameObject2.layer = num4;
		creatureBasic2.autoDecter = gameObject2.GetComponent<AutoDetecter>();
		creatureBasic2.actionDector = creatureBasic2.AttackObj.GetComponent<AutoActionDetecter>();
		creatureBasic2.buffControl = creatureBasic2.GetComponent<BuffControl>();
		creatureBasic2.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		// The body layer is stored in physicLayer as well as set on the GameObject.
		creatureBasic2.physicLayer = num;
		creatureBasic2.cachedGameObject.layer = num;
		creatureBasic2.CharacterGroundCheck.gameObject.layer = num2;
		creatureBasic2.CreatureStand.setInitTarget(creatureBasic2);
		// Each creation gives the ability a fresh BattleDataInfo and replaces any previous one.
		abilityInfo.mBattleDataInfo = new BattleDataInfo();
		this.setCommonCharacterEtcInfos(creatureBasic2, creatureBasic2.skeletonAnimation.cachedTransform);
		// Characters and monsters get CharNo-based scale and offset; the summon and common steps
		// make no changes.
		if (abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindCharacter)
		{
			this.setCharacterEtcInfos(creatureBasic2, creatureBasic2.skeletonAnimation.cachedTransform);
		}
		else if (abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindMonster)
		{
			this.setMonsterEtcInfos(creatureBasic2, creatureBasic2.skeletonAnimation.cachedTransform);
		}
		else if (abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindSummonAliance || abilityInfo.mAbility.nKind == BattleInfos.EnumCharacterKind.kindSummonEnemy)
		{
			this.setSummonEtcInfos(creatureBasic2, creatureBasic2.skeletonAnimation.cachedTransform);
		}
		return creatureBasic2;
	}

	private void setCommonCharacterEtcInfos(CreatureBasic creatureBasic, Transform ChaAni)
	{
	}

	private void setCharacterEtcInfos(CreatureBasic creatureBasic, Transform ChaAni)
	{
		ChaAni.localScale = this.GiantScaleInfo(creatureBasic.ability.mInfo.CharNo);
		ChaAni.localPosition = this.GiantPosInfo(creatureBasic.ability.mInfo.CharNo);
	}

	private void setMonsterEtcInfos(CreatureBasic creatureBasic, Transform ChaAni)
	{
		ChaAni.localScale = this.GiantScaleInfo(creatureBasic.ability.mInfo.CharNo);
		ChaAni.localPosition = this.GiantPosInfo(creatureBasic.ability.mInfo.CharNo);
	}

	/// <summary>
	/// Starts from unit scale and enlarges x and y for the listed numbers, then negates x to
	/// mirror. For example 903 gives (-1.6, 1.6, 1), and any unlisted number gives (-1, 1, 1).
	/// </summary>
	public Vector3 GiantScaleInfo(int creatureNo)
	{
		Vector3 one = new Vector3(1f, 1f, 1f);
		switch (creatureNo)
		{
		case 901:
			one.x *= 1.8f;
			one.y *= 1.8f;
			one.z *= 1f;
			break;
		case 902:
			one.x *= 1.8f;
			one.y *= 1.8f;
			one.z *= 1f;
			break;
		case 903:
			one.x *= 1.6f;
			one.y *= 1.6f;
			one.z *= 1f;
			break;
		case 904:
			one.x *= 1.3f;
			one.y *= 1.3f;
			one.z *= 1f;
			break;
		}
		one.x *= -1f;
		return one;
	}

	/// <summary>
	/// Local offset of the skeleton for the listed numbers; any other number stays at the origin.
	/// </summary>
	private Vector3 GiantPosInfo(int creatureNo)
	{
		Vector3 zero = new Vector3(0f, 0f, 0f);
		switch (creatureNo)
		{
		case 901:
			zero = new Vector3(-300f, -150f, 0f);
			break;
		case 902:
			zero = new Vector3(-300f, -30f, 0f);
			break;
		case 903:
			zero = new Vector3(-300f, -30f, 0f);
			break;
		case 904:
			zero = new Vector3(-350f, -30f, 0f);
			break;
		}
		return zero;
	}

	private void setSummonEtcInfos(CreatureBasic creatureBasic, Transform ChaAni)
	{
	}

	/// <summary>
	/// Returns a new list of one side's creatures from the current stage bucket. When
	/// isDeadOrInActive is true, dead and inactive creatures are included. When isWithSummon is
	/// true, the shared summons whose origin side matches are appended.
	/// </summary>
	public List<CreatureBasic> getCreatureList(bool isAliance, bool isDeadOrInActive = false, bool isWithSummon = false)
	{
		List<CreatureBasic> list = null;
		List<CreatureBasic> list2 = null;
		List<CreatureBasic> list3 = null;
		List<CreatureBasic> list4 = new List<CreatureBasic>();
		if (isAliance)
		{
			list = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);
			list3 = SingleInstance<CreateCharacterManager>.Instance.getListSummon();
			for (int i = 0; i < list.Count; i++)
			{
				CreatureBasic creatureBasic = list[i];
				if (isDeadOrInActive)
				{
					list4.Add(creatureBasic);
				}
				else if (creatureBasic.cachedGameObject.activeSelf && !creatureBasic.IsDead)
				{
					list4.Add(creatureBasic);
				}
			}
		}
		else
		{
			list2 = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
			list3 = SingleInstance<CreateCharacterManager>.Instance.getListSummon();
			for (int j = 0; j < list2.Count; j++)
			{
				CreatureBasic creatureBasic2 = list2[j];
				if (isDeadOrInActive)
				{
					list4.Add(creatureBasic2);
				}
				else if (creatureBasic2.cachedGameObject.activeSelf && !creatureBasic2.IsDead)
				{
					list4.Add(creatureBasic2);
				}
			}
		}
		if (isWithSummon)
		{
			for (int k = 0; k < list3.Count; k++)
			{
				CreatureBasic creatureBasic3 = list3[k];
				if (isDeadOrInActive)
				{
					if (creatureBasic3.isOriginAliance() == isAliance)
					{
						list4.Add(creatureBasic3);
					}
				}
				else if (creatureBasic3.gameObject.activeSelf && !creatureBasic3.IsDead && creatureBasic3.isOriginAliance() == isAliance)
				{
					list4.Add(creatureBasic3);
				}
			}
		}
		return list4;
	}

	/// <summary>
	/// Instantiates a minimi under characterEnter and registers it in the list that GetGiantMinimi
	/// searches. Its sorting order is one above OrderPlayerSmall, so it draws over renderers at
	/// that order.
	/// </summary>
	public GiantMinimi CreateGiantMinimi(int giantNo, bool isAliance)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CreatureInfo/GiantMinimi"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		GiantMinimi component = gameObject.GetComponent<GiantMinimi>();
		component.cachedTransform.parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().characterEnter.cachedTransform;
		component.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		component.targetSkeleton.GetComponent<Renderer>().sortingOrder = SingleInstance<BattleDataManager>.Instance.OrderPlayerSmall + 1;
		component.SetGiantInfo(giantNo, isAliance);
		this.m_GiantMinimiList.Add(component);
		return component;
	}
}
