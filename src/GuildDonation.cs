/// <summary>
/// 길드 기부 한도 (INFO_GUILD_DONATION) : 1 골드, 2 메달, 3 보석
/// </summary>
public class GuildDonation
{
	public GuildDonation(DataRow row)
	{
		No = (int)row["donation_no"];
		Min = (int)row["donation_min"];
		Max = (int)row["donation_max"];
	}

	public int No { get; private set; }
	/// <summary>한 번에 기부하는 최소량</summary>
	public int Min { get; private set; }
	/// <summary>하루 최대 기부량</summary>
	public int Max { get; private set; }
}
