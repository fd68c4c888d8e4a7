/*
 * Builds one adventure stage from a stage data row, parsing its enum columns, creature lists, drop
 * items and clear reward once in the constructor. It also answers progress questions against the
 * account's stage data. History and IsEnablePlay read the current player on every call. Parent is
 * created once from MainNo and StageLevel and then reused.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 모험 스테이지 (INFO_STAGE + INFO_STAGE_DATA 한 줄)
/// </summary>
public class Stage
{
	public enum ENUM_STAGE_TYPE
	{
		NONE,
		IN,
	}
	public enum ENUM_STAGE_BONUS_TYPE
	{
		NONE,
		EXP,
		GOLD,
	}

	public Stage(DataRow row)
	{
		MainNo = (int)row["stage_main_no"];
		StageNo = (int)row["stage_sub_no"];
		StageLevel = (int)row["stage_level"];
		StageAreaInfo = (string)row["stage_area_info"];
		StageMap = (string)row["stage_map"];
		StageStamina = (int)row["stage_stamina"];
		StageClearCount = (int)row["stage_clear_count"];
		StageLimitPower = (int)row["stage_limit_power"];
		StageBattlePoint = (int)row["stage_battle_point"];
		StageLimitScenario = row["stage_limit_scenario"] as string;
		StageName = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("StageName{0}-{1}", MainNo, StageNo).ToString());

		string type = (string)row["stage_type"];
		// Only an exact, case-sensitive enum name is accepted: "IN" gives IN, while "in" or
		// unknown text falls back to NONE instead of reaching Enum.Parse. The bonus type below
		// follows the same rule.
		StageType = Enum.IsDefined(typeof(ENUM_STAGE_TYPE), type) ? (ENUM_STAGE_TYPE)Enum.Parse(typeof(ENUM_STAGE_TYPE), type) : ENUM_STAGE_TYPE.NONE;
		string bonus = (string)row["stage_bonus_type"];
		BonusType = Enum.IsDefined(typeof(ENUM_STAGE_BONUS_TYPE), bonus) ? (ENUM_STAGE_BONUS_TYPE)Enum.Parse(typeof(ENUM_STAGE_BONUS_TYPE), bonus) : ENUM_STAGE_BONUS_TYPE.NONE;

		int bossNo = (int)row["stage_boss"];
		// A boss number of zero or less means no boss, so Boss stays null.
		Boss = bossNo > 0 ? new Ability(bossNo) : null;
		NormalList = MakeCreatureList((string)row["stage_normal"]);
		MinionList = MakeCreatureList((string)row["stage_minion"]);

		StageDropList = new List<Item>();
		// The column is a JSON array of item numbers; numbers for which makeItem returns null are
		// skipped, so the list can be shorter than the array.
		JSONNode drop = JSON.Parse((string)row["stage_drop"]);
		for (int i = 0; drop != null && i < drop.Count; i++)
		{
			Item item = SingleInstance<GameManager>.Instance.makeItem(drop[i].AsInt);
			if (item != null)
			{
				StageDropList.Add(item);
			}
		}
		StageClearReward = SingleInstance<GameManager>.Instance.MakeObjForString((string)row["stage_clear_reward"]);
	}

	/// <summary>
	/// Turns a JSON array such as [101,102] into one Ability per entry, in order; a null parse
	/// gives an empty list.
	/// </summary>
	static List<Ability> MakeCreatureList(string json)
	{
		List<Ability> list = new List<Ability>();
		JSONNode node = JSON.Parse(json);
		for (int i = 0; node != null && i < node.Count; i++)
		{
			list.Add(new Ability(node[i].AsInt));
		}
		return list;
	}

	/// <summary>지역 번호</summary>
	public int MainNo { get; private set; }
	/// <summary>지역 안의 스테이지 번호 (1 부터)</summary>
	public int StageNo { get; private set; }
	/// <summary>난이도 (DUNGEON_LEVEL, 그 위는 챔피언)</summary>
	public int StageLevel { get; private set; }
	public string StageAreaInfo { get; private set; }
	public string StageName { get; private set; }
	/// <summary>배경 맵 "월드_맵"</summary>
	public string StageMap { get; private set; }
	public int StageStamina { get; private set; }
	public int StageClearCount { get; private set; }
	/// <summary>입장할 수 있는 팀 전투력 상한 (0 : 없음)</summary>
	public int StageLimitPower { get; private set; }
	/// <summary>권장 전투력</summary>
	public int StageBattlePoint { get; private set; }
	/// <summary>[시나리오 번호, 단계, 안내 문구] json (없으면 제한 없음)</summary>
	public string StageLimitScenario { get; private set; }
	public ENUM_STAGE_TYPE StageType { get; private set; }
	public ENUM_STAGE_BONUS_TYPE BonusType { get; private set; }
	public Ability Boss { get; private set; }
	public List<Ability> NormalList { get; private set; }
	public List<Ability> MinionList { get; private set; }
	public List<Item> StageDropList { get; private set; }
	/// <summary>클리어 횟수를 채우면 받는 보상</summary>
	public CommonObj StageClearReward { get; private set; }

	public bool IsChampion
	{
		get { return IsChampionLevel(StageLevel); }
	}

	/// <summary>이 스테이지의 기록 (키 "난이도-지역-스테이지")</summary>
	public StageHistory History
	{
		get
		{
			// The key is level, area and then stage, so level 2, area 3, stage 5 looks up "2-3-5".
			return MonoSingleInstance<AccountManager>.Instance.Player.getStageHistory(CommonNew.StrBuilder2.AppendFormat("{0}-{1}-{2}", StageLevel, MainNo, StageNo).ToString());
		}
	}

	private Dungeon _Parent;
	/// <summary>같은 지역, 같은 난이도의 스테이지 목록</summary>
	public Dungeon Parent
	{
		get
		{
			if (_Parent == null)
			{
				_Parent = new Dungeon(MainNo);
				_Parent.SelectLevel = StageLevel;
			}
			return _Parent;
		}
	}

	public bool isLastStage
	{
		// With 10 stages in the parent list, stage 10 or higher is the last.
		get { return StageNo >= Parent.StageList.Count; }
	}

	/// <summary>유저가 이 스테이지까지 왔는지</summary>
	public bool IsEnablePlay()
	{
		if (StageType != ENUM_STAGE_TYPE.IN)
		{
			return false;
		}
		List<int> data;
		// A missing area, or a list too short to hold the level entry, means no progress, so only
		// area 1, level 0, stage 1 is playable.
		if (!MonoSingleInstance<AccountManager>.Instance.Player.StageData.TryGetValue(MainNo, out data) || data.Count <= (int)DUNGEON_DATA.LEVEL)
		{
			return MainNo == 1 && StageLevel == 0 && StageNo == 1;
		}
		int level = data[(int)DUNGEON_DATA.LEVEL];
		// Every stage on a lower level is open; on the reached level, only stages up to the PLAY
		// entry are open. With level 1 and play 4, level 1 stage 4 is open, but stage 5 and all of
		// level 2 are not.
		return StageLevel < level || (StageLevel == level && StageNo <= data[(int)DUNGEON_DATA.PLAY]);
	}

	/// <summary>VERYHARD 위 난이도는 챔피언 (기록 경쟁) 난이도</summary>
	public static bool IsChampionLevel(int Level)
	{
		return Level > (int)DUNGEON_LEVEL.VERYHARD;
	}

	/// <summary>지역 AreaNo 에서 난이도 Level 이 열렸는지</summary>
	public static bool IsStageLevelOpen(int AreaNo, int Level)
	{
		if (Level == 0)
		{
			return true;
		}
		List<int> data;
		return MonoSingleInstance<AccountManager>.Instance.Player.StageData.TryGetValue(AreaNo, out data)
			&& data.Count > (int)DUNGEON_DATA.LEVEL && data[(int)DUNGEON_DATA.LEVEL] >= Level;
	}

	public static string BonusTypeString(ENUM_STAGE_BONUS_TYPE Type)
	{
		// Lower-cases the name, so EXP gives "stage_bonus_exp"; BonusTypeText keeps it as is,
		// giving "StageBonusEXP".
		return CommonNew.StrBuilder2.AppendFormat("stage_bonus_{0}", Type.ToString().ToLower()).ToString();
	}

	public static string BonusTypeText(ENUM_STAGE_BONUS_TYPE Type)
	{
		return SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder2.AppendFormat("StageBonus{0}", Type).ToString());
	}
}
