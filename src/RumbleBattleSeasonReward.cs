/*
 * Pairs one league number with the rank brackets and rewards of a season reward entry, and looks
 * up the league's display name on each access.
 */
using System.Collections.Generic;

/// <summary>
/// 난투장 리그별 시즌 보상
/// </summary>
public class RumbleBattleSeasonReward
{
	public RumbleBattleSeasonReward(SeasonReward Reward, int LeagueNo)
	{
		this.LeagueNo = LeagueNo;
		// Both lists are the same list objects held by Reward, not copies.
		RankInfoList = Reward.RankInfoList;
		RewardList = Reward.RewardList;
	}

	public int LeagueNo { get; private set; }
	public string LeagueName
	{
		// League 3 looks up the key "RumbleBattleLeague3".
		get { return SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder2.AppendFormat("RumbleBattleLeague{0}", LeagueNo).ToString()); }
	}
	public List<SeasonReward.RankInfo> RankInfoList { get; private set; }
	public List<Item> RewardList { get; private set; }
}
