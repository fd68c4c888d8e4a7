/*
 * Combines one giant's table row (GiantInfoData) with the player's research levels held in
 * SkillLevel, indexed by ENUM_GIANTSKILL_TYPE. Summon time, gauge reduction and battle point rate
 * are each a per-level value times the level, added to a base where one exists. UserCreature
 * builds its Ability once and reapplies the skill and passive levels on every read, so level
 * changes show up there at once. getSkillPrice looks up a level-indexed price array from client
 * data.
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 자이언트(거인) : 테이블 정보(INFO_GIANT)와 유저의 거인 연구 레벨
/// </summary>
public class Giant
{
	public class GiantInfoData
	{
		public int GiantNo;
		public int CreatureNo;
		public int BuyPiece;
		/// <summary>전장에 머무는 시간(초), 레벨당 증가</summary>
		public float SummonTime;
		public float SummonTimePerLevel;
		/// <summary>소환 게이지 감소(%) 레벨당</summary>
		public float SummonGaugeReducePerLevel;
		/// <summary>팀 전투력에 곱하는 비율, 레벨당 증가</summary>
		public float BattlePointRate;
		public float BattlePointRatePerLevel;
		/// <summary>새로 추가되어 아직 열 수 없는 거인</summary>
		public bool IsUpdated;
		public GiantInfoData()
		{
		}
		public GiantInfoData(DataRow row)
		{
			GiantNo = (int)row["giant_no"];
			CreatureNo = (int)row["giant_creature_no"];
			BuyPiece = (int)row["giant_buy_piece"];
			SummonTime = (float)row["giant_summon_time"];
			SummonTimePerLevel = (float)row["giant_summon_time_per_level"];
			SummonGaugeReducePerLevel = (float)row["giant_gauge_reduce_per_level"];
			BattlePointRate = (float)row["giant_battle_point_rate"];
			BattlePointRatePerLevel = (float)row["giant_battle_point_rate_per_level"];
			// Only 1 marks the giant as updated, and any other value means false.
			IsUpdated = (int)row["giant_is_updated"] == 1;
		}
	}

	/// <summary>스킬 연구 레벨별 가격 (GiantSkillPrice : 레벨 순 배열)</summary>
	public static int getSkillPrice(int Level)
	{
		JSONNode price = JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantSkillPrice"));
		if (price == null || price.Count == 0)
		{
			return 0;
		}
		// The level is clamped to the array. With three prices, level 7 reads index 2 and a
		// negative level reads index 0. A missing or empty array gives 0.
		return price[UnityEngine.Mathf.Clamp(Level, 0, price.Count - 1)].AsInt;
	}

	private GiantInfoData InfoData;
	private Ability _UserCreature;
	/// <summary>
	/// There are five slots, and setGiantSkillLevel ignores any index outside them.
	/// </summary>
	private int[] SkillLevel = new int[5];

	public Giant(int GiantNo)
	{
		// The requested number is written back onto the returned info, so getGiantData must return
		// a non-null object.
		InfoData = SingleInstance<ClientDataManager>.Instance.getGiantData(GiantNo);
		InfoData.GiantNo = GiantNo;
	}

	public int GiantNo { get { return InfoData.GiantNo; } }
	public int GiantBuyPiece { get { return InfoData.BuyPiece; } }
	public bool IsUpdated { get { return InfoData.IsUpdated; } }
	/// <summary>유저가 가진 거인인지</summary>
	public bool IsEnableGiant { get; set; }

	/// <summary>거인 크리쳐 (스킬, 패시브 레벨 반영)</summary>
	public Ability UserCreature
	{
		get
		{
			if (_UserCreature == null)
			{
				_UserCreature = new Ability(InfoData.CreatureNo);
			}
			// This is set on every read, not just at creation, so the cached Ability follows the
			// current levels.
			_UserCreature.mSkill1.Level = GiantSkillLevel;
			for (int i = 0; i < _UserCreature.mPassiveList.Count; i++)
			{
				// Every passive gets the same single passive level.
				_UserCreature.mPassiveList[i].Level = GiantPassiveLevel;
			}
			return _UserCreature;
		}
	}
	public string GiantName { get { return UserCreature.mInfo.CharName; } }
	public string GiantTitle { get { return UserCreature.mInfo.CharTitle; } }
	public string GiantComment { get { return UserCreature.mInfo.CharStory; } }

	/// <summary>Index : Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE 순서</summary>
	public void setGiantSkillLevel(int Index, int Level)
	{
		if (Index >= 0 && Index < SkillLevel.Length)
		{
			SkillLevel[Index] = Level;
		}
	}
	public int GiantPassiveLevel
	{
		get { return SkillLevel[(int)Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE]; }
		set { SkillLevel[(int)Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE] = value; }
	}
	public int GiantSkillLevel
	{
		get { return SkillLevel[(int)Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL]; }
		set { SkillLevel[(int)Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL] = value; }
	}
	public int UserGiantSummonTimeLevel
	{
		get { return SkillLevel[(int)Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME]; }
		set { SkillLevel[(int)Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME] = value; }
	}
	public int UserGiantGaugeLevel
	{
		get { return SkillLevel[(int)Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE]; }
		set { SkillLevel[(int)Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE] = value; }
	}
	public int UserGiantBattlePointLevel
	{
		get { return SkillLevel[(int)Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT]; }
		set { SkillLevel[(int)Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT] = value; }
	}

	/// <summary>소환 유지 시간(초)</summary>
	public float GiantSummonTime
	{
		// Example: base 10, 2 per level and level 3 give 16 seconds.
		get { return InfoData.SummonTime + InfoData.SummonTimePerLevel * UserGiantSummonTimeLevel; }
	}
	/// <summary>소환 게이지 감소(%)</summary>
	public float GiantSummonGaugeReduce
	{
		// There is no base value, so level 0 gives no reduction.
		get { return InfoData.SummonGaugeReducePerLevel * UserGiantGaugeLevel; }
	}
	/// <summary>거인 전투력 = 팀 전투력 × 이 비율</summary>
	public float GiantBattlePointRate
	{
		// Example: rate 1.0, 0.1 per level and level 4 give 1.4.
		get { return InfoData.BattlePointRate + InfoData.BattlePointRatePerLevel * UserGiantBattlePointLevel; }
	}
}
