using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 난투장(로열 럼블) : 리그, 순위, 점수, 오늘 공격 횟수
/// </summary>
public class RoyalRumble
{
	public enum ENUM_RUMBLE_LEAGUE_STATUS
	{
		NONE,
		UP,
		DOWN,
	}

	/// <summary>리그 정보 (INFO_RUMBLE_BATTLE)</summary>
	public class RoyalRumbleLeague
	{
		public int LeagueNo;
		/// <summary>시즌이 끝나면 이 순위까지 승급</summary>
		public int LeagueUpCount;
		/// <summary>이 순위 밖은 강등</summary>
		public int LeagueDownCount;
		public RoyalRumbleLeague(DataRow row)
		{
			LeagueNo = (int)row["league_no"];
			LeagueUpCount = (int)row["league_up_count"];
			LeagueDownCount = (int)row["league_down_count"];
		}
	}

	private Arena.ArenaStmina _RoyalRumbleStaminaData;
	public Arena.ArenaStmina RoyalRumbleStaminaData
	{
		get
		{
			if (_RoyalRumbleStaminaData == null)
			{
				_RoyalRumbleStaminaData = new Arena.ArenaStmina("RumbleBattleStamina");
			}
			return _RoyalRumbleStaminaData;
		}
	}

	public int LeagueNo { get; private set; }
	public int Rank { get; private set; }
	/// <summary>리그 참가자 수</summary>
	public int UserCount { get; private set; }
	public int Point { get; private set; }
	/// <summary>방어 팀 전투력</summary>
	public int Power { get; private set; }
	/// <summary>오늘 공격한 횟수</summary>
	public int BattleCount { get; private set; }
	/// <summary>이벤트로 늘어난 공격 횟수</summary>
	public int AddCount { get; set; }
	/// <summary>지난 시즌 결과 (승급 / 강등)</summary>
	public ENUM_RUMBLE_LEAGUE_STATUS LeagueStatus { get; private set; }
	/// <summary>전투 전에 배치한 팀</summary>
	public List<Ability> BeforeBattleCreatureList = new List<Ability>();

	/// <summary>{league_no, rank, user_count, point, power, battle_count, league_status}</summary>
	public void setJsonData(JSONNode data)
	{
		LeagueNo = data["league_no"].AsInt;
		Rank = data["rank"].AsInt;
		UserCount = data["user_count"].AsInt;
		Point = data["point"].AsInt;
		Power = data["power"].AsInt;
		BattleCount = data["battle_count"].AsInt;
		LeagueStatus = (ENUM_RUMBLE_LEAGUE_STATUS)data["league_status"].AsInt;
	}

	private RoyalRumbleLeague League
	{
		get { return SingleInstance<ClientDataManager>.Instance.getRoyalRumbleLeagueData(LeagueNo); }
	}
	public int LeagueUpCount
	{
		get { return League != null ? League.LeagueUpCount : 0; }
	}
	public int LeagueDownCount
	{
		get { return League != null ? League.LeagueDownCount : 0; }
	}

	public int MaxCount
	{
		get { return int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RumbleBattleMaxCount")) + AddCount; }
	}
	public int RemainCount
	{
		get { return MaxCount - BattleCount; }
	}
	public bool IsEnableRumbleBattle
	{
		get { return LeagueNo > 0 && RemainCount > 0; }
	}
}
