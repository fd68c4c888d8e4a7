using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 길드 정보 (서버 json)
/// </summary>
public class Guild
{
	/// <summary>길드 안의 직위 (user_guild.guild_class 값)</summary>
	public enum ENUM_GUILD_CLASS
	{
		NONE = 0,
		BOSS = 1,
		SUB_BOSS = 2,
		PERSONAL = 3,
	}
	/// <summary>길드 등급 (1 부터, 포인트가 쌓이면 오른다)</summary>
	public enum ENUM_GUILD_GRADE
	{
		BRONZE = 1,
		SILVER = 2,
		GOLD = 3,
	}

	/// <summary>길드를 쓸 수 있는 유저 레벨</summary>
	public static int GuildUseLimitLevel
	{
		get { return int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GuildUseLimitLevel")); }
	}

	public int No { get; private set; }
	public string Name { get; private set; }
	public string Notice { get; private set; }
	public ENUM_GUILD_GRADE Grade { get; private set; }
	/// <summary>쌓인 길드 포인트</summary>
	public int AccruePoint { get; private set; }
	/// <summary>기부로 쌓인 길드 코인</summary>
	public int AccrueCoin { get; private set; }
	public int Rank { get; private set; }
	/// <summary>길드 난투전 순위 (0 : 없음)</summary>
	public int NantooRank { get; private set; }
	public int MemberCount { get; private set; }
	public int MasterNo { get; private set; }
	public int RegionMainNo { get; private set; }
	public int RegionSubNo { get; private set; }
	public int EmblemBgNo { get; private set; }
	public int EmblemSymbolNo { get; private set; }
	public int EmblemColorNo { get; private set; }
	/// <summary>해체가 정해졌다</summary>
	public bool IsGuildClosed { get; private set; }
	/// <summary>길드 상위 멤버 (로비에 서는 크리쳐)</summary>
	public List<User> GuildTopUserList = new List<User>();

	/// <summary>{guild_no, guild_name, guild_notice, guild_grade, guild_point, guild_coin, guild_rank, guild_nantoo_rank, guild_member_count, guild_master_no, region_main, region_sub, emblem:[배경, 심볼, 색], guild_closed}</summary>
	public void setJsonData(JSONNode data)
	{
		No = data["guild_no"].AsInt;
		Name = data["guild_name"].Value;
		Notice = data["guild_notice"].Value;
		Grade = (ENUM_GUILD_GRADE)data["guild_grade"].AsInt;
		AccruePoint = data["guild_point"].AsInt;
		AccrueCoin = data["guild_coin"].AsInt;
		Rank = data["guild_rank"].AsInt;
		NantooRank = data["guild_nantoo_rank"].AsInt;
		MemberCount = data["guild_member_count"].AsInt;
		MasterNo = data["guild_master_no"].AsInt;
		RegionMainNo = data["region_main"].AsInt;
		RegionSubNo = data["region_sub"].AsInt;
		JSONNode emblem = data["emblem"];
		if (emblem != null)
		{
			EmblemBgNo = emblem[0].AsInt;
			EmblemSymbolNo = emblem[1].AsInt;
			EmblemColorNo = emblem[2].AsInt;
		}
		IsGuildClosed = data["guild_closed"].AsBool;
	}

	/// <summary>상위 멤버 유저 정보 목록</summary>
	public void setGuildTopUser(JSONNode data)
	{
		GuildTopUserList.Clear();
		for (int i = 0; data != null && i < data.Count; i++)
		{
			User user = new User();
			user.setJsonData(data[i]);
			GuildTopUserList.Add(user);
		}
	}
}
