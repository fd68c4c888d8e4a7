/*
 * Fills the guild record labels for the weekly or total view. The title is set first, so a null
 * guild still shows the right heading and leaves the other labels as they were.
 */
using UnityEngine;

/// <summary>
/// 길드 기부 화면의 길드 기록 (이번 주 / 누적)
/// </summary>
public class Area_GuildDonation : Common_Init
{
	public UILabel TitleLabel;
	public UILabel PointLabel;
	public UILabel CoinLabel;
	public UILabel RankLabel;
	public UILabel MemberCountLabel;

	public void SetGuildDonationData(Popup_GuildDonation.ENUM_TYPE_DATE DateType, Guild Data)
	{
		bool IsWeek = DateType == Popup_GuildDonation.ENUM_TYPE_DATE.WEEK;
		TitleLabel.text = SingleInstance<StringManager>.Instance.getString(IsWeek ? "GuildDonationWeek" : "GuildDonationTotal");
		if (Data == null)
			return;

		PointLabel.text = CommonNew.StrBuilder.AppendFormat("{0}pt", Data.AccruePoint).ToString();
		CoinLabel.text = CommonNew.StrBuilder.AppendFormat("{0}coin", Data.AccrueCoin).ToString();
		// The weekly view shows NantooRank, and the total view shows Rank.
		RankLabel.text = (IsWeek ? Data.NantooRank : Data.Rank).ToString();
		MemberCountLabel.text = Data.MemberCount.ToString();
	}
}
