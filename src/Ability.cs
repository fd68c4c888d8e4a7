/*
 * Models one creature by combining three sources: table data looked up by creature number, the
 * user's progress parsed from a server JSON array, and stats derived from both. setCharNo loads
 * the table entry and takes Clone results of its skill, slide and passive lists. setJsonData
 * (owned creatures) or setData (battle creatures) then fill in their values and finish by calling
 * updateStatus. updateStatus rebuilds the base stats from Power, the table ratios and StatusRate,
 * collects equipment bonuses separately, and lists the battle-start passives. Team positions are
 * stored per team type, with 0 meaning "not placed". The chain and prevent checks reach the owning
 * user through a weak reference.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// 크리쳐 : 테이블 정보(CreatureInfoData) + 유저 크리쳐 정보(서버 json) + 계산된 능력치
/// </summary>
public class Ability : CommonObj, ProductInterface
{
	public enum ENUM_CREATURE_ATTRIBUTE
	{
		FIRE = 0,
		WATER = 1,
		EARTH = 2,
	}

	/// <summary>능력치 배율 (INFO_CREATURE : 전투력과 공/방/체 비율)</summary>
	public struct ChangeStatusStruct
	{
		/// <summary>
		/// Base power at the table rarity; RarityDefaultPower starts from this value.
		/// </summary>
		public int Power;
		/// <summary>
		/// Multiplied by Power and StatusRate[0] in updateStatus to give nAtt; fDef and fHp work
		/// the same way with indexes 1 and 2.
		/// </summary>
		public float fAtt;
		public float fDef;
		public float fHp;
	}

	/// <summary>크리쳐 테이블 데이터 (ClientDataManager.getCreatureData)</summary>
	public class CreatureInfoData
	{
		public bool IsEmpty;
		public CharInfoStruct Info = new CharInfoStruct();
		public AbilityStruct Status;
		public ChangeStatusStruct ChangeStatus;
		public SkillStruct Skill = new SkillStruct();
		public List<SlideStruct> Slide = new List<SlideStruct>();
		public List<Passive> Passive = new List<Passive>();
		public CreatureInfoData(bool IsEmpty)
		{
			this.IsEmpty = IsEmpty;
		}
	}

	public class LevelStruct
	{
		public int NowLevel = 1;
		public int NowExp;
		/// <summary>
		/// setJsonData copies NowLevel and NowExp into BeforeLevel and BeforeExp before overwriting
		/// them, so the values from before the latest update stay available for comparison.
		/// </summary>
		public int BeforeLevel = 1;
		public int BeforeExp;
		/// <summary>
		/// Filled by updateStatus from getMaxExp for the current level and rarity.
		/// </summary>
		public int MaxExp;
		public LevelStruct Clone()
		{
			// A shallow copy is enough here because every field is an int.
			return MemberwiseClone() as LevelStruct;
		}
	}

	public class EquipStruct
	{
		public Equip Weapon;
		public Equip Armor;
		public Equip Acc;
	}

	/// <summary>팀별 자리 (0 : 팀에 없음)</summary>
	public struct TeamPosStruct
	{
		/// <summary>
		/// Each field is this creature's slot in one team, and 0 means it is not in that team;
		/// setCreatureTeamPos is the writer used by setJsonData.
		/// </summary>
		public int PVE_1_Pos;
		public int PVE_2_Pos;
		public int PVE_3_Pos;
		public int ARENA_BATTLE_Pos;
		public int ARENA_DRAFT_Pos;
		public int ARENA_KNIGHT_Pos;
		public int BEYOND_Pos;
		public int GUILD_MASCOT_Pos;
		public int GUILD_NANTOO_BATTLE_Pos;
		public int GUILD_NANTOO_DEFENDER_Pos;
		public int RUMBLE_BATTLE_Pos;
		public int RUMBLE_BATTLE_DEFENDER_Pos;
	}

	#region static
	/// <summary>
	/// int.MinValue marks "not read yet"; after the first read, the parsed setting is served from
	/// this field.
	/// </summary>
	private static int _MaxLevel = int.MinValue;
	private static int _MaxUpgrade = int.MinValue;
	private static int _MaxRarity = int.MinValue;
	/// <summary>
	/// Parses the setting once and stores it through the ref parameter; int.Parse throws if the
	/// setting is missing or not numeric.
	/// </summary>
	private static int ClientInt(string key, ref int cache)
	{
		if (cache == int.MinValue)
		{
			cache = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData(key));
		}
		return cache;
	}
	/// <summary>
	/// Unlike ClientInt this is not cached and is read on every call; a missing or empty value
	/// gives 0, and the invariant culture keeps '.' as the decimal point whatever the device
	/// locale.
	/// </summary>
	private static float ClientFloat(string key)
	{
		string value = SingleInstance<ClientDataManager>.Instance.getClientData(key);
		return string.IsNullOrEmpty(value) ? 0f : float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
	}
	public static int MaxLevel { get { return ClientInt("CMaxLevel", ref _MaxLevel); } }
	public static int MaxUpgrade { get { return ClientInt("CMaxUpgrade", ref _MaxUpgrade); } }
	public static int MaxRarity { get { return ClientInt("CMaxRarity", ref _MaxRarity); } }

	/// <summary>레벨업에 필요한 경험치 (CNeedExp 에서 레벨마다 A 배 + B, 레어도마다 CNeedExpPerRarity 배)</summary>
	public static int getMaxExp(int Level, int Rarity)
	{
		float NeedExp = ClientFloat("CNeedExp");
		float PerLevelA = ClientFloat("CNeedExpPerLevelA");
		float PerLevelB = ClientFloat("CNeedExpPerLevelB");
		float PerRarity = ClientFloat("CNeedExpPerRarity");
		// Worked example: CNeedExp 100, PerRarity 2, A 1.1, B 10, Rarity 3, Level 3; the rarity
		// loop gives 400, then the level loop gives 450 and then 505. Rarity or Level of 1 or less
		// skips its loop.
		for (int i = 1; i < Rarity; i++)
		{
			NeedExp *= PerRarity;
		}
		for (int i = 1; i < Level; i++)
		{
			NeedExp = NeedExp * PerLevelA + PerLevelB;
		}
		return NGUIManager.RoundToInt(NeedExp);
	}

	public static ENUM_CREATURE_SIMPLE_TYPE getSimpleType(ENUM_CREATURE_TYPE Type)
	{
		// Folds the six detailed types into three groups; any other type maps to NONE.
		switch (Type)
		{
			case ENUM_CREATURE_TYPE.TANKER:
			case ENUM_CREATURE_TYPE.FRONTER:
				return ENUM_CREATURE_SIMPLE_TYPE.TANKER;
			case ENUM_CREATURE_TYPE.MILLE_DEALER:
			case ENUM_CREATURE_TYPE.RANGE_DEALER:
				return ENUM_CREATURE_SIMPLE_TYPE.DEALER;
			case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
			case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
				return ENUM_CREATURE_SIMPLE_TYPE.SUPPORTER;
		}
		return ENUM_CREATURE_SIMPLE_TYPE.NONE;
	}

	/// <summary>타입 목록이 한 가지 분류(탱커/딜러/서포터)인지</summary>
	public static bool IsEqualType(List<ENUM_CREATURE_TYPE> TypeList)
	{
		// A null or empty list counts as not equal. [TANKER, FRONTER] gives true, while [TANKER,
		// RANGE_DEALER] gives false.
		if (TypeList == null || TypeList.Count == 0)
		{
			return false;
		}
		ENUM_CREATURE_SIMPLE_TYPE first = getSimpleType(TypeList[0]);
		return TypeList.TrueForAll(target => getSimpleType(target) == first);
	}

	public static string getTypeSpriteNameWithType(ENUM_CREATURE_TYPE Type)
	{
		// Lowercases the enum name, so TANKER becomes "type_tanker".
		return CommonNew.StrBuilder2.AppendFormat("type_{0}", Type.ToString().ToLower()).ToString();
	}
	public static string getTypeSpriteName(Ability creature)
	{
		return getTypeSpriteNameWithType(creature.mInfo.CharType);
	}
	public static string getAttributeSpriteName(Ability creature)
	{
		return CommonNew.StrBuilder2.AppendFormat("attribute_{0}", creature.mInfo.CharAttribute.ToString().ToLower()).ToString();
	}
	#endregion

	public CharInfoStruct mInfo;
	/// <summary>
	/// Base stats, rebuilt wholesale by updateStatus; equipment bonuses are kept apart in
	/// mAddAbility.
	/// </summary>
	public AbilityStruct mAbility;
	public AbilityStruct mAddAbility;
	public LevelStruct mLevel = new LevelStruct();
	public SkillStruct mSkill1;
	public List<SlideStruct> mSlideList = new List<SlideStruct>();
	public List<Passive> mPassiveList = new List<Passive>();
	public EquipStruct mEquip = new EquipStruct();
	public TeamPosStruct CharPos;
	/// <summary>한 전투에 한 번만 적용되는 패시브 옵션 (전투 시작 발동)</summary>
	public List<EtcOption> OnceBattleOptionList = new List<EtcOption>();

	/// <summary>전투 중 기록 (연속 전투에서 이어진다)</summary>
	public BattleDataInfo mBattleDataInfo;

	/// <summary>
	/// Null when the table has no entry for the number; IsInit, updateStatus and RarityDefaultPower
	/// all test this.
	/// </summary>
	private CreatureInfoData InfoData;
	/// <summary>
	/// A set, so adding the same holder twice still counts once and a single ReleaseLock frees it.
	/// </summary>
	private HashSet<object> LockHolders = new HashSet<object>();
	/// <summary>
	/// -1 makes Power compute from rarity, level and upgrade; setData stores a fixed non-negative
	/// value instead.
	/// </summary>
	private int _FixedPower = -1;
	/// <summary>
	/// Attack, defense and HP multipliers in that order; they stay at 1 unless setData changes
	/// them.
	/// </summary>
	private float[] StatusRate = new float[] { 1f, 1f, 1f };

	public Ability()
	{
		_Type = ENUM_COMMON_TYPE.CREATURE;
		CreatureCount = 1;
		NowHpPercent = 100;
		mInfo = new CharInfoStruct();
		mSkill1 = new SkillStruct();
	}

	/// <summary>
	/// Loads the table entry first, because updateStatus does nothing without it.
	/// </summary>
	public Ability(int CharNo) : this()
	{
		setCharNo(CharNo);
		updateStatus();
	}

	/// <summary>테이블에 있는 크리쳐인지</summary>
	public bool IsInit
	{
		get { return InfoData != null; }
	}

	private void setCharNo(int CharNo)
	{
		// Skipping a reload of the same number keeps the current skill and slide objects and their
		// levels.
		if (InfoData != null && InfoData.Info.CharNo == CharNo)
		{
			return;
		}
		InfoData = SingleInstance<ClientDataManager>.Instance.getCreatureData(CharNo);
		// For an unknown number, only a blank info record carrying the number is set; the skill,
		// slide and passive lists keep whatever they held before.
		if (InfoData == null)
		{
			mInfo = new CharInfoStruct();
			mInfo.CharNo = CharNo;
			return;
		}
		mInfo = InfoData.Info;
		// Takes Clone results instead of the table objects themselves, since setJsonData writes
		// levels into these.
		mSkill1 = InfoData.Skill.Clone() as SkillStruct;
		mSlideList = InfoData.Slide.ConvertAll(target => target.Clone() as SlideStruct);
		mPassiveList = InfoData.Passive.ConvertAll(target => target.Clone() as Passive);
	}

	/// <summary>
	/// 전투용 크리쳐 (몬스터, 자이언트) : 전투력과 공/방/체 배율, 시작 체력(-1 : 가득)
	/// </summary>
	public void setData(int CharNo, int CharTag, int Power, float AttRate, float DefRate, float HpRate, int StartHp)
	{
		// _FixedPower and StatusRate must be set before updateStatus reads them. nStartHp is
		// written afterwards because updateStatus carries over the old value; -1 means full HP.
		setCharNo(CharNo);
		this.CharTag = CharTag;
		_FixedPower = Power;
		StatusRate[0] = AttRate;
		StatusRate[1] = DefRate;
		StatusRate[2] = HpRate;
		updateStatus();
		mAbility.nStartHp = StartHp;
	}

	/// <summary>
	/// 서버 크리쳐 정보 : [활성, 태그, 크리쳐번호, 레벨, 경험치, 레어도, 강화, 강화경험치, 잠금, {팀타입:자리}, [스킬, 액션1~4 레벨], 비욘드, 비욘드 추가확률, 한계돌파 레벨, 7성 환생 경험치, 체력%]
	/// </summary>
	public void setJsonData(JSONNode data)
	{
		CharTag = data[1].AsInt;
		setCharNo(data[2].AsInt);
		// Keeps the previous level and exp before they are overwritten.
		mLevel.BeforeLevel = mLevel.NowLevel;
		mLevel.BeforeExp = mLevel.NowExp;
		// Clamped to at least 1, which the level loops and the (NowLevel - 1) power factor expect.
		mLevel.NowLevel = Mathf.Max(1, data[3].AsInt);
		mLevel.NowExp = data[4].AsInt;
		CharUserRarity = data[5].AsInt;
		CharUpgrade = data[6].AsInt;
		CharUpgradeExp = data[7].AsInt;
		IsLock = data[8].AsInt == 1;
		// Reset first, so any team absent from the object ends at position 0.
		CharPos = new TeamPosStruct();
		JSONNode TeamNode = data[9];
		for (int i = 0; TeamNode != null && i < TeamNode.Count; i++)
		{
			// Keys are team type numbers written as text; int.Parse throws on a non-numeric key.
			setCreatureTeamPos((ENUM_TEAM_TYPE)int.Parse(TeamNode[i].Key), TeamNode[i].AsInt);
		}
		JSONNode SkillNode = data[10];
		if (SkillNode != null && SkillNode.Count > 0)
		{
			// Entry 0 is the skill level and the following entries are slide levels in order;
			// surplus entries on either side are ignored.
			mSkill1.Level = SkillNode[0].AsInt;
			for (int i = 0; i < mSlideList.Count && i + 1 < SkillNode.Count; i++)
			{
				mSlideList[i].Level = SkillNode[i + 1].AsInt;
			}
		}
		CharBeyond = data[11].AsInt;
		CharBeyondAddRate = data[12].AsInt;
		CharLimitBreakLevel = data[13].AsInt;
		CharRebirthSevenExp = data[14].AsInt;
		// Falls back to full HP (100) when the node is null.
		NowHpPercent = data[15] != null ? data[15].AsInt : 100;
		// Runs last because stats depend on the rarity, level and upgrade just read.
		updateStatus();
	}

	/// <summary>레벨, 레어도, 강화, 장비로 능력치를 다시 계산한다</summary>
	public void updateStatus()
	{
		if (InfoData == null)
		{
			return;
		}
		// Copying the table Status overwrites the whole struct, so nKind and nStartHp are saved
		// and restored around it.
		BattleInfos.EnumCharacterKind Kind = mAbility.nKind;
		int StartHp = mAbility.nStartHp;
		mAbility = InfoData.Status;
		mAbility.nKind = Kind;
		mAbility.nStartHp = StartHp;

		int power = Power;
		// Example: Power 1000, fAtt 0.3, StatusRate[0] 1.5 gives nAtt 450.
		mAbility.nAtt = NGUIManager.RoundToInt(power * InfoData.ChangeStatus.fAtt * StatusRate[0]);
		mAbility.nDef = NGUIManager.RoundToInt(power * InfoData.ChangeStatus.fDef * StatusRate[1]);
		mAbility.nHp = NGUIManager.RoundToInt(power * InfoData.ChangeStatus.fHp * StatusRate[2]);
		mLevel.MaxExp = getMaxExp(mLevel.NowLevel, CharRarity);

		// Reset so that bonuses do not pile up across repeated calls.
		mAddAbility = new AbilityStruct();
		Equip[] equips = new Equip[] { mEquip.Weapon, mEquip.Armor, mEquip.Acc };
		for (int i = 0; i < equips.Length; i++)
		{
			if (equips[i] == null)
			{
				continue;
			}
			if (equips[i].IsPvpEquip)
			{
				// Added once for each PvP piece equipped.
				mAddAbility.fPvpDef += SingleInstance<ClientDataManager>.Instance.PvpBonusDef;
			}
			for (int j = 0; j < equips[i].OptionList.Count; j++)
			{
				Equip.Option option = equips[i].OptionList[j];
				switch (option.OptionType)
				{
					case ENUM_EQUIP_OPTION.ATT:
						// Percent options apply to the base stat, not to bonuses already added, so
						// two 10% options on nAtt 450 add 45 each. Flat options add Value
						// directly.
						mAddAbility.nAtt += option.IsAddPercent ? NGUIManager.RoundToInt(mAbility.nAtt * option.Value * 0.01f) : option.Value;
						break;
					case ENUM_EQUIP_OPTION.DEF:
						mAddAbility.nDef += option.IsAddPercent ? NGUIManager.RoundToInt(mAbility.nDef * option.Value * 0.01f) : option.Value;
						break;
					case ENUM_EQUIP_OPTION.HP:
						mAddAbility.nHp += option.IsAddPercent ? NGUIManager.RoundToInt(mAbility.nHp * option.Value * 0.01f) : option.Value;
						break;
					case ENUM_EQUIP_OPTION.CRI:
						// Critical and block options add their raw Value; option types not listed
						// here are ignored.
						mAddAbility.fCriRate += option.Value;
						break;
					case ENUM_EQUIP_OPTION.BLOCK:
						mAddAbility.fBlockRate += option.Value;
						break;
				}
			}
		}

		// Rebuilt on each call, so a rarity increase from setJsonData can unlock more passives.
		// Only PassiveStruct entries with an option, a BATTLE_START trigger and EnableRarity at or
		// below the current rarity are added.
		OnceBattleOptionList.Clear();
		for (int i = 0; i < mPassiveList.Count; i++)
		{
			PassiveStruct passive = mPassiveList[i] as PassiveStruct;
			if (passive != null && passive.PassiveOption != null && passive.PassiveTrigger == Passive.ENUM_PASSIVE_TRIGGER.BATTLE_START
				&& passive.EnableRarity <= CharRarity)
			{
				OnceBattleOptionList.Add(passive.PassiveOption);
			}
		}
	}

	#region user creature
	public int CharTag { get; set; }
	public int CharNo { get { return mInfo.CharNo; } }
	/// <summary>환생으로 오른 레어도 (0 : 테이블 레어도)</summary>
	public int CharUserRarity { get; set; }
	public int CharRarity
	{
		// Example: table rarity 3 with user rarity 0 gives 3, and user rarity 5 gives 5.
		get { return CharUserRarity > 0 ? CharUserRarity : mInfo.CharRarity; }
	}
	public int CharUpgrade { get; set; }
	public int CharUpgradeExp { get; set; }
	public int CharBeyond { get; set; }
	/// <summary>비욘드 실패로 쌓인 성공 확률 보너스(%)</summary>
	public int CharBeyondAddRate { get; set; }
	public int CharLimitBreakLevel { get; set; }
	public int CharRebirthSevenExp { get; set; }
	public int CharMaxLevel
	{
		// The global level cap plus this creature's limit break levels.
		get { return MaxLevel + CharLimitBreakLevel; }
	}
	public bool IsLimitBreak
	{
		get { return mLevel.NowLevel > MaxLevel; }
	}
	public bool IsMaxBeyond
	{
		// Looks up the next beyond step; a BeyondNo of 0 there means no further step exists.
		get { return SingleInstance<ClientDataManager>.Instance.getBeyondData(CharBeyond + 1).BeyondNo == 0; }
	}
	public override bool IsBeyondGrade(int Index)
	{
		// Index is zero-based, so CharBeyond 2 makes indexes 0 and 1 true.
		return Index < CharBeyond;
	}
	public int CreatureCount { get; set; }
	/// <summary>가방에 들어온 순서</summary>
	public int GainNo { get; set; }
	/// <summary>남은 체력 % (관문 방어)</summary>
	public int NowHpPercent { get; set; }
	public bool IsLock { get; set; }

	/// <summary>이 크리쳐를 가진 유저 (가방이 넘겨 준다)</summary>
	public WeakReference TargetWeak { get; set; }
	public User TargetUser
	{
		// Null when no reference was set or the owner has been collected.
		get { return TargetWeak != null ? TargetWeak.Target as User : null; }
	}

	/// <summary>레어도별 기본 전투력 (creature_power 에서 레어도마다 CPowerPerRarity 배)</summary>
	public int RarityDefaultPower
	{
		get
		{
			if (InfoData == null)
			{
				return 0;
			}
			float power = InfoData.ChangeStatus.Power;
			float perRarity = ClientFloat("CPowerPerRarity");
			// Example: Power 1000, CPowerPerRarity 1.5, table rarity 3, CharRarity 5 gives two
			// multiplications, 2250. A rarity at or below the table rarity leaves the base
			// unchanged.
			for (int i = mInfo.CharRarity; i < CharRarity; i++)
			{
				power *= perRarity;
			}
			return NGUIManager.RoundToInt(power);
		}
	}
	/// <summary>전투력 : 레어도 기본 전투력에 레벨(CPowerPerLevel), 강화(CPowerPerUpgrade) 비율을 더한다</summary>
	public int Power
	{
		get
		{
			// A fixed power of 0 is still returned as 0, since only -1 means "compute".
			if (_FixedPower >= 0)
			{
				return _FixedPower;
			}
			float power = RarityDefaultPower;
			// Example: 2250 at level 11 with CPowerPerLevel 0.05 gives ×1.5, 3375; then upgrade 2
			// with CPowerPerUpgrade 0.1 gives ×1.2, 4050.
			power *= 1f + ClientFloat("CPowerPerLevel") * (mLevel.NowLevel - 1);
			power *= 1f + ClientFloat("CPowerPerUpgrade") * CharUpgrade;
			return NGUIManager.RoundToInt(power);
		}
	}

	public Equip getEquipedEquip(Equip.ENUM_EQUIP_TYPE Type)
	{
		switch (Type)
		{
			case Equip.ENUM_EQUIP_TYPE.WEAPON: return mEquip.Weapon;
			case Equip.ENUM_EQUIP_TYPE.ARMOR: return mEquip.Armor;
			case Equip.ENUM_EQUIP_TYPE.ACC: return mEquip.Acc;
		}
		// Also null for an empty slot.
		return null;
	}

	/// <summary>화면이 보고 있는 동안 잡아 둔다</summary>
	public void AddLock(object Holder)
	{
		LockHolders.Add(Holder);
	}
	public void ReleaseLock(object Holder)
	{
		// Releasing a holder that was never added changes nothing.
		LockHolders.Remove(Holder);
	}
	public bool IsDataLock
	{
		get { return LockHolders.Count > 0; }
	}

	/// <summary>이어지는 전투 기록을 지우고 체력을 채운다</summary>
	public void ClearSaveBattleDatas()
	{
		// Dropping the record makes the next battle start fresh.
		mBattleDataInfo = null;
		NowHpPercent = 100;
	}
	#endregion

	#region team
	public int getCreatureTeamPos(ENUM_TEAM_TYPE TeamType)
	{
		switch (TeamType)
		{
			case ENUM_TEAM_TYPE.PVE_1: return CharPos.PVE_1_Pos;
			case ENUM_TEAM_TYPE.PVE_2: return CharPos.PVE_2_Pos;
			case ENUM_TEAM_TYPE.PVE_3: return CharPos.PVE_3_Pos;
			case ENUM_TEAM_TYPE.ARENA_BATTLE: return CharPos.ARENA_BATTLE_Pos;
			case ENUM_TEAM_TYPE.ARENA_DRAFT: return CharPos.ARENA_DRAFT_Pos;
			case ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT: return CharPos.ARENA_KNIGHT_Pos;
			case ENUM_TEAM_TYPE.BEYOND: return CharPos.BEYOND_Pos;
			case ENUM_TEAM_TYPE.GUILD_MASCOT: return CharPos.GUILD_MASCOT_Pos;
			case ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE: return CharPos.GUILD_NANTOO_BATTLE_Pos;
			case ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER: return CharPos.GUILD_NANTOO_DEFENDER_Pos;
			case ENUM_TEAM_TYPE.RUMBLE_BATTLE: return CharPos.RUMBLE_BATTLE_Pos;
			case ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER: return CharPos.RUMBLE_BATTLE_DEFENDER_Pos;
		}
		// NONE or an unlisted team type reads as "not in the team".
		return 0;
	}
	public void setCreatureTeamPos(ENUM_TEAM_TYPE TeamType, int Pos)
	{
		// Unlisted team types are ignored, so setJsonData silently drops their positions.
		switch (TeamType)
		{
			case ENUM_TEAM_TYPE.PVE_1: CharPos.PVE_1_Pos = Pos; break;
			case ENUM_TEAM_TYPE.PVE_2: CharPos.PVE_2_Pos = Pos; break;
			case ENUM_TEAM_TYPE.PVE_3: CharPos.PVE_3_Pos = Pos; break;
			case ENUM_TEAM_TYPE.ARENA_BATTLE: CharPos.ARENA_BATTLE_Pos = Pos; break;
			case ENUM_TEAM_TYPE.ARENA_DRAFT: CharPos.ARENA_DRAFT_Pos = Pos; break;
			case ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT: CharPos.ARENA_KNIGHT_Pos = Pos; break;
			case ENUM_TEAM_TYPE.BEYOND: CharPos.BEYOND_Pos = Pos; break;
			case ENUM_TEAM_TYPE.GUILD_MASCOT: CharPos.GUILD_MASCOT_Pos = Pos; break;
			case ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE: CharPos.GUILD_NANTOO_BATTLE_Pos = Pos; break;
			case ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER: CharPos.GUILD_NANTOO_DEFENDER_Pos = Pos; break;
			case ENUM_TEAM_TYPE.RUMBLE_BATTLE: CharPos.RUMBLE_BATTLE_Pos = Pos; break;
			case ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER: CharPos.RUMBLE_BATTLE_DEFENDER_Pos = Pos; break;
		}
	}
	public bool IsParty(ENUM_TEAM_TYPE TeamType)
	{
		return getCreatureTeamPos(TeamType) > 0;
	}
	private List<Ability> getTeam(ENUM_TEAM_TYPE TeamType)
	{
		User owner = TargetUser;
		if (owner == null)
		{
			return null;
		}
		// Null without an owner, which IsChain and IsAreaChain treat as false.
		return owner.Bag.SelectCreatureList(TeamType);
	}
	/// <summary>조합 패시브의 짝 크리쳐가 같은 팀에 있는지</summary>
	public bool IsChain(ENUM_TEAM_TYPE TeamType, Skill.ENUM_SKILL_TYPE SkillType)
	{
		// Find returns the first passive with this SkillType; if that one is not a PassiveCombi,
		// the cast gives null and the result is false.
		PassiveCombi combi = mPassiveList.Find(target => target.SkillType == SkillType) as PassiveCombi;
		if (combi == null || combi.EnableRarity > CharRarity || !IsParty(TeamType))
		{
			return false;
		}
		List<Ability> team = getTeam(TeamType);
		// The partner is matched by CharNo and this instance is excluded, so a second copy of the
		// same creature in the team counts only when it is the named partner.
		return team != null && team.Exists(target => target != this && target.mInfo.CharNo == combi.PassiveCombiCreatureNo);
	}
	/// <summary>팀에서 다음 자리의 크리쳐와 속성이 같은지</summary>
	public bool IsAreaChain(ENUM_TEAM_TYPE TeamType)
	{
		int pos = getCreatureTeamPos(TeamType);
		List<Ability> team = pos > 0 ? getTeam(TeamType) : null;
		if (team == null)
		{
			return false;
		}
		// Only the slot at pos + 1 is checked, so the creature in the last slot never chains.
		Ability next = team.Find(target => target.getCreatureTeamPos(TeamType) == pos + 1);
		return next != null && next.mInfo.CharAttribute == mInfo.CharAttribute;
	}
	/// <summary>지정한 지역을 깨기 전까지 쓸 수 없는 크리쳐인지</summary>
	public bool IsScenarioPrevent
	{
		get
		{
			if (mInfo.StageNoPrevent <= 0 || TargetUser == null)
			{
				return false;
			}
			Dictionary<int, List<int>> stageData = TargetUser.StageData;
			// The creature stays prevented until StageData has a key for the stage after
			// StageNoPrevent.
			return !stageData.ContainsKey(mInfo.StageNoPrevent + 1);
		}
	}
	/// <summary>팔거나 재료로 쓸 수 없는 크리쳐 (잠금, 팀 소속, 시나리오)</summary>
	public bool IsPrevent
	{
		get
		{
			if (IsLock || IsScenarioPrevent)
			{
				return true;
			}
			// Membership in any team other than NONE makes the creature prevented.
			foreach (ENUM_TEAM_TYPE type in Enum.GetValues(typeof(ENUM_TEAM_TYPE)))
			{
				if (type != ENUM_TEAM_TYPE.NONE && IsParty(type))
				{
					return true;
				}
			}
			return false;
		}
	}
	#endregion

	#region new icon
	private string NewIconKey
	{
		// Keyed by CharTag so each owned creature keeps its own saved time.
		get { return CommonNew.StrBuilder2.AppendFormat("CreatureNewIcon{0}", CharTag).ToString(); }
	}
	/// <summary>더 좋은 장비 알림을 보여 줄지 (확인한 뒤 하루 동안 숨긴다)</summary>
	public bool IsEnableInfoNewIcon
	{
		get
		{
			string time = SingleInstance<ClientDataManager>.Instance.getUserClientData(NewIconKey);
			// The stored value is the time at which the icon may show again; no value means show
			// now.
			return string.IsNullOrEmpty(time) || double.Parse(time) <= SingleInstance<GameManager>.Instance.NowTime;
		}
	}
	public void UpdateCreatureNewIconDelay()
	{
		// 86400 seconds later, i.e. one day after NowTime.
		SingleInstance<ClientDataManager>.Instance.setUserClientData(NewIconKey, (SingleInstance<GameManager>.Instance.NowTime + 86400).ToString());
	}
	public void RemoveCreatureNewIcon()
	{
		SingleInstance<ClientDataManager>.Instance.RemoveUserClientData(NewIconKey);
	}
	#endregion

	#region CommonObj
	public override string ObjectName { get { return mInfo.CharName; } }
	public override string ObjectShortName { get { return mInfo.CharName; } }
	public override int ObjectAmount { get { return CreatureCount; } }
	public override int ObjectRarity { get { return CharRarity; } }
	public override string ObjectAtlas { get { return mInfo.CharThumAtlas; } }
	public override string ObjectImage { get { return mInfo.CharNo.ToString(); } }
	public override object Clone()
	{
		// MemberwiseClone shares every reference, so the mutable containers are replaced below.
		// The Equip objects, InfoData, TargetWeak and mBattleDataInfo stay shared with the
		// original.
		Ability clone = MemberwiseClone() as Ability;
		clone.mLevel = mLevel.Clone();
		clone.mSkill1 = mSkill1.Clone() as SkillStruct;
		clone.mSlideList = mSlideList.ConvertAll(target => target.Clone() as SlideStruct);
		clone.mPassiveList = mPassiveList.ConvertAll(target => target.Clone() as Passive);
		clone.mEquip = new EquipStruct { Weapon = mEquip.Weapon, Armor = mEquip.Armor, Acc = mEquip.Acc };
		clone.OnceBattleOptionList = new List<EtcOption>(OnceBattleOptionList);
		// The clone starts unlocked and does not inherit the original's holders.
		clone.LockHolders = new HashSet<object>();
		clone.StatusRate = (float[])StatusRate.Clone();
		return clone;
	}
	#endregion

	#region ProductInterface (판매)
	public string ProductName { get { return mInfo.CharName; } }
	public float ProductBuyPrice { get { return 0f; } }
	public string ProductBuyPriceString { get { return "0"; } }
	public Item.ENUM_ITEM_BUY_TYPE ProductBuyType { get { return Item.ENUM_ITEM_BUY_TYPE.GOLD; } }
	public bool ProductIsBuyFree { get { return false; } }
	public string ProductTypeString { get { return "CREATURE"; } }
	public int ProductTag(ENUM_PRODUCT_ACTION_TYPE Type)
	{
		// A purchase names the creature by table number, while other actions name the owned
		// instance by CharTag.
		return Type == ENUM_PRODUCT_ACTION_TYPE.BUY ? mInfo.CharNo : CharTag;
	}
	public string ProductSellMessage { get { return SingleInstance<StringManager>.Instance.getString("ConfirmSell"); } }
	public int ProductSellPrice
	{
		// Example: RaritySellPrice 100 at rarity 4 sells for 400; int.Parse throws if the setting
		// is missing.
		get { return int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RaritySellPrice")) * CharRarity; }
	}
	public int ProductPayKey { get { return 0; } }
	public int ShopNo { get; set; }
	public int ProductNowAmount { get { return 0; } }
	public bool ProductIsLimit { get { return false; } }
	public int ProductLimitAmount { get { return 0; } }
	#endregion
}
