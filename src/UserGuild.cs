/*
 * Keeps one user's guild membership and stats, filled from a JSON object by setJsonData and read
 * back as numbers or display strings. The daily donations are copied into an array. The week and
 * accrue arrays are kept as nodes and formatted on every read by Count and Rate. Until setJsonData
 * runs, GuildNo is 0, so IsJoinGuild is false and the stat texts read "0" or "0%".
 */
using System;
using SimpleJSON;

/// <summary>
/// 유저의 길드 활동 정보 (user_guild)
/// </summary>
public class UserGuild
{
	/// <summary>
	/// Held weakly so this object does not keep its user alive; GuildCreature returns null once the
	/// user has been collected.
	/// </summary>
	private WeakReference Owner;
	private int[] DailyDonation = new int[3];
	private JSONNode WeekData;
	private JSONNode AccrueData;

	public UserGuild(User Owner)
	{
		this.Owner = new WeakReference(Owner);
	}

	public int GuildNo { get; set; }
	public Guild.ENUM_GUILD_CLASS GuildClass { get; set; }
	public bool IsJoinGuild
	{
		get { return GuildNo > 0; }
	}
	/// <summary>최근 출석 (표시 문자열)</summary>
	public string GuildRecentAttendText { get; private set; }

	/// <summary>길드 대표 크리쳐 (GUILD_MASCOT 팀의 첫 크리쳐)</summary>
	public Ability GuildCreature
	{
		get
		{
			User user = Owner.Target as User;
			if (user == null)
			{
				return null;
			}
			System.Collections.Generic.List<Ability> list = user.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_MASCOT);
			return list != null && list.Count > 0 ? list[0] : null;
		}
	}

	/// <summary>{guild_no, guild_class, donation:[골드, 메달, 보석], week:[참전, 기부율, 승률, 출석률], accrue:[참전, 기부율, 승률], recent_attend}</summary>
	public void setJsonData(JSONNode data)
	{
		GuildNo = data["guild_no"].AsInt;
		GuildClass = (Guild.ENUM_GUILD_CLASS)data["guild_class"].AsInt;
		JSONNode donation = data["donation"];
		for (int i = 0; i < DailyDonation.Length; i++)
		{
			// A missing donation key gives 0 for all three kinds.
			DailyDonation[i] = donation != null ? donation[i].AsInt : 0;
		}
		WeekData = data["week"];
		AccrueData = data["accrue"];
		GuildRecentAttendText = data["recent_attend"] != null ? data["recent_attend"].Value : "-";
	}

	/// <summary>오늘 기부한 양 (Type : 1 골드, 2 메달, 3 보석)</summary>
	public int getDailyDonationData(int Type)
	{
		// Type is 1-based: Type 2 reads DailyDonation[1], and 0, negatives or anything above 3
		// give 0.
		return Type >= 1 && Type <= DailyDonation.Length ? DailyDonation[Type - 1] : 0;
	}

	static string Count(JSONNode node, int index)
	{
		return node != null && node[index] != null ? node[index].AsInt.ToString() : "0";
	}
	static string Rate(JSONNode node, int index)
	{
		// Shows at most one decimal: 12.34 gives "12.3%" and 50 gives "50%". A missing node or
		// entry gives "0%".
		return node != null && node[index] != null ? node[index].AsFloat.ToString("0.#") + "%" : "0%";
	}
	public string GuildWeekJoinBattleCountText { get { return Count(WeekData, 0); } }
	public string GuildWeekDominateRateText { get { return Rate(WeekData, 1); } }
	public string GuildWeekBattleWinRateText { get { return Rate(WeekData, 2); } }
	public string GuildWeekAttendRateText { get { return Rate(WeekData, 3); } }
	public string GuildAccrueJoinBattleCountText { get { return Count(AccrueData, 0); } }
	public string GuildAccrueDominateRateText { get { return Rate(AccrueData, 1); } }
	public string GuildAccrueBattleWinRateText { get { return Rate(AccrueData, 2); } }
}
