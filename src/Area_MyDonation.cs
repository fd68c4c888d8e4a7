/*
 * Fills the player's own guild activity labels for the weekly or total view. The title is set even
 * when data is null, and the other labels are then left untouched.
 */
using UnityEngine;

/// <summary>
/// 길드 기부 화면의 내 활동 기록 (이번 주 / 누적)
/// </summary>
public class Area_MyDonation : Common_Init
{
	public UILabel TitleLabel;
	public UILabel JoinBattleLabel;
	public UILabel DominateRateLabel;
	public UILabel BattleWinRateLabel;
	public UILabel AttendRateLabel;

	public void SetMyDonationData(Popup_GuildDonation.ENUM_TYPE_DATE DateType, UserGuild Data)
	{
		bool IsWeek = DateType == Popup_GuildDonation.ENUM_TYPE_DATE.WEEK;
		TitleLabel.text = SingleInstance<StringManager>.Instance.getString(IsWeek ? "GuildMyDonationWeek" : "GuildMyDonationTotal");
		if (Data == null)
			return;

		JoinBattleLabel.text = IsWeek ? Data.GuildWeekJoinBattleCountText : Data.GuildAccrueJoinBattleCountText;
		DominateRateLabel.text = IsWeek ? Data.GuildWeekDominateRateText : Data.GuildAccrueDominateRateText;
		BattleWinRateLabel.text = IsWeek ? Data.GuildWeekBattleWinRateText : Data.GuildAccrueBattleWinRateText;
		// The total view shows the recent attendance text rather than an accrued rate.
		AttendRateLabel.text = IsWeek ? Data.GuildWeekAttendRateText : Data.GuildRecentAttendText;
	}
}
