/// <summary>
/// 목록에 보이는 길드 : 길드 정보 + 길드장 + 가입 신청 상태
/// </summary>
public class GuildData
{
	private static int DataNoCount;
	/// <summary>목록에서 고른 길드의 DataNo</summary>
	public static int DataNoOrderSelected;

	public GuildData(Guild Info)
	{
		GuildInfo = Info;
		DataNo = ++DataNoCount;
	}

	public Guild GuildInfo { get; private set; }
	public User GuildMasterUser { get; set; }
	/// <summary>가입 신청 중</summary>
	public bool IsRequestJoinStatus { get; set; }
	/// <summary>목록 안의 번호 (만든 순서)</summary>
	public int DataNo { get; private set; }
}
