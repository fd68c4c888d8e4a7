/// <summary>
/// 길드 멤버 목록의 한 줄 : 유저와 순위
/// </summary>
public class GuildMemberData
{
	private static int DataNoCount;
	/// <summary>목록에서 고른 멤버의 DataNo</summary>
	public static int DataNoOrderSelected;

	public GuildMemberData(User user, int RankNo = 0)
	{
		GuildUser = user;
		this.RankNo = RankNo;
		DataNo = ++DataNoCount;
	}

	public User GuildUser { get; private set; }
	public int RankNo { get; set; }
	public int DataNo { get; private set; }
}
